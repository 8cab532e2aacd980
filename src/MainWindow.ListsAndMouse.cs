/*
 * Draws chart text and handles the chart window's resizes, timeframe and chart-type list changes,
 * toolbar clicks and mouse dragging. Mouse-down handlers on the background, navigator, footer and
 * price panel each turn on one drag mode flag, but only while the other mode flags are off. The
 * panel mouse-move handlers set a hint cursor and then forward to MouseMove_Event, which applies
 * the drag for the active mode. Each drag mode keeps its own last mouse point, with X set to -1
 * meaning no anchor yet. A mode flag is cleared on the first move seen without the left button
 * pressed. List changes rewrite Workspace settings, rebuild the chart data and redraw.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;
using OrderFlow_Data;
using Xceed.Wpf.Toolkit;
using System.Windows.Media.Animation;
using System.Net.NetworkInformation;
using System.Linq;

namespace SolreRa
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Draws s at (x, y) in the colour packed in clr, and does nothing when the font size is 0.
        /// Flag bit 2 right-aligns the text by moving x left by its full width. Bit 8 centres it by
        /// moving x left by half its width. Bit 16 centres it vertically. The bits add up: with
        /// both 2 and 8 set, a 40 px string moves x left by 60.
        /// </summary>
        public void TextOut(ref System.Windows.Media.DrawingContext dc, Typeface font, string s, int x, int y, int flags, UInt32 clr)
        {

            if (Workspace.FontSize == 0)
            {
                return;
            }
    

            System.Windows.Media.Brush Brush = new SolidColorBrush(Color.FromArgb((byte)Color_GetA(clr),(byte)Color_GetR(clr),(byte)Color_GetG(clr),(byte)Color_GetB(clr)));

            FormattedText ft = new FormattedText(s, System.Globalization.CultureInfo.GetCultureInfo("en-us"), FlowDirection.LeftToRight, font, Workspace.FontSize, Brush, 1);

            // Width includes trailing spaces, so padded labels still line up on their right edge.
            if ((flags & 2) == 2)
            {
                x -= (int)ft.WidthIncludingTrailingWhitespace;
            }
            if ((flags & 8) == 8)
            {
                // The width is cast to int before halving, so a 41.7 px width gives 41 / 2 = 20.
                x -= (int)ft.WidthIncludingTrailingWhitespace / 2;
            }
            if ((flags & 16) == 16)
            {
                // Parsed as ((int)Height / 2) - 1, so a 15.3 px line height moves y up by 7 - 1 =
                // 6.
                y -= (int)ft.Height / 2 - 1;
            }
             Point pt = new Point(x,y);
            dc.DrawText(ft, pt);
        }

        /// <summary>
        /// Integer overload with the same alignment flags; n is converted with IntegerToString
        /// first and then drawn exactly as the string overload draws it.
        /// </summary>
        public void TextOut(ref System.Windows.Media.DrawingContext dc, Typeface font, Int64 n,  int x, int y, int flags, UInt32 clr)
        {

            if (Workspace.FontSize == 0)
            {
                return;
            }

            string s = IntegerToString(n);

            System.Windows.Media.Brush Brush = new SolidColorBrush(Color.FromArgb((byte)Color_GetA(clr), (byte)Color_GetR(clr), (byte)Color_GetG(clr), (byte)Color_GetB(clr)));

            FormattedText ft = new FormattedText(s, System.Globalization.CultureInfo.GetCultureInfo("en-us"), FlowDirection.LeftToRight, font, Workspace.FontSize, Brush, 1);

            if ((flags & 2) == 2)
            {
                x -= (int)ft.WidthIncludingTrailingWhitespace;
            }
            if ((flags & 8) == 8)
            {
                x -= (int)ft.WidthIncludingTrailingWhitespace / 2;
            }
            if ((flags & 16) == 16)
            {
                y -= (int)ft.Height / 2 - 1;
            }
            Point pt = new Point(x, y);
            dc.DrawText(ft, pt);
        }

        /// <summary>
        /// Keeps layout that depends on the window size in step with it. The workspace is resized
        /// first, and the calendar is pinned 197 px above the bottom of Bg.
        /// </summary>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ResizeWorkspace(1);

            if (CalendarObject.Visibility==Visibility.Visible)
            {
                double h = Bg.ActualHeight - 197;
                CalendarObject.Margin = new Thickness(0, h, 0, 0);
            }

          // When IDX is -1 the time strip is stretched to Bg's width less 59 px. It is floored at
          // 1 so a very narrow window cannot produce a zero or negative Width.
          if (IDX == -1)
            {
                int w = (int)Bg.ActualWidth - 59;
                if (w<1)
                {
                    w = 1;
                }
                TimeImage.Width = w;
            }


        }

        /// <summary>
        /// The price panel uses the same layout steps as the window.
        /// </summary>
        private void PriceBg_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Window_SizeChanged(sender, e);
        }


        /// <summary>
        /// Applies a new timeframe. The selected label is mapped to a minute count string, and the
        /// chart is then reloaded from the start of the StartDate day. Nothing happens while the
        /// selection is -1.
        /// </summary>
        private void TimeFrameList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (TimeFrameList.SelectedIndex == -1)
            {
                return;
            }

            string s = TimeFrameList.SelectedItem.ToString();


                // These checks are independent ifs, so if a label matched more than one pattern,
                // the last match would win. A label that matches none leaves CURRENT_TIMEFRAME
                // unchanged.
                if (s.Contains("M1 (1 Min)"))
                {
                    Workspace.CURRENT_TIMEFRAME = "1";
                }
                if (s.Contains("M5 (5 Min)"))
                {
                    Workspace.CURRENT_TIMEFRAME = "5";
                }
                if (s.Contains("M15 (15 Min)"))
                {
                    Workspace.CURRENT_TIMEFRAME = "15";
                }
                if (s.Contains("H1 (1 Hour)"))
                {
                    Workspace.CURRENT_TIMEFRAME = "60";
                }
                if (s.Contains("D1 (1 Day)"))
                {
                    Workspace.CURRENT_TIMEFRAME = "1440";
                }
                if (s.Contains("M2 (2 Min)"))
                {
                    Workspace.CURRENT_TIMEFRAME = "2";
                }
                if (s.Contains("M3 (3 Min)"))
                {
                    Workspace.CURRENT_TIMEFRAME = "3";
                }
                if (s.Contains("M4 (4 Min)"))
                {
                    Workspace.CURRENT_TIMEFRAME = "4";
                }
                if (s.Contains("M6 (6 Min)"))
                {
                    Workspace.CURRENT_TIMEFRAME = "6";
                }
                if (s.Contains("M10 (10 Min)"))
                {
                    Workspace.CURRENT_TIMEFRAME = "10";
                }
                if (s.Contains("M12 (12 Min)"))
                {
                    Workspace.CURRENT_TIMEFRAME = "12";
                }
                if (s.Contains("M20 (20 Min)"))
                {
                    Workspace.CURRENT_TIMEFRAME = "20";
                }
                if (s.Contains("M30 (30 Min)"))
                {
                    Workspace.CURRENT_TIMEFRAME = "30";
                }
                if (s.Contains("H2 (2 Hours)"))
                {
                    Workspace.CURRENT_TIMEFRAME = "120";
                }
                if (s.Contains("H3 (3 Hours)"))
                {
                    Workspace.CURRENT_TIMEFRAME = "180";
                }
                if (s.Contains("H4 (4 Hours)"))
                {
                    Workspace.CURRENT_TIMEFRAME = "240";
                }
                if (s.Contains("H6 (6 Hours)"))
                {
                    Workspace.CURRENT_TIMEFRAME = "360";
                }
                if (s.Contains("H8 (8 Hours)"))
                {
                    Workspace.CURRENT_TIMEFRAME = "480";
                }
                if (s.Contains("W1 (1 Week)"))
                {
                    Workspace.CURRENT_TIMEFRAME = "10080";
                }
                // "Custom" takes its minute count from TimeFrame_in_Minutes rather than from a
                // fixed value.
                if (s.Contains("Custom"))
                {
                    Workspace.CURRENT_TIMEFRAME = IntegerToString(TimeFrame_in_Minutes);
                }
      

            // ForceRoundIncomingPrice is kept only for 6S, 6C, 6J or 6M while that instrument's
            // reverse setting is on. For every other case it is reset to 0.
            if (Instrument == "6S" && Workspace.Reverse_6S_to_USDCHF == true)
            {

            }
            else
            if (Instrument == "6C" && Workspace.Reverse_6C_to_USDCAD == true)
            {

            }
            else
            if (Instrument == "6J" && Workspace.Reverse_6J_to_USDJPY == true)
            {

            }
               else
                if (Instrument == "6M" && Workspace.Reverse_6M_to_USDMXN == true)
            {

            }
            else
            {
                ForceRoundIncomingPrice = 0;
            }

            TickMultiplier_LabelValue();
      

         
            // Clears the stop flag before the reload below, so this load is not cut short by a
            // previous stop request.
            STOP_DATA_LOADING = false;

            // Truncates StartDate to midnight using the original hour, minute and second each
            // time: 14:37:22 becomes 14:37:22 - 14 h - 37 min - 22 s = 00:00:22 - 22 s = 00:00:00.
            // Milliseconds are not removed.
            var temp_start_date = Workspace.StartDate.AddHours(0 - Workspace.StartDate.Hour);
            temp_start_date = temp_start_date.AddMinutes(0 - Workspace.StartDate.Minute);
            Workspace.StartDate = temp_start_date.AddSeconds(0 - Workspace.StartDate.Second);

            // Order matters: old chart data is cleared and the background drawn before SetData
            // loads from the new start date.
            ResetChartData();

            DrawBG();
            SetData(Workspace.StartDate, 0);



            // Builds the short timeframe label for the window title. Under 60 minutes it is "M"
            // plus the minutes. From 60 minutes it is "H" plus whole hours, by integer division,
            // so 240 gives H4 and 90 gives H1. The checks for 1440 and 10080 come last and
            // override that with D1 and W1.
            string s2 = "";

            if (StringToInteger(Workspace.CURRENT_TIMEFRAME) < 60)
            {
                s2 = "M" + Workspace.CURRENT_TIMEFRAME;
            }
            if (StringToInteger(Workspace.CURRENT_TIMEFRAME) >= 60)
            {
                s2 = "H" + (StringToInteger(Workspace.CURRENT_TIMEFRAME) / 60).ToString();
            }
            if (StringToInteger(Workspace.CURRENT_TIMEFRAME) == 1440)
            {
                s2 = "D1";
            }
            if (StringToInteger(Workspace.CURRENT_TIMEFRAME) == 10080)
            {
                s2 = "W1";
            }

            // The title is set only once an instrument is known.
            if (Instrument != "")
            {
                Title = Instrument + ", " + s2;
            }

            // Hands focus back to KeyMoving so keyboard navigation keeps working after the list
            // took focus.
            if (KeyMoving != null)
            {
                KeyMoving.Focus();
            }


        }

        /// <summary>
        /// Setting SelectedIndex raises ChartTypeList_SelectionChanged when the index actually
        /// changes, so the full chart-type switch runs from here too.
        /// </summary>
        public void ChangeTypeList(int index)
        {
            ChartTypeList.SelectedIndex = index;
        }


        /// <summary>
        /// Switches the chart type and keeps the view at the same place in the data. Indexes 0 to 9
        /// pick from TotalChartTypes. Any other index leaves CurrentChartType as it is, so the
        /// scaling ratio below is 1.
        /// </summary>
        private void ChartTypeList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int index = ChartTypeList.SelectedIndex;

            PreviousChartType = CurrentChartType;

            if (index == 0)
            {
                CurrentChartType = TotalChartTypes[0];
            }
            if (index == 1)
            {
                CurrentChartType = TotalChartTypes[1];
            }

            if (index == 2)
            {
                CurrentChartType = TotalChartTypes[2];
            }
            if (index == 3)
            {
                CurrentChartType = TotalChartTypes[3];
            }
            if (index == 4)
            {
                CurrentChartType = TotalChartTypes[4];
            }
            if (index == 5)
            {
                CurrentChartType = TotalChartTypes[5];
            }
            if (index == 6)
            {
                CurrentChartType = TotalChartTypes[6];
            }
            if (index == 7)
            {
                CurrentChartType = TotalChartTypes[7];
            }
            if (index == 8)
            {
                CurrentChartType = TotalChartTypes[8];
            }
            if (index == 9)
            {
                CurrentChartType = TotalChartTypes[9];
            }


            // Scales the horizontal scroll by the ratio of cells per bar, multiplying before the
            // integer divide. For example, OffsetX 600 going from 2 cells to 3 gives 600 * 3 / 2 =
            // 900.
            Workspace.OffsetX = Workspace.OffsetX * CurrentChartType.number_of_cells / PreviousChartType.number_of_cells;
        

           // Recomputes bar width from the zoom level: each HorizontZoom step below 20 removes 2
           // px from the default width, and the result is scaled by the chart type's multiplier.
           Workspace.BAR_CLUSTER_WIDTH = (DEFAULT_BAR_CLUSTER_WIDTH - (20 - Workspace.HorizontZoom) * 2) * ChartTypeMultiplier();
         

            // If the offset now runs past the last bar, the view is moved so the last bar sits
            // about half a screen from the left. The floor at 0 is applied afterwards, for short
            // data.
            if (Workspace.OffsetX > this.IDX * Workspace.BAR_CLUSTER_WIDTH)
            {
                Workspace.OffsetX = this.IDX * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width / 2;
            }

            if (Workspace.OffsetX < 0)
            {
                Workspace.OffsetX = 0;
            }




            // Clusters are rebuilt for the new type before the background and the full redraw.
            RegenerateClusters(0, IDX, 0);
            DrawBG();


            ReDrawChart(1);

            if (KeyMoving != null)
            {
                KeyMoving.Focus();
            }


        }

        /// <summary>
        /// A click on the chart background starts panning, but only if no navigator, footer or
        /// profile drag is already in progress.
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
        /// Central drag handler shared by every panel's mouse-move. Each block runs only while the
        /// left button is pressed and its mode flag is on; otherwise it clears that mode's anchor
        /// and flag. A drag therefore ends on the first move after release. Note that ClustersMove
        /// is also cleared whenever another mode is active.
        /// </summary>
        private void MouseMove_Event(object sender, MouseEventArgs e)
        {
            Point mousepos = e.GetPosition(this);

            if (e.LeftButton == MouseButtonState.Pressed && ClustersMove == true)
            {
                // On the first move of a drag the anchor is set to the current point, so that move
                // shifts the chart by 0.
                if (spotClicked.X == -1)
                {
                    spotClicked = e.GetPosition(this);
                }

                // The view moves against the mouse, like dragging paper. Dragging right by 10 px
                // lowers OffsetX by 10 and shows earlier bars.
                Workspace.OffsetX -= (int)(mousepos.X - spotClicked.X);
                Workspace.OffsetY -= (int)(mousepos.Y - spotClicked.Y);

                spotClicked = e.GetPosition(this);



                // OffsetX is kept between 0 and the last bar's pixel position. Reaching the left
                // end sets LoadHistory, so that older data can be requested.
                if (Workspace.OffsetX > IDX * Workspace.BAR_CLUSTER_WIDTH)
                {
                    Workspace.OffsetX = IDX * Workspace.BAR_CLUSTER_WIDTH;
                }
                if (Workspace.OffsetX < 0)
                {
                    Workspace.OffsetX = 0;
                    LoadHistory = true;
                }

                // OffsetY is capped so the view does not go below the bottom of the price panel,
                // and is floored at 2. The floor is checked last, so it wins when the panel is
                // shorter than the view.
                if (Workspace.OffsetY + Workspace.Height > Workspace.PricePanelHeight)
                {
                    Workspace.OffsetY = Workspace.PricePanelHeight - Workspace.Height;
                }


                if (Workspace.OffsetY < 2)
                {
                    Workspace.OffsetY = 2;
                }

                // A manual drag leaves live-following mode. AutoMode is shown and
                // Online_Interactive is cleared, the opposite of what ToLastBar does.
                ReDrawChart(0);
                AutoMode.Visibility = Visibility.Visible;



                Online_Interactive = false;
            }
            else
            {
                spotClicked.X = -1;
                ClustersMove = false;

            }

            if (e.LeftButton == MouseButtonState.Pressed && NavigatePanelMovable == true)
            {
                System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.SizeAll);

                if (NavspotClicked.X == -1)
                {
                    NavspotClicked = e.GetPosition(this);
                }


              
                    // Navigator drag moves the view in the same direction as the mouse, at 4
                    // navigator pixels per bar. The product is taken before dividing: dx 8 with 20
                    // px bars gives 8 * 20 / 4 = 40 px, which is 2 bars.
                    Workspace.OffsetX += (int)(mousepos.X - NavspotClicked.X) * Workspace.BAR_CLUSTER_WIDTH / 4;

                    // ml2 is the grouped price range per navigator pixel, rounded to 4 decimals.
                    // Divided by TickMultiplier and rounded, it gives price rows per pixel. For
                    // example, a range of 400 over a NavPanelHeight of 104 is 4 per pixel; with
                    // TickMultiplier 2 that is 2 rows, times PRICE_HEIGHT. When the rounding gives
                    // 0, vertical drag has no effect.
                    double ml2 = NormalizeDouble((double)(GroupPriceValue(Workspace.HighestPrice) - GroupPriceValue(Workspace.LowestPrice)) / (double)(Workspace.NavPanelHeight - 4), 4);

                    Workspace.OffsetY += (int)(mousepos.Y - NavspotClicked.Y) * ((int)MathRound(ml2 / Workspace.TickMultiplier)) * Workspace.PRICE_HEIGHT;

                


                NavspotClicked = e.GetPosition(this);


                // Same clamping as panning, except that hitting the left edge does not set
                // LoadHistory here.
                if (Workspace.OffsetX > IDX * Workspace.BAR_CLUSTER_WIDTH)
                {
                    Workspace.OffsetX = IDX * Workspace.BAR_CLUSTER_WIDTH;
                }
                if (Workspace.OffsetX < 0)
                {
                    Workspace.OffsetX = 0;
                }

                if (Workspace.OffsetY + Workspace.Height > Workspace.PricePanelHeight)
                {
                    Workspace.OffsetY = Workspace.PricePanelHeight - Workspace.Height;
                }

                if (Workspace.OffsetY < 2)
                {
                    Workspace.OffsetY = 2;
                }

                ReDrawChart(0);
                AutoMode.Visibility = Visibility.Visible;

                Online_Interactive = false;
            }
            else
            {
                NavspotClicked.X = -1;
                NavigatePanelMovable = false;

            }

            // Resizes the navigator by dragging its top edge. Moving the mouse up by 10 px makes
            // it 10 px taller.
            if (e.LeftButton == MouseButtonState.Pressed && NavigatePanelResizeUp == true)
            {
                System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.SizeNS);

                if (NavspotResizeUpClicked.X == -1)
                {
                    NavspotResizeUpClicked = e.GetPosition(this);
                }


                double track = NavBg.Height;

                // The height changes only while the price area would stay taller than three price
                // rows. Otherwise track keeps the current height.
                if (Bg.ActualHeight + (int)(mousepos.Y - NavspotResizeUpClicked.Y) > Workspace.PRICE_HEIGHT * 3)
                {
                    track = NavBg.Height - (int)(mousepos.Y - NavspotResizeUpClicked.Y);
                }

                // The navigator is never shorter than 35 px.
                if (track < 35)
                {
                    track = 35;
                }

                NavspotResizeUpClicked = e.GetPosition(this);

                NavBg.Height = track;
                // NavPanelHeight is the drawable height, 3 px less than the border element.
                Workspace.NavPanelHeight = (int)(NavBg.Height) - 3;

                ResizeWorkspace(1);

            }
            else
            {
                NavspotResizeUpClicked.X = -1;
                NavigatePanelResizeUp = false;

            }


            // Resizes the footer histogram chosen at mouse-down: FooterPanelHist 1 is volume, 2 is
            // delta and 3 is cumulative delta. It uses the same up-is-taller rule and the same
            // price-area guard as the navigator resize.
            if (e.LeftButton == MouseButtonState.Pressed && FooterPanelResizeUp == true && FooterPanelHist > 0)
            {
                System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.SizeNS);

                if (FooterspotResizeUpClicked.X == -1)
                {
                    FooterspotResizeUpClicked = e.GetPosition(this);
                }


                double track = 0;

                if (FooterPanelHist == 1)
                {
                    track = Footer_VolumeHistogram_Height;
                }
                if (FooterPanelHist == 2)
                {
                    track = Footer_DeltaHistogram_Height;
                }
                if (FooterPanelHist == 3)
                {
                    track = Footer_CumDeltaHistogram_Height;
                }

                if (Bg.ActualHeight + (int)(mousepos.Y - FooterspotResizeUpClicked.Y) > Workspace.PRICE_HEIGHT * 3)
                {
                    if (FooterPanelHist == 1)
                    {
                        track = Footer_VolumeHistogram_Height - (int)(mousepos.Y - FooterspotResizeUpClicked.Y);
                    }
                    if (FooterPanelHist == 2)
                    {
                        track = Footer_DeltaHistogram_Height - (int)(mousepos.Y - FooterspotResizeUpClicked.Y);
                    }
                    if (FooterPanelHist == 3)
                    {
                        track = Footer_CumDeltaHistogram_Height - (int)(mousepos.Y - FooterspotResizeUpClicked.Y);
                    }
                }

                // Each histogram keeps at least 5 px.
                if (track < 5)
                {
                    track = 5;
                }

                FooterspotResizeUpClicked = e.GetPosition(this);



                if (FooterPanelHist == 1)
                {
                    Footer_VolumeHistogram_Height = (int)(track);
                }
                if (FooterPanelHist == 2)
                {
                    Footer_DeltaHistogram_Height = (int)(track);
                }
                if (FooterPanelHist == 3)
                {
                    Footer_CumDeltaHistogram_Height = (int)(track);
                }

                ResizeWorkspace(1);

            }
            else
            {
                FooterspotResizeUpClicked.X = -1;
                FooterPanelResizeUp = false;
                // Clearing FooterPanelHist lets Footer_MouseDown choose any histogram on the next
                // press.
                FooterPanelHist = 0;


            }

            // Resizes the on-chart volume or delta profile by dragging a vertical edge. The cursor
            // shows horizontal resize.
            if (e.LeftButton == MouseButtonState.Pressed && (PricePanelVolumeProfileResize == true || PricePanelDeltaProfileResize == true))
            {
                System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.SizeWE);

                if (PricespotResizeUpClicked.X == -1)
                {
                    PricespotResizeUpClicked = e.GetPosition(this);
                }


                int track = 0;

                // The drag counts only while the chart area stays wider than three bars plus 16
                // px. Otherwise track stays 0 and the widths do not change.
                if (Bg.ActualWidth + (int)(mousepos.X - PricespotResizeUpClicked.X) > Workspace.BAR_CLUSTER_WIDTH * 3 + 16)
                {
                    track = (int)(mousepos.X - PricespotResizeUpClicked.X);
                }


                // The width shrinks by the mouse's rightward movement, so dragging the edge left
                // widens the profile.
                if (MarketProfile_Show_onTheChart == true && PricePanelVolumeProfileResize == true)
                {
                    VolumeProfile_width = VolumeProfile_width - track;
                }

                if (DeltaProfile_Show_onTheChart == true && PricePanelDeltaProfileResize == true)
                {
                    DeltaProfile_width = DeltaProfile_width - track;
                }


                // Both profile widths are floored at 45 px, whichever one was dragged.
                if (VolumeProfile_width < 45)
                {
                    VolumeProfile_width = 45;
                }

                if (DeltaProfile_width < 45)
                {
                    DeltaProfile_width = 45;
                }


                PricespotResizeUpClicked = e.GetPosition(this);



                // Redraws the profiles at their new widths.
                VolumeProfile_Indicator_Show(sender);
            }
            else
            {
                PricespotResizeUpClicked.X = -1;
                PricePanelVolumeProfileResize = false;
                PricePanelDeltaProfileResize = false;


            }

            // While an object is being created it follows every mouse move, whether or not a
            // button is pressed.
            if (object_create == true)
            {
                NewObjectMove();

            }

        }

       

        /// <summary>
        /// Shows which navigator drag a press would start. The top 3 px band (Y 0 to 2) resizes it
        /// and anywhere else moves it. The cursor is only changed while no other drag is running.
        /// </summary>
        private void NavPanel_MouseMove(object sender, MouseEventArgs e)
        {
            System.Windows.Point mousepos = e.GetPosition(NavPanel);

            if (ClustersMove == false && PricePanelVolumeProfileResize == false && PricePanelDeltaProfileResize == false && FooterPanelResizeUp == false)
            {
                if (mousepos.Y >= 0 && mousepos.Y <= 2)
                {
                    System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.SizeNS);
                }
                else
                {
                    System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.SizeAll);
                }


            }

            MouseMove_Event(sender, e);
        }

        /// <summary>
        /// Shows a resize cursor over the 3 px band at the top of each visible footer histogram,
        /// and an arrow elsewhere. The first matching band wins.
        /// </summary>
        private void Footer_MouseMove(object sender, MouseEventArgs e)
        {
            System.Windows.Point mousepos = e.GetPosition(FooterIndicators);

            if (ClustersMove == false && PricePanelVolumeProfileResize == false && PricePanelDeltaProfileResize == false && FooterPanelResizeUp == false && NavigatePanelMovable == false)
            {
                if (mousepos.Y >= Footer_VolumeHistogram_Yposition && mousepos.Y <= Footer_VolumeHistogram_Yposition + 2 && Footer_Volume_Histogram == 1)
                {
                    System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.SizeNS);
                }
                   else
                if (mousepos.Y >= Footer_DeltaHistogram_Yposition && mousepos.Y <= Footer_DeltaHistogram_Yposition + 2 && Footer_Delta_Histogram == 1)
                {
                    System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.SizeNS);
                }
                   else
                if (mousepos.Y >= Footer_CumDeltaHistogram_Yposition && mousepos.Y <= Footer_CumDeltaHistogram_Yposition + 2 && Footer_CumDelta_Histogram == 1)
                {
                    System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.SizeNS);
                }
                else
                {
                    System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.Arrow);
                }


            }

            MouseMove_Event(sender, e);
        }

        /// <summary>
        /// Starts a navigator resize when the press is in the top 3 px band, or a navigator move
        /// when it is anywhere else. Either one starts only if no other drag mode is active.
        /// </summary>
        private void NavPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Point mousepos = e.GetPosition(NavPanel);

            if (mousepos.Y >= 0 && mousepos.Y <= 2)
            {
                if (mousepos.Y >= 0 && mousepos.Y <= 2 && ClustersMove == false && NavigatePanelMovable == false && PricePanelVolumeProfileResize == false && PricePanelDeltaProfileResize == false && FooterPanelResizeUp == false)
                {
                    System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.SizeNS);
                    NavigatePanelResizeUp = true;
                }
            }
            else
            {
                if (ClustersMove == false && NavigatePanelResizeUp == false && PricePanelVolumeProfileResize == false && PricePanelDeltaProfileResize == false && FooterPanelResizeUp == false)
                {
                    System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.SizeAll);
                    NavigatePanelMovable = true;
                }
            }
        }

        /// <summary>
        /// Chooses which footer histogram to resize from the band under the press. The
        /// FooterPanelHist checks stop a press from switching to a different histogram while one is
        /// already chosen. A press outside every band starts chart panning instead.
        /// </summary>
        private void Footer_MouseDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Point mousepos = e.GetPosition(FooterIndicators);

            if (mousepos.Y >= Footer_VolumeHistogram_Yposition && mousepos.Y <= Footer_VolumeHistogram_Yposition + 2 && Footer_Volume_Histogram == 1 && FooterPanelHist != 2 && FooterPanelHist != 3)
            {
                if (ClustersMove == false && NavigatePanelMovable == false && PricePanelVolumeProfileResize == false && PricePanelDeltaProfileResize == false)
                {
                    System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.SizeNS);
                    FooterPanelResizeUp = true;
                    FooterPanelHist = 1;
                }
            }
            else
                if (mousepos.Y >= Footer_DeltaHistogram_Yposition && mousepos.Y <= Footer_DeltaHistogram_Yposition + 2 && Footer_Delta_Histogram == 1 && FooterPanelHist != 1 && FooterPanelHist != 3)
            {
                if (ClustersMove == false && NavigatePanelMovable == false && PricePanelVolumeProfileResize == false && PricePanelDeltaProfileResize == false)
                {
                    System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.SizeNS);
                    FooterPanelResizeUp = true;
                    FooterPanelHist = 2;
                }
            }
            else
                  if (mousepos.Y >= Footer_CumDeltaHistogram_Yposition && mousepos.Y <= Footer_CumDeltaHistogram_Yposition + 2 && Footer_CumDelta_Histogram == 1 && FooterPanelHist != 2 && FooterPanelHist != 1)
            {
                if (ClustersMove == false && NavigatePanelMovable == false && PricePanelVolumeProfileResize == false && PricePanelDeltaProfileResize == false)
                {
                    System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.SizeNS);
                    FooterPanelResizeUp = true;
                    FooterPanelHist = 3;
                }
            }
            else
            {
                if (NavigatePanelMovable == false && NavigatePanelResizeUp == false && PricePanelVolumeProfileResize == false && PricePanelDeltaProfileResize == false && FooterPanelResizeUp == false)
                {
                    System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.Arrow);
                    ClustersMove = true;
                }
            }
        }


        /// <summary>
        /// Shows the horizontal resize cursor over the price panel's left edge when any profile is
        /// shown. It also does so over the edge between the profiles at VolumeProfile_width when
        /// both are shown.
        /// </summary>
        private void PricePanel_MouseMove(object sender, MouseEventArgs e)
        {
            System.Windows.Point mousepos = e.GetPosition(PriceBg);

            if (ClustersMove == false && NavigatePanelMovable == false && NavigatePanelResizeUp == false && PricePanelDeltaProfileResize == false && FooterPanelResizeUp == false)
            {
                if (mousepos.X >= 0 && mousepos.X <= 2 && (MarketProfile_Show_onTheChart == true || DeltaProfile_Show_onTheChart == true))
                {
                    System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.SizeWE);
                }
                else
                if (mousepos.X >= VolumeProfile_width && mousepos.X <= VolumeProfile_width + 2 && DeltaProfile_Show_onTheChart == true && MarketProfile_Show_onTheChart == true)
                {
                    System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.SizeWE);
                }
                else
                {
                    System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.Arrow);
                }


            }

            MouseMove_Event(sender, e);

        }

        /// <summary>
        /// Picks which profile a press resizes. The left edge resizes the volume profile when it is
        /// shown, otherwise the delta profile. The edge at VolumeProfile_width resizes the delta
        /// profile, which only exists there when both profiles are shown.
        /// </summary>
        private void PricePanel_MouseDown(object sender, MouseButtonEventArgs e)
        {

            System.Windows.Point mousepos = e.GetPosition(PriceBg);

            if (ClustersMove == false && NavigatePanelMovable == false && NavigatePanelResizeUp == false && FooterPanelResizeUp == false)
            {
                if (mousepos.X >= 0 && mousepos.X <= 2)
                {
                    if (MarketProfile_Show_onTheChart == true || DeltaProfile_Show_onTheChart == true)
                    {
                        System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.SizeWE);

                        if (MarketProfile_Show_onTheChart == true)
                        {
                            PricePanelVolumeProfileResize = true;
                        }

                        if (DeltaProfile_Show_onTheChart == true && MarketProfile_Show_onTheChart == false)
                        {
                            PricePanelDeltaProfileResize = true;
                        }
                    }
                }

                if (mousepos.X >= VolumeProfile_width && mousepos.X <= VolumeProfile_width + 2 && DeltaProfile_Show_onTheChart == true && MarketProfile_Show_onTheChart == true)
                {
                    System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.SizeWE);

                    if (DeltaProfile_Show_onTheChart == true && MarketProfile_Show_onTheChart == true)
                    {
                        PricePanelDeltaProfileResize = true;
                    }

                }
            }
        }


        private void Icon_ToLastBar(object sender, MouseButtonEventArgs e)
        {
            ToLastBar();
        }

        /// <summary>
        /// Scrolls to the latest bar and turns live-following back on. It returns early when the
        /// tick size is 0, when IDX is -1, or when that bar's cluster index is past the end of
        /// Clusters.
        /// </summary>
        public void ToLastBar()
        {
            if (ticksize == 0)
            {
                return;
            }

            if (IDX == -1)
            {
                return;
            }

            int ci = ClusterINDEX(IDX);
            if (ArraySize(Clusters) <= ci)
            {
                return;
            }

            Online_Interactive = true;
            AutoMode.Visibility = Visibility.Hidden;

            // Pixel row of the last close, counted down from the highest price. Highest 1.2050,
            // close 1.2040, tick 0.0005 and PRICE_HEIGHT 12 give 2 ticks, which is 24 px.
            int temp_y = (int)(Workspace.PRICE_HEIGHT * MathRound(NormalizeDouble(Workspace.HighestPrice - Clusters[ClusterINDEX(IDX)].close, DigitsAfterComa) / (ticksize)));

            // The view scrolls only when the last close is off screen vertically, or the last bar
            // lies right of the visible area.
            if (temp_y < Workspace.OffsetY || temp_y > Workspace.OffsetY + Workspace.Height || Workspace.OffsetX + Workspace.Width < IDX * Workspace.BAR_CLUSTER_WIDTH)
            {
                int offset_bar = Online_Bar;

                // Online_Bar is the gap of empty bars left at the right, capped at half the
                // visible bars. With Width 800 and 20 px bars, 40 bars fit and the cap is 20.
                if (offset_bar > Workspace.Width / Workspace.BAR_CLUSTER_WIDTH / 2)
                {
                    offset_bar = Workspace.Width / Workspace.BAR_CLUSTER_WIDTH / 2;
                }


                // Puts the last bar offset_bar bars in from the right edge. For example, IDX 500,
                // 20 px bars, Width 800 and offset_bar 5 give 10000 - 800 + 100 = 9300.
                Workspace.OffsetX = IDX * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width + offset_bar * Workspace.BAR_CLUSTER_WIDTH;

                if (Workspace.OffsetX > IDX * Workspace.BAR_CLUSTER_WIDTH)
                {
                    Workspace.OffsetX = IDX * Workspace.BAR_CLUSTER_WIDTH;
                }

              

                // Centres the view vertically on one tick above the last close.
                Workspace.OffsetY = (int)(Workspace.PRICE_HEIGHT * MathRound(NormalizeDouble(Workspace.HighestPrice - Clusters[ci].close + ticksize, DigitsAfterComa) / (ticksize)) - Workspace.Height / 2);

                if (Workspace.OffsetX < 0)
                {
                    Workspace.OffsetX = 0;
                }

                // Aligns the navigator so its right end matches the main view's right end, at 4
                // navigator pixels per bar. For example, 9300 / 20 + 40 - (401 - 1) / 4 = 465 + 40
                // - 100 = 405.
                Workspace.OffsetNavIDX = Workspace.OffsetX / Workspace.BAR_CLUSTER_WIDTH + Workspace.Width / Workspace.BAR_CLUSTER_WIDTH - (Workspace.NavPanelWidth - 1) / 4;
               
                if (Workspace.OffsetNavIDX < 0)
                {
                    Workspace.OffsetNavIDX = 0;
                }

                ReDrawChart(1);
            }

        }

        private void ZoomOut_Button_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            PressUp(false);
        }

        private void ZoomIn_Button_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            PressDown(false);
        }

        /// <summary>
        /// Double-clicking the tick label resets the multiplier to 1 and then calls PressUp(true)
        /// to apply it.
        /// </summary>
        private void TickMultiplier_Label_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Workspace.TickMultiplier = 1;
            PressUp(true);
        }

        /// <summary>
        /// Shows the current tick multiplier, such as "Tick x 4". It skips the update when the
        /// label is null.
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
    }
}
