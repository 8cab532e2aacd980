/*
 * Styles and handles paired On/Off footer buttons on the Indicators window. Each pair works as a
 * two-way toggle for one footer setting: delta, cumulative delta histogram, cumulative delta,
 * delta min/max and date. A button's IsDefault property serves as its selected flag, and the hover
 * and leave handlers choose bold or normal text and the colours from it. A click marks the clicked
 * button selected, clears its partner and repaints the partner through the partner's leave
 * handler. It then writes 1 or 0 to the matching static field on TorraVia and calls
 * IndicatorsSummary_Restart on the main window.
 */
using Microsoft.Win32;
using System.Net.Http.Json;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Xceed.Wpf.Toolkit;

namespace SolreRa
{
    public partial class Indicators : Window
    {
        /// <summary>
        /// Restores the resting look once the pointer leaves. The selected button gets bold
        /// near-black text and keeps whatever background it already has. An unselected button
        /// returns to light blue with normal near-black text.
        /// </summary>
        private void Footer_DeltaHistOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // IsDefault here means "this button is the selected half of its pair"; colours and
            // weight are chosen from it alone.
            if (Footer_DeltaHistOffButton.IsDefault)
            {
                Footer_DeltaHistOffButton.FontWeight = FontWeights.Bold;
                Footer_DeltaHistOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
            else
            {
                // Light blue (140, 200, 240) is the resting background of an unselected button,
                // and it replaces the red hover background set by MouseMove.
                Footer_DeltaHistOffButton.Background = new SolidColorBrush(Color.FromArgb(255, 140, 200, 240));
                Footer_DeltaHistOffButton.FontWeight = FontWeights.Normal;
                Footer_DeltaHistOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
        }
        /// <summary>
        /// Selects the On half of the delta pair. Clicking On while it is already selected repeats
        /// the same writes and restarts the summary again.
        /// </summary>
        public void Footer_DeltaOnButton_Click(object sender, RoutedEventArgs e)
        {
            // The partner's IsDefault is cleared before its leave handler runs below, so that
            // handler takes the unselected branch and repaints it light blue.
            Footer_DeltaOffButton.IsDefault = false;
            Footer_DeltaOnButton.IsDefault = true;
            // Only text colour and weight are set here. The background stays as MouseMove left it,
            // which after a mouse click is the red hover colour, because the pointer is still over
            // the button.
            Footer_DeltaOnButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            Footer_DeltaOnButton.FontWeight = FontWeights.Bold;
            // The leave handlers never read sender or e, so passing null lets them be reused as a
            // plain restyle routine for the partner button.
            Footer_DeltaOffButton_MouseLeave(null, null);
            
            // Footer_Delta is a static field on TorraVia, 1 for On and 0 for Off. It is written
            // before the restart call so the restart sees the new value. The main window must be a
            // TorraVia, or the cast throws InvalidCastException after the flag has already
            // changed.
            TorraVia.Footer_Delta = 1;
            ((TorraVia)System.Windows.Application.Current.MainWindow).IndicatorsSummary_Restart(sender);
        }
        /// <summary>
        /// Hover look while the pointer moves over the button: white text on a red (200, 90, 90)
        /// background, bold only if this button is the selected half. It runs on every mouse move,
        /// so it repaints even a button that is already hovered.
        /// </summary>
        private void Footer_DeltaOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            if (Footer_DeltaOnButton.IsDefault)
            {
                Footer_DeltaOnButton.FontWeight = FontWeights.Bold;
            }
            else
            {
                Footer_DeltaOnButton.FontWeight = FontWeights.Normal;
            }
            Footer_DeltaOnButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            Footer_DeltaOnButton.Background = new SolidColorBrush(Color.FromArgb(255, 200, 90, 90));
        }

        /// <summary>
        /// Runs on pointer exit and is also called with null arguments by
        /// Footer_DeltaOffButton_Click to repaint this button after it is deselected.
        /// </summary>
        private void Footer_DeltaOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            if (Footer_DeltaOnButton.IsDefault)
            {
                Footer_DeltaOnButton.FontWeight = FontWeights.Bold;
                Footer_DeltaOnButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
            else
            {
                Footer_DeltaOnButton.Background = new SolidColorBrush(Color.FromArgb(255, 140, 200, 240));
                Footer_DeltaOnButton.FontWeight = FontWeights.Normal;
                Footer_DeltaOnButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
        }


        /// <summary>
        /// Selects the Off half of the delta pair. It mirrors Footer_DeltaOnButton_Click with the
        /// roles swapped: Off becomes the default, On is cleared and repainted, and Footer_Delta
        /// becomes 0.
        /// </summary>
        public void Footer_DeltaOffButton_Click(object sender, RoutedEventArgs e)
        {
            Footer_DeltaOffButton.IsDefault = true;
            Footer_DeltaOnButton.IsDefault = false;
            Footer_DeltaOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            Footer_DeltaOffButton.FontWeight = FontWeights.Bold;
            // This call must come after On's IsDefault is set to false. If it ran earlier, the
            // handler would still see On as selected and leave it bold.
            Footer_DeltaOnButton_MouseLeave(null, null);

            TorraVia.Footer_Delta = 0;
            ((TorraVia)System.Windows.Application.Current.MainWindow).IndicatorsSummary_Restart(sender);
        }
        /// <summary>
        /// Hover colours do not depend on selection, so both halves look alike under the pointer
        /// and differ only in font weight.
        /// </summary>
        private void Footer_DeltaOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            if (Footer_DeltaOffButton.IsDefault)
            {
                Footer_DeltaOffButton.FontWeight = FontWeights.Bold;
            }
            else
            {
                Footer_DeltaOffButton.FontWeight = FontWeights.Normal;
            }
            Footer_DeltaOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255)); 
            Footer_DeltaOffButton.Background = new SolidColorBrush(Color.FromArgb(255, 200, 90, 90));
        }

        /// <summary>
        /// Runs on pointer exit and is called by Footer_DeltaOnButton_Click to repaint this button
        /// once it is no longer the default.
        /// </summary>
        private void Footer_DeltaOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            if (Footer_DeltaOffButton.IsDefault)
            {
                Footer_DeltaOffButton.FontWeight = FontWeights.Bold;
                Footer_DeltaOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
            else
            {
                Footer_DeltaOffButton.Background = new SolidColorBrush(Color.FromArgb(255, 140, 200, 240));
                Footer_DeltaOffButton.FontWeight = FontWeights.Normal;
                Footer_DeltaOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
        }

        /// <summary>
        /// Turns the cumulative delta histogram on in the same sequence as the delta pair: flag the
        /// clicked button, unflag and repaint the partner, store the setting, then restart the
        /// summary.
        /// </summary>
        public void Footer_CumDeltaHistOnButton_Click(object sender, RoutedEventArgs e)
        {
            Footer_CumDeltaHistOffButton.IsDefault = false;
            Footer_CumDeltaHistOnButton.IsDefault = true;
            Footer_CumDeltaHistOnButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            Footer_CumDeltaHistOnButton.FontWeight = FontWeights.Bold;
            Footer_CumDeltaHistOffButton_MouseLeave(null, null);

            // Footer_CumDelta_Histogram is set to 1 here and to 0 by the Off handler.
            TorraVia.Footer_CumDelta_Histogram = 1;
            ((TorraVia)System.Windows.Application.Current.MainWindow).IndicatorsSummary_Restart(sender);
        }
        /// <summary>
        /// Font weight follows IsDefault, so a selected button stays bold while hovered and an
        /// unselected one stays normal.
        /// </summary>
        private void Footer_CumDeltaHistOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            if (Footer_CumDeltaHistOnButton.IsDefault)
            {
                Footer_CumDeltaHistOnButton.FontWeight = FontWeights.Bold;
            }
            else
            {
                Footer_CumDeltaHistOnButton.FontWeight = FontWeights.Normal;
            }
            Footer_CumDeltaHistOnButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            Footer_CumDeltaHistOnButton.Background = new SolidColorBrush(Color.FromArgb(255, 200, 90, 90));
        }

        /// <summary>
        /// Also called as a plain method from Footer_CumDeltaHistOffButton_Click, which relies on
        /// sender and e being ignored.
        /// </summary>
        private void Footer_CumDeltaHistOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            if (Footer_CumDeltaHistOnButton.IsDefault)
            {
                Footer_CumDeltaHistOnButton.FontWeight = FontWeights.Bold;
                Footer_CumDeltaHistOnButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
            else
            {
                Footer_CumDeltaHistOnButton.Background = new SolidColorBrush(Color.FromArgb(255, 140, 200, 240));
                Footer_CumDeltaHistOnButton.FontWeight = FontWeights.Normal;
                Footer_CumDeltaHistOnButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
        }


        /// <summary>
        /// Turns the cumulative delta histogram off. On's IsDefault is cleared first so that the
        /// call to its leave handler paints it as unselected.
        /// </summary>
        public void Footer_CumDeltaHistOffButton_Click(object sender, RoutedEventArgs e)
        {
            Footer_CumDeltaHistOffButton.IsDefault = true;
            Footer_CumDeltaHistOnButton.IsDefault = false;
            Footer_CumDeltaHistOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            Footer_CumDeltaHistOffButton.FontWeight = FontWeights.Bold;
            Footer_CumDeltaHistOnButton_MouseLeave(null, null);

            // A value of 0 means off. IndicatorsSummary_Restart receives this Off button as its
            // sender.
            TorraVia.Footer_CumDelta_Histogram = 0;
            ((TorraVia)System.Windows.Application.Current.MainWindow).IndicatorsSummary_Restart(sender);
        }
        private void Footer_CumDeltaHistOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            if (Footer_CumDeltaHistOffButton.IsDefault)
            {
                Footer_CumDeltaHistOffButton.FontWeight = FontWeights.Bold;
            }
            else
            {
                Footer_CumDeltaHistOffButton.FontWeight = FontWeights.Normal;
            }
            Footer_CumDeltaHistOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            Footer_CumDeltaHistOffButton.Background = new SolidColorBrush(Color.FromArgb(255, 200, 90, 90));
        }

        /// <summary>
        /// Partner handler that Footer_CumDeltaHistOnButton_Click calls to repaint this Off button
        /// after clearing its IsDefault.
        /// </summary>
        private void Footer_CumDeltaHistOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            if (Footer_CumDeltaHistOffButton.IsDefault)
            {
                Footer_CumDeltaHistOffButton.FontWeight = FontWeights.Bold;
                Footer_CumDeltaHistOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
            else
            {
                Footer_CumDeltaHistOffButton.Background = new SolidColorBrush(Color.FromArgb(255, 140, 200, 240));
                Footer_CumDeltaHistOffButton.FontWeight = FontWeights.Normal;
                Footer_CumDeltaHistOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
        }
        /// <summary>
        /// Turns cumulative delta on. After any click on this pair, exactly one of its two buttons
        /// has IsDefault set to true.
        /// </summary>
        public void Footer_CumDeltaOnButton_Click(object sender, RoutedEventArgs e)
        {
            Footer_CumDeltaOffButton.IsDefault = false;
            Footer_CumDeltaOnButton.IsDefault = true;
            Footer_CumDeltaOnButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            Footer_CumDeltaOnButton.FontWeight = FontWeights.Bold;
            Footer_CumDeltaOffButton_MouseLeave(null, null);

            // Footer_CumDelta is a separate field from Footer_CumDelta_Histogram, and this pair
            // changes only Footer_CumDelta.
            TorraVia.Footer_CumDelta = 1;
            ((TorraVia)System.Windows.Application.Current.MainWindow).IndicatorsSummary_Restart(sender);
        }
        
        /// <summary>
        /// Hover styling for the cumulative delta On button: white on red, with the weight taken
        /// from IsDefault.
        /// </summary>
        private void Footer_CumDeltaOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            if (Footer_CumDeltaOnButton.IsDefault)
            {
                Footer_CumDeltaOnButton.FontWeight = FontWeights.Bold;
            }
            else
            {
                Footer_CumDeltaOnButton.FontWeight = FontWeights.Normal;
            }
            Footer_CumDeltaOnButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            Footer_CumDeltaOnButton.Background = new SolidColorBrush(Color.FromArgb(255, 200, 90, 90));
        }

        /// <summary>
        /// The unselected branch resets background, weight and text colour. The selected branch
        /// resets only weight and text colour.
        /// </summary>
        private void Footer_CumDeltaOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            if (Footer_CumDeltaOnButton.IsDefault)
            {
                Footer_CumDeltaOnButton.FontWeight = FontWeights.Bold;
                Footer_CumDeltaOnButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
            else
            {
                Footer_CumDeltaOnButton.Background = new SolidColorBrush(Color.FromArgb(255, 140, 200, 240));
                Footer_CumDeltaOnButton.FontWeight = FontWeights.Normal;
                Footer_CumDeltaOnButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
        }


        /// <summary>
        /// Turns cumulative delta off and repaints the On button through its leave handler once On
        /// is no longer the default.
        /// </summary>
        public void Footer_CumDeltaOffButton_Click(object sender, RoutedEventArgs e)
        {
            Footer_CumDeltaOffButton.IsDefault = true;
            Footer_CumDeltaOnButton.IsDefault = false;
            Footer_CumDeltaOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            Footer_CumDeltaOffButton.FontWeight = FontWeights.Bold;
            Footer_CumDeltaOnButton_MouseLeave(null, null);

            // As with every Click handler here, the restart runs even if Footer_CumDelta already
            // held 0.
            TorraVia.Footer_CumDelta = 0;
            ((TorraVia)System.Windows.Application.Current.MainWindow).IndicatorsSummary_Restart(sender);
        }
        
        /// <summary>
        /// Same hover styling as the other buttons; the brushes are created anew on each move.
        /// </summary>
        private void Footer_CumDeltaOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            if (Footer_CumDeltaOffButton.IsDefault)
            {
                Footer_CumDeltaOffButton.FontWeight = FontWeights.Bold;
            }
            else
            {
                Footer_CumDeltaOffButton.FontWeight = FontWeights.Normal;
            }
            Footer_CumDeltaOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255)); 
            Footer_CumDeltaOffButton.Background = new SolidColorBrush(Color.FromArgb(255, 200, 90, 90));
        }

        /// <summary>
        /// Restyles the cumulative delta Off button on pointer exit, or when
        /// Footer_CumDeltaOnButton_Click calls it with null arguments.
        /// </summary>
        private void Footer_CumDeltaOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            if (Footer_CumDeltaOffButton.IsDefault)
            {
                Footer_CumDeltaOffButton.FontWeight = FontWeights.Bold;
                Footer_CumDeltaOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
            else
            {
                Footer_CumDeltaOffButton.Background = new SolidColorBrush(Color.FromArgb(255, 140, 200, 240));
                Footer_CumDeltaOffButton.FontWeight = FontWeights.Normal;
                Footer_CumDeltaOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
        }

        /// <summary>
        /// Turns delta min/max on. It has the same shape as the other On handlers and differs only
        /// in the buttons and the TorraVia field it touches.
        /// </summary>
        public void Footer_DeltaMinMaxOnButton_Click(object sender, RoutedEventArgs e)
        {
            Footer_DeltaMinMaxOffButton.IsDefault = false;
            Footer_DeltaMinMaxOnButton.IsDefault = true;
            Footer_DeltaMinMaxOnButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            Footer_DeltaMinMaxOnButton.FontWeight = FontWeights.Bold;
            Footer_DeltaMinMaxOffButton_MouseLeave(null, null);

            // Footer_DeltaMinMax is set to 1 here and to 0 in Footer_DeltaMinMaxOffButton_Click.
            TorraVia.Footer_DeltaMinMax = 1;
            ((TorraVia)System.Windows.Application.Current.MainWindow).IndicatorsSummary_Restart(sender);
        }
        /// <summary>
        /// Hover styling for the delta min/max On button: bold only while it is the selected half.
        /// </summary>
        private void Footer_DeltaMinMaxOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            if (Footer_DeltaMinMaxOnButton.IsDefault)
            {
                Footer_DeltaMinMaxOnButton.FontWeight = FontWeights.Bold;
            }
            else
            {
                Footer_DeltaMinMaxOnButton.FontWeight = FontWeights.Normal;
            }
            Footer_DeltaMinMaxOnButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            Footer_DeltaMinMaxOnButton.Background = new SolidColorBrush(Color.FromArgb(255, 200, 90, 90));
        }

        /// <summary>
        /// Called with null arguments by Footer_DeltaMinMaxOffButton_Click right after that handler
        /// clears this button's IsDefault.
        /// </summary>
        private void Footer_DeltaMinMaxOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            if (Footer_DeltaMinMaxOnButton.IsDefault)
            {
                Footer_DeltaMinMaxOnButton.FontWeight = FontWeights.Bold;
                Footer_DeltaMinMaxOnButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
            else
            {
                Footer_DeltaMinMaxOnButton.Background = new SolidColorBrush(Color.FromArgb(255, 140, 200, 240));
                Footer_DeltaMinMaxOnButton.FontWeight = FontWeights.Normal;
                Footer_DeltaMinMaxOnButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
        }


        /// <summary>
        /// Turns delta min/max off. On loses IsDefault before its leave handler runs, so it is
        /// drawn light blue with normal weight.
        /// </summary>
        public void Footer_DeltaMinMaxOffButton_Click(object sender, RoutedEventArgs e)
        {
            Footer_DeltaMinMaxOffButton.IsDefault = true;
            Footer_DeltaMinMaxOnButton.IsDefault = false;
            Footer_DeltaMinMaxOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            Footer_DeltaMinMaxOffButton.FontWeight = FontWeights.Bold;
            Footer_DeltaMinMaxOnButton_MouseLeave(null, null);

            // The TorraVia field is written first and the restart follows, so the restart reads 0.
            TorraVia.Footer_DeltaMinMax = 0;
            ((TorraVia)System.Windows.Application.Current.MainWindow).IndicatorsSummary_Restart(sender);
        }
        private void Footer_DeltaMinMaxOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            if (Footer_DeltaMinMaxOffButton.IsDefault)
            {
                Footer_DeltaMinMaxOffButton.FontWeight = FontWeights.Bold;
            }
            else
            {
                Footer_DeltaMinMaxOffButton.FontWeight = FontWeights.Normal;
            }
            Footer_DeltaMinMaxOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255)); 
            Footer_DeltaMinMaxOffButton.Background = new SolidColorBrush(Color.FromArgb(255, 200, 90, 90));
        }

        /// <summary>
        /// Restyles the delta min/max Off button on pointer exit, or when the On click handler
        /// calls it to show the deselected state.
        /// </summary>
        private void Footer_DeltaMinMaxOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            if (Footer_DeltaMinMaxOffButton.IsDefault)
            {
                Footer_DeltaMinMaxOffButton.FontWeight = FontWeights.Bold;
                Footer_DeltaMinMaxOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
            else
            {
                Footer_DeltaMinMaxOffButton.Background = new SolidColorBrush(Color.FromArgb(255, 140, 200, 240));
                Footer_DeltaMinMaxOffButton.FontWeight = FontWeights.Normal;
                Footer_DeltaMinMaxOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
        }
        /// <summary>
        /// Turns the date on. The Off button's IsDefault is cleared before its leave handler is
        /// called, so it is painted as unselected.
        /// </summary>
        public void Footer_DateOnButton_Click(object sender, RoutedEventArgs e)
        {
            Footer_DateOffButton.IsDefault = false;
            Footer_DateOnButton.IsDefault = true;
            Footer_DateOnButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            Footer_DateOnButton.FontWeight = FontWeights.Bold;
            Footer_DateOffButton_MouseLeave(null, null);

            // Footer_Date is 1 for On and 0 for Off, and it is written before the restart call so
            // the restart sees it.
            TorraVia.Footer_Date = 1;
            ((TorraVia)System.Windows.Application.Current.MainWindow).IndicatorsSummary_Restart(sender);
        }
        
        /// <summary>
        /// Hover styling for the date On button: white on red, bold only while it is the selected
        /// half.
        /// </summary>
        private void Footer_DateOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            if (Footer_DateOnButton.IsDefault)
            {
                Footer_DateOnButton.FontWeight = FontWeights.Bold;
            }
            else
            {
                Footer_DateOnButton.FontWeight = FontWeights.Normal;
            }
            Footer_DateOnButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            Footer_DateOnButton.Background = new SolidColorBrush(Color.FromArgb(255, 200, 90, 90));
        }

        /// <summary>
        /// Footer_DateOffButton_Click calls this with null arguments to show the On button's
        /// deselected state.
        /// </summary>
        private void Footer_DateOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            if (Footer_DateOnButton.IsDefault)
            {
                Footer_DateOnButton.FontWeight = FontWeights.Bold;
                Footer_DateOnButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
            else
            {
                Footer_DateOnButton.Background = new SolidColorBrush(Color.FromArgb(255, 140, 200, 240));
                Footer_DateOnButton.FontWeight = FontWeights.Normal;
                Footer_DateOnButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
        }


        /// <summary>
        /// Turns the date off. The On button loses IsDefault first, then its leave handler paints
        /// it light blue with normal weight.
        /// </summary>
        public void Footer_DateOffButton_Click(object sender, RoutedEventArgs e)
        {
            Footer_DateOffButton.IsDefault = true;
            Footer_DateOnButton.IsDefault = false;
            Footer_DateOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            Footer_DateOffButton.FontWeight = FontWeights.Bold;
            Footer_DateOnButton_MouseLeave(null, null);

            // Storing 0 before the restart keeps the restarted summary consistent with the Off
            // selection.
            TorraVia.Footer_Date = 0;
            ((TorraVia)System.Windows.Application.Current.MainWindow).IndicatorsSummary_Restart(sender);
        }
        /// <summary>
        /// Hover styling for the date Off button. The weight tracks IsDefault, and the colours are
        /// the same white-on-red used by every button here.
        /// </summary>
        private void Footer_DateOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            if (Footer_DateOffButton.IsDefault)
            {
                Footer_DateOffButton.FontWeight = FontWeights.Bold;
            }
            else
            {
                Footer_DateOffButton.FontWeight = FontWeights.Normal;
            }
            Footer_DateOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255)); 
            Footer_DateOffButton.Background = new SolidColorBrush(Color.FromArgb(255, 200, 90, 90));
        }

    }
}
