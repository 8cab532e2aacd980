/*
 * Runs a two-button On/Off toggle for the footer time setting and restyles the footer date and
 * time buttons on hover and leave. IsDefault on each button is the shared selection flag. A click
 * marks its own button, clears the partner, and calls the partner's MouseLeave to repaint it as
 * unselected. It then writes TorraVia.Footer_Time and restarts the indicators summary on the main
 * window. MouseMove paints a hovered button white on red, and MouseLeave restores styling from
 * IsDefault.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace SolreRa
{
    public partial class Indicators : Window
    {
        // // //   Footer Date Button on Navigation Bar End
        private void Footer_DateOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // A selected button only gets its text reset here, so its background keeps whatever it
            // last had.
            if (Footer_DateOffButton.IsDefault)
            {
                Footer_DateOffButton.FontWeight = FontWeights.Bold;
                Footer_DateOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32)); // Black
            }
            else
            {
                // An unselected button returns to the light blue resting background with normal
                // weight.
                Footer_DateOffButton.Background = new SolidColorBrush(Color.FromArgb(255, 140, 200, 240)); // Light Blue
                Footer_DateOffButton.FontWeight = FontWeights.Normal;
                Footer_DateOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32)); // Black

            }

        }
        // // //   Footer Date Button on Navigation Bar End

        // // //  Footer Time Button on Navigation Bar Begin
        public void Footer_TimeOnButton_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the partner before marking this button keeps exactly one of the pair
            // flagged as selected.
            Footer_TimeOffButton.IsDefault = false;
            Footer_TimeOnButton.IsDefault = true;
            Footer_TimeOnButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32)); // Black Color
            Footer_TimeOnButton.FontWeight = FontWeights.Bold;
            // The leave handler ignores its arguments, so null is passed. Because Off was just
            // cleared, this repaints it light blue with normal weight.
            Footer_TimeOffButton_MouseLeave(null, null);

            // The new value is set before the restart call so it is already in place when the
            // summary restarts. 1 here pairs with 0 in the Off handler.
            TorraVia.Footer_Time = 1;
            // The cast throws InvalidCastException if the application's main window is not a
            // TorraVia.
            TorraVia mainWindow = (TorraVia)Application.Current.MainWindow;
            mainWindow.IndicatorsSummary_Restart(sender);
        }

        private void Footer_TimeOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            // Weight follows selection, but the hover colours are the same white on red either
            // way.
            if (Footer_TimeOnButton.IsDefault)
            {
                Footer_TimeOnButton.FontWeight = FontWeights.Bold;
            }
            else
            {
                Footer_TimeOnButton.FontWeight = FontWeights.Normal;
            }

            Footer_TimeOnButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255)); // White
            Footer_TimeOnButton.Background = new SolidColorBrush(Color.FromArgb(255, 200, 90, 90)); // Red
        }

        private void Footer_TimeOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // This reads IsDefault, so it gives the right result both on a real mouse leave and
            // when a click handler calls it directly to refresh this button.
            if (Footer_TimeOnButton.IsDefault)
            {
                Footer_TimeOnButton.FontWeight = FontWeights.Bold;
                Footer_TimeOnButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32)); // Black
            }
            else
            {
                Footer_TimeOnButton.Background = new SolidColorBrush(Color.FromArgb(255, 140, 200, 240)); // Light Blue
                Footer_TimeOnButton.FontWeight = FontWeights.Normal;
                Footer_TimeOnButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32)); // Black
            }
        }
        // == Footer Time Button on Navigation Bar End

        // == Footer Time Off Button on Navigation Bar Begin
        public void Footer_TimeOffButton_Click(object sender, RoutedEventArgs e)
        {
            // This mirrors the On handler: this button becomes the selected one and On is cleared.
            Footer_TimeOffButton.IsDefault = true;
            Footer_TimeOnButton.IsDefault = false;
            Footer_TimeOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32)); // Black Color
            Footer_TimeOffButton.FontWeight = FontWeights.Bold;
            // This repaints On as unselected now that its IsDefault is false.
            Footer_TimeOnButton_MouseLeave(null, null);

            // 0 records the off state before the summary restarts.
            TorraVia.Footer_Time = 0;
            TorraVia mainWindow = (TorraVia)Application.Current.MainWindow;
            mainWindow.IndicatorsSummary_Restart(sender);
        }

        private void Footer_TimeOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            // Same hover rule as the On button: bold only while selected.
            if (Footer_TimeOffButton.IsDefault)
            {
                Footer_TimeOffButton.FontWeight = FontWeights.Bold;
            }
            else
            {
                Footer_TimeOffButton.FontWeight = FontWeights.Normal;
            }

            Footer_TimeOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255)); // White
            Footer_TimeOffButton.Background = new SolidColorBrush(Color.FromArgb(255, 200, 90, 90)); // Red
        }

        private void Footer_TimeOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // A selected Off button keeps bold black text, and only an unselected one is reset to
            // light blue.
            if (Footer_TimeOffButton.IsDefault)
            {
                Footer_TimeOffButton.FontWeight = FontWeights.Bold;
                Footer_TimeOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32)); // Black
            }
            else
            {
                Footer_TimeOffButton.Background = new SolidColorBrush(Color.FromArgb(255, 140, 200, 240)); // Light Blue
                Footer_TimeOffButton.FontWeight = FontWeights.Normal;
                Footer_TimeOffButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32)); // Black
            }
        }
        // == Footer Time Off Button on Navigation Bar End
    }
}
