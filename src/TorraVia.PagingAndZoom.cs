/*
 * Handles navigation of the cluster chart: paging the horizontal scroll offset, changing the tick
 * multiplier that sets the price step of each row, and horizontal and vertical zoom, plus
 * rendering a small bitmap that shows the start and stop times of the market-profile range. The
 * methods share the Workspace offsets and sizes, ticksize, CANDLES and the live-mode flag
 * Online_Interactive. A rescale follows one order: pick an anchor bar from the current offset,
 * change the multiplier or zoom, rebuild clusters with RegenerateClusters, recenter OffsetX and
 * OffsetY on the anchor, then redraw. Moving the view away from the newest bar clears
 * Online_Interactive and shows the AutoMode control.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Shapes;
using System.Runtime.CompilerServices;
namespace SolreRa
{
    public partial class TorraVia : System.Windows.Window
    {
        /// <summary>
        /// Draws a 250 by 35 pixel bitmap into MarketProfileTip and hands it to the indicators
        /// window. The top row holds the start date, and also the stop date when it differs. The
        /// bottom row holds two boxes, DEFAULT_BAR_CLUSTER_WIDTH wide, with the start and stop
        /// times, each marked by a small triangle. Returns without drawing when IDX() reports no
        /// bars.
        /// </summary>
        public void MarketProfilePoint_Tip()
        {
            if (IDX() == -1) return;

            DrawingVisual drawingVisual = new DrawingVisual();
            DrawingContext drawingContext = drawingVisual.RenderOpen();

            FillRectangle(
                ref drawingContext, 0, 0,
                250, 36,
                Workspace.BackgroundColor_TimePanel
                );

            // Separators at y 3, 18 and 33 split the panel into a date row (3 to 18) and a time
            // row (18 to 33). The two rectangles are the time boxes: the left one starts at x 20
            // and the right one ends at x 220.
            LineHorizontal(
                ref drawingContext, 0, 3, 250, 3,
                Workspace.Separators_TimePanel,
                0, 0
                );
            LineHorizontal(
                ref drawingContext, 0, 18, 250, 18,
                Workspace.Separators_TimePanel,
                0, 0
                );
            LineHorizontal(
                ref drawingContext, 0, 33, 250, 33,
                Workspace.Separators_TimePanel,
                0, 0
                );
            Rectangle(
                ref drawingContext,
                220 - DEFAULT_BAR_CLUSTER_WIDTH, 18, 220, 33,
                Workspace.Separators_TimePanel);
            Rectangle(
                ref drawingContext,
                20, 18, 20 + DEFAULT_BAR_CLUSTER_WIDTH, 33,
                Workspace.Separators_TimePanel);

            string datestr = MP_startdate.ToString("HH:mm");
            string datestr_1 = MP_startdate.ToString("dd.MM.yyyy");
            // The font starts at summaryfontsize and drops to whatever GetFontSize reports as
            // fitting "00:00" into the current BAR_CLUSTER_WIDTH. When it was lowered but stays
            // above MinSummaryFontSize, addfontsize is added back.
            double currentfontsize = (double)summaryfontsize;
            currentfontsize = Math.Min(
                GetFontSize("00:00",
                MinSummaryFontSize,
                summaryfontsize,
                CalibriLightNormal,
                Workspace.BAR_CLUSTER_WIDTH,
                16, 0),
            currentfontsize);
            if (currentfontsize < summaryfontsize)
                if (currentfontsize > (double)MinSummaryFontSize)
                    currentfontsize += addfontsize;

            TextOut(ref drawingContext,
                    CalibriBold,
                    datestr_1,
                    24, 10, 17,
                    Workspace.FontColor_TimePanel,
                    currentfontsize);
            // The start time's x is the middle of the left time box, 20 +
            // DEFAULT_BAR_CLUSTER_WIDTH / 2.
            TextOut(ref drawingContext,
                    CalibriBold,
                    datestr,
                    20 + (int)DEFAULT_BAR_CLUSTER_WIDTH / 2, 25, 24,
                    Workspace.FontColor_TimePanel,
                    currentfontsize);
            LineVertical(ref drawingContext,
                    20,
                    3,
                    20, 18,
                    Workspace.Separators_TimePanel,
                    IW_Width,
                    IW_Height);

            // Four vertical lines at x 21 to 24, each 2 pixels shorter at both ends than the one
            // before, form a triangle whose wide side is on the left box's edge and whose point
            // faces right. With hstep 2 the spans are 20–31, 22–29, 24–27 and 26–25.
            int hstep = 2;
            LineVertical(ref drawingContext, 21, 18 + hstep, 21, 33 - hstep, ProfilePointer_Color, 0, 0);
            LineVertical(ref drawingContext, 22, 18 + hstep * 2, 22, 33 - hstep * 2, ProfilePointer_Color, 0, 0);
            LineVertical(ref drawingContext, 23, 18 + hstep * 3, 23, 33 - hstep * 3, ProfilePointer_Color, 0, 0);
            LineVertical(ref drawingContext, 24, 18 + hstep * 4, 24, 33 - hstep * 4, ProfilePointer_Color, 0, 0);

            datestr = MP_stopdate.ToString("HH:mm");
            string datestr_2 = MP_stopdate.ToString("dd.MM.yyyy");

            // The stop date is drawn only when its dd.MM.yyyy text differs from the start date,
            // with its own divider at the right box's left edge. Otherwise the single date on the
            // left stands for both.
            if (datestr_2 != datestr_1)
            {
                LineVertical(
                    ref drawingContext,
                    220 - (int)DEFAULT_BAR_CLUSTER_WIDTH ,
                    3,
                    220 - (int)DEFAULT_BAR_CLUSTER_WIDTH ,
                    18,
                    Workspace.Separators_TimePanel,
                    0, 0);
                TextOut(
                        ref drawingContext,
                        CalibriBold,
                        datestr_2,
                        224 - (int)DEFAULT_BAR_CLUSTER_WIDTH ,
                        10, 17,
                        Workspace.FontColor_TimePanel,
                        currentfontsize);
            }
            TextOut(ref drawingContext,
                    CalibriBold,
                    datestr,
                    220 - (int)DEFAULT_BAR_CLUSTER_WIDTH / 2, 25, 24,
                    Workspace.FontColor_TimePanel,
                    currentfontsize);

            // The stop marker mirrors the start triangle, with its point facing left. When
            // MP_stopdate is later than the newest candle key, it is drawn at x 222 to 225, just
            // outside the right box. Otherwise it sits just inside the right box's left edge.
            if (MP_stopdate > CANDLES.Last().Key)
            {
                LineVertical(ref drawingContext, 222, 18 + hstep * 4 , 222, 33 - hstep * 4, ProfilePointer_Color, 0, 0);
                LineVertical(ref drawingContext, 223, 18 + hstep * 3 , 223, 33 - hstep * 3, ProfilePointer_Color, 0, 0);
                LineVertical(ref drawingContext, 224, 18 + hstep * 2 , 224, 33 - hstep * 2, ProfilePointer_Color, 0, 0);
                LineVertical(ref drawingContext, 225, 18 + hstep , 225, 33 - hstep , ProfilePointer_Color, 0, 0);
            }
            else
            {
                LineVertical(ref drawingContext, 222 - (int)DEFAULT_BAR_CLUSTER_WIDTH, 18 + hstep * 4 , 222 - (int)DEFAULT_BAR_CLUSTER_WIDTH, 33 - hstep * 4, ProfilePointer_Color, 0, 0);
                LineVertical(ref drawingContext, 223 - (int)DEFAULT_BAR_CLUSTER_WIDTH, 18 + hstep * 3 , 223 - (int)DEFAULT_BAR_CLUSTER_WIDTH, 33 - hstep * 3, ProfilePointer_Color, 0, 0);
                LineVertical(ref drawingContext, 224 - (int)DEFAULT_BAR_CLUSTER_WIDTH, 18 + hstep * 2 , 224 - (int)DEFAULT_BAR_CLUSTER_WIDTH, 33 - hstep * 2, ProfilePointer_Color, 0, 0);
                LineVertical(ref drawingContext, 225 - (int)DEFAULT_BAR_CLUSTER_WIDTH, 18 + hstep , 225 - (int)DEFAULT_BAR_CLUSTER_WIDTH, 33 - hstep, ProfilePointer_Color, 0, 0);
            }

            // The drawing context must be closed before Render, or the visual's content is not
            // committed to the bitmap.
            drawingContext.Close();

            // At 96 DPI one drawing unit equals one pixel, so the coordinates above map directly
            // onto the 250 by 35 bitmap.
            var tempBitmap = new RenderTargetBitmap(250, 35, 96, 96, PixelFormats.Pbgra32);
            tempBitmap.Render(drawingVisual);

            MarketProfileTip = tempBitmap;
            // The image is set only when the indicators window and its MarketProfileTip control
            // both exist. Any exception thrown while setting Source is caught and ignored, so this
            // method never throws from that step.
            if (indicators != null && MarketProfileTip != null)
            {
                try
                {
                    if (indicators.MarketProfileTip != null)
                        indicators.MarketProfileTip.Source = MarketProfileTip;
                }
                catch (InvalidOperationException) { }
                catch (System.Exception) { }
            }
        }

        /// <summary>
        /// Jumps to bar 0. It sets the scroll offset to 0 and centers the price one tick above the
        /// first candle's close vertically, then redraws and leaves live mode. It needs a nonzero
        /// ticksize, which is a divisor, and at least one bar.
        /// </summary>
        public void ToFirstBar()
        {
            if (ticksize == 0)
                return;
            if (this.IDX() == -1)
                return;

            int IDX = 0;
            Workspace.OffsetX = 0;
            // OffsetY is the number of rows from HighestPrice down to the target price, times
            // PRICE_HEIGHT, minus half the view height. Example: HighestPrice 101.00, close 100.00
            // and ticksize 0.25 give (1.00 + 0.25) / 0.25 = 5 rows; with PRICE_HEIGHT 12 and
            // Height 400 that is 60 − 200 = −140. The inner rounding to DigitsAfterComa strips
            // decimal noise before the division.
            Workspace.OffsetY =
                (int)((decimal)Workspace.PRICE_HEIGHT *
                Math.Round(
                Math.Round(
                Workspace.HighestPrice - CANDLES.ElementAt(IDX).Value.close + ticksize
                , DigitsAfterComa) / ticksize))
                - (Workspace.Height / 2);
            Workspace.OffsetNavIDX = IDX;
            if (Workspace.OffsetNavIDX < 0)
                Workspace.OffsetNavIDX = 0;

            ReDrawChart();
            AutoMode.Visibility = Visibility.Visible;
            Online_Interactive = false;
        }

        /// <summary>
        /// Scrolls back one view width. If the offset is between 0 and Width, it is first set to
        /// Width so the step lands exactly on 0 instead of going negative; for example, Width 800
        /// and OffsetX 300 become 800 and then 0, followed by a redraw. Only when the offset is
        /// already 0 or below does the method set LoadHistory and hold at 0, without redrawing
        /// here.
        /// </summary>
        public void Shift_PageUP()
        {
            if (ticksize == 0)
                return;

            if (Workspace.OffsetX - Workspace.Width < 0 && Workspace.OffsetX > 0)
                Workspace.OffsetX = Workspace.Width;
            if (Workspace.OffsetX - Workspace.Width >= 0)
            {
                Workspace.OffsetX -= Workspace.Width;
                // PointToMiddleBar only moves OffsetY and refreshes the price panel;
                // ReDrawChart(false) then paints the new offsets.
                PointToMiddleBar();
                ReDrawChart(false);
            }
            else
            {
                Workspace.OffsetX = 0;
                LoadHistory = true;
            }
            AutoMode.Visibility = Visibility.Visible;
            Online_Interactive = false;
        }
        /// <summary>
        /// Vertically centers the chart on the close of the bar under the middle of the view,
        /// without redrawing. The bar index is (OffsetX + Width / 2) / BAR_CLUSTER_WIDTH with
        /// integer division, capped at IDX(); for example, OffsetX 1600, Width 800 and bar width 20
        /// give 2000 / 20 = bar 100. Unlike ToFirstBar, no extra tick is added. Live mode is left
        /// only when the centered bar is not the newest.
        /// </summary>
        public void PointToMiddleBar()
        {
            if (ticksize == 0)
                return;
            if (this.IDX() == -1)
                return;
            int IDX = (Workspace.OffsetX + Workspace.Width / 2) / Workspace.BAR_CLUSTER_WIDTH;
            if (IDX > this.IDX())
                IDX = this.IDX();
            PricePanel(true);

            Workspace.OffsetY =
              (int)((decimal)Workspace.PRICE_HEIGHT *
               Math.Round(
                Math.Round(
                 Workspace.HighestPrice - CANDLES.ElementAt(IDX).Value.close
                , DigitsAfterComa) / ticksize))
              - (Workspace.Height / 2);
            if (IDX != this.IDX())
            {
                AutoMode.Visibility = Visibility.Visible;
                Online_Interactive = false;
            }
        }
        /// <summary>
        /// Scrolls forward by shift pixels, or by a full Width when shift is 0 or negative. This
        /// happens only while the view's right edge is short of the newest bar's x, IDX() ×
        /// BAR_CLUSTER_WIDTH; after that nothing changes. The offset is capped at that x. Example:
        /// newest x 4000, OffsetX 2500, shift 2000 gives 4500, which is capped to 4000.
        /// </summary>
        public void Shift_PageDown(int shift = 0)
        {
            if (ticksize == 0)
                return;
            if (IDX() == -1)
                return;
            
            if (Workspace.OffsetX + Workspace.Width <
                IDX() * Workspace.BAR_CLUSTER_WIDTH)
            {
                Workspace.OffsetX += shift > 0 ? shift : Workspace.Width;
                if (Workspace.OffsetX > IDX() * Workspace.BAR_CLUSTER_WIDTH)
                    Workspace.OffsetX = IDX() * Workspace.BAR_CLUSTER_WIDTH;
                    // PointToMiddleBar runs after the cap check whether or not the cap applied.
                    PointToMiddleBar();
                ReDrawChart(false);
                AutoMode.Visibility = Visibility.Visible;
                Online_Interactive = false;
            }
        }

        /// <summary>
        /// Raises the tick multiplier, giving coarser price rows, up to 1000. It adds 1 below 30,
        /// 10 from 30 to 99 and 50 from 100 on, so 29 → 30 → 40 … 90 → 100 → 150. With use_current
        /// true the step is skipped and the current multiplier is reapplied. The method then
        /// rebuilds the data and recenters on an anchor bar.
        /// </summary>
        public void PressDown(bool use_current = false)
        {
            if (Workspace.TickMultiplier < 1000)
            {
                if (use_current == false)
                {
                    if (Workspace.TickMultiplier < 30)
                        Workspace.TickMultiplier += 1;
                    else
                    if (Workspace.TickMultiplier >= 100)
                        Workspace.TickMultiplier += 50;
                    else
                        Workspace.TickMultiplier += 10;
                }

                int IDX = 0;
                IDXCount = this.IDX();
                if (IDXCount != -1)
                {
                    // The anchor is the bar at the middle of the view. When live mode is on and
                    // the newest bar is on screen, the newest bar is used instead, so a live chart
                    // stays pinned to it. The anchor is capped to IDXCount. It is taken before any
                    // rebuild because it depends on the current offset and width.
                    IDX = (Workspace.OffsetX + Workspace.Width / 2) / Workspace.BAR_CLUSTER_WIDTH;
                    if (
                        Workspace.OffsetX < IDXCount * Workspace.BAR_CLUSTER_WIDTH &&
                        Workspace.OffsetX + Workspace.Width > IDXCount * Workspace.BAR_CLUSTER_WIDTH &&
                        Online_Interactive
                        )
                        IDX = IDXCount;
                    if (IDX > IDXCount)
                        IDX = IDXCount;
                }

                // The multiplier and its label are updated before the guards below. A chart with
                // no bars, zero PRICE_HEIGHT or zero ticksize therefore keeps the new multiplier,
                // but nothing is rebuilt.
                if (TickMultiplier_Label != null)
                    TickMultiplier_Label.Content = "Tick x " + Workspace.TickMultiplier.ToString();

                if (Workspace.PRICE_HEIGHT == 0)
                    return;
                if (ticksize == 0)
                    return;

                if (IDXCount == -1)
                    return;
                // Receive_Object is held while MaxValues, PrevDatas and the control values are
                // cleared and Recalculate_Max_Values reruns for every candle key. This keeps the
                // rebuild from interleaving with other code that takes the same lock.
                lock (Receive_Object)
                {
                    MaxValues.Clear();
                    PrevDatas.Clear();
                    ClearControlValues();
                    foreach(KeyValuePair<DateTime, Candle> entry in CANDLES)
                    Recalculate_Max_Values(entry.Key);                    
                }
                // The new row step is the base EvraLor_TickSize times the multiplier, rounded to
                // DigitsAfterComa; for example, 0.25 × 4 = 1.00. Clusters and the market profile
                // for bars 0 to IDXCount are rebuilt after this, so they use the new step.
                ticksize = Math.Round(EvraLor_TickSize * Workspace.TickMultiplier, DigitsAfterComa);

                RegenerateClusters(0, IDXCount);
                RecalculateMarketProfile();

                PricePanel(true);
                // Puts the anchor bar in the middle of the view: OffsetX = IDX × bar width − Width
                // / 2, so bar 100 with width 20 and Width 800 gives 1600. An offset past the
                // newest bar's x is pulled back to center the newest bar. A negative offset near
                // the start is clamped to 0.
                Workspace.OffsetX = IDX * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width / 2;
                if (Workspace.OffsetX > IDXCount * Workspace.BAR_CLUSTER_WIDTH)
                    Workspace.OffsetX = IDXCount * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width / 2;
                if (Workspace.OffsetX < 0)
                    Workspace.OffsetX = 0;

                Workspace.OffsetY =
                    (int)((decimal)Workspace.PRICE_HEIGHT *
                    Math.Round(
                        Math.Round(
                        Workspace.HighestPrice - CANDLES.ElementAt(IDX).Value.close
                        , DigitsAfterComa) / ticksize))
                    - (Workspace.Height / 2);

                ReDrawChart();
                // Live mode is left only when the anchor is not the newest bar, so rescaling a
                // pinned live chart keeps following new data.
                if (IDX != IDXCount)
                {
                    AutoMode.Visibility = Visibility.Visible;
                    Online_Interactive = false;
                }
            }

        }

        /// <summary>
        /// Lowers the tick multiplier to a minimum of 1. It subtracts 50 above 100, 10 from 31 to
        /// 100 and 1 below that, so 150 → 100 → 90 … 40 → 30 → 29, mirroring PressDown's steps.
        /// With use_current true the step is skipped.
        /// </summary>
        public void PressUp(bool use_current = false)
        {
            if (Workspace.TickMultiplier > 0)
            {
                if (use_current == false)
                    if (Workspace.TickMultiplier > 1)
                    {
                        if (Workspace.TickMultiplier > 100)
                            Workspace.TickMultiplier -= 50;
                        else if (Workspace.TickMultiplier > 30)
                            Workspace.TickMultiplier -= 10;
                        else
                            Workspace.TickMultiplier -= 1;
                    }
                int IDX = 0;
                IDXCount = this.IDX();
                if (IDXCount != -1)
                {
                    IDX = (Workspace.OffsetX + Workspace.Width / 2) / Workspace.BAR_CLUSTER_WIDTH;
                    if (
                        Workspace.OffsetX < IDXCount * Workspace.BAR_CLUSTER_WIDTH &&
                        Workspace.OffsetX + Workspace.Width > IDXCount * Workspace.BAR_CLUSTER_WIDTH &&
                        Online_Interactive
                        )
                        IDX = IDXCount;
                    if (IDX > IDXCount)
                        IDX = IDXCount;
                }

                if (TickMultiplier_Label != null)
                    TickMultiplier_Label.Content = "Tick x " + Workspace.TickMultiplier.ToString();

                // In this method RegenerateClusters also runs inside the lock with the old
                // ticksize, before the max values are recalculated, and runs again after the
                // ticksize changes below. Because the guards come after the lock, the clearing
                // happens even when the method then returns early.
                lock(Receive_Object)
                {
                    MaxValues.Clear();
                    PrevDatas.Clear();
                    ClearControlValues();
                    RegenerateClusters(0, IDXCount);
                    foreach (KeyValuePair<DateTime, Candle> entry in CANDLES)
                        Recalculate_Max_Values(entry.Key);
                }
                if (Workspace.PRICE_HEIGHT == 0)
                    return;
                if (ticksize == 0)
                    return;
                if (IDXCount == -1)
                    return;

                ticksize = Math.Round(EvraLor_TickSize * Workspace.TickMultiplier, DigitsAfterComa);
                RegenerateClusters(0, IDXCount);
                RecalculateMarketProfile();

                PricePanel(true);

                Workspace.OffsetX = IDX * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width / 2;
                if (Workspace.OffsetX > IDXCount * Workspace.BAR_CLUSTER_WIDTH)
                    Workspace.OffsetX = IDXCount * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width / 2;
                if (Workspace.OffsetX < 0)
                    Workspace.OffsetX = 0;

                Workspace.OffsetY =
                    (int)((decimal)Workspace.PRICE_HEIGHT *
                    Math.Round(
                        Math.Round(
                        Workspace.HighestPrice
                        - CANDLES.ElementAt(IDX).Value.close, DigitsAfterComa) / ticksize))
                    - (Workspace.Height / 2);

                ReDrawChart();
                if (IDX != IDXCount)
                {
                    AutoMode.Visibility = Visibility.Visible;
                    Online_Interactive = false;
                }
            }

        }

        /// <summary>
        /// Narrows the bars while HorizontZoom is above 1. It subtracts 10 above 30 and 1
        /// otherwise, so 40 → 30 → 29 … 2 → 1. The anchor bar is found first, using the old bar
        /// width that the current offset was measured in.
        /// </summary>
        public void HZoomDown()
        {
            if (Workspace.HorizontZoom > 1)
            {

                int IDX = 0;
                IDXCount = this.IDX();
                if (IDXCount != -1)
                {
                    IDX = (Workspace.OffsetX + Workspace.Width / 2) / Workspace.BAR_CLUSTER_WIDTH;
                    if (
                        Workspace.OffsetX < IDXCount * Workspace.BAR_CLUSTER_WIDTH &&
                        Workspace.OffsetX + Workspace.Width > IDXCount * Workspace.BAR_CLUSTER_WIDTH &&
                        Online_Interactive
                        )
                        IDX = IDXCount;
                    if (IDX > IDXCount)
                        IDX = IDXCount;
                }
                if (Workspace.HorizontZoom > 30)
                    Workspace.HorizontZoom -= 10;
                else
                    Workspace.HorizontZoom -= 1;

                // Zoom 20 gives the default width. Each step away from 20 changes it by 2 pixels
                // before ChartTypeMultiplier() is applied: zoom 15 gives DEFAULT_BAR_CLUSTER_WIDTH
                // − 10, and zoom 30 gives DEFAULT_BAR_CLUSTER_WIDTH + 20.
                Workspace.BAR_CLUSTER_WIDTH = (DEFAULT_BAR_CLUSTER_WIDTH - (20 - Workspace.HorizontZoom) * 2) * ChartTypeMultiplier();

                if (WidthLevel_Label != null)
                    WidthLevel_Label.Content = Workspace.HorizontZoom.ToString();

                if (IDXCount == -1)
                    return;

                RegenerateClusters(0, IDXCount);

                Workspace.OffsetX = IDX * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width / 2;
                if (Workspace.OffsetX > IDXCount * Workspace.BAR_CLUSTER_WIDTH)
                    Workspace.OffsetX = IDXCount * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width / 2;
                if (Workspace.OffsetX < 0)
                    Workspace.OffsetX = 0;

                Workspace.OffsetY =
                    (int)((decimal)Workspace.PRICE_HEIGHT *
                    Math.Round(
                        Math.Round(
                        Workspace.HighestPrice - CANDLES.ElementAt(IDX).Value.close
                    , DigitsAfterComa) / ticksize))
                    - (Workspace.Height / 2);

                ResizeWorkspace(true);
                if (IDX != IDXCount)
                {
                    AutoMode.Visibility = Visibility.Visible;
                    Online_Interactive = false;
                }
            }
        }

        /// <summary>
        /// Widens the bars up to zoom 120. It adds 1 below 30 and 10 from 30 on, so 29 → 30 → 40 …
        /// 110 → 120. At 120, or with use_current true, no step is taken, but the width is still
        /// recomputed and the view recentered.
        /// </summary>
        public void HZoomUp(bool use_current = false)
        {
            if (Workspace.HorizontZoom <= 120)
            {

                int IDX = 0;
                IDXCount = this.IDX();
                if (IDXCount != -1)
                {
                    IDX = (Workspace.OffsetX + Workspace.Width / 2) / Workspace.BAR_CLUSTER_WIDTH;
                    if (
                        Workspace.OffsetX < IDXCount * Workspace.BAR_CLUSTER_WIDTH &&
                        Workspace.OffsetX + Workspace.Width > IDXCount * Workspace.BAR_CLUSTER_WIDTH &&
                        Online_Interactive
                        )
                        IDX = IDXCount;
                    if (IDX > IDXCount)
                        IDX = IDXCount;
                }

                if (use_current == false)
                    if (Workspace.HorizontZoom < 120)
                    {
                        if (Workspace.HorizontZoom >= 30)
                            Workspace.HorizontZoom += 10;
                        else
                            Workspace.HorizontZoom += 1;
                    }

                Workspace.BAR_CLUSTER_WIDTH = (DEFAULT_BAR_CLUSTER_WIDTH - (20 - Workspace.HorizontZoom) * 2) * ChartTypeMultiplier();

                if (WidthLevel_Label != null)
                    WidthLevel_Label.Content = Workspace.HorizontZoom.ToString();

                if (IDXCount == -1)
                    return;

                RegenerateClusters(0, IDXCount);
                Workspace.OffsetX = IDX * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width / 2;
                if (Workspace.OffsetX > IDXCount * Workspace.BAR_CLUSTER_WIDTH)
                    Workspace.OffsetX = IDXCount * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width / 2;
                if (Workspace.OffsetX < 0)
                    Workspace.OffsetX = 0;

                Workspace.OffsetY =
                    (int)((decimal)Workspace.PRICE_HEIGHT *
                    Math.Round(
                    Math.Round(
                    Workspace.HighestPrice - CANDLES.ElementAt(IDX).Value.close
                , DigitsAfterComa) / ticksize))
                    - (Workspace.Height / 2);

                ResizeWorkspace(true);
                if (IDX != IDXCount)
                {
                    AutoMode.Visibility = Visibility.Visible;
                    Online_Interactive = false;
                }
            }
        }

        /// <summary>
        /// Makes price rows taller, up to VerticalZoom 60, with the same step scheme as HZoomUp.
        /// PRICE_HEIGHT = DEFAULT_PRICE_HEIGHT − (7 − VerticalZoom) × 2, so zoom 7 gives the
        /// default and zoom 10 adds 6 pixels. Unlike the horizontal zoom, PricePanel(true) is also
        /// called after the clusters are rebuilt with the new row height.
        /// </summary>
        public void VZoomUp(bool use_current = false)
        {
            if (Workspace.VerticalZoom <= 60)
            {

                int IDX = 0;
                IDXCount = this.IDX();
                if (IDXCount != -1)
                {
                    IDX = (Workspace.OffsetX + Workspace.Width / 2) / Workspace.BAR_CLUSTER_WIDTH;
                    if (
                        Workspace.OffsetX < IDXCount * Workspace.BAR_CLUSTER_WIDTH &&
                        Workspace.OffsetX + Workspace.Width > IDXCount * Workspace.BAR_CLUSTER_WIDTH &&
                        Online_Interactive
                        )
                        IDX = IDXCount;
                    if (IDX > IDXCount)
                        IDX = IDXCount;
                }

                if (use_current == false)
                    if (Workspace.VerticalZoom < 60)
                    {
                        if (Workspace.VerticalZoom >= 30)
                            Workspace.VerticalZoom += 10;
                        else
                            Workspace.VerticalZoom += 1;
                    }

                Workspace.PRICE_HEIGHT = DEFAULT_PRICE_HEIGHT - (7 - Workspace.VerticalZoom) * 2;

                if (HeightLevel_Label != null)
                    HeightLevel_Label.Content = Workspace.VerticalZoom.ToString();

                if (IDXCount == -1)
                    return;

                RegenerateClusters(0, IDXCount);
                PricePanel(true);
                Workspace.OffsetX = IDX * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width / 2;
                if (Workspace.OffsetX > IDXCount * Workspace.BAR_CLUSTER_WIDTH)
                    Workspace.OffsetX = IDXCount * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width / 2;
                if (Workspace.OffsetX < 0)
                    Workspace.OffsetX = 0;

                // OffsetY is recomputed with the new PRICE_HEIGHT so the anchor's close stays
                // centered. For example, 5 rows at height 12 is 60 pixels, and at height 18 it is
                // 90, each minus half the view height.
                Workspace.OffsetY =
                    (int)((decimal)Workspace.PRICE_HEIGHT *
                    Math.Round(
                    Math.Round(
                    Workspace.HighestPrice - CANDLES.ElementAt(IDX).Value.close
                , DigitsAfterComa) / ticksize))
                    - (Workspace.Height / 2);

                ResizeWorkspace(true);
                if (IDX != IDXCount)
                {
                    AutoMode.Visibility = Visibility.Visible;
                    Online_Interactive = false;
                }
            }
        }
    }
}
