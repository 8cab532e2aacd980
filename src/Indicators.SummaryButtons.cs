/*
 * Handles the hover and click events of paired On/Off buttons in the indicators window, for the
 * summary bar options and for the volume profile. Each pair uses the buttons' IsDefault flags to
 * record which side is selected. A click marks its own button, clears its partner, repaints both,
 * stores the choice in a static field on TorraVia and asks the main window to restart the matching
 * indicator. MouseMove paints a hover look, and MouseLeave repaints a button from its IsDefault
 * flag, so click handlers reuse the partner's MouseLeave to draw it as unselected. The DeltaOff
 * button has only its hover handlers here.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using SolreRa;


namespace SolreRa
{
    public partial class Indicators : Window
    {
        //////// SUMMARY BAR ////////
        
        // On/off delta bar
        private void DeltaOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            // Set the default state
            if (DeltaOffButton.IsDefault==true) { DeltaOffButton.FontWeight = FontWeights.Bold; }
            else                                { DeltaOffButton.FontWeight = FontWeights.Normal; }
            
            // Hover look used by every button in this file: opaque white text (alpha 255, all
            // channels 255) on a red-tinted background (200, 90, 90). The weight set just above
            // keeps a selected button bold while it is hovered.
            DeltaOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            DeltaOffButton.Background = new SolidColorBrush(Color.FromArgb(255, 200, 90, 90));
        }

        /// <summary>
        /// Restores the resting look after hover. The branch depends on IsDefault, which the click
        /// handlers use as the selected flag. Neither sender nor e is read, so callers may pass
        /// null for both.
        /// </summary>
        private void DeltaOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // Set the default state
            if (DeltaOffButton.IsDefault==true)
            { 
                DeltaOffButton.FontWeight  = FontWeights.Bold;
                // Selected resting look: bold text in dark grey (32, 32, 32).
                DeltaOffButton.Foreground  = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
            else
            { 
                // Unselected resting look: light blue background (140, 200, 240) with
                // normal-weight dark grey text. Every unselected button in this file looks the
                // same.
                DeltaOffButton.Background  = new SolidColorBrush(Color.FromArgb(255, 140, 200, 240));
                DeltaOffButton.FontWeight  = FontWeights.Normal;
                DeltaOffButton.Foreground  = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
        }



        // On/off cumulative delta bar
        public void CumDeltaOnButton_Click(object sender, RoutedEventArgs e)
        {
            // The partner is cleared and this button is set before the partner's MouseLeave runs
            // below, so that call sees IsDefault false and paints the partner as unselected. In
            // WPF, IsDefault also makes a button respond to the Enter key, so the selected side of
            // each pair gets that behaviour too.
            CumDeltaOffButton.IsDefault = false;
            CumDeltaOnButton.IsDefault = true;

            // The clicked button is still under the pointer, so only its text colour and weight
            // change to the selected look here. Its background is left as the hover handlers
            // painted it.
            CumDeltaOnButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            CumDeltaOnButton.FontWeight = FontWeights.Bold;
            // Repaints the Off partner through its MouseLeave handler, passing nulls because that
            // handler ignores its arguments. For example, if Off was selected it had bold text;
            // now, with IsDefault false, it gets the light blue background and normal weight.
            CumDeltaOffButton_MouseLeave(null, null);

            // The On button stores 1 and the Off button stores 0 in this static field. The field
            // is written before the restart call, so anything the restart reads from it already
            // holds the new choice.
            TorraVia.Summary_CumDelta = 1;
            // MainWindow is cast directly. If the main window is not a TorraVia, the cast throws
            // InvalidCastException. If MainWindow is null, the cast gives null and the next call
            // throws NullReferenceException.
            TorraVia CDW = (TorraVia)App.Current.MainWindow;
            // The clicked button is passed on as the sender of the summary restart.
            CDW.IndicatorsSummary_Restart(sender);
        }

        /// <summary>
        /// Runs on every pointer move over the button, so new brushes are built each time. The
        /// result depends only on IsDefault, so repeated calls leave the same look.
        /// </summary>
        private void CumDeltaOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            // Set the default state
            if (CumDeltaOnButton.IsDefault==true) { CumDeltaOnButton.FontWeight = FontWeights.Bold; }
            else                                  { CumDeltaOnButton.FontWeight = FontWeights.Normal; }
            
            CumDeltaOnButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            CumDeltaOnButton.Background = new SolidColorBrush(Color.FromArgb(255, 200, 90, 90));
        }

        /// <summary>
        /// Called by WPF when the pointer leaves, and by CumDeltaOffButton_Click with null
        /// arguments after it clears this button's IsDefault.
        /// </summary>
        private void CumDeltaOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // Set the default state
            if (CumDeltaOnButton.IsDefault==true)
            { 
                CumDeltaOnButton.FontWeight  = FontWeights.Bold;
                CumDeltaOnButton.Foreground  = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
            else
            { 
                CumDeltaOnButton.Background  = new SolidColorBrush(Color.FromArgb(255, 140, 200, 240));
                CumDeltaOnButton.FontWeight  = FontWeights.Normal;
                CumDeltaOnButton.Foreground  = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
        }

        

        /// <summary>
        /// Mirror of CumDeltaOnButton_Click. It selects Off, repaints On as unselected and stores 0
        /// before restarting the summary.
        /// </summary>
        public void CumDeltaOffButton_Click(object sender, RoutedEventArgs e)
        {
            // The flags are swapped before CumDeltaOnButton_MouseLeave runs, so that handler takes
            // its unselected branch.
            CumDeltaOffButton.IsDefault = true;
            CumDeltaOnButton.IsDefault = false;

            CumDeltaOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            CumDeltaOffButton.FontWeight = FontWeights.Bold;
            CumDeltaOnButton_MouseLeave(null, null);

            // Zero is written here; the On click writes 1. These are the only two values these
            // handlers store.
            TorraVia.Summary_CumDelta = 0;
            TorraVia CDW = (TorraVia)App.Current.MainWindow;
            CDW.IndicatorsSummary_Restart(sender);
        }

        /// <summary>
        /// Declared public, unlike most hover handlers here, but the body is the same: bold only
        /// when selected, then the hover colours.
        /// </summary>
        public void CumDeltaOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            // Set the default state
            if (CumDeltaOffButton.IsDefault==true) { CumDeltaOffButton.FontWeight = FontWeights.Bold; }
            else                                   { CumDeltaOffButton.FontWeight = FontWeights.Normal; }
            
            CumDeltaOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            CumDeltaOffButton.Background = new SolidColorBrush(Color.FromArgb(255, 200, 90, 90));
        }

        /// <summary>
        /// Also called by CumDeltaOnButton_Click with null arguments, right after this button's
        /// IsDefault has been set false.
        /// </summary>
        private void CumDeltaOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // Set the default state
            if (CumDeltaOffButton.IsDefault==true)
            { 
                CumDeltaOffButton.FontWeight  = FontWeights.Bold;
                CumDeltaOffButton.Foreground  = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
            else
            { 
                CumDeltaOffButton.Background  = new SolidColorBrush(Color.FromArgb(255, 140, 200, 240));
                CumDeltaOffButton.FontWeight  = FontWeights.Normal;
                CumDeltaOffButton.Foreground  = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
        }



        // On/off delta min-max
        public void DeltaMinMaxOnButton_Click(object sender, RoutedEventArgs e)
        {
            // Same order as the other On clicks: clear the partner, mark this button, then repaint
            // the partner via its MouseLeave.
            DeltaMinMaxOffButton.IsDefault = false;
            DeltaMinMaxOnButton.IsDefault = true;

            DeltaMinMaxOnButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            DeltaMinMaxOnButton.FontWeight = FontWeights.Bold;
            // DeltaMinMaxOffButton_MouseLeave reads IsDefault, which is already false here, so it
            // applies the light blue, normal-weight look.
            DeltaMinMaxOffButton_MouseLeave(null, null);

            // Stores 1 for the delta min-max option before the summary restart; the Off click
            // stores 0.
            TorraVia.Summary_DeltaMinMax = 1;
            TorraVia CDW = (TorraVia)App.Current.MainWindow;
            // Restarts the summary indicators on the main window, with the same cast as in the
            // other click handlers.
            CDW.IndicatorsSummary_Restart(sender);
        }

        private void DeltaMinMaxOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            // Set the default state
            if (DeltaMinMaxOnButton.IsDefault==true) { DeltaMinMaxOnButton.FontWeight = FontWeights.Bold; }
            else                                     { DeltaMinMaxOnButton.FontWeight = FontWeights.Normal; }
            
            DeltaMinMaxOnButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            DeltaMinMaxOnButton.Background = new SolidColorBrush(Color.FromArgb(255, 200, 90, 90));
        }

        private void DeltaMinMaxOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // Set the default state
            if (DeltaMinMaxOnButton.IsDefault==true)
            { 
                DeltaMinMaxOnButton.FontWeight  = FontWeights.Bold;
                DeltaMinMaxOnButton.Foreground  = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
            else
            { 
                DeltaMinMaxOnButton.Background  = new SolidColorBrush(Color.FromArgb(255, 140, 200, 240));
                DeltaMinMaxOnButton.FontWeight  = FontWeights.Normal;
                DeltaMinMaxOnButton.Foreground  = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
        }



        /// <summary>
        /// Off side of the delta min-max pair. It matches DeltaMinMaxOnButton_Click with the roles
        /// and the stored value swapped.
        /// </summary>
        public void DeltaMinMaxOffButton_Click(object sender, RoutedEventArgs e)
        {
            DeltaMinMaxOffButton.IsDefault = true;
            DeltaMinMaxOnButton.IsDefault = false;

            DeltaMinMaxOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            DeltaMinMaxOffButton.FontWeight = FontWeights.Bold;
            // The partner's IsDefault was cleared two statements above, so this call paints it as
            // unselected.
            DeltaMinMaxOnButton_MouseLeave(null, null);

            // Stores 0 so that a later summary restart sees the min-max option as off.
            TorraVia.Summary_DeltaMinMax = 0;
            TorraVia CDW = (TorraVia)App.Current.MainWindow;
            CDW.IndicatorsSummary_Restart(sender);
        }

        private void DeltaMinMaxOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            // Set the default state
            if (DeltaMinMaxOffButton.IsDefault==true) { DeltaMinMaxOffButton.FontWeight = FontWeights.Bold; }
            else                                      { DeltaMinMaxOffButton.FontWeight = FontWeights.Normal; }
            
            DeltaMinMaxOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            DeltaMinMaxOffButton.Background = new SolidColorBrush(Color.FromArgb(255, 200, 90, 90));
        }

        private void DeltaMinMaxOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // Set the default state
            if (DeltaMinMaxOffButton.IsDefault==true)
            { 
                DeltaMinMaxOffButton.FontWeight  = FontWeights.Bold;
                DeltaMinMaxOffButton.Foreground  = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
            else
            { 
                DeltaMinMaxOffButton.Background  = new SolidColorBrush(Color.FromArgb(255, 140, 200, 240));
                DeltaMinMaxOffButton.FontWeight  = FontWeights.Normal;
                DeltaMinMaxOffButton.Foreground  = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
        }



        // On/off date
        public void DateOnButton_Click(object sender, RoutedEventArgs e)
        {
            // The date pair follows the same select, repaint, store and restart pattern as the
            // cumulative delta pair.
            DateOffButton.IsDefault = false;
            DateOnButton.IsDefault = true;

            DateOnButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            DateOnButton.FontWeight = FontWeights.Bold;
            // Uses the Off button's MouseLeave for repainting, so the unselected look is defined
            // only in the MouseLeave handlers.
            DateOffButton_MouseLeave(null, null);

            // Stores 1 in the date field; DateOffButton_Click stores 0 in the same field.
            TorraVia.Summary_Date = 1;
            TorraVia CDW = (TorraVia)App.Current.MainWindow;
            CDW.IndicatorsSummary_Restart(sender);
        }

        private void DateOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            // Set the default state
            if (DateOnButton.IsDefault==true) { DateOnButton.FontWeight = FontWeights.Bold; }
            else                              { DateOnButton.FontWeight = FontWeights.Normal; }
            
            DateOnButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            DateOnButton.Background = new SolidColorBrush(Color.FromArgb(255, 200, 90, 90));
        }

        private void DateOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // Set the default state
            if (DateOnButton.IsDefault==true)
            { 
                DateOnButton.FontWeight  = FontWeights.Bold;
                DateOnButton.Foreground  = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
            else
            { 
                DateOnButton.Background  = new SolidColorBrush(Color.FromArgb(255, 140, 200, 240));
                DateOnButton.FontWeight  = FontWeights.Normal;
                DateOnButton.Foreground  = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
        }



        // On/off date
        public void DateOffButton_Click(object sender, RoutedEventArgs e)
        {
            // Marks Off as selected and On as not, before On's MouseLeave repaints it.
            DateOffButton.IsDefault = true;
            DateOnButton.IsDefault = false;

            DateOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            DateOffButton.FontWeight = FontWeights.Bold;
            DateOnButton_MouseLeave(null, null);

            // Written before IndicatorsSummary_Restart, as in every click handler in this file.
            TorraVia.Summary_Date = 0;
            TorraVia CDW = (TorraVia)App.Current.MainWindow;
            CDW.IndicatorsSummary_Restart(sender);
        }

        private void DateOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            // Set the default state
            if (DateOffButton.IsDefault==true) { DateOffButton.FontWeight = FontWeights.Bold; }
            else                               { DateOffButton.FontWeight = FontWeights.Normal; }
            
            DateOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            DateOffButton.Background = new SolidColorBrush(Color.FromArgb(255, 200, 90, 90));
        }

        private void DateOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // Set the default state
            if (DateOffButton.IsDefault==true)
            { 
                DateOffButton.FontWeight  = FontWeights.Bold;
                DateOffButton.Foreground  = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
            else
            { 
                DateOffButton.Background  = new SolidColorBrush(Color.FromArgb(255, 140, 200, 240));
                DateOffButton.FontWeight  = FontWeights.Normal;
                DateOffButton.Foreground  = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
        }



        // On/off time
        public void TimeOnButton_Click(object sender, RoutedEventArgs e)
        {
            // The time pair repeats the pattern: the flag swap comes first so the later MouseLeave
            // call picks the right branch.
            TimeOffButton.IsDefault = false;
            TimeOnButton.IsDefault = true;

            TimeOnButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            TimeOnButton.FontWeight = FontWeights.Bold;
            // Paints the Off partner with the unselected look; passing null is allowed because the
            // handler never touches its arguments.
            TimeOffButton_MouseLeave(null, null);

            // Stores 1 in the time field before restarting the summary.
            TorraVia.Summary_Time = 1;
            TorraVia CDW = (TorraVia)App.Current.MainWindow;
            CDW.IndicatorsSummary_Restart(sender);
        }

        private void TimeOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            // Set the default state
            if (TimeOnButton.IsDefault==true) { TimeOnButton.FontWeight = FontWeights.Bold; }
            else                              { TimeOnButton.FontWeight = FontWeights.Normal; }
            
            TimeOnButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            TimeOnButton.Background = new SolidColorBrush(Color.FromArgb(255, 200, 90, 90));
        }

        private void TimeOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // Set the default state
            if (TimeOnButton.IsDefault==true)
            { 
                TimeOnButton.FontWeight  = FontWeights.Bold;
                TimeOnButton.Foreground  = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
            else
            { 
                TimeOnButton.Background  = new SolidColorBrush(Color.FromArgb(255, 140, 200, 240));
                TimeOnButton.FontWeight  = FontWeights.Normal;
                TimeOnButton.Foreground  = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
        }



        // On/off time
        public void TimeOffButton_Click(object sender, RoutedEventArgs e)
        {
            // Off side of the time pair, with the same steps as TimeOnButton_Click.
            TimeOffButton.IsDefault = true;
            TimeOnButton.IsDefault = false;

            TimeOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            TimeOffButton.FontWeight = FontWeights.Bold;
            TimeOnButton_MouseLeave(null, null);

            // Stores 0 in the time field; only these two handlers write it here.
            TorraVia.Summary_Time = 0;
            TorraVia CDW = (TorraVia)App.Current.MainWindow;
            CDW.IndicatorsSummary_Restart(sender);
        }

        private void TimeOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            // Set the default state
            if (TimeOffButton.IsDefault==true) { TimeOffButton.FontWeight = FontWeights.Bold; }
            else                               { TimeOffButton.FontWeight = FontWeights.Normal; }
            
            TimeOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            TimeOffButton.Background = new SolidColorBrush(Color.FromArgb(255, 200, 90, 90));
        }

        private void TimeOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // Set the default state
            if (TimeOffButton.IsDefault==true)
            { 
                TimeOffButton.FontWeight  = FontWeights.Bold;
                TimeOffButton.Foreground  = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
            else
            { 
                TimeOffButton.Background  = new SolidColorBrush(Color.FromArgb(255, 140, 200, 240));
                TimeOffButton.FontWeight  = FontWeights.Normal;
                TimeOffButton.Foreground  = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
        }





        //////// MARKET PROFILE ////////

        // On/off volume profile
        public void VolumeProfileOnButton_Click(object sender, RoutedEventArgs e)
        {
            // The volume profile pair stores a bool instead of an int and calls the market profile
            // restart instead of the summary restart. The button handling is the same as in the
            // summary pairs.
            VolumeProfileOffButton.IsDefault = false;
            VolumeProfileOnButton.IsDefault = true;

            VolumeProfileOnButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            VolumeProfileOnButton.FontWeight = FontWeights.Bold;
            // Repaints the Off partner as unselected; its IsDefault was cleared above.
            VolumeProfileOffButton_MouseLeave(null, null);

            // Set to true before IndicatorsMarketProfile_Restart runs, so the restart can read the
            // new state.
            TorraVia.MarketProfile_Show_onTheChart = true;
            TorraVia CDW = (TorraVia)App.Current.MainWindow;
            // Uses the same direct cast of MainWindow as the summary handlers and fails the same
            // way if the main window is not a TorraVia.
            CDW.IndicatorsMarketProfile_Restart(sender);
        }

        private void VolumeProfileOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            // Set the default state
            if (VolumeProfileOnButton.IsDefault==true) { VolumeProfileOnButton.FontWeight = FontWeights.Bold; }
            else                                       { VolumeProfileOnButton.FontWeight = FontWeights.Normal; }
            
            VolumeProfileOnButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            VolumeProfileOnButton.Background = new SolidColorBrush(Color.FromArgb(255, 200, 90, 90));
        }

        private void VolumeProfileOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // Set the default state
            if (VolumeProfileOnButton.IsDefault==true)
            { 
                VolumeProfileOnButton.FontWeight  = FontWeights.Bold;
                VolumeProfileOnButton.Foreground  = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
            else
            { 
                VolumeProfileOnButton.Background  = new SolidColorBrush(Color.FromArgb(255, 140, 200, 240));
                VolumeProfileOnButton.FontWeight  = FontWeights.Normal;
                VolumeProfileOnButton.Foreground  = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
        }



        // On/off volume profile
        public void VolumeProfileOffButton_Click(object sender, RoutedEventArgs e)
        {
            // Mirror of VolumeProfileOnButton_Click: selects Off, repaints On as unselected and
            // stores false.
            VolumeProfileOffButton.IsDefault = true;
            VolumeProfileOnButton.IsDefault = false;

            VolumeProfileOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            VolumeProfileOffButton.FontWeight = FontWeights.Bold;
            // Runs after both IsDefault values are updated, so the On button gets the unselected
            // look.
            VolumeProfileOnButton_MouseLeave(null, null);

            // false is stored here and true by the On click; the market profile restart follows.
            TorraVia.MarketProfile_Show_onTheChart = false;
            TorraVia CDW = (TorraVia)App.Current.MainWindow;
            CDW.IndicatorsMarketProfile_Restart(sender);
        }

        private void VolumeProfileOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            // Set the default state
            if (VolumeProfileOffButton.IsDefault==true) { VolumeProfileOffButton.FontWeight = FontWeights.Bold; }
            else                                        { VolumeProfileOffButton.FontWeight = FontWeights.Normal; }
            
            VolumeProfileOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            VolumeProfileOffButton.Background = new SolidColorBrush(Color.FromArgb(255, 200, 90, 90));
        }

        /// <summary>
        /// Last resting-look handler. It is called by WPF on pointer leave and by
        /// VolumeProfileOnButton_Click with null arguments.
        /// </summary>
        private void VolumeProfileOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // Set the default state
            if (VolumeProfileOffButton.IsDefault==true)
            { 
                VolumeProfileOffButton.FontWeight  = FontWeights.Bold;
                VolumeProfileOffButton.Foreground  = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
            else
            { 
                VolumeProfileOffButton.Background  = new SolidColorBrush(Color.FromArgb(255, 140, 200, 240));
                VolumeProfileOffButton.FontWeight  = FontWeights.Normal;
                VolumeProfileOffButton.Foreground  = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            }
        }
    }
};
