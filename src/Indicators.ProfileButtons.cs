/*
 * Handlers for four groups of mutually exclusive option buttons in the indicators window: delta
 * profile on or off, profile period (day, week, chart, custom), imbalance data source, and
 * imbalance calculation mode. Each button's IsDefault flag marks the selected option in its group,
 * and the MouseMove and MouseLeave handlers read it to choose bold or normal text and whether to
 * repaint the background. A Click handler sets the flags first, then calls the other buttons'
 * MouseLeave handlers to repaint them. It then writes one static setting on TorraVia and asks the
 * main window to restart the market profile or imbalance indicator. The week button's hover also
 * checks whether the loaded data covers the latest week and shows warnings if it does not.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Input;

namespace SolreRa
{
    public partial class Indicators : Window
    {
        /// <summary>
        /// Selects the "on" option. The Off button loses IsDefault and is repainted through its own
        /// MouseLeave handler. The chart flag is then set, and the market profile is restarted
        /// through the main window, which must be a TorraVia for the cast to succeed.
        /// </summary>
        public void DeltaProfileOnButton_Click(object sender, RoutedEventArgs e)
        {
            // Both flags are set before any repaint, because the MouseLeave handlers branch on
            // IsDefault.
            DeltaProfileOffButton.IsDefault = false;
            DeltaProfileOnButton.IsDefault = true;
            DeltaProfileOnButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x20, 0x20));
            DeltaProfileOnButton.FontWeight = FontWeights.Bold;
            // Passing null works because the leave handlers never read sender or e. With IsDefault
            // now false, the Off button gets the rest background, normal weight and dark text.
            DeltaProfileOffButton_MouseLeave(null, null);
            TorraVia.DeltaProfile_Show_onTheChart = true;
            (Application.Current.MainWindow as TorraVia).IndicatorsMarketProfile_Restart(sender);
        }

        /// <summary>
        /// Hover styling. The weight still reflects selection, but background and text switch to
        /// the hover colours on every mouse-move event, with new brushes each time.
        /// </summary>
        private void DeltaProfileOnButton_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (DeltaProfileOnButton.IsDefault)
                DeltaProfileOnButton.FontWeight = FontWeights.Bold;
            else
                DeltaProfileOnButton.FontWeight = FontWeights.Normal;
            DeltaProfileOnButton.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0xC8, 0x5A, 0x5A));
            DeltaProfileOnButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF));
        }
 
        /// <summary>
        /// Restores the rest look after hover. A selected button keeps whatever Background it last
        /// had, usually the hover colour from MouseMove, so only the dark foreground and bold
        /// weight are reset. An unselected button also gets the rest background back.
        /// </summary>
        private void DeltaProfileOnButton_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            
            if (DeltaProfileOnButton.IsDefault)
            {
                DeltaProfileOnButton.FontWeight = FontWeights.Bold;
                DeltaProfileOnButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x20, 0x20));
            }
            else
            {
                // Only unselected buttons return to the rest background. Without this, a button
                // deselected by another click would keep its hover colour.
                DeltaProfileOnButton.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x8C, 0xC8, 0xF0));          
                DeltaProfileOnButton.FontWeight = FontWeights.Normal;
                DeltaProfileOnButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x20, 0x20));
            }
        }

        /// <summary>
        /// Mirror of the On handler, with one difference: after the restart it also refreshes the
        /// market profile tip image.
        /// </summary>
        public void DeltaProfileOffButton_Click(object sender, RoutedEventArgs e)
        {
            DeltaProfileOffButton.IsDefault = true;
            DeltaProfileOnButton.IsDefault = false;
            DeltaProfileOffButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x20, 0x20));
            DeltaProfileOffButton.FontWeight = FontWeights.Bold;

            // Repaints the On button as unselected, since its IsDefault was cleared two steps
            // above.
            DeltaProfileOnButton_MouseLeave(null, null);

            TorraVia.DeltaProfile_Show_onTheChart = false;
            (Application.Current.MainWindow as TorraVia).IndicatorsMarketProfile_Restart(sender);

            // Runs after the restart call, so it shows whatever image TorraVia.MarketProfileTip
            // holds at that moment.
            MarketProfilePoint_Tip();

        }
        
        private void DeltaProfileOffButton_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (DeltaProfileOffButton.IsDefault)
                DeltaProfileOffButton.FontWeight = FontWeights.Bold;
            else
                DeltaProfileOffButton.FontWeight = FontWeights.Normal;
            DeltaProfileOffButton.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0xC8, 0x5A, 0x5A));
            DeltaProfileOffButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF));
        }

        /// <summary>
        /// Same rest-state logic as the On button's leave handler, applied to the Off button.
        /// </summary>
        private void DeltaProfileOffButton_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (DeltaProfileOffButton.IsDefault)
            {
                DeltaProfileOffButton.FontWeight = FontWeights.Bold;
                DeltaProfileOffButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x20, 0x20));
            }
            else
            {

                DeltaProfileOffButton.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x8C, 0xC8, 0xF0));
                DeltaProfileOffButton.FontWeight = FontWeights.Normal;
                DeltaProfileOffButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x20, 0x20));
            }
        }

        /// <summary>
        /// Period selection sets ProfilePeriod to 1 for day, 2 for week, 3 for chart and 4 for
        /// custom. Only one of the four buttons keeps IsDefault, and the other three are repainted
        /// unselected.
        /// </summary>
        public void ProfileDayButton_Click(object sender, RoutedEventArgs e)
        {
            ProfileDayButton.IsDefault = true;
            ProfileWeekButton.IsDefault = false;
            ProfileChartButton.IsDefault = false;
            ProfileCustomButton.IsDefault = false;
            ProfileDayButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x20, 0x20));
            ProfileDayButton.FontWeight = FontWeights.Bold;

            // The three other period buttons are repainted after their flags are cleared. A stale
            // hover background would otherwise remain on a button the pointer never left.
            ProfileWeekButton_MouseLeave(null, null);
            ProfileChartButton_MouseLeave(null, null);
            ProfileCustomButton_MouseLeave(null, null);

            // The period code is written before the restart, and the tip image refresh follows it.
            TorraVia.ProfilePeriod = 1;
            (Application.Current.MainWindow as TorraVia).IndicatorsMarketProfile_Restart(sender);

            MarketProfilePoint_Tip();

        }

        /// <summary>
        /// Hover handler for the day button, with the same pattern as the other MouseMove handlers.
        /// </summary>
        private void ProfileDayButton_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (ProfileDayButton.IsDefault)
                ProfileDayButton.FontWeight = FontWeights.Bold;
            else
                ProfileDayButton.FontWeight = FontWeights.Normal;
            ProfileDayButton.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0xC8, 0x5A, 0x5A));
            ProfileDayButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF));
        }

        /// <summary>
        /// Public, like the other period leave handlers, and called by the sibling Click handlers
        /// to repaint this button as unselected.
        /// </summary>
        public void ProfileDayButton_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (ProfileDayButton.IsDefault)
            {
                ProfileDayButton.FontWeight = FontWeights.Bold;
                ProfileDayButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x20, 0x20));
            }
            else
            {
                ProfileDayButton.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x8C, 0xC8, 0xF0));
                ProfileDayButton.FontWeight = FontWeights.Normal;
                ProfileDayButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x20, 0x20));
            }
        }

        /// <summary>
        /// Week selection: ProfilePeriod 2, then the restart and a tip refresh.
        /// </summary>
        public void ProfileWeekButton_Click(object sender, RoutedEventArgs e)
        {
            ProfileDayButton.IsDefault = false;
            ProfileWeekButton.IsDefault = true;
            ProfileChartButton.IsDefault = false;
            ProfileCustomButton.IsDefault = false;
            ProfileWeekButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x20, 0x20));
            ProfileWeekButton.FontWeight = FontWeights.Bold;

            ProfileDayButton_MouseLeave(null, null);
            ProfileChartButton_MouseLeave(null, null);
            ProfileCustomButton_MouseLeave(null, null);

            TorraVia.ProfilePeriod = 2;
            (Application.Current.MainWindow as TorraVia).IndicatorsMarketProfile_Restart(sender);

            MarketProfilePoint_Tip();
        }

        /// <summary>
        /// Beyond the usual hover styling, warns when the loaded data does not reach back to the
        /// start of the latest week.
        /// </summary>
        private void ProfileWeekButton_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (ProfileWeekButton.IsDefault)
                ProfileWeekButton.FontWeight = FontWeights.Bold;
            else
                ProfileWeekButton.FontWeight = FontWeights.Normal;
            ProfileWeekButton.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0xC8, 0x5A, 0x5A));
            ProfileWeekButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF));
            // When MinTime equals DateTime.MinValue the check is skipped entirely and the warnings
            // stay as they were.
            DateTime minDate = TorraVia.Workspace.MinTime;
            if (minDate != DateTime.MinValue)
            {
                DateTime maxDate = TorraVia.Workspace.MaxTime;
                // Sets the hour to 1, then adds the minute value again. For example, 14:30 becomes
                // 01:30 after AddHours(-13) and then 02:00 after AddMinutes(30). Seconds are left
                // unchanged.
                maxDate = maxDate.AddHours(-maxDate.Hour + 1).AddMinutes(maxDate.Minute);
                // Maps DayOfWeek onto 1 for Monday through 7 for Sunday, so subtracting day - 1
                // always steps back to Monday.
                var day = (int)maxDate.DayOfWeek;
                if (day == 0)
                    day = 7;
                // Example: a Wednesday gives day 3, so AddDays(-2) lands on the Monday of the same
                // week. A Sunday gives day 7, so AddDays(-6) lands on the preceding Monday.
                maxDate = maxDate.AddDays(0 - (day - 1));
                // If that Monday is earlier than the first loaded time, the latest week is only
                // partly covered, and both warning elements are shown.
                if (maxDate < minDate)
                {
                    WeekProfileWarning1.Visibility = Visibility.Visible;
                    WeekProfileWarning2.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Besides the usual rest styling, always hides both week warnings. They are only visible
        /// while the pointer is over the week button.
        /// </summary>
        public void ProfileWeekButton_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (ProfileWeekButton.IsDefault)
            {
                ProfileWeekButton.FontWeight = FontWeights.Bold;
                ProfileWeekButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x20, 0x20));
            }
            else
            {
                ProfileWeekButton.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x8C, 0xC8, 0xF0));
                ProfileWeekButton.FontWeight = FontWeights.Normal;
                ProfileWeekButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x20, 0x20));
            }
            // Hidden rather than Collapsed, so the layout space the warnings take is kept.
            WeekProfileWarning1.Visibility = Visibility.Hidden;
            WeekProfileWarning2.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Chart selection: ProfilePeriod 3, then the restart and a tip refresh.
        /// </summary>
        public void ProfileChartButton_Click(object sender, RoutedEventArgs e)
        {
            ProfileDayButton.IsDefault = false;
            ProfileWeekButton.IsDefault = false;
            ProfileChartButton.IsDefault = true;
            ProfileCustomButton.IsDefault = false;
            ProfileChartButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x20, 0x20));
            ProfileChartButton.FontWeight = FontWeights.Bold;

            ProfileDayButton_MouseLeave(null, null);
            ProfileWeekButton_MouseLeave(null, null);
            ProfileCustomButton_MouseLeave(null, null);

            // This is the chart-based period code. Period 3 follows the same write, restart and
            // refresh order as day and week.
            TorraVia.ProfilePeriod = 3;
            (Application.Current.MainWindow as TorraVia).IndicatorsMarketProfile_Restart(sender);

            MarketProfilePoint_Tip();

        }

        private void ProfileChartButton_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (ProfileChartButton.IsDefault)
                ProfileChartButton.FontWeight = FontWeights.Bold;
            else
                ProfileChartButton.FontWeight = FontWeights.Normal;
            ProfileChartButton.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0xC8, 0x5A, 0x5A));
            ProfileChartButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF));
        }

        public void ProfileChartButton_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (ProfileChartButton.IsDefault)
            {
                ProfileChartButton.FontWeight = FontWeights.Bold;
                ProfileChartButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x20, 0x20));
            }
            else
            {
                ProfileChartButton.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x8C, 0xC8, 0xF0));
                ProfileChartButton.FontWeight = FontWeights.Normal;
                ProfileChartButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x20, 0x20));
            }
        }

        /// <summary>
        /// Custom selection: ProfilePeriod 4 and a restart. Unlike the other three period handlers,
        /// it does not call MarketProfilePoint_Tip.
        /// </summary>
        public void ProfileCustomButton_Click(object sender, RoutedEventArgs e)
        {
            ProfileDayButton.IsDefault = false;
            ProfileWeekButton.IsDefault = false;
            ProfileChartButton.IsDefault = false;
            ProfileCustomButton.IsDefault = true;
            ProfileCustomButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x20, 0x20));
            ProfileCustomButton.FontWeight = FontWeights.Bold;

            ProfileDayButton_MouseLeave(null, null);
            ProfileWeekButton_MouseLeave(null, null);
            ProfileChartButton_MouseLeave(null, null);

            // Stored before the restart, as in the other period handlers.
            TorraVia.ProfilePeriod = 4;
            (Application.Current.MainWindow as TorraVia).IndicatorsMarketProfile_Restart(sender);
        }

        /// <summary>
        /// Hover handler for the custom button, with the same styling rules as its siblings.
        /// </summary>
        private void ProfileCustomButton_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (ProfileCustomButton.IsDefault)
                ProfileCustomButton.FontWeight = FontWeights.Bold;
            else
                ProfileCustomButton.FontWeight = FontWeights.Normal;
            ProfileCustomButton.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0xC8, 0x5A, 0x5A));
            ProfileCustomButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF));
        }

        /// <summary>
        /// Rest-state handler for the custom button, called by the other period Click handlers.
        /// </summary>
        public void ProfileCustomButton_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (ProfileCustomButton.IsDefault)
            {
                ProfileCustomButton.FontWeight = FontWeights.Bold;
                ProfileCustomButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x20, 0x20));
            }
            else
            {
                ProfileCustomButton.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x8C, 0xC8, 0xF0));
                ProfileCustomButton.FontWeight = FontWeights.Normal;
                ProfileCustomButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x20, 0x20));
            }
        }

        /// <summary>
        /// Copies the shared TorraVia.MarketProfileTip bitmap into this window's MarketProfileTip
        /// image.
        /// </summary>
        public void MarketProfilePoint_Tip()
        {
                   
            // When no tip bitmap exists, the image keeps its current Source.
            if (TorraVia.MarketProfileTip != null)
            { 

                BitmapSource tempIMG = null;
                try
                {
                  
                    // If assigning the Source throws, the exception is swallowed by either catch
                    // and the image keeps its previous content.
                    tempIMG = TorraVia.MarketProfileTip;
                    MarketProfileTip.Source = tempIMG;
                }
                catch (InvalidOperationException){}
                catch (Exception){}

            }



        }

        /// <summary>
        /// Imbalance source selection: this button sets Source_Data to 0, the Zero Side button sets
        /// it to 1. It then restarts the imbalance indicator instead of the market profile.
        /// </summary>
        public void AskBidRatioButton_Click(object sender, RoutedEventArgs e)
        {
            ZeroSideButton.IsDefault = false;
            AskBidRatioButton.IsDefault = true;
            AskBidRatioButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x20, 0x20));
            AskBidRatioButton.FontWeight = FontWeights.Bold;

            ZeroSideButton_MouseLeave(null, null);

            // Written before the imbalance restart. No tip refresh follows in this group.
            TorraVia.Source_Data = 0;
            (Application.Current.MainWindow as TorraVia).IndicatorsImbalance_Restart(sender);

        }

        private void AskBidRatioButton_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (AskBidRatioButton.IsDefault)
                AskBidRatioButton.FontWeight = FontWeights.Bold;
            else
                AskBidRatioButton.FontWeight = FontWeights.Normal;
            AskBidRatioButton.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0xC8, 0x5A, 0x5A));
            AskBidRatioButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF));
        }

        private void AskBidRatioButton_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (AskBidRatioButton.IsDefault)
            {
                AskBidRatioButton.FontWeight = FontWeights.Bold;
                AskBidRatioButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x20, 0x20));
            }
            else
            {
                AskBidRatioButton.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x8C, 0xC8, 0xF0));
                AskBidRatioButton.FontWeight = FontWeights.Normal;
                AskBidRatioButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x20, 0x20));
            }
        }

        /// <summary>
        /// Selects Source_Data 1 and repaints the Ask/Bid Ratio button as unselected before
        /// restarting the imbalance indicator.
        /// </summary>
        public void ZeroSideButton_Click(object sender, RoutedEventArgs e)
        {
            ZeroSideButton.IsDefault = true;
            AskBidRatioButton.IsDefault = false;
            ZeroSideButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x20, 0x20));
            ZeroSideButton.FontWeight = FontWeights.Bold;

            AskBidRatioButton_MouseLeave(null, null);

            // Source value 1 pairs with the Zero Side button; 0 belongs to Ask/Bid Ratio.
            TorraVia.Source_Data = 1;
            (Application.Current.MainWindow as TorraVia).IndicatorsImbalance_Restart(sender);

        }

        private void ZeroSideButton_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (ZeroSideButton.IsDefault)
                ZeroSideButton.FontWeight = FontWeights.Bold;
            else
                ZeroSideButton.FontWeight = FontWeights.Normal;
            ZeroSideButton.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0xC8, 0x5A, 0x5A));
            ZeroSideButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF));
        }

        private void ZeroSideButton_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (ZeroSideButton.IsDefault)
            {
                ZeroSideButton.FontWeight = FontWeights.Bold;
                ZeroSideButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x20, 0x20));
            }
            else
            {
                ZeroSideButton.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x8C, 0xC8, 0xF0));
                ZeroSideButton.FontWeight = FontWeights.Normal;
                ZeroSideButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x20, 0x20));
            }
        }

        /// <summary>
        /// Calculation mode selection: this button sets Calculatemode to 0, Ask Above Bid sets it
        /// to 1. Both restart the imbalance indicator.
        /// </summary>
        public void PriceAskEqualBidButton_Click(object sender, RoutedEventArgs e)
        {
            PriceAskAboveBidButton.IsDefault = false;
            PriceAskEqualBidButton.IsDefault = true;
            PriceAskEqualBidButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x20, 0x20));
            PriceAskEqualBidButton.FontWeight = FontWeights.Bold;

            PriceAskAboveBidButton_MouseLeave(null, null);

            // Mode 0 is written only after the flags and the repaint of the other button.
            TorraVia.Calculatemode = 0;
            (Application.Current.MainWindow as TorraVia).IndicatorsImbalance_Restart(sender);
        }

        private void PriceAskEqualBidButton_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (PriceAskEqualBidButton.IsDefault)
                PriceAskEqualBidButton.FontWeight = FontWeights.Bold;
            else
                PriceAskEqualBidButton.FontWeight = FontWeights.Normal;
            PriceAskEqualBidButton.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0xC8, 0x5A, 0x5A));
            PriceAskEqualBidButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF));
        }

        private void PriceAskEqualBidButton_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (PriceAskEqualBidButton.IsDefault)
            {
                PriceAskEqualBidButton.FontWeight = FontWeights.Bold;
                PriceAskEqualBidButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x20, 0x20));
            }
            else
            {
                PriceAskEqualBidButton.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x8C, 0xC8, 0xF0));
                PriceAskEqualBidButton.FontWeight = FontWeights.Normal;
                PriceAskEqualBidButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x20, 0x20));
            }
        }

        /// <summary>
        /// Selects Calculatemode 1 and repaints the Ask Equal Bid button as unselected through its
        /// leave handler.
        /// </summary>
        public void PriceAskAboveBidButton_Click(object sender, RoutedEventArgs e)
        {
            PriceAskAboveBidButton.IsDefault = true;
            PriceAskEqualBidButton.IsDefault = false;
            PriceAskAboveBidButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x20, 0x20));
            PriceAskAboveBidButton.FontWeight = FontWeights.Bold;

            PriceAskEqualBidButton_MouseLeave(null, null);

            // Both calculation-mode handlers trigger the same imbalance restart; only this stored
            // value differs.
            TorraVia.Calculatemode = 1;
            (Application.Current.MainWindow as TorraVia).IndicatorsImbalance_Restart(sender);
        }

        /// <summary>
        /// Hover handler for the Ask Above Bid button, with the same bold-if-selected rule and
        /// hover colours as every other button here.
        /// </summary>
        private void PriceAskAboveBidButton_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (PriceAskAboveBidButton.IsDefault)
                PriceAskAboveBidButton.FontWeight = FontWeights.Bold;
            else
                PriceAskAboveBidButton.FontWeight = FontWeights.Normal;
            PriceAskAboveBidButton.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0xC8, 0x5A, 0x5A));
            PriceAskAboveBidButton.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF));
        }
    }
}
