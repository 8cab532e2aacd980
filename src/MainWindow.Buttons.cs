/*
 * Event handlers for the main window's zoom, font, navigation, calendar and popup-window controls,
 * plus the time-panel click that moves the chart or marks profile bounds. Most handlers change a
 * value on the shared Workspace object and then rebuild the view in a fixed order:
 * RegenerateClusters, DrawBG and ReDrawChart(1). The About, Authorizer, Indicators and Navigation
 * windows are each kept in a field and reused. If showing a kept window fails, the catch builds a
 * new one. Any handler that needs chart data returns early while IDX is -1.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics;
using System.Net.Http;


namespace SolreRa
{
    public partial class MainWindow : System.Windows.Window
    {
        private void WidthLevel_Label_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e) /* Reset horizontal zoom special button */
        {
            // Setting zoom to 20 makes the correction term (20 - 20) * 2 equal zero, so the
            // cluster width becomes DEFAULT_BAR_CLUSTER_WIDTH times the chart type's cell count.
            // HZoomUp(true) then applies that width without taking a further zoom step.
            Workspace.HorizontZoom = 20;
            Workspace.BAR_CLUSTER_WIDTH = (DEFAULT_BAR_CLUSTER_WIDTH - (20 - Workspace.HorizontZoom) * 2) * CurrentChartType.number_of_cells;
            HZoomUp(true);
        }

		private void HeightOut_Button_PreviewMouseUp(object sender, MouseButtonEventArgs e) /* Vertical Zoom Out */
		{
			// The zoom-out button calls VZoomUp, and the zoom-in handler below calls VZoomDown.
			VZoomUp();
		}

		private void HeightIn_Button_PreviewMouseUp(object sender, MouseButtonEventArgs e) /* Vertical Zoom In */
		{
			VZoomDown();
		}

		private void HeightLevel_Label_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e) /* Reset vertical zoom special button */
		{
			// The defaults are restored first, and VZoomUp(true) then redraws with them instead of
			// stepping the zoom.
			Workspace.PRICE_HEIGHT = DEFAULT_PRICE_HEIGHT;
			Workspace.VerticalZoom = 7;
			VZoomUp(true);
		}

		/// <summary>
		/// Passing use_current as true skips the increment and only refreshes the label and the
		/// chart, as the font reset does.
		/// </summary>
		public void FZoomUp(bool use_current = false) /* Font Zoom Up procedure */
        {
            // The 80 limit is checked before the increment. From 70 a step gives 80, after which
            // nothing changes, but a size of 75 would step to 85.
            if (Workspace.FontSize < 80)
            {
                if (!use_current)
                {
                    // Sizes under 30 grow by 1 and sizes of 30 or more grow by 10, so 29 goes to
                    // 30 and then to 40.
                    if (Workspace.FontSize >= 30)
                    {
                        Workspace.FontSize += 10;
                    }
                    else
                    {
                        Workspace.FontSize++;
                    }
                }
                // The label can be null while the window is still being built, so this guard lets
                // the method run at that point.
                if (FontLevel_Label != null)
                {
                    FontLevel_Label.Content = Workspace.FontSize.ToString();
                }
                if (IDX == -1)
                { /* no data for instrument */
                    return;
                }
                // Cluster text layout depends on font size, so clusters from 0 to IDX are rebuilt
                // before the background and chart are drawn again.
                RegenerateClusters(0, IDX);
                DrawBG();
                ReDrawChart(1);
            }
        }

		/// <summary>
		/// The font-out button makes the font larger, through FZoomUp.
		/// </summary>
		private void FontOut_Button_PreviewMouseUp(object sender, MouseButtonEventArgs e) /* Font Zoom Out */
		{
			FZoomUp();
		}

		private void FontIn_Button_PreviewMouseUp(object sender, MouseButtonEventArgs e) /* Font Zoom In */
		{
			// Mirrors FZoomUp's steps in reverse. Above 30 the size drops by 10, so 40 becomes 30,
			// and from 30 down it drops by 1. A size of 0 is left unchanged.
			if (Workspace.FontSize > 0)
			{
				if (Workspace.FontSize > 30)
				{
					Workspace.FontSize -= 10;
				}
				else
				{
					Workspace.FontSize--;
				}

				if (FontLevel_Label != null)
				{
					FontLevel_Label.Content = Workspace.FontSize.ToString();
				}
				if (IDX == -1)
				{ /* no data for instrument */
					return;
				}
				RegenerateClusters(0, IDX);
				DrawBG();
				ReDrawChart(1);
			}
		}

		private void FontLevel_Label_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e) /* Reset font size special button */
		{
			// Restores the font size to ChartCellFontZoom and repeats the same label-and-redraw
			// sequence as a zoom step.
			Workspace.FontSize = ChartCellFontZoom;
			if (FontLevel_Label != null)
			{
				FontLevel_Label.Content = Workspace.FontSize.ToString();
			}
			if (IDX == -1)
			{ /* no data for instrument */
				return;
			}
			RegenerateClusters(0, IDX);
			DrawBG();
			ReDrawChart(1);
		}

		private void ArrowLeft_Button_PreviewMouseUp(object sender, MouseButtonEventArgs e) /* Page Up Procedure */
		{
			Shift_PageUP();
		}

		private void ArrowRight_PreviewMouseUp(object sender, MouseButtonEventArgs e) /* Page Down procedure */
		{
			Shift_PageDown();
		}

		public void Authorizer_PreviewMouseUp(object sender, MouseButtonEventArgs e) /* User Panel open */
		{
			// The window is created once and placed about 200 px above and 275 px left of the main
			// window's centre.
			if (authorizer == null)
			{
				authorizer = new Authorizer();
				var mainWindow = System.Windows.Application.Current.MainWindow;
				authorizer.Top = mainWindow.ActualHeight / 2 - 200 + mainWindow.Top;
				authorizer.Left = mainWindow.ActualWidth / 2 - 275 + mainWindow.Left;
			}
			try
			{
				// Show on a WPF window that the user has already closed throws, and the catch
				// reacts to that.
				authorizer.Owner = this;
				authorizer.Show();
				authorizer.Focus();
			}
			catch
			{ /* the window has been closed before, recreate it */
				authorizer = null;
				authorizer = new Authorizer();
				var mainWindow = System.Windows.Application.Current.MainWindow;
				authorizer.Top = mainWindow.ActualHeight / 2 - 200 + mainWindow.Top;
				// The rebuilt window uses a 270 px left offset, while the first placement uses
				// 275.
				authorizer.Left = mainWindow.ActualWidth / 2 - 270 + mainWindow.Left;
				authorizer.Owner = this;
				authorizer.Show();
			}
		}

		private void TodayButton_Click(object sender, RoutedEventArgs e) /* Calendar Today */
		{
			// Only moves the calendar to today. Data loads only when LoadButton_Click runs.
			CalendarObj.SelectedDate = DateTime.Now;
			CalendarObj.DisplayDate = DateTime.Now;
		}

		private void NavBg_PreviewMouseUp(object sender, MouseButtonEventArgs e) /* Load Graphic From calendar */
		{
			// Each click toggles the calendar popup. The code that follows runs only when this
			// click has just made it visible.
			if (CalendarObject.Visibility == System.Windows.Visibility.Visible) 
				CalendarObject.Visibility = System.Windows.Visibility.Hidden;
			else CalendarObject.Visibility = System.Windows.Visibility.Visible;

			if (CalendarObject.Visibility == System.Windows.Visibility.Visible)
			{
				// Caps selectable dates at the last day of the current month. AddDays(1 - Day)
				// gives the 1st of this month, AddMonths(1) gives the 1st of next month, and
				// AddDays(-1) steps back one day. On the 14th of a 30-day month this gives the
				// 30th.
				CalendarObj.DisplayDateEnd = DateTime.Now.AddDays(1 - DateTime.Now.Day).AddMonths(1).AddDays(-1);

				// MinTime still at DateTime.MinValue means no data has been loaded, so the
				// calendar opens on StartDate instead.
				CalendarObj.SelectedDate = Workspace.MinTime == DateTime.MinValue ? Workspace.StartDate : Workspace.MinTime;
				CalendarObj.DisplayDate = Workspace.MinTime == DateTime.MinValue ? Workspace.StartDate : Workspace.MinTime;

				// Places the popup 197 px above the bottom of Bg.
				double hi = Bg.ActualHeight - 197;
				CalendarObject.Margin = new Thickness(0, hi, 0, 0);
			}
		}

		private void LoadButton_PreviewMouseMove(object sender, MouseEventArgs e) /* Mouse Control */
		{
		}

		private void CalendarObj_PreviewMouseUp(object sender, MouseButtonEventArgs e)
		{
			// A CalendarItem keeps the mouse captured after a click. Releasing it lets the next
			// click reach other controls without an extra click first.
			if (Mouse.Captured is System.Windows.Controls.Primitives.CalendarItem) /* Stop mouse capture */
			{
				Mouse.Capture(null);
			}
		}

		private void LoadButton_Click(object sender, RoutedEventArgs e) /* Download Selected Date */
		{
			DateTime? date = CalendarObj.SelectedDate;
			if (!date.HasValue)
			{
				return;
			}
			// Order matters here. Old data is cleared before StartDate changes, and
			// STOP_DATA_LOADING is reset so that the load SetData starts can run.
			CalendarObject.Visibility = System.Windows.Visibility.Hidden;

			ResetChartData();
			Workspace.StartDate = date.Value;

			DrawBG();
			STOP_DATA_LOADING = false;
			SetData(Workspace.StartDate);
		}

		private void Indicators_Button_PreviewMouseUp(object sender, MouseButtonEventArgs e) /* Open Indicators Dialog */
		{
			IndicatorsWindowOpen();
		}

		private void Settings_Button_PreviewMouseUp(object sender, MouseButtonEventArgs e) // open about window
		{
			// Uses the same create-once, recreate-on-failure pattern as the Authorizer window.
			// Here the old instance is also closed, and any exception while rebuilding is ignored.
			if (aboutWindow == null)
			{
				aboutWindow = new About();
				var mainWindow = System.Windows.Application.Current.MainWindow;
				aboutWindow.Top = mainWindow.ActualHeight / 2 - 200 + mainWindow.Top;
				aboutWindow.Left = mainWindow.ActualWidth / 2 - 275 + mainWindow.Left;
			}
			try
			{
				aboutWindow.Owner = this;
				aboutWindow.Show();
				aboutWindow.Focus();
			}
			catch
			{ /* the window has been closed before, recreate it */
				try
				{
					aboutWindow.Close();
				}
				catch
				{ /* the window was closed but image still off */
				}
				try
				{
					aboutWindow = null;
					aboutWindow = new About();

					aboutWindow.Owner = this;

					var mainWindow = System.Windows.Application.Current.MainWindow;
					aboutWindow.Top = mainWindow.ActualHeight / 2 - 200 + mainWindow.Top;
					aboutWindow.Left = mainWindow.ActualWidth / 2 - 275 + mainWindow.Left;
					aboutWindow.Show();
				}
				catch
				{ /* the window was closed but image still off */
				}
			}
		}
		public void IndicatorsWindowOpen() /* Call Indicators window, close it and open */
		{
			// Unlike the other popups, this window is given no Owner, and its catch path lets
			// exceptions from the rebuilt window propagate.
			if (indicators == null) {
				indicators = new Indicators();
				var mainWindow = System.Windows.Application.Current.MainWindow;
				indicators.Top = mainWindow.ActualHeight / 2 - 200 + mainWindow.Top;
				indicators.Left = mainWindow.ActualWidth / 2 - 275 + mainWindow.Left;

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
                var mainWindow = System.Windows.Application.Current.MainWindow;
                indicators.Top = mainWindow.ActualHeight / 2 - 200 + mainWindow.Top;
                indicators.Left = mainWindow.ActualWidth / 2 - 275 + mainWindow.Left;

                indicators.Show();
                indicators.Focus();
            }
        }

		/// <summary>
		/// Only whether reload is null matters, not its value. Non-null adds a full
		/// ResizeWorkspace(1) after the summary and footer coordinates are recalculated.
		/// </summary>
		public void IndicatorsSummary_Restart(object reload) /* Summary Indicator Restart */
        {
            Recalculate_Summary_Coordinates();
            Recalculate_Footer_Coordinates();
            if (reload != null)
            {
                ResizeWorkspace(1);
            }
        }

		private void GridTimePanel_MouseEvent(object sender, MouseButtonEventArgs e) /* On Time Panel Key Pressed Event */
		{

			if (IDX == -1)
			{
				return;
			}
			Point pp = e.GetPosition(this); /* Pressed on Time Panel */

			// Ignores clicks above the time-indicator strip and clicks to the right of the chart
			// width. The strip's bottom is taken as TimeImage plus TopPanel heights plus 10 px.
			if (TimeImage.ActualHeight + TopPanel.ActualHeight + 10 - pp.Y > TimeIndicator_Height || pp.X > Workspace.Width)
			{
				return; /* Pressed on StaticBar for fixed data elements */
			}

			if ((MarketProfile_Show_onTheChart) || DeltaProfile_Show_onTheChart) /* Pressed for Profile Calculation marking*/
			{
				if (e.RightButton == MouseButtonState.Pressed || e.LeftButton == MouseButtonState.Pressed)
				{
					// Maps the click to a bar: OffsetX 400, X 130 and width 50 give 530 / 50 = 10.
					// Clicks past the last bar are clamped to IDX.
					int localIDX = (Workspace.OffsetX + (int)pp.X) / Workspace.BAR_CLUSTER_WIDTH;
					DateTime MP_off = new DateTime();
					if (localIDX > IDX)
					{
						localIDX = IDX;
						// For a click beyond the last bar, the bound is set to the start of the
						// next day after that bar. Hours and minutes are removed and one day is
						// added, but seconds are left as they were.
						MP_off = Clusters[ClusterINDEX(localIDX)].opentime;
						MP_off = MP_off.AddHours(-MP_off.Hour);
						MP_off = MP_off.AddMinutes(-MP_off.Minute);
						MP_off = MP_off.AddDays(1);
					}
					else
					{
						MP_off = Clusters[ClusterINDEX(localIDX)].opentime;
					}

					// Period 5 marks the profile as a custom range set by these clicks.
					ProfilePeriod = 5; /* Make profile individual */
					// A left click sets the start, except when the bar resolves to IDX. That
					// covers both the last bar and clicks clamped past it. A right click sets the
					// stop.
					if (e.LeftButton == MouseButtonState.Pressed && localIDX != IDX)
					{
						MP_startdate = MP_off;
					}

					if (e.RightButton == MouseButtonState.Pressed)
					{
						MP_stopdate = MP_off;
					}

					
					RecalculateMarketProfile();
					ReDrawChart(1);

					// When the Indicators window exists, each preset profile button loses its
					// default state. Its MouseLeave handler is then called to refresh how it
					// looks, since none of the presets is active now.
					if (indicators!= null) //turn on the View
					{
						indicators.ProfileDayButton.IsDefault = false;
						indicators.ProfileWeekButton.IsDefault = false;
						indicators.ProfileChartButton.IsDefault = false;
						indicators.ProfileCustomButton.IsDefault = false;

						indicators.ProfileDayButton_MouseLeave(null, null);
						indicators.ProfileWeekButton_MouseLeave(null, null);
						indicators.ProfileChartButton_MouseLeave(null, null);
						indicators.ProfileCustomButton_MouseLeave(null, null);
						
						return;

					}

				}
			}
			else
			{
                if (e.LeftButton == MouseButtonState.Pressed)
                {

                    if (ticksize > 0 && IDX > -1)
                    {
                        int localIDX = (Workspace.OffsetX + (int)pp.X) / Workspace.BAR_CLUSTER_WIDTH;
                        if (localIDX > IDX)
                        {
                            localIDX = IDX;
                        }
                        // Finds the Y of the bar's close: the tick count from HighestPrice down to
                        // close, plus one tick, times PRICE_HEIGHT. With high 100.00, close 99.50
                        // and tick 0.25 this is (0.50 + 0.25) / 0.25 = 3 rows.
                        int offsetY = (int)(Workspace.PRICE_HEIGHT * MathRound((NormalizeDouble(Workspace.HighestPrice - Clusters[ClusterINDEX(localIDX)].close + ticksize, DigitsAfterComa)) / ticksize));

                        int RY = offsetY - Workspace.Height / 2;

                        // The view scrolls only when that price lies outside the visible band, and
                        // then centres it by half the workspace height.
                        if (!((Workspace.OffsetY <= offsetY) && (offsetY <= Workspace.OffsetY + Workspace.Height)))
                        {
                            Workspace.OffsetY = RY;
                        }
                        ReDrawChart(0);

                        // A manual jump turns off online following and shows the AutoMode control
                        // so the user can switch it back on.
                        Online_Interactive = false;
                        AutoMode.Visibility = System.Windows.Visibility.Visible;
                    }
                }
            }
			
		}

		public void IndicatorsMarketProfile_Restart(object reload) /* Market Profile Indicator Restart */
		{
			// The existing comment says this saves the data. Recalculation follows, then an
			// optional resize when reload is non-null, as in the summary restart.
			MarketProfile_Init_Indicator(); /* save MP data */
			RecalculateMarketProfile();

			if (reload != null)
			{
				ResizeWorkspace(1);
			}
		}

        private void CDLogo_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Uses the same reuse-or-recreate pattern, with a 225 px top and 300 px left offset.
            // Before each Show, it hides two panels and makes BasicAbout visible.
            if (navigation == null)
            {
                navigation = new Navigation();
                var mainWindow = System.Windows.Application.Current.MainWindow;
                navigation.Top = mainWindow.ActualHeight / 2 - 225 + mainWindow.Top;
                navigation.Left = mainWindow.ActualWidth / 2 - 300 + mainWindow.Left;
            }
            try
            {
                navigation.Owner = this;
                navigation.AccessDeniedCanvas.Visibility = System.Windows.Visibility.Hidden; 
                navigation.HowToUseTorraVia.Visibility = System.Windows.Visibility.Hidden;
                navigation.BasicAbout.Visibility = System.Windows.Visibility.Visible; 
                navigation.Show();
                navigation.Focus();
            }
            catch
            { /* the window has been closed before, recreate it */
                try
                {
                    navigation.Close();
                }
                catch
                { /* the window was closed but image still off */
                }
                try
                {
                    navigation = null;
                    navigation = new Navigation();
                    var mainWindow = System.Windows.Application.Current.MainWindow;
                    navigation.Top = mainWindow.ActualHeight / 2 - 225 + mainWindow.Top;
                    navigation.Left = mainWindow.ActualWidth / 2 - 300 + mainWindow.Left;
                    navigation.Owner = this;
                    navigation.AccessDeniedCanvas.Visibility = System.Windows.Visibility.Hidden;
                    navigation.HowToUseTorraVia.Visibility = System.Windows.Visibility.Hidden;
                    navigation.BasicAbout.Visibility = System.Windows.Visibility.Visible; 
                    navigation.Show();
                }
                catch
                { /* the window was closed but image still off */
                }
            }
        }

		private void NavPanel_MouseLeave(object sender, MouseEventArgs e)
		{
			// Each of these three MouseLeave handlers puts the arrow cursor back when the pointer
			// leaves its panel.
			Mouse.SetCursor(System.Windows.Input.Cursors.Arrow);
		}

		private void PricePanel_MouseLeave(object sender, MouseEventArgs e)
		{
			Mouse.SetCursor(System.Windows.Input.Cursors.Arrow);
		}

		private void Footer_MouseLeave(object sender, MouseEventArgs e)
		{
			Mouse.SetCursor(System.Windows.Input.Cursors.Arrow);
		}

		private void Label_PreviewMouseUp(object sender, MouseButtonEventArgs e)
		{ /* shadow click */
			// UseShellExecute lets the system's default handler open the address instead of
			// launching it as an executable.
			ProcessStartInfo _processStartInfo = new ProcessStartInfo()
			{
				FileName = "https://www.vendor.example/orderflow",
				UseShellExecute = true,
				WindowStyle = ProcessWindowStyle.Normal,
			};
			Process.Start(_processStartInfo);
		}

		private void SelectedInstrumentFromMainWindow_Click(object sender, RoutedEventArgs e) /* select instrument from top buttons panel */
		{
			// Switches from the crypto list to the instrument list and clears the selection. If no
			// code below matches the button text, the selection stays at -1.
			string name = (sender as Button).Content.ToString();
			CryptoList.Visibility = System.Windows.Visibility.Collapsed;
			InstrumentList.Visibility = System.Windows.Visibility.Visible;

			InstrumentList.SelectedIndex = -1;

			// Every test runs in turn, so if the text contains several codes, the last matching
			// one sets the index. Most codes include a trailing space, but DXY does not.
			if (name.Contains("6A "))
			{
				InstrumentList.SelectedIndex = 0;
			}
			if (name.Contains("6B "))
			{
				InstrumentList.SelectedIndex = 1;
			}
			if (name.Contains("6C "))
			{
				InstrumentList.SelectedIndex = 2;
			}
			if (name.Contains("6E "))
			{
				InstrumentList.SelectedIndex = 3;
			}
			if (name.Contains("6J "))
			{
				InstrumentList.SelectedIndex = 4;
			}
			if (name.Contains("6M "))
			{
				InstrumentList.SelectedIndex = 5;
			}
			if (name.Contains("6N "))
			{
				InstrumentList.SelectedIndex = 6;
			}
			if (name.Contains("6S "))
			{
				InstrumentList.SelectedIndex = 7;
			}

			// The indices skip 8, 17, 25 and 28, so the list positions between groups are never
			// selected from here.
			if (name.Contains("ES "))
			{
				InstrumentList.SelectedIndex = 9;
			}
			if (name.Contains("NQ "))
			{
				InstrumentList.SelectedIndex = 10;
			}
			if (name.Contains("YM "))
			{
				InstrumentList.SelectedIndex = 11;
			}
			if (name.Contains("FDAX "))
			{
				InstrumentList.SelectedIndex = 12;
			}
			if (name.Contains("FESX "))
			{
				InstrumentList.SelectedIndex = 13;
			}
			if (name.Contains("DXY"))
			{
				InstrumentList.SelectedIndex = 14;
			}
			if (name.Contains("RTY "))
			{
				InstrumentList.SelectedIndex = 15;
			}
			if (name.Contains("ZB "))
			{
				InstrumentList.SelectedIndex = 16;
			}

			if (name.Contains("GC "))
			{
				InstrumentList.SelectedIndex = 18;
			}
			if (name.Contains("SI "))
			{
				InstrumentList.SelectedIndex = 19;
			}
			if (name.Contains("CL "))
			{
				InstrumentList.SelectedIndex = 20;
			}
			if (name.Contains("BRN "))
			{
				InstrumentList.SelectedIndex = 21;
			}
			if (name.Contains("NG "))
			{
				InstrumentList.SelectedIndex = 22;
			}
			if (name.Contains("HG "))
			{
				InstrumentList.SelectedIndex = 23;
			}
			if (name.Contains("ZW "))
			{
				InstrumentList.SelectedIndex = 24;
			}

			if (name.Contains("WIN "))
			{
				InstrumentList.SelectedIndex = 26;
			}
			if (name.Contains("WDO "))
			{
				InstrumentList.SelectedIndex = 27;
			}

			// The BTC and ETH codes also select from InstrumentList, which this handler has just
			// made visible, not from CryptoList.
			if (name.Contains("BTC "))
			{
				InstrumentList.SelectedIndex = 29;
			}
			if (name.Contains("ETH "))
			{
				InstrumentList.SelectedIndex = 30;
			}

		}
	}
}
