/*
 * Handles the imbalance controls of the indicators window: a ratio, a minor and a major value,
 * each with a slider and a text box, plus pairs of option buttons, for both the main and the
 * alternative imbalance. Moving a slider only copies its value into the text box and, while the
 * indicator is shown, puts a prompt in the warning label. The value is committed to static fields
 * on TorraVia, clamped to the slider range, when the mouse leaves the slider or keyboard focus
 * leaves the box. A commit restarts the indicator only while it is shown, whereas option buttons
 * and the activate button call their restart method without that check. The main window is reached
 * each time by casting Application.Current.MainWindow to TorraVia.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace SolreRa
{
    /// <summary>
    /// Interaction logic for Indicators.xaml
    /// </summary>
    public partial class Indicators : Window
    {
        /// <summary>
        /// Restores the resting style after a hover. IsDefault marks the chosen button of a pair.
        /// The chosen one keeps bold dark text and whatever background it already has. The other
        /// returns to the light blue background with normal weight.
        /// </summary>
        private void PriceAskAboveBidButton_MouseLeave(object sender, MouseEventArgs e)
        {
            if (PriceAskAboveBidButton.IsDefault)
            {
                PriceAskAboveBidButton.FontWeight = FontWeights.Bold;
                PriceAskAboveBidButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));//Color32
            }
            else
            {
                PriceAskAboveBidButton.Background = new SolidColorBrush(Color.FromArgb(255, 140, 200, 240));
                PriceAskAboveBidButton.FontWeight = FontWeights.Normal;
                PriceAskAboveBidButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));//Color32
            }
        }

        //RatioSlider ValueChange
        private void RatioSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            //Необходимо исключить вызов: при инициализации программы нет переменной RatioValue типа TextBox -> Exception!
            if (RatioValue != null && RatioSlider != null)
            {
                // The ratio is shown with one decimal, so a slider value of 2.46 appears as 2.5.
                // Only the text changes here; TorraVia.Imbalance_Current_RatioK is updated later
                // by RatioSlider_MouseLeave.
                RatioValue.Text = Math.Round(RatioSlider.Value, 1).ToString();

                //update warning
                if (TorraVia.Imbalance_Show_onTheChart)
                {
                    // The chart still uses the old ratio at this point, so the label asks for a
                    // mouse move, whose leave handler commits the value. ImbalanceMajorValue_Check
                    // clears the label first, so the prompt disappears once the value is
                    // committed.
                    ImbalanceMajorWarning.Content = "[ Move mouse here to update chart ! ]";
                }
            }
        }

        //RatioValue IsKeyboardFocusedChanged
        private void RatioValue_IsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //Leave
            if (!RatioValue.IsKeyboardFocused)
            {
                //Контроль, ввод допустимого значения ...
                double v = 0.0;
                // Reached only after focus has left the box, so typing alone never moves the
                // slider.
                string s = RatioValue.Text;
                try
                {
                    TorraVia EvraLorWindow = (TorraVia)Application.Current.MainWindow;
                    // If the cast or StringToDouble throws, the exception is swallowed and v stays
                    // 0.0 before the clamps below. A typed 3.47 becomes 3.5.
                    v = Math.Round(EvraLorWindow.StringToDouble(s), 1);
                }
                catch { }

                //Коррекция ...
                if (v < RatioSlider.Minimum) { v = RatioSlider.Minimum; }
                // The value is clamped here so that the box text written below matches the slider
                // exactly, rather than showing an out-of-range number the slider would not hold.
                if (v > RatioSlider.Maximum) { v = RatioSlider.Maximum; }

                // Assigning a different Value raises RatioSlider_ValueChanged, which rewrites
                // RatioValue.Text and may set the move-mouse prompt.
                RatioSlider.Value = v;

                //Обновить значение TextBox -> SliderMajor
                TextBox Box = sender as TextBox;
                // The clamped value is written back explicitly because, when v equals the current
                // slider value, no ValueChanged event fires and the box would still show the raw
                // typed text, such as 3.47 instead of 3.5. The next step commits through the
                // slider's leave handler with null arguments.
                if (Box != null) { Box.Text = v.ToString(); }

                //Обновить
                RatioSlider_MouseLeave(null, null);
            }
        }

        //Текст предупреждения для Major-а
        public void ImbalanceMajorValue_Check()
        {
            // Nothing to do while the label field is still null.
            if (ImbalanceMajorWarning == null) { return; }

            // Clearing first removes any earlier text, including the move-mouse prompt, even when
            // the parsing below throws or no warning applies.
            ImbalanceMajorWarning.Content = "";
            // Any failure is swallowed and leaves the label empty. Convert.ToInt32 accepts only
            // integer text, so a minor or major box holding 12.5 produces no warning at all.
            try
            {
                int minor = Convert.ToInt32(MinorValue.Text);  //takerVolumeByPrice;
                double ratio = Math.Round(((TorraVia)Application.Current.MainWindow).StringToDouble(RatioValue.Text), 1);
                // The cast truncates toward zero. Minor 7 with ratio 1.5 gives 10.5, so the
                // threshold is 10. Minor 10 with ratio 2.5 gives 25.
                int correctMajor = (int)(minor * ratio);

                int inputValue = Convert.ToInt32(MajorValue.Text);

                // The warning appears only when the major is below that product and
                // TorraVia.Source_Data is 0. For minor 10, ratio 2.5 and major 20, the label reads
                // "Actual Major minimum value is 25". The major value itself is not changed.
                if (inputValue < correctMajor && TorraVia.Source_Data == 0) { ImbalanceMajorWarning.Content = "Actual Major minimum value is " + correctMajor; }
            }
            catch { }
        }

        //MinorSlide ValueChange
        private void MinorSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            //Необходимо исключить вызов: при инициализации программы нет переменой типа TextBox -> Exception!
            if (MinorValue != null && MinorSlider != null)
            {
                // Minor is a whole number. Math.Round uses round-half-to-even, so a slider value
                // of 4.5 shows as 4 and 5.5 shows as 6.
                MinorValue.Text = Math.Round(MinorSlider.Value, 0).ToString();

                //update warning
                if (TorraVia.Imbalance_Show_onTheChart)
                {
                    // Same prompt as for the ratio. TorraVia.ImbalanceMinorValue changes only in
                    // MinorSlider_MouseLeave.
                    ImbalanceMajorWarning.Content = "[ Move mouse here to update chart ! ]";
                }
            }
        }
        //MinorValue IsKeyboardFocusedChanged
        private void MinorValue_IsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //Leave
            if (!MinorValue.IsKeyboardFocused)
            {
                //Контроль, ввод допустимого значения ...
                double v = 0.0;
                string s = MinorValue.Text;
                try
                {
                    TorraVia myWindow = (TorraVia)Application.Current.MainWindow;
                    // Rounded to a whole number to match the slider display. An exception leaves v
                    // at 0.0, which then goes through the clamps.
                    v = Math.Round(myWindow.StringToDouble(s), 0);
                }
                catch { }

                //Коррекция ...
                if (v < MinorSlider.Minimum) { v = MinorSlider.Minimum; }
                // This clamp keeps the written-back text equal to what the slider can hold.
                if (v > MinorSlider.Maximum) { v = MinorSlider.Maximum; }

                // This raises MinorSlider_ValueChanged only if the value actually differs.
                MinorSlider.Value = v;

                //Обновить значение TextBox -> SliderMajor
                TextBox Box = sender as TextBox;
                // Covers the case where the slider value did not change, so the box still shows
                // the typed text, such as 7.6 instead of 8.
                if (Box != null) { Box.Text = v.ToString(); }

                //Обновить
                MinorSlider_MouseLeave(null, null);
            }
        }

        //MajorValue ValueChange
        private void MajorSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            //Необходимо исключить вызов: при инициализации программы нет переменой типа TextBox -> Exception!
            if (MajorValue != null && MajorSlider != null)
            {
                // Whole-number display for the major, rounded half-to-even like the minor.
                MajorValue.Text = Math.Round(MajorSlider.Value, 0).ToString();

                //update warning
                if (TorraVia.Imbalance_Show_onTheChart)
                {
                    // The major is committed to TorraVia.ImbalanceMajorValue only in
                    // MajorSlider_MouseLeave.
                    ImbalanceMajorWarning.Content = "[ Move mouse here to update chart ! ]";
                }
            }
        }
        //MajorValue IsKeyboardFocusedChanged
        private void MajorValue_IsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //Leave
            if (!MajorValue.IsKeyboardFocused)
            {
                //Контроль, ввод допустимого значения ...
                double v = 0.0;
                string s = MajorValue.Text;
                try
                {
                    TorraVia myWindow = (TorraVia)Application.Current.MainWindow;
                    // Same parse-and-round step as for the minor. A swallowed exception leaves v
                    // at 0.0.
                    v = Math.Round(myWindow.StringToDouble(s), 0);
                }
                catch { }

                //Коррекция ...
                if (v < MajorSlider.Minimum) { v = MajorSlider.Minimum; }
                // The clamp keeps the box text and the slider in agreement.
                if (v > MajorSlider.Maximum) { v = MajorSlider.Maximum; }

                // Raises MajorSlider_ValueChanged only when the value differs.
                MajorSlider.Value = v;

                //Обновить значение TextBox -> SliderMajor
                TextBox Box = sender as TextBox;
                // After the write-back, the warning is recomputed against the new major, and
                // MajorSlider_MouseLeave then runs the same check again before committing.
                if (Box != null) { Box.Text = v.ToString(); }

                //Проверить
                ImbalanceMajorValue_Check();

                //Обновить
                MajorSlider_MouseLeave(null, null);
            }
        }

        //ActivateOnChartButton
        public void ActivateImbalance(object sender)
        {
            //Изменить вид кнопки. Принудительно "исправляем"
            ActivateOnChartButton.FontWeight = FontWeights.Bold;
            // The label reflects the state the flag already holds: when the imbalance is shown,
            // the button offers removal. Bold is forced every time, overriding the Normal weight
            // that MouseLeave applies. The restart that follows runs in both states, so switching
            // off also goes through IndicatorsImbalance_Restart with the given sender.
            if (TorraVia.Imbalance_Show_onTheChart)
            {
                ActivateOnChartButton.Content = "Remove From Chart";
            }
            else
            {
                ActivateOnChartButton.Content = "Activate On Chart";
            }
            ((TorraVia)Application.Current.MainWindow).IndicatorsImbalance_Restart(sender);
        }
        /// <summary>
        /// The shared static flag is flipped before ActivateImbalance reads it, so this order
        /// decides which label is shown and what the restart sees.
        /// </summary>
        public void ActivateOnChartButton_Click(object sender, RoutedEventArgs e)
        {
            //Click action
            TorraVia.Imbalance_Show_onTheChart = !TorraVia.Imbalance_Show_onTheChart;
            ActivateImbalance(sender);
        }
        private void ActivateOnChartButton_MouseMove(object sender, MouseEventArgs e)
        {
            // Hover style is bold on a red-tinted background. MouseLeave returns the button to
            // blue with normal weight.
            ActivateOnChartButton.FontWeight = FontWeights.Bold;
            ActivateOnChartButton.Background = new SolidColorBrush(Color.FromArgb(255, 200, 90, 90));
        }
        private void ActivateOnChartButton_MouseLeave(object sender, MouseEventArgs e)
        {
            ActivateOnChartButton.Background = new SolidColorBrush(Color.FromArgb(255, 90, 150, 190));
            ActivateOnChartButton.FontWeight = FontWeights.Normal;
        }

        //RatioSlider
        private void RatioSlider_MouseLeave(object sender, MouseEventArgs e)
        {
            // Refreshes the warning first, which also clears the move-mouse prompt left by
            // ValueChanged.
            ImbalanceMajorValue_Check();

            // The committed value is read from the text box, not the slider, and rounded to one
            // decimal.
            double k = Math.Round(((TorraVia)Application.Current.MainWindow).StringToDouble(RatioValue.Text), 1);
            // When the rounded value equals the stored ratio, nothing is stored or restarted, so
            // leaving the slider without a change does not redraw.
            if (k != TorraVia.Imbalance_Current_RatioK)
            {
                //Контроль ...
                if (k > RatioSlider.Maximum) { k = RatioSlider.Maximum; }
                if (k < RatioSlider.Minimum) { k = RatioSlider.Minimum; }

                TorraVia.Imbalance_Current_RatioK = k;
                // The chart is rebuilt only while the imbalance is shown; otherwise the new ratio
                // just waits in the static field. When this handler is called from the focus
                // handler, sender is null, and that null is what the restart receives.
                if (TorraVia.Imbalance_Show_onTheChart)
                {
                    ((TorraVia)Application.Current.MainWindow).IndicatorsImbalance_Restart(sender);
                }
            }
        }

        //MajorSlider
        private void MajorSlider_MouseLeave(object sender, MouseEventArgs e)
        {
            ImbalanceMajorValue_Check();

            // Rounding happens before the cast, so text 12.5 becomes 12 and 13.5 becomes 14
            // (half-to-even).
            int iv = (int)Math.Round(((TorraVia)Application.Current.MainWindow).StringToDouble(MajorValue.Text), 0);
            // An unchanged value skips both the store and the restart.
            if (iv != TorraVia.ImbalanceMajorValue)
            {
                //Контроль ...
                if (iv > MajorSlider.Maximum) { iv = (int)MajorSlider.Maximum; }
                if (iv < MajorSlider.Minimum) { iv = (int)MajorSlider.Minimum; }

                // Stored clamped to the slider range, then pushed to the chart only while it is
                // shown.
                TorraVia.ImbalanceMajorValue = iv;
                if (TorraVia.Imbalance_Show_onTheChart)
                {
                    ((TorraVia)Application.Current.MainWindow).IndicatorsImbalance_Restart(sender);
                }
            }
        }
        //MinorSlider
        private void MinorSlider_MouseLeave(object sender, MouseEventArgs e)
        {
            ImbalanceMajorValue_Check();

            // Same read-round-compare sequence as for the major, against
            // TorraVia.ImbalanceMinorValue.
            int iv = (int)Math.Round(((TorraVia)Application.Current.MainWindow).StringToDouble(MinorValue.Text), 0);
            if (iv != TorraVia.ImbalanceMinorValue)
            {
                //Контроль ...
                if (iv > MinorSlider.Maximum) { iv = (int)MinorSlider.Maximum; }
                if (iv < MinorSlider.Minimum) { iv = (int)MinorSlider.Minimum; }

                // The stored minor is what ImbalanceMajorValue_Check compares against only
                // indirectly, because that check reads the box text, not this field.
                TorraVia.ImbalanceMinorValue = iv;
                if (TorraVia.Imbalance_Show_onTheChart)
                {
                    ((TorraVia)Application.Current.MainWindow).IndicatorsImbalance_Restart(sender);
                }
            }
        }

        //AltAskBidRatioButton
        public void AltAskBidRatioButton_Click(object sender, RoutedEventArgs e)
        {
            //Set button ...
            AltZeroSideButton.IsDefault = false;
            // The two source buttons form a pair. Both IsDefault flags must be set, because the
            // hover and leave handlers style each button from its own flag.
            AltAskBidRatioButton.IsDefault = true;

            AltAskBidRatioButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            AltAskBidRatioButton.FontWeight = FontWeights.Bold;
            // Calling the other button's leave handler with null arguments restyles it as
            // unchosen, since that handler reads only IsDefault.
            AltZeroSideButton_MouseLeave(null, null);

            // Source mode 0 is the only mode in which AltImbalanceMajorValue_Check shows a
            // warning. The restart is called without checking Alternative_Imbalance_Show, unlike
            // the slider commits.
            TorraVia.Alternative_Source_Data = 0;
            ((TorraVia)Application.Current.MainWindow).Alternative_IndicatorsImbalance_Restart(sender);
        }
        private void AltAskBidRatioButton_MouseMove(object sender, MouseEventArgs e)
        {
            // During a hover, the weight still follows the chosen state, while the text turns
            // white on the red hover background.
            if (AltAskBidRatioButton.IsDefault) { AltAskBidRatioButton.FontWeight = FontWeights.Bold; }
            else { AltAskBidRatioButton.FontWeight = FontWeights.Normal; }

            AltAskBidRatioButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            AltAskBidRatioButton.Background = new SolidColorBrush(Color.FromArgb(255, 200, 90, 90));
        }
        private void AltAskBidRatioButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // The chosen button keeps whatever background it has, including the hover red. Only
            // the unchosen one goes back to light blue.
            if (AltAskBidRatioButton.IsDefault)
            {
                AltAskBidRatioButton.FontWeight = FontWeights.Bold;
                AltAskBidRatioButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));//Color32
            }
            else
            {
                AltAskBidRatioButton.Background = new SolidColorBrush(Color.FromArgb(255, 140, 200, 240));
                AltAskBidRatioButton.FontWeight = FontWeights.Normal;
                AltAskBidRatioButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));//Color32
            }
        }
        public void AltZeroSideButton_Click(object sender, RoutedEventArgs e)
        {
            //Set button ...
            AltZeroSideButton.IsDefault = true;
            // Mirror of AltAskBidRatioButton_Click with the flags swapped.
            AltAskBidRatioButton.IsDefault = false;

            AltZeroSideButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            AltZeroSideButton.FontWeight = FontWeights.Bold;
            AltAskBidRatioButton_MouseLeave(null, null);

            // With source mode 1, AltImbalanceMajorValue_Check never shows the minimum-major
            // warning.
            TorraVia.Alternative_Source_Data = 1;
            ((TorraVia)Application.Current.MainWindow).Alternative_IndicatorsImbalance_Restart(sender);
        }
        private void AltZeroSideButton_MouseMove(object sender, MouseEventArgs e)
        {
            // Same hover rule as the other option buttons.
            if (AltZeroSideButton.IsDefault) { AltZeroSideButton.FontWeight = FontWeights.Bold; }
            else { AltZeroSideButton.FontWeight = FontWeights.Normal; }

            AltZeroSideButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            AltZeroSideButton.Background = new SolidColorBrush(Color.FromArgb(255, 200, 90, 90));
        }
        private void AltZeroSideButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // Same resting-style rule: the background is reset only for the unchosen button.
            if (AltZeroSideButton.IsDefault)
            {
                AltZeroSideButton.FontWeight = FontWeights.Bold;
                AltZeroSideButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));//Color32
            }
            else
            {
                AltZeroSideButton.Background = new SolidColorBrush(Color.FromArgb(255, 140, 200, 240));
                AltZeroSideButton.FontWeight = FontWeights.Normal;
                AltZeroSideButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));//Color32
            }
        }

        //AltPriceAskEqualBidButton
        public void AltPriceAskEqualBidButton_Click(object sender, RoutedEventArgs e)
        {
            //Set button ...
            AltPriceAskAboveBidButton.IsDefault = false;
            // Second pair of option buttons, again using IsDefault as the chosen mark.
            AltPriceAskEqualBidButton.IsDefault = true;

            AltPriceAskEqualBidButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            AltPriceAskEqualBidButton.FontWeight = FontWeights.Bold;
            AltPriceAskAboveBidButton_MouseLeave(null, null);

            // Calculation mode 0 goes to the shared static field and takes effect through the
            // unconditional alternative restart.
            TorraVia.Alternative_Imbalance_Calculate_Mode = 0;
            ((TorraVia)Application.Current.MainWindow).Alternative_IndicatorsImbalance_Restart(sender);
        }
        private void AltPriceAskEqualBidButton_MouseMove(object sender, MouseEventArgs e)
        {
            // Same hover rule as the other option buttons.
            if (AltPriceAskEqualBidButton.IsDefault) { AltPriceAskEqualBidButton.FontWeight = FontWeights.Bold; }
            else { AltPriceAskEqualBidButton.FontWeight = FontWeights.Normal; }

            AltPriceAskEqualBidButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            AltPriceAskEqualBidButton.Background = new SolidColorBrush(Color.FromArgb(255, 200, 90, 90));
        }
        private void AltPriceAskEqualBidButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // Same resting-style rule as the other option buttons.
            if (AltPriceAskEqualBidButton.IsDefault)
            {
                AltPriceAskEqualBidButton.FontWeight = FontWeights.Bold;
                AltPriceAskEqualBidButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));//Color32
            }
            else
            {
                AltPriceAskEqualBidButton.Background = new SolidColorBrush(Color.FromArgb(255, 140, 200, 240));
                AltPriceAskEqualBidButton.FontWeight = FontWeights.Normal;
                AltPriceAskEqualBidButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));//Color32
            }
        }

        //AltPriceAskAboveBidButton
        public void AltPriceAskAboveBidButton_Click(object sender, RoutedEventArgs e)
        {
            //Set button ...
            AltPriceAskAboveBidButton.IsDefault = true;
            AltPriceAskEqualBidButton.IsDefault = false;

            AltPriceAskAboveBidButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
            AltPriceAskAboveBidButton.FontWeight = FontWeights.Bold;
            AltPriceAskEqualBidButton_MouseLeave(null, null);

            // Calculation mode 1; the other button of the pair is restyled as unchosen just above.
            TorraVia.Alternative_Imbalance_Calculate_Mode = 1;
            ((TorraVia)Application.Current.MainWindow).Alternative_IndicatorsImbalance_Restart(sender);
        }
        private void AltPriceAskAboveBidButton_MouseMove(object sender, MouseEventArgs e)
        {
            // Same hover rule as the other option buttons.
            if (AltPriceAskAboveBidButton.IsDefault) { AltPriceAskAboveBidButton.FontWeight = FontWeights.Bold; }
            else { AltPriceAskAboveBidButton.FontWeight = FontWeights.Normal; }

            AltPriceAskAboveBidButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            AltPriceAskAboveBidButton.Background = new SolidColorBrush(Color.FromArgb(255, 200, 90, 90));
        }
        private void AltPriceAskAboveBidButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // Same resting-style rule as the other option buttons.
            if (AltPriceAskAboveBidButton.IsDefault)
            {
                AltPriceAskAboveBidButton.FontWeight = FontWeights.Bold;
                AltPriceAskAboveBidButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));//Color32
            }
            else
            {
                AltPriceAskAboveBidButton.Background = new SolidColorBrush(Color.FromArgb(255, 140, 200, 240));
                AltPriceAskAboveBidButton.FontWeight = FontWeights.Normal;
                AltPriceAskAboveBidButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));//Color32
            }
        }

        //----------------------------------------------------
        //AltRatioSlider ValueChange
        private void AltRatioSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            //Необходимо исключить вызов: при инициализации программы нет переменной RatioValue типа TextBox -> Exception!
            if (AltRatioValue != null && AltRatioSlider != null)
            {
                // The alternative ratio is shown with one decimal. The alternative fields are
                // committed only in AltRatioSlider_MouseLeave.
                AltRatioValue.Text = Math.Round(AltRatioSlider.Value, 1).ToString();

                //update warning
                if (TorraVia.Alternative_Imbalance_Show)
                {
                    // The prompt depends on Alternative_Imbalance_Show, not on the main imbalance
                    // flag.
                    AltImbalanceMajorWarning.Content = "[ Move mouse here to update chart ! ]";
                }
            }
        }

        //AltRatioValue IsKeyboardFocusedChanged
        private void AltRatioValue_IsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //Leave
            if (!AltRatioValue.IsKeyboardFocused)
            {
                //Контроль, ввод допустимого значения ...
                double v = 0.0;
                string s = AltRatioValue.Text;
                try
                {
                    TorraVia EvraLorWindow = (TorraVia)Application.Current.MainWindow;
                    // A swallowed exception leaves v at 0.0, which is then clamped to the
                    // alternative slider range.
                    v = Math.Round(EvraLorWindow.StringToDouble(s), 1);
                }
                catch { }

                //Коррекция ...
                if (v < AltRatioSlider.Minimum) { v = AltRatioSlider.Minimum; }
                if (v > AltRatioSlider.Maximum) { v = AltRatioSlider.Maximum; }

                // Raises AltRatioSlider_ValueChanged only when the value differs.
                AltRatioSlider.Value = v;

                //Обновить значение TextBox -> SliderMajor
                TextBox Box = sender as TextBox;
                // The write-back covers the case where the slider value did not change and the box
                // still shows the typed text.
                if (Box != null) { Box.Text = v.ToString(); }

                //Обновить
                AltRatioSlider_MouseLeave(null, null);
            }
        }

        //Текст предупреждения для Major-а
        public void AltImbalanceMajorValue_Check()
        {
            // Same check as ImbalanceMajorValue_Check, applied to the alternative boxes and label.
            if (AltImbalanceMajorWarning == null) { return; }

            AltImbalanceMajorWarning.Content = "";
            try
            {
                // Integer-only parse: text such as 12.5 throws, and the exception is swallowed
                // with the label left empty.
                int minor = Convert.ToInt32(AltMinorValue.Text);  //takerVolumeByPrice;
                double ratio = Math.Round(((TorraVia)Application.Current.MainWindow).StringToDouble(AltRatioValue.Text), 1);
                // Truncated product, so minor 7 with ratio 1.5 gives a threshold of 10.
                int correctMajor = (int)(minor * ratio);

                int inputValue = Convert.ToInt32(AltMajorValue.Text);

                // The warning appears only when the alternative source mode is 0, the mode set by
                // AltAskBidRatioButton_Click.
                if (inputValue < correctMajor && TorraVia.Alternative_Source_Data == 0) { AltImbalanceMajorWarning.Content = "Actual Major minimum value is " + correctMajor; }
            }
            catch { }
        }

        //AltMinorSlide ValueChange
        private void AltMinorSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            //Необходимо исключить вызов: при инициализации программы нет переменой типа TextBox -> Exception!
            if (AltMinorValue != null && AltMinorSlider != null)
            {
                // Rounded half-to-even to a whole number for display.
                AltMinorValue.Text = Math.Round(AltMinorSlider.Value, 0).ToString();

                //update warning
                if (TorraVia.Alternative_Imbalance_Show)
                {
                    // The prompt stays until AltImbalanceMajorValue_Check clears the label.
                    AltImbalanceMajorWarning.Content = "[ Move mouse here to update chart ! ]";
                }
            }
        }
        //AltMinorValue IsKeyboardFocusedChanged
        private void AltMinorValue_IsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //Leave
            if (!AltMinorValue.IsKeyboardFocused)
            {
                //Контроль, ввод допустимого значения ...
                double v = 0.0;
                string s = AltMinorValue.Text;
                try
                {
                    TorraVia myWindow = (TorraVia)Application.Current.MainWindow;
                    // Whole-number parse. A swallowed exception leaves v at 0.0 before clamping.
                    v = Math.Round(myWindow.StringToDouble(s), 0);
                }
                catch { }

                //Коррекция ...
                if (v < AltMinorSlider.Minimum) { v = AltMinorSlider.Minimum; }
                if (v > AltMinorSlider.Maximum) { v = AltMinorSlider.Maximum; }

                AltMinorSlider.Value = v;

                //Обновить значение TextBox -> SliderMajor
                TextBox Box = sender as TextBox;
                // Keeps the box equal to the clamped, rounded value even when the slider did not
                // move.
                if (Box != null) { Box.Text = v.ToString(); }

                //Обновить
                AltMinorSlider_MouseLeave(null, null);
            }
        }

        //AltMajorValue ValueChange
        private void AltMajorSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            //Необходимо исключить вызов: при инициализации программы нет переменой типа TextBox -> Exception!
            if (AltMajorValue != null && AltMajorSlider != null)
            {
                // Whole-number display for the alternative major.
                AltMajorValue.Text = Math.Round(AltMajorSlider.Value, 0).ToString();

                //update warning
                if (TorraVia.Alternative_Imbalance_Show)
                {
                    // Shown only while the alternative imbalance is displayed.
                    AltImbalanceMajorWarning.Content = "[ Move mouse here to update chart ! ]";
                }
            }
        }
        //AltMajorValue IsKeyboardFocusedChanged
        private void AltMajorValue_IsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //Leave
            if (!AltMajorValue.IsKeyboardFocused)
            {
                //Контроль, ввод допустимого значения ...
                double v = 0.0;
                string s = AltMajorValue.Text;
                try
                {
                    TorraVia myWindow = (TorraVia)Application.Current.MainWindow;
                    // Same parse-and-round step as for the alternative minor.
                    v = Math.Round(myWindow.StringToDouble(s), 0);
                }
                catch { }

                //Коррекция ...
                if (v < AltMajorSlider.Minimum) { v = AltMajorSlider.Minimum; }
                if (v > AltMajorSlider.Maximum) { v = AltMajorSlider.Maximum; }

                AltMajorSlider.Value = v;

                //Обновить значение TextBox -> SliderMajor
                TextBox Box = sender as TextBox;
                // After the write-back, the warning is recomputed, and AltMajorSlider_MouseLeave
                // then commits the value.
                if (Box != null) { Box.Text = v.ToString(); }

                //Проверить
                AltImbalanceMajorValue_Check();

                //Обновить
                AltMajorSlider_MouseLeave(null, null);
            }
        }

        //AltActivateOnChartButton
        public void AltActivateImbalance(object sender)
        {
            //Изменить вид кнопки
            AltActivateOnChartButton.FontWeight = FontWeights.Bold;
            // Nothing is toggled here. The caller must already have set
            // Alternative_Imbalance_Show, which decides the label. The alternative indicator is
            // restarted in both states.
            if (TorraVia.Alternative_Imbalance_Show)
            {
                AltActivateOnChartButton.Content = "Remove From Chart";
            }
            else
            {
                AltActivateOnChartButton.Content = "Activate On Chart";
            }
            ((TorraVia)Application.Current.MainWindow).Alternative_IndicatorsImbalance_Restart(sender);
        }
    }
}
