/*
 * Handles the chart window's toolbar buttons, level labels, panels and mouse wheel, and reacts to
 * changes in indicator settings. Zoom handlers change the shared Workspace values (FontSize,
 * VerticalZoom, HorizontZoom, PRICE_HEIGHT, BAR_CLUSTER_WIDTH and the X/Y offsets), then rebuild
 * bars with RegenerateClusters and repaint with ReDrawChart, so those values must be set before
 * either call. The calendar panel supplies a start date that LoadButton_Click turns into a new
 * data load. Clicks on the time strip either set market profile bounds or recentre the view on a
 * bar. Helper windows are created on first use, placed relative to the main window, and rebuilt if
 * showing them throws.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Shell;
using System.Windows.Input.StylusPlugIns;
using System.Net.Sockets;
using System.Diagnostics;

namespace SolreRa
{
    public partial class TorraVia : Window
    {
        private void HeightOut_Button_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            VZoomUp();
        }

        private void HeightIn_Button_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            VZoomDown();
        }


        /// <summary>
        /// Puts vertical zoom back to its default; VerticalZoom 7 is the level at which the wheel
        /// formula DEFAULT_PRICE_HEIGHT - (7 - VerticalZoom) * 2 gives exactly
        /// DEFAULT_PRICE_HEIGHT, so the two reset values agree before VZoomUp(true) applies them.
        /// </summary>
        private void HeightLevel_Label_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            TorraVia.Workspace.PRICE_HEIGHT = DEFAULT_PRICE_HEIGHT;
            TorraVia.Workspace.VerticalZoom = 7;
            VZoomUp(true);
        }

        /// <summary>
        /// Steps the cell font up and, when use_current is true, skips the step and only refreshes
        /// the label and chart with the current size; nothing happens at all once FontSize is 80 or
        /// more.
        /// </summary>
        public void FZoomUp(bool use_current = false)
        {
            if (TorraVia.Workspace.FontSize < 80)
            {
                if (!use_current)
                {
                    // Steps are 1 below 30 and 10 from 30 upward, e.g. 29 becomes 30, 30 becomes
                    // 40, and 70 becomes 80, after which the outer check stops further growth.
                    if (TorraVia.Workspace.FontSize >= 30)
                        TorraVia.Workspace.FontSize += 10;
                    else TorraVia.Workspace.FontSize++;
                }
                if (FontLevel_Label != null) FontLevel_Label.Content = (TorraVia.Workspace.FontSize).ToString();

                // With IDX() at -1 there are no bars to rebuild, so only the label is updated.
                if (IDX() == -1) { return; }

                // Clusters are regenerated from bar 0 through the last bar so every cell picks up
                // the new font size before the redraw.
                RegenerateClusters(0, IDX());
                ReDrawChart(true);

            }
        }

        private void FontOut_Button_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            FZoomUp();
        }

        /// <summary>
        /// Mirrors FZoomUp downward: FontSize above 30 drops by 10, otherwise by 1, e.g. 40 becomes
        /// 30 and 30 becomes 29; the check stops at 0, so the size never goes below zero.
        /// </summary>
        private void FontIn_Button_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (TorraVia.Workspace.FontSize > 0)
            {
                if (TorraVia.Workspace.FontSize > 30) TorraVia.Workspace.FontSize -= 10;
                else TorraVia.Workspace.FontSize--;
                if (FontLevel_Label != null) FontLevel_Label.Content = (TorraVia.Workspace.FontSize).ToString();

                if (IDX() == -1) { return; }

                RegenerateClusters(0, IDX());
                ReDrawChart(true);
            }
        }

        /// <summary>
        /// Double-clicking the font label restores FontSize to ChartCellFontZoom and rebuilds the
        /// chart, just as a zoom step does.
        /// </summary>
        private void FontLevel_Label_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            TorraVia.Workspace.FontSize = ChartCellFontZoom;
            if (FontLevel_Label != null) FontLevel_Label.Content = (TorraVia.Workspace.FontSize).ToString();

            if (IDX() == -1) { return; }

            RegenerateClusters(0, IDX());
            ReDrawChart(true);
        }



        private void ArrowLeft_Button_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            Shift_PageUP();
        }



        private void ArrowRight_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            Shift_PageDown();
        }

        /// <summary>
        /// Shows the authorizer window, creating it on first use and centring it on the main window
        /// with fixed offsets of 200 up and 275 left.
        /// </summary>
        public void Authorizer_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (authorizer == null)
            {
                authorizer = new Authorizer();
                authorizer.Top = (Application.Current.MainWindow.ActualHeight / 2) - 200 + Application.Current.MainWindow.Top;
                authorizer.Left = (Application.Current.MainWindow.ActualWidth / 2) - 275 + Application.Current.MainWindow.Left;
            }

            // Show can throw, for example when the cached window has already been closed, since
            // WPF does not reopen a closed window; the catch then builds and shows a new instance.
            try
            {
                authorizer.Owner = this;
                authorizer.Show();
                authorizer.Focus();
            }
            catch
            {

                authorizer = null;
                authorizer = new Authorizer();
                authorizer.Top = (Application.Current.MainWindow.ActualHeight / 2) - 200 + Application.Current.MainWindow.Top;
                authorizer.Left = (Application.Current.MainWindow.ActualWidth / 2) - 270 + Application.Current.MainWindow.Left;
                authorizer.Owner = this;
                authorizer.Show();
            }
        }


        /// <summary>
        /// Moves both the selection and the visible month of the calendar to the current date and
        /// time.
        /// </summary>
        private void TodayButton_Click(object sender, RoutedEventArgs e)
        {
            CalendarObj.SelectedDate = System.DateTime.Now;
            CalendarObj.DisplayDate = System.DateTime.Now;
        }

        /// <summary>
        /// Toggles the date picker panel and, when it opens, fills it from the workspace dates.
        /// </summary>
        private void NavBg_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            CalendarObject.Visibility = (CalendarObject.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible);
            if (CalendarObject.Visibility == Visibility.Visible)
            {

                // Limits selectable dates to the end of the current month: AddDays(1 - Day) goes
                // to the 1st, AddMonths(1) to the 1st of next month, and AddDays(-1) back to this
                // month's last day, e.g. from the 15th of a 30-day month to the 30th.
                CalendarObj.DisplayDateEnd = System.DateTime.Now.AddDays(1 - System.DateTime.Now.Day).AddMonths(1).AddDays(-1);
                // DateTime.MinValue means MinTime was never set, so StartDate is shown instead.
                CalendarObj.SelectedDate = (TorraVia.Workspace.MinTime != System.DateTime.MinValue ? TorraVia.Workspace.MinTime : TorraVia.Workspace.StartDate);
                CalendarObj.DisplayDate = (TorraVia.Workspace.MinTime != System.DateTime.MinValue ? TorraVia.Workspace.MinTime : TorraVia.Workspace.StartDate);

                // The panel's top margin is Bg's height minus 197, placing it that many pixels
                // above the bottom of Bg.
                double height = Bg.ActualHeight - 197;
                CalendarObject.Margin = new Thickness(0, height, 0, 0);
            }
        }

        private void LoadButton_PreviewMouseMove(object sender, MouseEventArgs e)
        {

        }


        /// <summary>
        /// Releases the mouse capture that a CalendarItem keeps after a click, so the next click on
        /// another control goes to that control rather than to the calendar.
        /// </summary>
        private void CalendarObj_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (Mouse.Captured is System.Windows.Controls.Primitives.CalendarItem)
            {
                Mouse.Capture(null);
            }
        }


        /// <summary>
        /// Starts a new load from the date picked in the calendar; with no date selected it returns
        /// without changing anything.
        /// </summary>
        void LoadButton_Click(object sender, RoutedEventArgs args)
        {
            var start = CalendarObj.SelectedDate;
            if (!start.HasValue) return;
            CalendarObject.Visibility = Visibility.Collapsed;
            // Chart data is reset before StartDate and MinTime are overwritten and before SetData
            // runs, so the load begins from an empty chart.
            ResetChartData();
            TorraVia.Workspace.StartDate = start.Value;
            TorraVia.Workspace.MinTime = start.Value;
            // For timeframes of 60 or more, as read by Convert.ToInt32 on CURRENT_TIMEFRAME,
            // MinTime is moved seven days after the chosen date, while StartDate keeps the picked
            // date.
            if (Convert.ToInt32(TorraVia.Workspace.CURRENT_TIMEFRAME) >= 60)
            {
                TorraVia.Workspace.MinTime = TorraVia.Workspace.MinTime.AddDays(7);
            }

            // The stop flag is cleared before SetData is called with StartDate and -1.
            STOP_DATA_LOADING = false;
            SetData(TorraVia.Workspace.StartDate, -1);

        }

        private void Indicators_Button_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            IndicatorsWindowOpen();
        }


        /// <summary>
        /// Opens the About window in the same way as the authorizer; if showing it throws, the old
        /// instance is closed, a new one is built, and any further exception is swallowed.
        /// </summary>
        private void Settings_Button_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (aboutWindow == null)
            {
                aboutWindow = new About();
                aboutWindow.Top = (Application.Current.MainWindow.ActualHeight / 2) - 200 + Application.Current.MainWindow.Top;
                aboutWindow.Left = (Application.Current.MainWindow.ActualWidth / 2) - 275 + Application.Current.MainWindow.Left;

            }
            try
            {
                aboutWindow.Owner = this;
                aboutWindow.Show();
                aboutWindow.Focus();
            }
            catch
            {
                try { aboutWindow.Close(); } catch { }
                try
                {
                    aboutWindow = null;
                    aboutWindow = new About();
                    aboutWindow.Owner = this;
                    aboutWindow.Top = (Application.Current.MainWindow.ActualHeight / 2) - 200 + Application.Current.MainWindow.Top;
                    aboutWindow.Left = (Application.Current.MainWindow.ActualWidth / 2) - 275 + Application.Current.MainWindow.Left;
                    aboutWindow.Show();
                }
                catch { }

            }
        }


        /// <summary>
        /// Shows the indicators window, creating and centring it on first use and recreating it if
        /// Show throws; unlike the other helper windows it is given no Owner.
        /// </summary>
        public void IndicatorsWindowOpen()
        {
            if (indicators == null)
            {
                indicators = new Indicators();
                indicators.Top = (Application.Current.MainWindow.ActualHeight / 2) - 200 + Application.Current.MainWindow.Top;
                indicators.Left = (Application.Current.MainWindow.ActualWidth / 2) - 275 + Application.Current.MainWindow.Left;

            }
            try
            {
                indicators.Show();
                indicators.Focus();

            }
            catch
            {
                indicators = null;
                indicators = new Indicators();
                indicators.Top = (Application.Current.MainWindow.ActualHeight / 2) - 200 + Application.Current.MainWindow.Top;
                indicators.Left = (Application.Current.MainWindow.ActualWidth / 2) - 275 + Application.Current.MainWindow.Left;
                indicators.Show();
                indicators.Focus();
            }
        }




        /// <summary>
        /// Recalculates the summary and footer layout; a non-null reload also resizes the
        /// workspace, while null only updates the coordinates.
        /// </summary>
        public void IndicatorsSummary_Restart(object reload)
        {
            Recalculate_Summary_Coordinates();
            Recalculate_Footer_Coordinates();
            if (reload != null) ResizeWorkspace(true);
        }


        /// <summary>
        /// Handles clicks in the time strip below the chart, either setting market profile bounds
        /// or recentring the view on the clicked bar.
        /// </summary>
        private void GridTimePanel_MouseEvent(object sender, MouseButtonEventArgs e)
        {
            if (IDX() == -1) { return; }


            Point point = e.GetPosition(this);
            double PriceLine_Y = (TimeImage.ActualHeight) + (TopPanel.ActualHeight) + 10 - point.Y;
            int PriceLine_X = (int)(point.X);
            if (PriceLine_Y > TimeIndicator_Height || point.X > TorraVia.Workspace.Width) { return; }

            if (MarketProfile_Show_onTheChart || DeltaProfile_Show_onTheChart)
            {
                if (e.RightButton == MouseButtonState.Pressed || e.LeftButton == MouseButtonState.Pressed)
                {
                    // Converts the click X into a bar index, e.g. OffsetX 300, X 150 and
                    // BAR_CLUSTER_WIDTH 15 give bar 30.
                    int CurrentIDX = ((TorraVia.Workspace.OffsetX + PriceLine_X) / TorraVia.Workspace.BAR_CLUSTER_WIDTH);
                    DateTime MP_clicked_datetime;

                    // A click past the last bar maps to TMS o'clock on the day after the last
                    // cluster: a last key of 14:35 with TMS 9 becomes 9:35, then 9:00, then 9:00
                    // the next day.
                    if (CurrentIDX > IDX())
                    {
                        MP_clicked_datetime = CLUSTERS.Last().Key;
                        MP_clicked_datetime = MP_clicked_datetime.AddHours(-MP_clicked_datetime.Hour + TMS);
                        MP_clicked_datetime = MP_clicked_datetime.AddMinutes(-MP_clicked_datetime.Minute);
                        MP_clicked_datetime = MP_clicked_datetime.AddDays(1);
                    }
                    else
                    {
                        MP_clicked_datetime = CLUSTERS.ElementAt(CurrentIDX).Key;
                    }

                    // ProfilePeriod is set to 5 on every click in this mode; left button sets the
                    // profile start only when it lands on an existing bar, and right button sets
                    // the stop anywhere.
                    ProfilePeriod = 5;
                    if ((e.LeftButton == MouseButtonState.Pressed) && (CurrentIDX <= IDX()))
                    {
                        //==START
                        MP_startdate = MP_clicked_datetime;
                    }
                    if (e.RightButton == MouseButtonState.Pressed)
                    {
                        //==STOP
                        MP_stopdate = MP_clicked_datetime;
                    }
                    RecalculateMarketProfile();
                    ReDrawChart(true);
                    
                    // Clears the default state of all four profile period buttons in the
                    // indicators window and calls their MouseLeave handlers with nulls so their
                    // look is refreshed.
                    if (indicators != null)
                    {
                        indicators.ProfileDayButton.IsDefault = false;
                        indicators.ProfileWeekButton.IsDefault = false;
                        indicators.ProfileChartButton.IsDefault = false;
                        indicators.ProfileCustomButton.IsDefault = false;
                        indicators.ProfileDayButton_MouseLeave(null, null);
                        indicators.ProfileWeekButton_MouseLeave(null, null);
                        indicators.ProfileChartButton_MouseLeave(null, null);
                        indicators.ProfileCustomButton_MouseLeave(null, null);
                    }
                }
            }
            else
            {
                //==Navigation with left_button.
                if (e.LeftButton == MouseButtonState.Pressed && ticksize > 0 && IDX() > -1)
                {
                    // The index is clamped to the last bar so CANDLES.ElementAt never reads past
                    // the end.
                    int CurrentIDX = ((TorraVia.Workspace.OffsetX + PriceLine_X) / TorraVia.Workspace.BAR_CLUSTER_WIDTH);
                    if (CurrentIDX > IDX()) CurrentIDX = IDX();

                    // Finds the pixel row of that bar's close: rows from HighestPrice down to the
                    // close, plus one, times PRICE_HEIGHT, e.g. HighestPrice 100.00, close 99.50,
                    // ticksize 0.25 and PRICE_HEIGHT 14 give 3 rows, so 42.
                    int centred_shiftY = (int)((TorraVia.Workspace.PRICE_HEIGHT) * Math.Round((Math.Round(TorraVia.Workspace.HighestPrice - CANDLES.ElementAt(CurrentIDX).Value.close + ticksize, DigitsAfterComa)) / ticksize, 0));
                    int local_offsetY = centred_shiftY - TorraVia.Workspace.Height / 2;

                    // The vertical offset only changes when that row lies outside the visible
                    // range OffsetY to OffsetY + Height, and the new offset puts the close at
                    // mid-height.
                    if (TorraVia.Workspace.OffsetY > centred_shiftY || centred_shiftY > (TorraVia.Workspace.OffsetY + TorraVia.Workspace.Height))
                    {
                        TorraVia.Workspace.OffsetY = local_offsetY;
                    }

                    // After the jump, Online_Interactive is turned off and AutoMode is shown.
                    ReDrawChart(false);
                    Online_Interactive = false;
                    AutoMode.Visibility = Visibility.Visible;
                }
            }
        }


        /// <summary>
        /// Re-initialises and recalculates the market profile; a non-null reload also resizes the
        /// workspace.
        /// </summary>
        public void IndicatorsMarketProfile_Restart(object reload)
        {
            MarketProfile_Init_Indicator();
            RecalculateMarketProfile();
            if (reload != null) ResizeWorkspace(true);
        }


        /// <summary>
        /// Opens the navigation window, offset 225 up and 300 left from the main window's centre.
        /// </summary>
        private void CDLogo_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (navigation == null)
            {
                navigation = new Navigation();
                navigation.Top = (Application.Current.MainWindow.ActualHeight / 2) - 225 + Application.Current.MainWindow.Top;
                navigation.Left = (Application.Current.MainWindow.ActualWidth / 2) - 300 + Application.Current.MainWindow.Left;
            }

            try
            {
                navigation.Owner = this;
                //==============Set PAGE DEFAULT.
                navigation.AccessDeniedCanvas.Visibility = Visibility.Collapsed;
                navigation.HowToUseTorraVia.Visibility = Visibility.Collapsed;
                navigation.BasicAbout.Visibility = Visibility.Visible;

                navigation.Show();
                navigation.Focus();
            }
            catch
            {
                // If showing fails, the old window is closed and a new one is built with the same
                // page state; any further exception is swallowed.
                try { navigation.Close(); } catch { }
                try
                {
                    navigation = null;
                    navigation = new Navigation();
                    navigation.Top = (Application.Current.MainWindow.ActualHeight / 2) - 225 + Application.Current.MainWindow.Top;
                    navigation.Left = (Application.Current.MainWindow.ActualWidth / 2) - 300 + Application.Current.MainWindow.Left;
                    navigation.Owner = this;
                    //==============Set PAGE DEFAULT.
                    navigation.AccessDeniedCanvas.Visibility = Visibility.Collapsed;
                    navigation.HowToUseTorraVia.Visibility = Visibility.Collapsed;
                    navigation.BasicAbout.Visibility = Visibility.Visible;

                    navigation.Show();
                }
                catch { }

            }

        }

        /// <summary>
        /// Each of these three MouseLeave handlers puts the cursor back to the arrow when the
        /// pointer leaves its panel.
        /// </summary>
        private void NavPanel_MouseLeave(object sender, MouseEventArgs e)
        {
            System.Windows.Input.Mouse.SetCursor(Cursors.Arrow);
        }

        private void PricePanel_MouseLeave(object sender, MouseEventArgs e)
        {
            System.Windows.Input.Mouse.SetCursor(Cursors.Arrow);
        }

        private void Footer_MouseLeave(object sender, MouseEventArgs e)
        {
            System.Windows.Input.Mouse.SetCursor(Cursors.Arrow);
        }

        /// <summary>
        /// Opens a fixed web page in the default browser.
        /// </summary>
        private void Label_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Set page address.
            ProcessStartInfo browserURL = new ProcessStartInfo
            {
                FileName = "https://www.vendor.example/orderflow",
                UseShellExecute = true,
                WindowStyle = ProcessWindowStyle.Normal
            };

            // UseShellExecute lets the shell open the web address with the default browser instead
            // of trying to run it as a program.
            Process.Start(browserURL);
        }

        /// <summary>
        /// Maps the clicked button's text to a row in InstrumentList, switching from the crypto
        /// list to the instrument list.
        /// </summary>
        private void SelectedInstrumentFromMainWindow_Click(object sender, RoutedEventArgs e)
        {
            string name = ((Button)sender).Content.ToString();

            CryptoList.Visibility = Visibility.Hidden;
            InstrumentList.Visibility = Visibility.Visible;
            // The index is reset first, so text that matches no code leaves nothing selected.
            InstrumentList.SelectedIndex = -1;

            //==Currency
            //A$
            if (name.Contains("6A "))
            {
                // The checks are independent and run in order, so the last match wins: text with
                // "MES " also contains "ES ", so it sets 9 and then 10, and "MNQ " and "MGC " end
                // on their own rows in the same way.
                InstrumentList.SelectedIndex = 0;
            }
            //£
            if (name.Contains("6B "))
            {
                InstrumentList.SelectedIndex = 1;
            }
            //C$
            if (name.Contains("6C "))
            {
                InstrumentList.SelectedIndex = 2;
            }
            //€
            if (name.Contains("6E "))
            {
                InstrumentList.SelectedIndex = 3;
            }
            //¥
            if (name.Contains("6J "))
            {
                InstrumentList.SelectedIndex = 4;
            }
            //MXN
            if (name.Contains("6M "))
            {
                InstrumentList.SelectedIndex = 5;
            }
            //NZ$
            if (name.Contains("6N "))
            {
                InstrumentList.SelectedIndex = 6;
            }
            //₣
            if (name.Contains("6S "))
            {
                InstrumentList.SelectedIndex = 7;
            }

            //==Indices
            //S&P500 E-mini (ES)
            if (name.Contains("ES "))
            {
                InstrumentList.SelectedIndex = 9;
            }
            //S&P500 Micro-mini (MES)
            if (name.Contains("MES "))
            {
                InstrumentList.SelectedIndex = 10;
            }
            //Nasdaq-100 E-mini (NQ)
            if (name.Contains("NQ "))
            {
                InstrumentList.SelectedIndex = 11;
            }
            //Nasdaq-100 Micro-mini (MNQ)
            if (name.Contains("MNQ "))
            {
                InstrumentList.SelectedIndex = 12;
            }
            //Dow Jones E-mini.
            if (name.Contains("YM "))
            {
                InstrumentList.SelectedIndex = 13;
            }
            //German DAX (FDAX)
            if (name.Contains("FDAX "))
            {
                InstrumentList.SelectedIndex = 14;
            }
            //EuroStoxx 50 (FESX)
            if (name.Contains("FESX "))
            {
                InstrumentList.SelectedIndex = 15;
            }


            //==Others
            // DXY.
            if (name.Contains("DXY"))
            {
                InstrumentList.SelectedIndex = 16;
            }
            //Russell2000 E-mini (RTY).
            if (name.Contains("RTY "))
            {
                InstrumentList.SelectedIndex = 17;
            }
            //T-Bond (ZB).
            if (name.Contains("ZB "))
            {
                InstrumentList.SelectedIndex = 18;
            }

            //==Metals
            //Gold (GC)
            if (name.Contains("GC "))
            {
                InstrumentList.SelectedIndex = 20;
            }
            //Micro Gold (MGC).
            if (name.Contains("MGC "))
            {
                InstrumentList.SelectedIndex = 21;
            }
            //Silver (SI)
            if (name.Contains("SI "))
            {
                InstrumentList.SelectedIndex = 22;
            }

            //==Energies
            //CL is equal to OIL.
            if (name.Contains("CL "))
            {
                InstrumentList.SelectedIndex = 23;
            }
            //Brent Oil (BRN)
            if (name.Contains("BRN "))
            {
                InstrumentList.SelectedIndex = 24;
            }
            //Natural Gas (NG)
            if (name.Contains("NG "))
            {
                InstrumentList.SelectedIndex = 25;
            }

            //==Agricultural
            //High Grade Copper (HG)
            if (name.Contains("HG "))
            {
                InstrumentList.SelectedIndex = 26;
            }
            //Wheat (ZW)
            if (name.Contains("ZW "))
            {
                InstrumentList.SelectedIndex = 27;
            }

            //==Brazilian
            //Mini Bovespa Index Futures
            if (name.Contains("WIN "))
            {
                InstrumentList.SelectedIndex = 29;
            }
            //Brazilian Dólar
            if (name.Contains("WDO "))
            {
                InstrumentList.SelectedIndex = 30;
            }



            //==Crypto
            if (name.Contains("BTC"))
            {
                InstrumentList.SelectedIndex = 32;
            }
            if (name.Contains("ETH"))
            {
                InstrumentList.SelectedIndex = 33;
            }
        }


		/// <summary>
		/// Forwards to IndicatorsImbalance_Restart, so both imbalance settings share one refresh
		/// path.
		/// </summary>
		public void Alternative_IndicatorsImbalance_Restart(object reload)
		{
			IndicatorsImbalance_Restart(reload);
		}

		/// <summary>
		/// Rebuilds clusters, then removes stored imbalance marks whose setting is now off.
		/// </summary>
		public void IndicatorsImbalance_Restart(object reload)
		{
			RegenerateClusters(0, IDX());

			int i;
			int Max = ArraySize(MyObjects);
			bool redraw = false;
			// Removal swaps the last element into slot i, shrinks the array by one and steps i
			// back so the moved element is checked too; the order of MyObjects is not kept.
			for (i = 0; i < Max; i++)
			{ /* clean hidden imbalance marks */
				if ((MyObjects[i].type == 30) ||       /* imbalance buy 2 or 3 ticks*/
					(MyObjects[i].type == 32) ||       /* imbalance sell 2 or 3 ticks*/
					(MyObjects[i].type == 40) ||       /* imbalance buy over 4 ticks*/
					(MyObjects[i].type == 42) ||       /* imbalance sell over 4 ticks*/
					(MyObjects[i].type == 50) ||       /* imbalance Alt buy 2 or 3 ticks*/
					(MyObjects[i].type == 52) ||       /* imbalance Alt sell 2 or 3 ticks*/
					(MyObjects[i].type == 60) ||       /* imbalance Alt buy over 4 ticks*/
					(MyObjects[i].type == 62)          /* imbalance Alt sell over 4 ticks*/
					)
				{
					// Types 30, 32, 50 and 52 go when Imbalance_Show_onTheChart is off, and types
					// 40, 42, 60 and 62 go when Alternative_Imbalance_Show is off.
					if (((MyObjects[i].type == 30) || (MyObjects[i].type == 32) || (MyObjects[i].type == 50) || (MyObjects[i].type == 52)) && (!Imbalance_Show_onTheChart))
					{
						MyObjects[i] = MyObjects[Max - 1];
						Array.Resize(ref MyObjects, Max - 1);
						redraw = true;

						Max--;
						i--;
					}
					else if (((MyObjects[i].type == 40) || (MyObjects[i].type == 42) || (MyObjects[i].type == 60) || (MyObjects[i].type == 62)) && (!Alternative_Imbalance_Show))
					{
						MyObjects[i] = MyObjects[Max - 1];
						Array.Resize(ref MyObjects, Max - 1);
						redraw = true;

						Max--;
						i--;
					}
				}
			}

			// Clusters are redrawn only when at least one mark was removed; the background is
			// redrawn every time, and a full chart redraw happens only for a non-null reload.
			if (redraw)
			{
				DrawCluster();
			}
			DrawBG();

			if (reload != null)
			{
				ReDrawChart();
			}
		}

		/// <summary>
		/// Rebuilds every bar from 0 to IDX() and the background; the full chart is redrawn only
		/// when reload is not null.
		/// </summary>
		public void UnfinishedAuction_Restart(object reload)
		{
			RegenerateClusters(0, IDX());

			DrawBG();

			if (reload != null)
			{
				ReDrawChart();
			}
		}

		private void Bg_MouseWheel(object sender, MouseWheelEventArgs e) // бросает событие при прокрутке колёсика мыши
		{
			// Prices are divided by ticksize below, so the wheel does nothing until it is known.
			if (ticksize == 0) return;
			int delta = e.Delta;
			int volume = 0;
			bool inverse = true;

			// inverse is always true here, so a forward wheel turn gives 2 (zoom in) and a
			// backward turn gives 1 (zoom out).
			if (delta > 0)
			{
				volume = (inverse == true) ? 2 : 1; // +
			}
			if (delta < 0)
			{
				volume = (inverse == true) ? 1 : 2; // -
			}
			if (volume == 1) /* vertical zoom out */
			{
				// Records the price at the vertical centre of the view, so after the zoom OffsetY
				// can be chosen to keep that same price centred.
				decimal previousY = Math.Round(Workspace.HighestPrice - ticksize * (Workspace.OffsetY + Workspace.Height / 2) / Workspace.PRICE_HEIGHT, DigitsAfterComa);

				// VerticalZoom drops by one and stops at 1; PRICE_HEIGHT follows it, e.g.
				// VerticalZoom 5 gives DEFAULT_PRICE_HEIGHT - 4.
				Workspace.VerticalZoom--;
				if (Workspace.VerticalZoom < 1)
				{
					Workspace.VerticalZoom = 1;
				}
				Workspace.PRICE_HEIGHT = DEFAULT_PRICE_HEIGHT - (7 - Workspace.VerticalZoom) * 2;

				// Font size comes from VerticalZoom: 1 gives 0, 2 gives 5, 3 to 5 give 6, 8 and
				// 10, 6 and 7 give 12, higher levels add 2 per level (e.g. 10 gives 18), and 80 is
				// the cap.
				if (Workspace.VerticalZoom == 1)
				{
					Workspace.FontSize = 0;
				}
				if (Workspace.VerticalZoom == 2)
				{
					Workspace.FontSize = 5;
				}
				if (Workspace.VerticalZoom > 2 & Workspace.VerticalZoom < 6)
				{
					Workspace.FontSize = 12 - (6 - Workspace.VerticalZoom) * 2;
				}
				if (Workspace.VerticalZoom >= 6 & Workspace.VerticalZoom <= 7)
				{
					Workspace.FontSize = 12;
				}
				if (Workspace.VerticalZoom >= 7)
				{
					Workspace.FontSize = 12 + (Workspace.VerticalZoom - 7) * 2;
				}
				if (Workspace.FontSize > 80)
				{
					Workspace.FontSize = 80;
				}

				// The bar at the horizontal centre is found with the old BAR_CLUSTER_WIDTH, before
				// the width changes, so the same bar can be recentred afterwards.
				int idx = (Workspace.OffsetX + Workspace.Width / 2) / Workspace.BAR_CLUSTER_WIDTH;/* center */
				if (idx > IDX())
				{
					idx = IDX();
				}

				// HorizontZoom drops by 3 and is kept between 1 and 119 on this path.
				if (Workspace.HorizontZoom < 120)
				{
					Workspace.HorizontZoom -= 3;
				}
				else
				{
					Workspace.HorizontZoom = 119;
				}
				if (Workspace.HorizontZoom < 1)
				{
					Workspace.HorizontZoom = 1;
				}

				// Bar width grows by 2 per HorizontZoom step, e.g. HorizontZoom 20 gives
				// DEFAULT_BAR_CLUSTER_WIDTH times ChartTypeMultiplier().
				Workspace.BAR_CLUSTER_WIDTH = (DEFAULT_BAR_CLUSTER_WIDTH - (20 - Workspace.HorizontZoom) * 2) * ChartTypeMultiplier();
				// Puts the remembered centre bar back at mid-width, then clamps OffsetX so it does
				// not start past the last bar or below 0.
				Workspace.OffsetX = idx * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width / 2;
				if (Workspace.OffsetX > IDX() * Workspace.BAR_CLUSTER_WIDTH)
				{
					Workspace.OffsetX = IDX() * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width / 2;
				}
				if (Workspace.OffsetX < 0)
				{
					Workspace.OffsetX = 0;
				}

				if (WidthLevel_Label != null)
				{
					WidthLevel_Label.Content = Workspace.HorizontZoom.ToString();
				}
				if (HeightLevel_Label != null)
				{
					HeightLevel_Label.Content = Workspace.VerticalZoom.ToString();
				}
				if (FontLevel_Label != null)
				{
					FontLevel_Label.Content = Workspace.FontSize.ToString();
				}

				// Every bar is regenerated one at a time with the new sizes before the background,
				// price panel and offset are recomputed.
				for (int i = 0; i <= IDX(); i++)
				{ /* regenerate all data */
					RegenerateClusters(i, i, 0);
				}
				
				DrawBG();
				PricePanel(true);
				// Turns the remembered centre price back into a row using the new PRICE_HEIGHT,
				// the same way a row is found for a bar's close, and subtracts half the height so
				// that price stays mid-view; negative offsets are clamped to 0.
				Workspace.OffsetY = (int)(Workspace.PRICE_HEIGHT * Math.Round((Math.Round(Workspace.HighestPrice - previousY + ticksize, DigitsAfterComa)) / ticksize) - Workspace.Height / 2);
				if (Workspace.OffsetY < 0)
				{
					Workspace.OffsetY = 0;
				}

				ReDrawChart(true);
			}
			else if (volume == 2)
			{

				// Zooming in mirrors the zoom-out path, but VerticalZoom only rises while
				// HorizontZoom is above 1 and is capped at 60.
				decimal previousY = Math.Round(Workspace.HighestPrice - ticksize * (Workspace.OffsetY + Workspace.Height / 2) / Workspace.PRICE_HEIGHT, DigitsAfterComa);

				if (Workspace.HorizontZoom > 1)
				{
					Workspace.VerticalZoom++;
				}

				if (Workspace.VerticalZoom > 60)
				{
					Workspace.VerticalZoom = 60;
				}
				Workspace.PRICE_HEIGHT = DEFAULT_PRICE_HEIGHT - (7 - Workspace.VerticalZoom) * 2;

				if (Workspace.VerticalZoom == 1)
				{
					Workspace.FontSize = 0;
				}
				if (Workspace.VerticalZoom == 2)
				{
					Workspace.FontSize = 5;
				}
				if (Workspace.VerticalZoom > 2 & Workspace.VerticalZoom < 6)
				{
					Workspace.FontSize = 12 - (6 - Workspace.VerticalZoom) * 2;
				}
				if (Workspace.VerticalZoom >= 6 & Workspace.VerticalZoom <= 7)
				{
					Workspace.FontSize = 12;
				}
				if (Workspace.VerticalZoom >= 7)
				{
					Workspace.FontSize = 12 + (Workspace.VerticalZoom - 7) * 2;
				}
				if (Workspace.FontSize > 80)
				{
					Workspace.FontSize = 80;
				}

				int idx = (Workspace.OffsetX + Workspace.Width / 2) / Workspace.BAR_CLUSTER_WIDTH;/* center */
				if (idx > IDX())
				{
					idx = IDX();
				}

				// HorizontZoom rises by 3 from any level above 1, jumps from 1 straight to 2, and
				// is capped at 120.
				if (Workspace.HorizontZoom > 1)
				{
					Workspace.HorizontZoom += 3;
				}
				else
				{
					Workspace.HorizontZoom = 2;
				}

				if (Workspace.HorizontZoom > 120)
				{
					Workspace.HorizontZoom = 120;
				}

				// The width, offset and regeneration steps below match the zoom-out path, again
				// using the centre bar found with the old width.
				Workspace.BAR_CLUSTER_WIDTH = (DEFAULT_BAR_CLUSTER_WIDTH - (20 - Workspace.HorizontZoom) * 2) * ChartTypeMultiplier();
				Workspace.OffsetX = idx * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width / 2;

				if (Workspace.OffsetX > IDX() * Workspace.BAR_CLUSTER_WIDTH)
				{
					Workspace.OffsetX = IDX() * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width / 2;
				}
				if (Workspace.OffsetX < 0)
				{
					Workspace.OffsetX = 0;
				}

				if (WidthLevel_Label != null)
				{
					WidthLevel_Label.Content = Workspace.HorizontZoom.ToString();
				}
				if (HeightLevel_Label != null)
				{
					HeightLevel_Label.Content = Workspace.VerticalZoom.ToString();
				}
				if (FontLevel_Label != null)
				{
					FontLevel_Label.Content = Workspace.FontSize.ToString();
				}

				for (int i = 0; i <= IDX(); i++)
				{ /* regenerate all data */
					RegenerateClusters(i, i, 0);
				}
				DrawBG();
				PricePanel(true);
				Workspace.OffsetY = (int)(Workspace.PRICE_HEIGHT * Math.Round((Math.Round(Workspace.HighestPrice - previousY + ticksize, DigitsAfterComa)) / ticksize) - Workspace.Height / 2);
				if (Workspace.OffsetY < 0)
				{
					Workspace.OffsetY = 0;
				}
				ReDrawChart(true);
			}
			/* up/down vertical arrows */
			if (volume == 3)
			{
				PressUp();
			}
			if (volume == 4)
			{
				PressDown();
			}
		}
    }
}
