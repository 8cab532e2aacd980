/*
 * Event handlers for a chart window: picking a time frame, instrument or chart type reloads or
 * re-lays-out the chart, and mouse handlers pan the chart and resize its side and bottom panels.
 * Every drag works the same way. A MouseDown handler checks that no other gesture is active and
 * sets one boolean flag. The shared MouseMove_Event then reads that flag on each move, applies the
 * mouse delta since the last saved anchor point, clamps the result and redraws. Any move without
 * the left button clears all flags and anchors. Button handlers zoom, reset zoom and jump to the
 * newest bar.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using static SolreRa.TorraVia;

namespace SolreRa
{
    public partial class TorraVia : Window
    {
        private void TimeFrameList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex -1 means nothing is selected, so the current time frame and chart are
            // left untouched.
            if (TimeFrameList.SelectedIndex == -1) return;

            // The item text is tested with Contains below, so it only has to include a label such
            // as "H4 (4 Hours)" somewhere in it.
            string tf = TimeFrameList.SelectedItem.ToString(); 

            // These are independent ifs, not else-ifs: if several labels matched, the last match
            // would win, and if none matches, CURRENT_TIMEFRAME keeps its old value. Each value is
            // the bar length in minutes as a string, e.g. H4 gives "240" and D1 gives "1440".
            if (tf.Contains("M1 (1 Min)")) Workspace.CURRENT_TIMEFRAME = "1";
            if (tf.Contains("M5 (5 Min)")) Workspace.CURRENT_TIMEFRAME = "5";
            if (tf.Contains("M15 (15 Min)")) Workspace.CURRENT_TIMEFRAME = "15";
            if (tf.Contains("H1 (1 Hour)")) Workspace.CURRENT_TIMEFRAME = "60";
            if (tf.Contains("D1 (1 Day)")) Workspace.CURRENT_TIMEFRAME = "1440";

            if (tf.Contains("M2 (2 Min)")) Workspace.CURRENT_TIMEFRAME = "2";
            if (tf.Contains("M3 (3 Min)")) Workspace.CURRENT_TIMEFRAME = "3";
            if (tf.Contains("M4 (4 Min)")) Workspace.CURRENT_TIMEFRAME = "4";
            if (tf.Contains("M6 (6 Min)")) Workspace.CURRENT_TIMEFRAME = "6";
            if (tf.Contains("M10 (10 Min)")) Workspace.CURRENT_TIMEFRAME = "10";
            if (tf.Contains("M12 (12 Min)")) Workspace.CURRENT_TIMEFRAME = "12";
            if (tf.Contains("M20 (20 Min)")) Workspace.CURRENT_TIMEFRAME = "20";
            if (tf.Contains("M30 (30 Min)")) Workspace.CURRENT_TIMEFRAME = "30";
            if (tf.Contains("H2 (2 Hours)")) Workspace.CURRENT_TIMEFRAME = "120";
            if (tf.Contains("H3 (3 Hours)")) Workspace.CURRENT_TIMEFRAME = "180";
            if (tf.Contains("H4 (4 Hours)")) Workspace.CURRENT_TIMEFRAME = "240";
            if (tf.Contains("H6 (6 Hours)")) Workspace.CURRENT_TIMEFRAME = "360";
            if (tf.Contains("H8 (8 Hours)")) Workspace.CURRENT_TIMEFRAME = "480";
            if (tf.Contains("W1 (1 Week)")) Workspace.CURRENT_TIMEFRAME = "10080";

            // A custom entry takes the minute count from TimeFrame_in_Minutes instead of a fixed
            // value.
            if (tf.Contains("Custom")) Workspace.CURRENT_TIMEFRAME = Convert.ToString(TimeFrame_in_Minutes);

            // ForceRoundIncomingPrice is reset to 0 unless the instrument is one of the four
            // listed symbols and its matching Reverse_ flag is on. In that case the current value
            // is kept.
            if(!((Instrument == "6S" && Workspace.Reverse_6S_to_USDCHF) || (Instrument == "6C" && Workspace.Reverse_6C_to_USDCAD) || (Instrument == "6J" && Workspace.Reverse_6J_to_USDJPY) || (Instrument == "6M" && Workspace.Reverse_6M_to_USDMXN)))
            {
                ForceRoundIncomingPrice = 0;
            }

            // Refreshes the "Tick x N" label, which may have changed since it was last shown.
            TickMultiplier_LabelValue();

            // Clears the stop flag so the reload started below is not cut short by an earlier stop
            // request.
            STOP_DATA_LOADING = false;

            // Subtracts the hour, minute and second parts, moving StartDate back to 00:00:00 of
            // the same day (any sub-second part is left as it was). For example, 14:35:20 becomes
            // 00:00:00 of that date.
            DateTime thisHour = Workspace.StartDate.AddHours(-Workspace.StartDate.Hour); thisHour = thisHour.AddMinutes(-Workspace.StartDate.Minute); Workspace.StartDate = thisHour.AddSeconds(-Workspace.StartDate.Second);

            // Existing chart data is cleared first, then data is loaded again from the truncated
            // StartDate in the new time frame.
            ResetChartData(); SetData(Workspace.StartDate, 0);

            string timeframe_name = "";

            // Builds the title suffix from the minute count. 15 gives "M15", 240 gives "H4" by
            // integer division, and 90 gives "H1". 1440 first gives "H24" and 10080 "H168", but
            // the two later checks overwrite these with "D1" and "W1".
            if (StringToInteger(Workspace.CURRENT_TIMEFRAME) < 60) timeframe_name = "M" + Workspace.CURRENT_TIMEFRAME;
            if (StringToInteger(Workspace.CURRENT_TIMEFRAME) >= 60) timeframe_name = "H" + (StringToInteger(Workspace.CURRENT_TIMEFRAME) / 60).ToString();
            if (StringToInteger(Workspace.CURRENT_TIMEFRAME) == 1440) timeframe_name = "D1";
            if (StringToInteger(Workspace.CURRENT_TIMEFRAME) == 10080) timeframe_name = "W1";


            // The title is only changed once an instrument is set, so the start-up state keeps its
            // title.
            if(Instrument != "")
            this.Title = Instrument + ", " + timeframe_name;

            // Hands keyboard focus back to KeyMoving so key presses stop going to the list that
            // was just used.
            if(KeyMoving != null)
                KeyMoving.Focus();
        }

        // Instrument list, crypto lists and start-up buttons: load the chosen instrument's chart in the selected time frame;
        // called from elsewhere (the settings window), reload the current instrument
        public void InstrumentList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string instrument = Instrument;
            // Only the three lists supply a new symbol, read from the selected ComboBoxItem's Tag.
            // Any other sender reloads the current Instrument.
            if (sender == InstrumentList || sender == CryptoList || sender == CryptoListOnStartUp)
            {
                ComboBox list = (ComboBox)sender;
                if (list.SelectedIndex == -1) return;
                instrument = (string)((ComboBoxItem)list.SelectedItem).Tag;
            }
            // Nothing is loaded when no symbol is known, e.g. a list item without a Tag, or no
            // instrument chosen yet.
            if (string.IsNullOrEmpty(instrument)) return;

            // Order matters. The workspace is reset and the chart type re-applied to it before
            // Instrument is assigned, and Instrument must be set before the time-frame handler
            // runs, because that handler reads it for price rounding and the window title.
            DefaultWorkspace();
            ChartTypeList_SelectionChanged(sender, null);
            Instrument = instrument;
            HelloWindow.Visibility = Visibility.Hidden;

            // The time-frame handler uses neither sender nor e. It does the actual data reload for
            // the new instrument.
            TimeFrameList_SelectionChanged(sender, e);
        }

        /// <summary>
        /// Setting SelectedIndex to the index it already has raises no SelectionChanged event.
        /// </summary>
        public void ChangeTypeList(int index)
        {
            ChartTypeList.SelectedIndex = index;
        }
        private void ChartTypeList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only indexes 0 to 9 pick an entry of TotalNewChartTypes. Any other value, including
            // -1, keeps the current chart type but still runs the re-layout below.
            int str = ChartTypeList.SelectedIndex;

            int NumberOfCellsBefore = CurrentChartType.number_of_cells;

            if (str == 0)
                CurrentChartType = TotalNewChartTypes[0];
            if (str == 1)
                CurrentChartType = TotalNewChartTypes[1];
            if (str == 2)
                CurrentChartType = TotalNewChartTypes[2];
            if (str == 3)
                CurrentChartType = TotalNewChartTypes[3];
            if (str == 4)
                CurrentChartType = TotalNewChartTypes[4];
            if (str == 5)
                CurrentChartType = TotalNewChartTypes[5];
            if (str == 6)
                CurrentChartType = TotalNewChartTypes[6];
            if (str == 7)
                CurrentChartType = TotalNewChartTypes[7];
            if (str == 8)
                CurrentChartType = TotalNewChartTypes[8];
            if (str == 9)
                CurrentChartType = TotalNewChartTypes[9];

            // Rescales the horizontal scroll so the same part of the chart stays in view when the
            // cells per bar change. Multiplication comes before integer division: OffsetX 600
            // going from 2 cells to 3 gives 600*3/2 = 900.
            Workspace.OffsetX = Workspace.OffsetX * CurrentChartType.number_of_cells / NumberOfCellsBefore;

            // Each zoom step below 20 removes 2 px from the default width before the chart-type
            // multiplier is applied. For example, HorizontZoom 15 removes 10 px.
            Workspace.BAR_CLUSTER_WIDTH = (DEFAULT_BAR_CLUSTER_WIDTH - (20 - Workspace.HorizontZoom) * 2) * ChartTypeMultiplier();

            // IDX() * BAR_CLUSTER_WIDTH is the right limit for scrolling. Past it, the view is
            // placed so that point sits half a view width from the left edge. The zero clamp after
            // it handles charts shorter than half the view.
            if (Workspace.OffsetX > IDX() * Workspace.BAR_CLUSTER_WIDTH)
                Workspace.OffsetX = (IDX() * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width / 2);

            if (Workspace.OffsetX < 0)
                Workspace.OffsetX = 0;

            // Clusters from index 0 up to IDX() are rebuilt for the new type before the full
            // redraw.
            RegenerateClusters(0, IDX(), 0);

            ReDrawChart(true);

            if(KeyMoving != null)
                KeyMoving.Focus();
        }

        /// <summary>
        /// A press on the chart background starts panning only when no panel move or resize is in
        /// progress, so two gestures never run at once.
        /// </summary>
        private void Bg_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (NavigatePanelMovable == false && NavigatePanelResizeUp == false && PricePanelVolumeProfileResize == false && PricePanelDeltaProfileResize == false && FooterPanelResizeUp == false)
            {
                ClustersMove = true;
            }
        }
        private void Bg_MouseMove(object sender, MouseEventArgs e)
        {
            MouseMove_Event(sender, e);
        }
        /// <summary>
        /// Every panel's MouseMove handler calls this. Each of the five gesture blocks works only
        /// while the left button is down and its flag is set. Otherwise its else branch clears the
        /// flag and sets the anchor X to -1. Releasing the button therefore ends every gesture on
        /// the next move.
        /// </summary>
        private void MouseMove_Event(object sender, MouseEventArgs e)
        {
            Point currentPosition = e.GetPosition(this);

            if (e.LeftButton == MouseButtonState.Pressed && ClustersMove == true)
            {
                // An anchor X of -1 means the drag has just started, so the first move only
                // records the anchor and produces a zero delta.
                if (spotClicked.X == -1)
                    spotClicked = e.GetPosition(this);

                // The offsets move opposite to the mouse. Dragging 30 px to the right lowers
                // OffsetX by 30 and shows earlier bars.
                Workspace.OffsetX -= (int)(currentPosition.X - spotClicked.X);
                Workspace.OffsetY -= (int)(currentPosition.Y - spotClicked.Y);

                // The anchor is updated on every move, so each step applies only the movement
                // since the previous event.
                spotClicked = e.GetPosition(this);

                if (Workspace.OffsetX > IDX() * Workspace.BAR_CLUSTER_WIDTH)
                    Workspace.OffsetX = IDX() * Workspace.BAR_CLUSTER_WIDTH;
                // Hitting the left end of the data sets LoadHistory, presumably to signal the
                // loader that earlier bars are wanted.
                if (Workspace.OffsetX < 0)
                { Workspace.OffsetX = 0; LoadHistory = true; }


                // OffsetY is held between 2 and PricePanelHeight - Height. The lower clamp runs
                // last, so it wins when the view is taller than the price panel.
                if (Workspace.OffsetY + Workspace.Height > Workspace.PricePanelHeight) Workspace.OffsetY = Workspace.PricePanelHeight - Workspace.Height;
                if (Workspace.OffsetY < 2) Workspace.OffsetY = 2;


                // false is passed here, while selection changes and ToLastBar pass true to
                // ReDrawChart.
                ReDrawChart(false);

                // Manual panning leaves follow mode: the AutoMode control becomes visible and
                // Online_Interactive is cleared until ToLastBar sets it again.
                AutoMode.Visibility = Visibility.Visible;

                Online_Interactive = false;
            }
            else
            {
                spotClicked.X = -1;
                ClustersMove = false;
            }

            // Dragging in the navigator moves the chart in the same direction as the mouse and
            // scales the delta up to chart pixels.
            if (e.LeftButton == MouseButtonState.Pressed && NavigatePanelMovable == true)
            {
                Mouse.SetCursor(Cursors.SizeAll);

                if (NavspotClicked.X == -1) NavspotClicked = e.GetPosition(this);

                // Integer math gives dx * BAR_CLUSTER_WIDTH / 4, so four navigator pixels scroll
                // one cluster width. For example, dx 8 with width 40 gives 80.
                Workspace.OffsetX += (int)(currentPosition.X - NavspotClicked.X) * Workspace.BAR_CLUSTER_WIDTH / 4;

                // Grouped price span covered by each navigator pixel row, rounded to 4 decimals,
                // where NavPanelHeight - 4 is taken as the usable height.
                double PriceCoveredbyHeightDIV5 = Math.Round((double)(GroupPriceValue(Workspace.HighestPrice) - GroupPriceValue(Workspace.LowestPrice)) / (double)(Workspace.NavPanelHeight - 4), 4);
                // The span per navigator pixel, divided by TickMultiplier and rounded, is
                // converted to price rows and multiplied by PRICE_HEIGHT. Vertical navigator
                // movement is scaled into chart pixels in this way.
                Workspace.OffsetY += (int)(currentPosition.Y - NavspotClicked.Y) * ((int)Math.Round(PriceCoveredbyHeightDIV5 / Workspace.TickMultiplier) * Workspace.PRICE_HEIGHT);

                NavspotClicked = e.GetPosition(this);

                if (Workspace.OffsetX > IDX() * Workspace.BAR_CLUSTER_WIDTH)
                    Workspace.OffsetX = IDX() * Workspace.BAR_CLUSTER_WIDTH;
                if (Workspace.OffsetX < 0)
                    Workspace.OffsetX = 0;

                if (Workspace.OffsetY + Workspace.Height > Workspace.PricePanelHeight) Workspace.OffsetY = Workspace.PricePanelHeight - Workspace.Height;
                if (Workspace.OffsetY < 2) Workspace.OffsetY = 2;


                ReDrawChart(false);

                AutoMode.Visibility = Visibility.Visible;

                Online_Interactive = false;
            }
            else
            {
                NavspotClicked.X = -1;
                NavigatePanelMovable = false;
            }

            // Dragging the navigator's top edge upward makes it taller: the Y delta is subtracted
            // from NavBg.Height.
            if (e.LeftButton == MouseButtonState.Pressed && NavigatePanelResizeUp == true)
            {
                Mouse.SetCursor(Cursors.SizeNS);

                if (NavspotResizeUpClicked.X == -1) NavspotResizeUpClicked = e.GetPosition(this);

                double HeightSave = NavBg.Height;

                // The resize only applies while Bg.ActualHeight plus the delta stays above three
                // price rows, which keeps the main chart area from shrinking below that.
                if (Bg.ActualHeight + (int)(currentPosition.Y - NavspotResizeUpClicked.Y) > Workspace.PRICE_HEIGHT * 3)
                    HeightSave = NavBg.Height - (int)(currentPosition.Y - NavspotResizeUpClicked.Y);

                // The navigator never becomes shorter than 35 px.
                if (HeightSave < 35) HeightSave = 35;

                NavspotResizeUpClicked = e.GetPosition(this);

                NavBg.Height = HeightSave;

                // NavPanelHeight is kept 3 px below the control's height, and ResizeWorkspace then
                // lays the panels out again.
                Workspace.NavPanelHeight = (int)NavBg.Height - 3;

                ResizeWorkspace(true);
            }
            else
            {
                NavspotResizeUpClicked.X = -1;
                NavigatePanelResizeUp = false;
            }

            // FooterPanelHist picks the footer histogram being resized: 1 volume, 2 delta, 3
            // cumulative delta. With 0, nothing is resized.
            if (e.LeftButton == MouseButtonState.Pressed && FooterPanelResizeUp == true && FooterPanelHist > 0)
            {
                Mouse.SetCursor(Cursors.SizeNS);

                if (FooterspotResizeUpClicked.X == -1) FooterspotResizeUpClicked = e.GetPosition(this);

                double HeightSave = 0;

                // The histogram's current height is loaded first, so it stays the same when the
                // guard below blocks the change.
                if (FooterPanelHist == 1) HeightSave = Footer_VolumeHistogram_Height;

                if (FooterPanelHist == 2) HeightSave = Footer_DeltaHistogram_Height;

                if (FooterPanelHist == 3) HeightSave = Footer_CumDeltaHistogram_Height;


                // The same three-row guard on the main chart applies as in the navigator resize.
                // Dragging up makes the chosen histogram taller.
                if (Bg.ActualHeight + (int)(currentPosition.Y - FooterspotResizeUpClicked.Y) > Workspace.PRICE_HEIGHT * 3)
                {
                    if (FooterPanelHist == 1) HeightSave = Footer_VolumeHistogram_Height - (int)(currentPosition.Y - FooterspotResizeUpClicked.Y);

                    if (FooterPanelHist == 2) HeightSave = Footer_DeltaHistogram_Height - (int)(currentPosition.Y - FooterspotResizeUpClicked.Y);

                    if (FooterPanelHist == 3) HeightSave = Footer_CumDeltaHistogram_Height - (int)(currentPosition.Y - FooterspotResizeUpClicked.Y);
                }

                // A histogram never becomes shorter than 5 px.
                if (HeightSave < 5) HeightSave = 5;

                FooterspotResizeUpClicked = e.GetPosition(this);

                if (FooterPanelHist == 1) Footer_VolumeHistogram_Height = (int)HeightSave;

                if (FooterPanelHist == 2) Footer_DeltaHistogram_Height = (int)HeightSave;

                if (FooterPanelHist == 3) Footer_CumDeltaHistogram_Height = (int)HeightSave;

                ResizeWorkspace(true);
            }
            else
            {
                // FooterPanelHist is reset to 0 here as well, so the next press can pick any
                // histogram again.
                FooterspotResizeUpClicked.X = -1;
                FooterPanelResizeUp = false;
                FooterPanelHist = 0;
            }

            // Dragging a profile edge to the left widens it, because the X delta is subtracted
            // from the width.
            if (e.LeftButton == MouseButtonState.Pressed && (PricePanelVolumeProfileResize == true || PricePanelDeltaProfileResize == true))
            {
                Mouse.SetCursor(Cursors.SizeWE);

                if (PricespotResizeUpClicked.X == -1) PricespotResizeUpClicked = e.GetPosition(this);

                int WidthSave = 0;

                // The delta stays 0 unless Bg.ActualWidth plus the delta is more than three
                // clusters plus 16 px, which limits how much of the chart the profiles can cover.
                if (Bg.ActualWidth + (int)(currentPosition.X - PricespotResizeUpClicked.X) > Workspace.BAR_CLUSTER_WIDTH * 3 + 16)
                    WidthSave = (int)(currentPosition.X - PricespotResizeUpClicked.X);

                // A width only changes when its profile is shown on the chart and its resize flag
                // is set.
                if (MarketProfile_Show_onTheChart && PricePanelVolumeProfileResize) VolumeProfile_width -= WidthSave;
                if (DeltaProfile_Show_onTheChart && PricePanelDeltaProfileResize) DeltaProfile_width -= WidthSave;

                // Both widths are clamped to at least 45 px on every resize step, even the one
                // that was not dragged.
                if (VolumeProfile_width < 45) VolumeProfile_width = 45;
                if (DeltaProfile_width < 45) DeltaProfile_width = 45;

                PricespotResizeUpClicked = e.GetPosition(this);

                // The profiles are redrawn right away with the new widths.
                VolumeProfile_Indicator_Show(sender);
            }
            else
            {
                PricespotResizeUpClicked.X = -1;
                PricePanelVolumeProfileResize = false;
                PricePanelDeltaProfileResize = false;
            }

            // While a new chart object is being created, it follows every mouse move, whatever
            // drag is active.
            if (object_create) NewObjectMove();
        }
        private void NavPanel_MouseMove(object sender, MouseEventArgs e)
        {
            Point p0 = e.GetPosition(NavPanel);

            if (ClustersMove == false && PricePanelVolumeProfileResize == false && PricePanelDeltaProfileResize == false && FooterPanelResizeUp == false)
            {
                // The top 3 px band (Y 0 to 2) of the navigator is its resize handle and the rest
                // is its move area. The cursor hint only changes when no other gesture is running.
                if (p0.Y >= 0 && p0.Y <= 2)
                {
                    Mouse.SetCursor(Cursors.SizeNS);
                }
                else
                {
                    Mouse.SetCursor(Cursors.SizeAll);
                }
            }

            MouseMove_Event(sender, e);
        }
        private void Footer_MouseMove(object sender, MouseEventArgs e)
        {
            Point p0 = e.GetPosition(FooterIndicators);

            if (ClustersMove == false && PricePanelVolumeProfileResize == false && PricePanelDeltaProfileResize == false && FooterPanelResizeUp == false && NavigatePanelMovable == false)
            {
                // A 3 px band starting at each histogram's Y position is its resize handle, and it
                // counts only while that histogram is shown (flag == 1). The bands are checked in
                // the order volume, delta, cumulative delta.
                if ((p0.Y >= Footer_VolumeHistogram_Yposition && p0.Y <= Footer_VolumeHistogram_Yposition + 2 && Footer_Volume_Histogram == 1))
                {
                    Mouse.SetCursor(Cursors.SizeNS);
                }
                else
                {
                    if ((p0.Y >= Footer_DeltaHistogram_Yposition && p0.Y <= Footer_DeltaHistogram_Yposition + 2 && Footer_Delta_Histogram == 1))
                    {
                        Mouse.SetCursor(Cursors.SizeNS);
                    }
                    else
                    {
                        if ((p0.Y >= Footer_CumDeltaHistogram_Yposition && p0.Y <= Footer_CumDeltaHistogram_Yposition + 2 && Footer_CumDelta_Histogram == 1))
                        {
                            Mouse.SetCursor(Cursors.SizeNS);
                        }
                        else
                        {
                            Mouse.SetCursor(Cursors.Arrow);
                        }
                    }
                }
            }

            MouseMove_Event(sender, e);
        }
        private void NavPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Point p0 = e.GetPosition(NavPanel);

            {
                // The same 3 px top band as in NavPanel_MouseMove. A press there starts a resize,
                // and a press anywhere else starts a navigator move, each only when no other
                // gesture is active.
                if (p0.Y >= 0 && p0.Y <= 2)
                {
                    if (p0.Y >= 0 && p0.Y <= 2 && ClustersMove == false && NavigatePanelMovable == false && PricePanelVolumeProfileResize == false && PricePanelDeltaProfileResize == false && FooterPanelResizeUp == false)
                    {
                        Mouse.SetCursor(Cursors.SizeNS);
                        NavigatePanelResizeUp = true;
                    }
                }
                else
                {
                    if (ClustersMove == false && NavigatePanelResizeUp == false && PricePanelVolumeProfileResize == false && PricePanelDeltaProfileResize == false && FooterPanelResizeUp == false)
                    {
                        Mouse.SetCursor(Cursors.SizeAll);
                        NavigatePanelMovable = true;
                    }
                }
            }
        }
        private void Footer_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Point p0 = e.GetPosition(FooterIndicators);

            // The FooterPanelHist checks stop one histogram's band from taking over while another
            // histogram's resize is set.
            if ((p0.Y >= Footer_VolumeHistogram_Yposition && p0.Y <= Footer_VolumeHistogram_Yposition + 2 && Footer_Volume_Histogram == 1) && FooterPanelHist != 2 && FooterPanelHist != 3)
            {
                if (ClustersMove == false && NavigatePanelMovable == false && PricePanelVolumeProfileResize == false && PricePanelDeltaProfileResize == false)
                {
                    Mouse.SetCursor(Cursors.SizeNS);
                    FooterPanelResizeUp = true;
                    FooterPanelHist = 1;
                }
            }
            else
            {
                if ((p0.Y >= Footer_DeltaHistogram_Yposition && p0.Y <= Footer_DeltaHistogram_Yposition + 2 && Footer_Delta_Histogram == 1) && FooterPanelHist != 1 && FooterPanelHist != 3)
                {
                    if (ClustersMove == false && NavigatePanelMovable == false && PricePanelVolumeProfileResize == false && PricePanelDeltaProfileResize == false)
                    {
                        Mouse.SetCursor(Cursors.SizeNS);
                        FooterPanelResizeUp = true;
                        FooterPanelHist = 2;
                    }
                }
                else
                {
                    if ((p0.Y >= Footer_CumDeltaHistogram_Yposition && p0.Y <= Footer_CumDeltaHistogram_Yposition + 2 && Footer_CumDelta_Histogram == 1) && FooterPanelHist != 2 && FooterPanelHist != 1)
                    {
                        if (ClustersMove == false && NavigatePanelMovable == false && PricePanelVolumeProfileResize == false && PricePanelDeltaProfileResize == false)
                        {
                            Mouse.SetCursor(Cursors.SizeNS);
                            FooterPanelResizeUp = true;
                            FooterPanelHist = 3;
                        }
                    }
                    else
                    {
                        // A press on the footer outside every resize band starts panning the
                        // chart, just as on the chart background.
                        if (NavigatePanelMovable == false && NavigatePanelResizeUp == false && PricePanelVolumeProfileResize == false && PricePanelDeltaProfileResize == false && FooterPanelResizeUp == false)
                        {
                            Mouse.SetCursor(Cursors.Arrow);
                            ClustersMove = true;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The cursor shows a resize arrow on the left 3 px edge of the price panel whenever a
        /// profile is shown, and on the boundary at X = VolumeProfile_width when both profiles are
        /// shown.
        /// </summary>
        private void PricePanel_MouseMove(object sender, MouseEventArgs e)
        {
            Point p0 = e.GetPosition(PriceBg);

            if (ClustersMove == false && NavigatePanelMovable == false && NavigatePanelResizeUp == false && PricePanelDeltaProfileResize == false && FooterPanelResizeUp == false)
            {
                if (p0.X >= 0 && p0.X <= 2 && (MarketProfile_Show_onTheChart || DeltaProfile_Show_onTheChart))
                {
                    Mouse.SetCursor(Cursors.SizeWE);
                }
                else
                {
                    if ((p0.X >= VolumeProfile_width && p0.X <= VolumeProfile_width + 2) && (DeltaProfile_Show_onTheChart == true && MarketProfile_Show_onTheChart == true))
                    {
                        Mouse.SetCursor(Cursors.SizeWE);
                    }
                    else
                    {
                        Mouse.SetCursor(Cursors.Arrow);
                    }
                }
            }

            MouseMove_Event(sender, e);
        }
        private void PricePanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Point p0 = e.GetPosition(PriceBg);

            if (ClustersMove == false && NavigatePanelMovable == false && NavigatePanelResizeUp == false && FooterPanelResizeUp == false)
            {
                // When the volume profile is shown, the left edge resizes it. The delta profile is
                // taken only when it is the only profile shown.
                if (p0.X >= 0 && p0.X <= 2 && (MarketProfile_Show_onTheChart || DeltaProfile_Show_onTheChart))
                {
                    Mouse.SetCursor(Cursors.SizeWE);
                    if (MarketProfile_Show_onTheChart) PricePanelVolumeProfileResize = true;
                    if (DeltaProfile_Show_onTheChart && MarketProfile_Show_onTheChart == false) PricePanelDeltaProfileResize = true;
                }

                // With both profiles shown, the band at VolumeProfile_width resizes the delta
                // profile.
                if ((p0.X >= VolumeProfile_width && p0.X <= VolumeProfile_width + 2) && (DeltaProfile_Show_onTheChart == true && MarketProfile_Show_onTheChart == true))
                {
                    Mouse.SetCursor(Cursors.SizeWE);
                    if (DeltaProfile_Show_onTheChart && MarketProfile_Show_onTheChart) PricePanelDeltaProfileResize = true;
                }
            }
        }
        private void Icon_ToLastBar(object sender, MouseButtonEventArgs e)
        {
            ToLastBar();
        }

        public void ToLastBar()
        {
            // Zero tick size returns early, before any division by ticksize below.
            if (ticksize == 0)
            {
                return;
            }

            IDXCount = IDX();

            // IDX() returning -1 means there are no bars to scroll to.
            if (IDXCount == -1)
            {
                return;
            }

            // Follow mode is switched back on even when the view already shows the last bar and no
            // scrolling is needed.
            Online_Interactive = true;

            AutoMode.Visibility = Visibility.Hidden;

            int CandleWidth = Workspace.BAR_CLUSTER_WIDTH;

            // Vertical pixel position of the last close: whole ticks from HighestPrice down to the
            // close, times PRICE_HEIGHT. For example, 1.2050 - 1.2040 with tick 0.0001 is 10
            // ticks, which gives 120 px with 12 px rows.
            int LastCandlePriceRange = (int)((decimal)Workspace.PRICE_HEIGHT * Math.Round(Math.Round((Workspace.HighestPrice - CANDLES.Last().Value.close), DigitsAfterComa) / ticksize));

            // The view only moves when the last close lies outside the visible rows or the last
            // bar lies right of the visible area.
            if (LastCandlePriceRange < Workspace.OffsetY || LastCandlePriceRange > Workspace.OffsetY + Workspace.Height || Workspace.OffsetX + Workspace.Width < IDXCount * Workspace.BAR_CLUSTER_WIDTH)
            {
                int Online_Bar_Save = Online_Bar;

                // The right margin of Online_Bar bars is capped at half the bars that fit. Width
                // 800 with clusters 40 px wide fits 20 bars, so the cap is 10.
                if (Online_Bar_Save > Workspace.Width / Workspace.BAR_CLUSTER_WIDTH / 2) Online_Bar_Save = Workspace.Width / Workspace.BAR_CLUSTER_WIDTH / 2;

                // Puts the last bar at the right edge, then scrolls further by the margin.
                // IDXCount 500, cluster width 40, width 800 and margin 5 give 20000 - 800 + 200 =
                // 19400.
                Workspace.OffsetX = IDXCount * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width + Online_Bar_Save * Workspace.BAR_CLUSTER_WIDTH;

                if (Workspace.OffsetX > IDXCount * Workspace.BAR_CLUSTER_WIDTH)
                    Workspace.OffsetX = IDXCount * Workspace.BAR_CLUSTER_WIDTH;

                // Centres the view vertically on the last close plus one tick.
                Workspace.OffsetY = (int)((decimal)Workspace.PRICE_HEIGHT * Math.Round(Math.Round((Workspace.HighestPrice - CANDLES.Last().Value.close + ticksize), DigitsAfterComa) / ticksize)) - Workspace.Height / 2;

                if (Workspace.OffsetX < 0)
                    Workspace.OffsetX = 0;

                // Index of the rightmost visible bar minus the bars the navigator holds at 4 px
                // each, so the navigator's window ends at the right edge of the chart. For
                // example, 485 + 20 - 25 = 480 with NavPanelWidth 101. Negative results are
                // clamped to 0.
                Workspace.OffsetNavIDX = Workspace.OffsetX / Workspace.BAR_CLUSTER_WIDTH + Workspace.Width / Workspace.BAR_CLUSTER_WIDTH - (Workspace.NavPanelWidth - 1) / 4;

                if (Workspace.OffsetNavIDX < 0) Workspace.OffsetNavIDX = 0;

                ReDrawChart(true);
            }
        }
        /// <summary>
        /// Both zoom buttons act on mouse-up and pass false, whereas the double-click reset passes
        /// true to PressUp.
        /// </summary>
        private void ZoomOut_Button_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            PressUp(false);
        }
        private void ZoomIn_Button_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            PressDown(false);
        }
        /// <summary>
        /// A double click resets TickMultiplier to 1 before PressUp(true) applies it.
        /// </summary>
        private void TickMultiplier_Label_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Workspace.TickMultiplier = 1;
            PressUp(true);
        }
        /// <summary>
        /// Skips the update when TickMultiplier_Label is null, because this method is also called
        /// from the time-frame handler.
        /// </summary>
        public void TickMultiplier_LabelValue()
        {
            if (TickMultiplier_Label != null)
            {
                TickMultiplier_Label.Content = "Tick x " + Workspace.TickMultiplier.ToString();
            }

        }
        private void WidthOut_Button_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            HZoomUp(false);
        }
        private void WidthIn_Button_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            HZoomDown();
        }
        /// <summary>
        /// Zoom level 20 makes the subtraction term zero, so the width becomes
        /// DEFAULT_BAR_CLUSTER_WIDTH times the current chart type's number_of_cells.
        /// </summary>
        private void WidthLevel_Label_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Workspace.HorizontZoom = 20;
            Workspace.BAR_CLUSTER_WIDTH = (DEFAULT_BAR_CLUSTER_WIDTH - (20 - Workspace.HorizontZoom) * 2) * CurrentChartType.number_of_cells;
            HZoomUp(true);
        }
    }
}
