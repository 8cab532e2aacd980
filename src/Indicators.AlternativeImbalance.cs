/*
 * Handles the controls of the indicator settings window for three chart features: an alternative
 * imbalance display, unfinished auctions, and footer rows of volume and delta values. The settings
 * live in static fields on TorraVia. After a setting changes, the handlers ask the main window,
 * reached through Application.Current.MainWindow, to rebuild the matching indicator. The
 * unfinished auction sliders copy their rounded value into a text box as they move. A setting is
 * saved only when the mouse leaves a slider or a text box loses focus. Footer settings come in
 * On/Off button pairs, where IsDefault marks the selected button and decides how the hover and
 * leave handlers style it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SolreRa;

/// <summary>
/// Interaction logic for Indicators.xaml
/// </summary>
public partial class Indicators : Window
{
    #region Alternative Imbalances

    /// <summary>
    /// Flips the shared show flag before AltActivateImbalance runs, so that call sees the new
    /// state; a second click restores the original state.
    /// </summary>
    public void AltActivateOnChartButton_Click(object sender, RoutedEventArgs e)
    {
        TorraVia.Alternative_Imbalance_Show = !TorraVia.Alternative_Imbalance_Show;
        AltActivateImbalance(sender);
    }

    /// <summary>
    /// Hover styling only; the MouseLeave handler below puts back the resting colour and normal
    /// weight.
    /// </summary>
    private void AltActivateOnChartButton_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
    {
        AltActivateOnChartButton.FontWeight = FontWeights.Bold;
        AltActivateOnChartButton.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 200, 90, 90));
    }

    private void AltActivateOnChartButton_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
    {
        AltActivateOnChartButton.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 90, 150, 190));
        AltActivateOnChartButton.FontWeight = FontWeights.Normal;
    }

    /// <summary>
    /// Saves the ratio in AltRatioValue when the pointer leaves the slider. StringToDouble parses
    /// the text and the result is rounded to one decimal, so "2.46" becomes 2.5. Only a value that
    /// differs from the stored ratio is clamped into the slider's range and saved. The chart is
    /// rebuilt only while the display is shown.
    /// </summary>
    private void AltRatioSlider_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
    {
        AltImbalanceMajorValue_Check();

        double vt = Math.Round((Application.Current.MainWindow as TorraVia).StringToDouble(AltRatioValue.Text), 1);

        // The check runs before clamping. With a maximum of 10, an entry of 99 passes here, is
        // clamped to 10 and is saved again even when 10 was already stored.
        if (vt != TorraVia.Alternative_Imbalance_Current_RatioK)
        {
            if (vt > AltRatioSlider.Maximum)
                vt = AltRatioSlider.Maximum;
            if (vt < AltRatioSlider.Minimum)
                vt = AltRatioSlider.Minimum;
            TorraVia.Alternative_Imbalance_Current_RatioK = vt;

            // While the display is hidden, the new value is only stored and no restart is
            // requested.
            if (TorraVia.Alternative_Imbalance_Show)
                (Application.Current.MainWindow as TorraVia).Alternative_IndicatorsImbalance_Restart(sender);
        }
    }

    /// <summary>
    /// Same save pattern for the major threshold, rounded to a whole number. Math.Round defaults to
    /// banker's rounding, so "12.5" gives 12 and "13.5" gives 14.
    /// </summary>
    private void AltMajorSlider_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
    {
        AltImbalanceMajorValue_Check();

        int vt = (int) Math.Round((Application.Current.MainWindow as TorraVia).StringToDouble(AltMajorValue.Text), 0);

        if (vt != TorraVia.Alternative_ImbalanceMajorValue)
        {
            // The cast truncates the slider bound, so a fractional Maximum such as 99.9 stores 99.
            if (vt > AltMajorSlider.Maximum)
                vt = (int) AltMajorSlider.Maximum;
            if (vt < AltMajorSlider.Minimum)
                vt = (int) AltMajorSlider.Minimum;
            TorraVia.Alternative_ImbalanceMajorValue = vt;

            if (TorraVia.Alternative_Imbalance_Show)
                (Application.Current.MainWindow as TorraVia).Alternative_IndicatorsImbalance_Restart(sender);
        }
    }

    /// <summary>
    /// Same save pattern for the minor threshold; for example "7.6" is rounded to 8 before the
    /// comparison.
    /// </summary>
    private void AltMinorSlider_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
    {
        AltImbalanceMajorValue_Check();

        int vt = (int) Math.Round((Application.Current.MainWindow as TorraVia).StringToDouble(AltMinorValue.Text), 0);

        if (vt != TorraVia.Alternative_ImbalanceMinorValue)
        {
            if (vt > AltMinorSlider.Maximum)
                vt = (int) AltMinorSlider.Maximum;
            if (vt < AltMinorSlider.Minimum)
                vt = (int) AltMinorSlider.Minimum;
            TorraVia.Alternative_ImbalanceMinorValue = vt;

            if (TorraVia.Alternative_Imbalance_Show)
                (Application.Current.MainWindow as TorraVia).Alternative_IndicatorsImbalance_Restart(sender);
        }
    }

    #endregion Alternative Imbalances

    #region Unfinished Auctions

    /// <summary>
    /// Shared by the click handler. The button label names the action the next click will take, so
    /// while the auctions are shown it offers removal. The restart is requested whether the flag is
    /// now on or off.
    /// </summary>
    public void UnfinishedAuction_Activate(object sender)
    {
        UnfActivateOnChartButton.FontWeight = FontWeights.Bold;
        if (TorraVia.Unfinished_Auctions_Show)
            UnfActivateOnChartButton.Content = "Remove Unfinished Auction";
        else
            UnfActivateOnChartButton.Content = "Activate Unfinished Auction";

        (Application.Current.MainWindow as TorraVia).UnfinishedAuction_Restart(sender);
    }

    /// <summary>
    /// Toggles the shared flag first, so the label and the restart both see the new state.
    /// </summary>
    public void UnfActivateOnChartButton_Click(object sender, RoutedEventArgs e)
    {
        TorraVia.Unfinished_Auctions_Show = !TorraVia.Unfinished_Auctions_Show;
        UnfinishedAuction_Activate(sender);
    }

    private void UnfActivateOnChartButton_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
    {
        UnfActivateOnChartButton.FontWeight = FontWeights.Bold;
        UnfActivateOnChartButton.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 200, 90, 90));
    }

    private void UnfActivateOnChartButton_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
    {
        UnfActivateOnChartButton.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 90, 150, 190));
        UnfActivateOnChartButton.FontWeight = FontWeights.Normal;
    }

    /// <summary>
    /// Shows a warning when the whole-number major text is below the minor text; major "5" and
    /// minor "10" give "Major value is less than Minor value: 10". The label is cleared first, so a
    /// valid pair leaves it empty. Text that Convert.ToInt32 rejects, such as "7.5" or an empty
    /// box, throws inside the try and also leaves it empty. The null check returns early while the
    /// label is not yet assigned.
    /// </summary>
    public void UnfMajorValue_Check()
    {
        if (UnfMajorWarning == null)
            return;

        UnfMajorWarning.Content = "";
        try
        {
            if (Convert.ToInt32(UnfMajorValue.Text) < Convert.ToInt32(UnfMinorValue.Text))
                UnfMajorWarning.Content = "Major value is less than Minor value: " + UnfMinorValue.Text;
        }
        catch { }
    }

    /// <summary>
    /// Copies the slider into the box as a whole number without saving it. The null check covers
    /// calls made before those named elements are assigned, as can happen while the XAML is
    /// loading. While the auctions are shown, the warning label is reused to prompt a mouse move,
    /// because only the MouseLeave handler updates the chart.
    /// </summary>
    private void UnfMinorSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
        if (UnfMinorValue == null || UnfMinorSlider == null)
            return;

        UnfMinorValue.Text = Math.Round(UnfMinorSlider.Value, 0).ToString();

        if (TorraVia.Unfinished_Auctions_Show)
            UnfMajorWarning.Content = "[ Move mouse here to update chart ! ]";
    }

    /// <summary>
    /// Runs on both focus gain and focus loss, but acts only on loss. If parsing throws, vt stays 0
    /// and is then raised to the slider minimum. Typed values outside the range are clamped, so 500
    /// with a maximum of 100 becomes 100.
    /// </summary>
    private void UnfMinorValue_IsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (!UnfMinorValue.IsKeyboardFocused)
        {
            double vt = 0;
            string vs = UnfMinorValue.Text;

            try
            {
                vt = Math.Round((Application.Current.MainWindow as TorraVia).StringToDouble(vs), 0);
            }
            catch
            {
            }

            if (vt < UnfMinorSlider.Minimum)
                vt = UnfMinorSlider.Minimum;
            if (vt > UnfMinorSlider.Maximum)
                vt = UnfMinorSlider.Maximum;
            // Setting the slider fires ValueChanged, which rewrites the box and may post the
            // prompt. The box is then set from vt, and the save below runs UnfMajorValue_Check,
            // which clears that prompt again.
            UnfMinorSlider.Value = vt;

            if (sender is TextBox Box)
                Box.Text = vt.ToString();

            // Null arguments are enough, because the MouseLeave handler reads neither itself; it
            // only passes the null sender on to UnfinishedAuction_Restart.
            UnfMinorSlider_MouseLeave(null, null);
        }
    }

    /// <summary>
    /// Saves the minor value to Unfinished_Auction_CustomMinor_Value with the same
    /// compare-then-clamp steps as the imbalance sliders. It starts with UnfMajorValue_Check, so
    /// the warning reflects the current pair.
    /// </summary>
    private void UnfMinorSlider_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
    {
        UnfMajorValue_Check();

        int vt = (int) Math.Round((Application.Current.MainWindow as TorraVia).StringToDouble(UnfMinorValue.Text), 0);

        if (vt != TorraVia.Unfinished_Auction_CustomMinor_Value)
        {
            if (vt > UnfMinorSlider.Maximum)
                vt = (int) UnfMinorSlider.Maximum;
            if (vt < UnfMinorSlider.Minimum)
                vt = (int) UnfMinorSlider.Minimum;
            TorraVia.Unfinished_Auction_CustomMinor_Value = vt;

            if (TorraVia.Unfinished_Auctions_Show)
                (Application.Current.MainWindow as TorraVia).UnfinishedAuction_Restart(sender);
        }
    }

    /// <summary>
    /// Copies the major slider into its box; the prompt again tells the user that the chart waits
    /// for the MouseLeave save.
    /// </summary>
    private void UnfMajorSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
        if (UnfMajorValue == null || UnfMajorSlider == null)
            return;

        UnfMajorValue.Text = Math.Round(UnfMajorSlider.Value, 0).ToString();
        if (TorraVia.Unfinished_Auctions_Show)
            UnfMajorWarning.Content = "[ Move mouse here to update chart ! ]";
    }

    /// <summary>
    /// Focus-loss handling for the major box, matching the minor one: parse, fall back to 0 on
    /// failure, clamp, then push the value into both slider and box.
    /// </summary>
    private void UnfMajorValue_IsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (!UnfMajorValue.IsKeyboardFocused)
        {
            double vt = 0;
            string vs = UnfMajorValue.Text;

            try
            {
                vt = Math.Round((Application.Current.MainWindow as TorraVia).StringToDouble(vs), 0);
            }
            catch
            {
            }

            if (vt < UnfMajorSlider.Minimum)
                vt = UnfMajorSlider.Minimum;
            if (vt > UnfMajorSlider.Maximum)
                vt = UnfMajorSlider.Maximum;
            UnfMajorSlider.Value = vt;

            if (sender is TextBox Box)
                Box.Text = vt.ToString();

            // The save call below runs this same check again as its first step.
            UnfMajorValue_Check();
            UnfMajorSlider_MouseLeave(null, null);
        }
    }

    /// <summary>
    /// Saves the major value to Unfinished_Auction_CustomMajor_Value. A change restarts the auction
    /// indicator only while it is shown.
    /// </summary>
    private void UnfMajorSlider_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
    {
        UnfMajorValue_Check();

        int vt = (int) Math.Round((Application.Current.MainWindow as TorraVia).StringToDouble(UnfMajorValue.Text), 0);

        if (vt != TorraVia.Unfinished_Auction_CustomMajor_Value)
        {
            if (vt > UnfMajorSlider.Maximum)
                vt = (int) UnfMajorSlider.Maximum;
            if (vt < UnfMajorSlider.Minimum)
                vt = (int) UnfMajorSlider.Minimum;
            TorraVia.Unfinished_Auction_CustomMajor_Value = vt;

            if (TorraVia.Unfinished_Auctions_Show)
                (Application.Current.MainWindow as TorraVia).UnfinishedAuction_Restart(sender);
        }
    }

    #endregion Unfinished Auctions

    #region Footer

    /// <summary>
    /// Marks On as the selected button of its pair through IsDefault, which the hover and leave
    /// handlers read. The selected button gets dark bold text, while its background is left as the
    /// hover colour from MouseMove. The Off button is then restyled through its leave handler,
    /// called with nulls since it reads neither argument. Finally the flag is set to 1 and the
    /// summary indicators are rebuilt.
    /// </summary>
    public void Footer_VolumesHistOnButton_Click(object sender, RoutedEventArgs e)
    {
        Footer_VolumesHistOffButton.IsDefault = false;
        Footer_VolumesHistOnButton.IsDefault = true;
        Footer_VolumesHistOnButton.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 32, 32, 32));
        Footer_VolumesHistOnButton.FontWeight = FontWeights.Bold;
        Footer_VolumesHistOffButton_MouseLeave(null, null);
        TorraVia.Footer_Volume_Histogram = 1;
        (Application.Current.MainWindow as TorraVia).IndicatorsSummary_Restart(sender);
    }

    /// <summary>
    /// Hover colours apply to both states; bold is kept only while this button is the selected one.
    /// </summary>
    private void Footer_VolumesHistOnButton_MouseMove(object sender, MouseEventArgs e)
    {
        if (Footer_VolumesHistOnButton.IsDefault)
            Footer_VolumesHistOnButton.FontWeight = FontWeights.Bold;
        else
            Footer_VolumesHistOnButton.FontWeight = FontWeights.Normal;
        Footer_VolumesHistOnButton.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 255, 255));
        Footer_VolumesHistOnButton.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 200, 90, 90));
    }

    /// <summary>
    /// A selected button keeps bold dark text and its current background. An unselected one returns
    /// to the light blue resting style with normal weight.
    /// </summary>
    private void Footer_VolumesHistOnButton_MouseLeave(object sender, MouseEventArgs e)
    {
        if (Footer_VolumesHistOnButton.IsDefault)
        {
            Footer_VolumesHistOnButton.FontWeight = FontWeights.Bold;
            Footer_VolumesHistOnButton.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 32, 32, 32));
        }
        else
        {
            Footer_VolumesHistOnButton.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 140, 200, 240));
            Footer_VolumesHistOnButton.FontWeight = FontWeights.Normal;
            Footer_VolumesHistOnButton.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 32, 32, 32));
        }
    }

    /// <summary>
    /// Mirror of the On click: selects Off, restyles On as unselected, stores 0 and rebuilds the
    /// summary.
    /// </summary>
    public void Footer_VolumesHistOffButton_Click(object sender, RoutedEventArgs e)
    {
        Footer_VolumesHistOffButton.IsDefault = true;
        Footer_VolumesHistOnButton.IsDefault = false;
        Footer_VolumesHistOffButton.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 32, 32, 32));
        Footer_VolumesHistOffButton.FontWeight = FontWeights.Bold;
        Footer_VolumesHistOnButton_MouseLeave(null, null);
        TorraVia.Footer_Volume_Histogram = 0;
        (Application.Current.MainWindow as TorraVia).IndicatorsSummary_Restart(sender);
    }

    /// <summary>
    /// Same hover styling as the On button, with bold kept only for the selected button.
    /// </summary>
    private void Footer_VolumesHistOffButton_MouseMove(object sender, MouseEventArgs e)
    {
        if (Footer_VolumesHistOffButton.IsDefault)
            Footer_VolumesHistOffButton.FontWeight = FontWeights.Bold;
        else
            Footer_VolumesHistOffButton.FontWeight = FontWeights.Normal;
        Footer_VolumesHistOffButton.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 255, 255));
        Footer_VolumesHistOffButton.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 200, 90, 90));
    }

    /// <summary>
    /// Same leave logic as its partner, so whichever button lost the selection falls back to the
    /// resting style.
    /// </summary>
    private void Footer_VolumesHistOffButton_MouseLeave(object sender, MouseEventArgs e)
    {
        if (Footer_VolumesHistOffButton.IsDefault)
        {
            Footer_VolumesHistOffButton.FontWeight = FontWeights.Bold;
            Footer_VolumesHistOffButton.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 32, 32, 32));
        }
        else
        {
            Footer_VolumesHistOffButton.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 140, 200, 240));
            Footer_VolumesHistOffButton.FontWeight = FontWeights.Normal;
            Footer_VolumesHistOffButton.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 32, 32, 32));
        }
    }

    /// <summary>
    /// Same pair pattern for Footer_Volume: selects On, restyles Off as unselected, stores 1 and
    /// rebuilds.
    /// </summary>
    public void Footer_VolumesOnButton_Click(object sender, RoutedEventArgs e)
    {
        Footer_VolumesOffButton.IsDefault = false;
        Footer_VolumesOnButton.IsDefault = true;
        Footer_VolumesOnButton.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 32, 32, 32));
        Footer_VolumesOnButton.FontWeight = FontWeights.Bold;
        Footer_VolumesOffButton_MouseLeave(null, null);
        TorraVia.Footer_Volume = 1;
        (Application.Current.MainWindow as TorraVia).IndicatorsSummary_Restart(sender);
    }

    /// <summary>
    /// Hover styling; weight follows IsDefault so the selection still shows under the pointer.
    /// </summary>
    private void Footer_VolumesOnButton_MouseMove(object sender, MouseEventArgs e)
    {
        if (Footer_VolumesOnButton.IsDefault)
            Footer_VolumesOnButton.FontWeight = FontWeights.Bold;
        else
            Footer_VolumesOnButton.FontWeight = FontWeights.Normal;
        Footer_VolumesOnButton.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 255, 255));
        Footer_VolumesOnButton.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 200, 90, 90));
    }

    /// <summary>
    /// Also called with null arguments from the Off click to clear this button's selected look.
    /// </summary>
    private void Footer_VolumesOnButton_MouseLeave(object sender, MouseEventArgs e)
    {
        if (Footer_VolumesOnButton.IsDefault)
        {
            Footer_VolumesOnButton.FontWeight = FontWeights.Bold;
            Footer_VolumesOnButton.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 32, 32, 32));
        }
        else
        {
            Footer_VolumesOnButton.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 140, 200, 240));
            Footer_VolumesOnButton.FontWeight = FontWeights.Normal;
            Footer_VolumesOnButton.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 32, 32, 32));
        }
    }

    /// <summary>
    /// Selects Off for the volume row and stores 0 before the summary restart.
    /// </summary>
    public void Footer_VolumesOffButton_Click(object sender, RoutedEventArgs e)
    {
        Footer_VolumesOffButton.IsDefault = true;
        Footer_VolumesOnButton.IsDefault = false;
        Footer_VolumesOffButton.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 32, 32, 32));
        Footer_VolumesOffButton.FontWeight = FontWeights.Bold;
        Footer_VolumesOnButton_MouseLeave(null, null);
        TorraVia.Footer_Volume = 0;
        (Application.Current.MainWindow as TorraVia).IndicatorsSummary_Restart(sender);
    }

    /// <summary>
    /// Hover styling for the volume Off button.
    /// </summary>
    private void Footer_VolumesOffButton_MouseMove(object sender, MouseEventArgs e)
    {
        if (Footer_VolumesOffButton.IsDefault)
            Footer_VolumesOffButton.FontWeight = FontWeights.Bold;
        else
            Footer_VolumesOffButton.FontWeight = FontWeights.Normal;
        Footer_VolumesOffButton.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 255, 255));
        Footer_VolumesOffButton.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 200, 90, 90));
    }

    /// <summary>
    /// Also called with null arguments from the volume On click when the selection moves away from
    /// this button.
    /// </summary>
    private void Footer_VolumesOffButton_MouseLeave(object sender, MouseEventArgs e)
    {
        if (Footer_VolumesOffButton.IsDefault)
        {
            Footer_VolumesOffButton.FontWeight = FontWeights.Bold;
            Footer_VolumesOffButton.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 32, 32, 32));
        }
        else
        {
            Footer_VolumesOffButton.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 140, 200, 240));
            Footer_VolumesOffButton.FontWeight = FontWeights.Normal;
            Footer_VolumesOffButton.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 32, 32, 32));
        }
    }

    /// <summary>
    /// Same pair pattern for Footer_Delta_Histogram, storing 1.
    /// </summary>
    public void Footer_DeltaHistOnButton_Click(object sender, RoutedEventArgs e)
    {
        Footer_DeltaHistOffButton.IsDefault = false;
        Footer_DeltaHistOnButton.IsDefault = true;
        Footer_DeltaHistOnButton.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 32, 32, 32));
        Footer_DeltaHistOnButton.FontWeight = FontWeights.Bold;
        // The Off button's leave handler is called with null arguments, as in the other pairs.
        Footer_DeltaHistOffButton_MouseLeave(null, null);
        TorraVia.Footer_Delta_Histogram = 1;
        (Application.Current.MainWindow as TorraVia).IndicatorsSummary_Restart(sender);
    }

    private void Footer_DeltaHistOnButton_MouseMove(object sender, MouseEventArgs e)
    {
        if (Footer_DeltaHistOnButton.IsDefault)
            Footer_DeltaHistOnButton.FontWeight = FontWeights.Bold;
        else
            Footer_DeltaHistOnButton.FontWeight = FontWeights.Normal;
        Footer_DeltaHistOnButton.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 255, 255));
        Footer_DeltaHistOnButton.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 200, 90, 90));
    }

    private void Footer_DeltaHistOnButton_MouseLeave(object sender, MouseEventArgs e)
    {
        if (Footer_DeltaHistOnButton.IsDefault)
        {
            Footer_DeltaHistOnButton.FontWeight = FontWeights.Bold;
            Footer_DeltaHistOnButton.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 32, 32, 32));
        }
        else
        {
            Footer_DeltaHistOnButton.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 140, 200, 240));
            Footer_DeltaHistOnButton.FontWeight = FontWeights.Normal;
            Footer_DeltaHistOnButton.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 32, 32, 32));
        }
    }

    /// <summary>
    /// Selects Off for the delta histogram, restyles On through its leave handler and stores 0.
    /// </summary>
    public void Footer_DeltaHistOffButton_Click(object sender, RoutedEventArgs e)
    {
        Footer_DeltaHistOffButton.IsDefault = true;
        Footer_DeltaHistOnButton.IsDefault = false;
        Footer_DeltaHistOffButton.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 32, 32, 32));
        Footer_DeltaHistOffButton.FontWeight = FontWeights.Bold;
        Footer_DeltaHistOnButton_MouseLeave(null, null);
        TorraVia.Footer_Delta_Histogram = 0;
        (Application.Current.MainWindow as TorraVia).IndicatorsSummary_Restart(sender);
    }

    /// <summary>
    /// Hover styling for the delta histogram Off button; bold is kept only while it is selected.
    /// </summary>
    private void Footer_DeltaHistOffButton_MouseMove(object sender, MouseEventArgs e)
    {
        if (Footer_DeltaHistOffButton.IsDefault)
            Footer_DeltaHistOffButton.FontWeight = FontWeights.Bold;
        else
            Footer_DeltaHistOffButton.FontWeight = FontWeights.Normal;
        Footer_DeltaHistOffButton.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 255, 255));
        Footer_DeltaHistOffButton.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 200, 90, 90));
    }

    #endregion Footer
}
