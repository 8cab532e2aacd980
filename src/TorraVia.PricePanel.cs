/*
 * Draws the chart's price scale into one tall bitmap that covers the whole padded price range,
 * with optional volume and delta profile columns, then shows only the slice that matches the
 * vertical scroll. PricePanel rebuilds that bitmap only when the row count, the price range or a
 * forced redraw calls for it. It keeps the bitmap and the range in Workspace, so later calls and
 * the scroll math share them. On the first layout, or after a jump to a requested time, it also
 * sets Workspace.OffsetX, OffsetY and OffsetNavIDX. When the panel height changes it keeps the
 * same price at the top of the view, and ResourceCreate crops the visible slice, clamping it to
 * the bitmap.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Collections.Generic;

namespace SolreRa
{
    public partial class TorraVia : Window
    {

        /// <summary>
        /// Returns without drawing when there are no candles, the window is minimized, ticksize is
        /// zero, or the row height, bar width or chart height is zero. This keeps the divisions by
        /// ticksize, PRICE_HEIGHT and BAR_CLUSTER_WIDTH below away from a zero divisor. Pass redraw
        /// true to rebuild the bitmap and resize the containers even when nothing measurable
        /// changed.
        /// </summary>
        public void PricePanel(bool redraw = false)
        {
            if (CANDLES.Count == 0)
            {
                return;
            }
            decimal HighestPrice = -1;
            decimal LowestPrice = -1;

            int PricePanelHeight = Workspace.PricePanelHeight;
            int count = 0;

            if (Workspace.MINIMIZED_MODE)
            {
                return;
            }

            if (ticksize == 0)
            {
                return;
            }

            if (Workspace.PRICE_HEIGHT == 0 || Workspace.BAR_CLUSTER_WIDTH == 0 || Workspace.chartheight == 0)
            {
                return;
            }

            // Panel width is the price label area plus both profile columns plus a fixed base
            // width. PriceWidth is adjusted further down, and its new value reaches this sum on
            // the next call.
            Workspace.PricePanelWidth = PriceWidth + VolumeProfile_ActualWidth + DeltaProfile_ActualWidth + DEFAULT_PRICEPANEL_WIDTH;

            int MaxBarsOnPanel;
            // Drawing and cropping use one pixel less than the stored width, and PriceBg is later
            // set to this value plus one.
            int PricePanelWidth = Workspace.PricePanelWidth - 1;
            DrawingVisual drawingVisual = new DrawingVisual();


            try
            {
                // Any exception from the scan leaves a zero range, which the padding below still
                // widens into rows.
                HighestPrice = CANDLES.Values.Max(o => o.high);
                LowestPrice = CANDLES.Values.Min(o => o.low);
            }
            catch
            {
                HighestPrice = 0;
                LowestPrice = 0;
            }


            // Visible height in pixels: the chart background plus the footer indicators plus one.
            int real_Height = Convert.ToInt32(Bg.ActualHeight) + 1 + Convert.ToInt32(FooterIndicators.ActualHeight);

            // Pads the range on each side by as many ticks as rows fit in the visible height, so
            // there is a screen's worth of rows beyond each extreme. Example: real_Height 801 and
            // PRICE_HEIGHT 16 give Math.Round(50.06) = 50, so 50 ticks go above the high and 50
            // below the low.
            HighestPrice = Math.Round(HighestPrice + (ticksize * Math.Round((decimal)real_Height / Workspace.PRICE_HEIGHT)), DigitsAfterComa);
            LowestPrice = Math.Round(LowestPrice - (ticksize * Math.Round((decimal)real_Height / Workspace.PRICE_HEIGHT)), DigitsAfterComa);



            if (ticksize > 0)
            {
                // Row count includes both ends: a 100.00 to 101.00 range with ticksize 0.25 gives
                // 1 + 4 = 5 rows.
                count = (1 + (int)((HighestPrice - LowestPrice) / ticksize));
            }
            else
            {
                count = 0;
            }

            // Minimum row count: 22 rows plus as many as fit in the workspace height.
            MaxBarsOnPanel = 22 + Workspace.Height / Workspace.PRICE_HEIGHT;

            if (count < MaxBarsOnPanel)
            {
                count = MaxBarsOnPanel;
            }
            // When count was raised to the minimum, the high is lifted so the range spans count
            // ticks above the low, which keeps the labelled prices in step with the bitmap height.
            decimal LowestPrice_new = Math.Round(LowestPrice + count * ticksize, DigitsAfterComa);

            if (HighestPrice < LowestPrice_new)
            {
                HighestPrice = LowestPrice_new;
            }

            // The bitmap height is count rows of PRICE_HEIGHT each, plus two pixels.
            PricePanelHeight = 2 + count * Workspace.PRICE_HEIGHT;
            bool centrate_Y = false;
            decimal oldPrice = 0;
            int y_add = 0;
            // The bitmap is rebuilt only when its height or price range differs from what
            // Workspace holds, or on a forced redraw. Otherwise the cached Workspace.PricePanel is
            // only cropped again below.
            if ((Workspace.PricePanelHeight != PricePanelHeight || HighestPrice != Workspace.HighestPrice || LowestPrice != Workspace.LowestPrice) | redraw)
            {

                // On a height change with a valid bar index, remembers the price of the row at the
                // top of the view and the pixel remainder inside that row, so the view can be
                // restored against the new HighestPrice further down. Example: HighestPrice 110,
                // OffsetY 50, PRICE_HEIGHT 16 and ticksize 1 give oldPrice 110 - 3 = 107 and y_add
                // 2.
                if (Workspace.PricePanelHeight != PricePanelHeight && IDX() != -1)
                {
                    centrate_Y = true;
                    oldPrice = Math.Round(Workspace.HighestPrice - (Math.Floor((decimal)Workspace.OffsetY / Workspace.PRICE_HEIGHT) * ticksize), DigitsAfterComa);
                    y_add = Workspace.OffsetY % Workspace.PRICE_HEIGHT;
                }
                Workspace.PricePanelHeight = PricePanelHeight;

                DrawingContext dc = drawingVisual.RenderOpen();

                int wid = 0;
                int hei = 0;
                // Measures the high, with a leading space, as the label that sizes the price
                // column.
                TextGetSize(" " + HighestPrice.ToString("F" + DigitsAfterComa.ToString()).Replace(',', '.'), CalibriBold, ref wid, ref hei);

                // Grows PriceWidth in 20-pixel steps until the label fits, and
                // Workspace.PricePanelWidth moves with it.
                if (wid > DEFAULT_PRICEPANEL_WIDTH + PriceWidth)
                {
                    do
                    {
                        PriceWidth += 20;
                        Workspace.PricePanelWidth += 20;
                    } while (wid > DEFAULT_PRICEPANEL_WIDTH + PriceWidth);
                }

                // Shrinks in 20-pixel steps, never below zero, but only while more than 20 pixels
                // would stay free. The 20-pixel gap between the grow test and the shrink test
                // keeps a label near the boundary from switching between them.
                if (wid + 20 < DEFAULT_PRICEPANEL_WIDTH + PriceWidth && PriceWidth > 0)
                {
                    do
                    {
                        PriceWidth -= 20;
                        if (PriceWidth < 0)
                        {
                            PriceWidth = 0;
                        }
                        Workspace.PricePanelWidth -= 20;
                    } while (wid + 20 < DEFAULT_PRICEPANEL_WIDTH + PriceWidth && PriceWidth > 0);
                }

                // Stores the new range, which the scroll math below and the next call's change
                // test both read.
                if (HighestPrice != Workspace.HighestPrice || LowestPrice != Workspace.LowestPrice)
                {
                    Workspace.HighestPrice = HighestPrice;
                    Workspace.LowestPrice = LowestPrice;

                }


                // The panel background goes first, and every later fill and line paints over it.
                FillRectangle(ref dc, 0, 0, PricePanelWidth, PricePanelHeight, Workspace.BackgroundColor_PricePanel);


                decimal CurrentPrice = HighestPrice;
                int Tickcount = 0;

                long maxVol = 0;
                long maxDelta = 0;

                int topGrade = 0;
                int minorGrade = 0;
                int majorGrade = 0;


                // The profile scales come from the largest volume and the largest absolute delta
                // over all MarketProfile entries, not just the rows on screen.
                if (MarketProfile_Show_onTheChart || DeltaProfile_Show_onTheChart)
                {
                    try
                    {
                        maxVol = MarketProfile.Values.Max(o => o.volume);
                        maxDelta = MarketProfile.Values.Max(o => Math.Abs(o.delta));
                    }
                    catch
                    {
                        maxVol = 0;
                        maxDelta = 0;
                    }

                    // Grade thresholds are percentages of maxVol. Example: maxVol 1000 with
                    // TopPercent 90, MajorPercent 50 and MinorPercent 20 gives topGrade 900,
                    // majorGrade 500 and minorGrade 201.
                    topGrade = (int)Math.Round(maxVol * Workspace.TopPercent / 100d);
                    minorGrade = (int)Math.Round(maxVol * Workspace.MinorPercent / 100d) + 1;
                    majorGrade = (int)Math.Round(maxVol * Workspace.MajorPercent / 100d);

                    if (MarketProfile_Show_onTheChart)
                    {
                        // The volume column spans x 0 to VolumeProfile_ActualWidth - 1, and the
                        // delta column follows directly to its right.
                        FillRectangle(ref dc, 0, 0, VolumeProfile_ActualWidth - 1, PricePanelHeight - 1, MarketProfileBackground);
                    }
                    if (DeltaProfile_Show_onTheChart)
                    {
                        FillRectangle(ref dc, VolumeProfile_ActualWidth, 0, VolumeProfile_ActualWidth + DeltaProfile_ActualWidth - 1, PricePanelHeight - 1, DeltaProfileBackground);
                    }
                }




                // Walks down from HighestPrice in steps of EvraLor_TickSize, for count times
                // TickMultiplier steps. Tickcount counts only the rows actually drawn and sets
                // their y position, so skipped steps leave no gap.
                for (int i = 0; i < (count * Workspace.TickMultiplier); i++)
                {
                    // A step becomes a row only when GroupPriceValue of the price equals the price
                    // divided by EvraLor_TickSize and rounded.
                    if (GroupPriceValue(CurrentPrice) == (int)Math.Round(CurrentPrice / EvraLor_TickSize))
                    {
                        // The row holding CURRENT_PRICE gets its own background here and its own
                        // font color below.
                        if (GroupPriceValue(CurrentPrice) == GroupPriceValue(CURRENT_PRICE))
                        {
                            FillRectangle(ref dc, 0, Tickcount * Workspace.PRICE_HEIGHT, PricePanelWidth, (Tickcount + 1) * Workspace.PRICE_HEIGHT, Workspace.Background_CurrentPrice);
                        }

                        // Separator along the top edge of each row.
                        LineHorizontal(ref dc, 0, Tickcount * Workspace.PRICE_HEIGHT, PricePanelWidth, Tickcount * Workspace.PRICE_HEIGHT, Workspace.Separators_PricePanel);
                        // The label uses DigitsAfterComa decimals and always a dot as separator,
                        // whatever the culture.
                        string price1 = CurrentPrice.ToString("F" + DigitsAfterComa.ToString()).Replace(',', '.');
                        if (Workspace.FontSize > 0)
                        {
                            if (GroupPriceValue(CurrentPrice) == GroupPriceValue(CURRENT_PRICE))
                            {
                                TextOut(ref dc, CalibriBold, price1, 1 + PricePanelWidth - 4, Tickcount * Workspace.PRICE_HEIGHT + Workspace.PRICE_HEIGHT / 2, 18, Workspace.FontColor_CurrentPrice, Workspace.FontSize);
                            }
                            else
                            {
                                TextOut(ref dc, CalibriBold, price1, 1 + PricePanelWidth - 4, Tickcount * Workspace.PRICE_HEIGHT + Workspace.PRICE_HEIGHT / 2, 18, Workspace.FontColor_PricePanel, Workspace.FontSize);
                            }
                        }

                        /// Volume Profile ///
                        if (MarketProfile_Show_onTheChart || DeltaProfile_Show_onTheChart)
                        {
                            // Profile data is keyed by GroupPriceValue of the price, and rows with
                            // no entry get no profile bars.
                            int findprice = GroupPriceValue(CurrentPrice);
                            if (MarketProfile.Keys.Contains(findprice)) //found price at volume profile
                            {
                                long Volume = MarketProfile[findprice].volume;
                                uint background = Workspace.ClusterBackground;
                                uint deltaBackground;
                                uint font = MarketProfileFont;
                                bool bold = false;

                                long delta = MarketProfile[findprice].delta;

                                // Checked from highest to lowest, so each volume takes the first
                                // grade it exceeds. With the thresholds above, 950 is TopMajor,
                                // 600 is AboveMajor, 300 gets a gradient between the Minor and
                                // Major colors, and 150 keeps the cluster background.
                                if (Volume > topGrade)
                                {
                                    background = Workspace.BackgroundVColor_TopMajor;
                                    bold = Workspace.FontVBold_TopMajor;
                                }
                                else if (Volume > majorGrade)
                                {
                                    background = Workspace.BackgroundVColor_AboveMajor;
                                    bold = Workspace.FontVBold_AboveMajor;
                                }
                                else if (Volume > minorGrade)
                                {
                                    background = find_gradient_color(Workspace.BackgroundVColor_Minor, Workspace.BackgroundVColor_Major, minorGrade, majorGrade, (int)Volume);
                                    bold = Workspace.FontVBold_MinorMajor;
                                }


                                // The delta color fades from its sign's base color toward that
                                // sign's max color as the absolute delta nears maxDelta.
                                if (delta >= 0)
                                {
                                    deltaBackground = find_gradient_color(Workspace.BackgroundDeltaPColor, Workspace.BackgroundDeltaPMaxColor, 0, (int)Math.Abs(maxDelta), (int)Math.Abs(delta));
                                }

                                else
                                {
                                    deltaBackground = find_gradient_color(Workspace.BackgroundDeltaNColor, Workspace.BackgroundDeltaNMaxColor, 0, (int)Math.Abs(maxDelta), (int)Math.Abs(delta));
                                }

                                if (MarketProfile_Show_onTheChart && Volume > 0)
                                {
                                    // Bar length scales volume to the column width: volume 250 of
                                    // maxVol 1000 in a 120-pixel column gives 30 pixels.
                                    int Width = (int)Math.Round(((double)Volume * VolumeProfile_ActualWidth * 1.0 / (int)maxVol));

                                    if (!VolumeProfile_Histogram_Mode) //const width 
                                    {
                                        // Without histogram mode every bar fills the whole column,
                                        // since maxVol over maxVol is one.
                                        Width = (int)Math.Round(((double)maxVol * VolumeProfile_ActualWidth * 1.0 / (int)maxVol));

                                    }
                                    // Bars are anchored to the column's right edge and grow
                                    // leftward.
                                    if (Width < 2) { Width = 2; } //minimal width for histogram see


                                    //highlight ValueArea
                                    if (MarketProfile_ValueArea && findprice <= MarketProfileVAH && findprice >= MarketProfileVAL)
                                    {
                                        // Within the value area, the part of the volume column
                                        // left of the bar is shaded as well.
                                        FillRectangle(ref dc, 0, (Tickcount) * Workspace.PRICE_HEIGHT + 1, VolumeProfile_ActualWidth - Width, (Tickcount + 1) * Workspace.PRICE_HEIGHT, MarketProfileVABackground);
                                    }


                                    FillRectangle(ref dc, VolumeProfile_ActualWidth - Width, (Tickcount) * Workspace.PRICE_HEIGHT + 1, VolumeProfile_ActualWidth - 1, (Tickcount + 1) * Workspace.PRICE_HEIGHT, background);
                                    TextOut(ref dc, CalibriNormal, Volume, VolumeProfile_ActualWidth - 4, (Tickcount) * Workspace.PRICE_HEIGHT + 1 + Workspace.PRICE_HEIGHT / 2, 18, font, Workspace.FontSize);
                                    // Drawing the same text again at the same spot thickens it,
                                    // and that is how the bold grade style is shown.
                                    if (bold)
                                    {
                                        TextOut(ref dc, CalibriNormal, Volume, VolumeProfile_ActualWidth - 4, (Tickcount) * Workspace.PRICE_HEIGHT + 1 + Workspace.PRICE_HEIGHT / 2, 18, font, Workspace.FontSize);
                                    }
                                }

                                if (DeltaProfile_Show_onTheChart)
                                {
                                    // The delta column uses the same scaling, by absolute delta
                                    // against maxDelta, while its text keeps the sign.
                                    int Width = (int)Math.Round(((double)Math.Abs(delta) * DeltaProfile_ActualWidth * 1.0 / (int)maxDelta));

                                    if (!DeltaProfile_Histogram_Mode) //const width 
                                    {
                                        Width = (int)Math.Round(((double)Math.Abs(maxDelta) * DeltaProfile_ActualWidth * 1.0 / (int)maxDelta));

                                    }
                                    if (Width < 2) { Width = 2; } //minimal width for histogram see
                                    FillRectangle(ref dc, VolumeProfile_ActualWidth + DeltaProfile_ActualWidth - Width, (Tickcount) * Workspace.PRICE_HEIGHT + 1, VolumeProfile_ActualWidth + DeltaProfile_ActualWidth - 1, (Tickcount + 1) * Workspace.PRICE_HEIGHT, deltaBackground);
                                    TextOut(ref dc, CalibriNormal, delta, VolumeProfile_ActualWidth + DeltaProfile_ActualWidth - 4, (Tickcount) * Workspace.PRICE_HEIGHT + 1 + Workspace.PRICE_HEIGHT / 2, 18, font, Workspace.FontSize);
                                    if (bold)
                                    {
                                        TextOut(ref dc, CalibriNormal, delta, VolumeProfile_ActualWidth + DeltaProfile_ActualWidth - 4, (Tickcount) * Workspace.PRICE_HEIGHT + 1 + Workspace.PRICE_HEIGHT / 2, 18, font, Workspace.FontSize);
                                    }
                                }
                            }
                        }

                        Tickcount++;
                    }

                    // The price steps down on every iteration, whether or not the step was drawn
                    // as a row.
                    CurrentPrice = Math.Round(CurrentPrice - EvraLor_TickSize, DigitsAfterComa);
                }


                if (MarketProfile_Show_onTheChart)
                {
                    // Vertical separators at the right edge of each profile column are drawn after
                    // all rows, so they sit on top.
                    LineVertical(ref dc, VolumeProfile_ActualWidth - 1, 0, VolumeProfile_ActualWidth - 1, PricePanelHeight - 1, Workspace.Separators_PricePanel);

                }




                if (DeltaProfile_Show_onTheChart)
                {
                    LineVertical(ref dc, VolumeProfile_ActualWidth + DeltaProfile_ActualWidth - 1, 0, VolumeProfile_ActualWidth + DeltaProfile_ActualWidth - 1, PricePanelHeight - 1, Workspace.Separators_PricePanel);
                }

                // The context must be closed before the visual can be rendered. At 96 DPI one
                // drawing unit maps to one bitmap pixel.
                dc.Close();
                TextOptions.SetTextRenderingMode(drawingVisual, System.Windows.Media.TextRenderingMode.ClearType);
                RenderTargetBitmap rtb = new RenderTargetBitmap(PricePanelWidth, PricePanelHeight, 96, 96, PixelFormats.Pbgra32);
                rtb.Render(drawingVisual);
                Workspace.PricePanel = rtb;
            }

            // Pixel y of the last candle's close in the bitmap: the rows from
            // Workspace.HighestPrice down to it, plus one. Example: HighestPrice 101.00, close
            // 100.50 and ticksize 0.25 give (0.50 + 0.25) / 0.25 = 3 rows, which is 48 pixels at
            // PRICE_HEIGHT 16.
            int offsetCalc = (int)((decimal)Workspace.PRICE_HEIGHT * Math.Round(Math.Round(Workspace.HighestPrice - CANDLES.Last().Value.close + ticksize, DigitsAfterComa) / (decimal)ticksize));


            // OffsetY zero marks a view not yet placed. The placement centers the last close
            // vertically. It scrolls so the right edge lies realOnlineBar bars past the latest
            // bar, with realOnlineBar capped at half the visible bars.
            if (Workspace.OffsetY == 0)
            {
                int OffsetN = (int)NavBg.ActualWidth - 140;

                Workspace.OffsetY = offsetCalc - Workspace.Height / 2;

                int realOnlineBar = Online_Bar;
                if (realOnlineBar > Workspace.Width / Workspace.BAR_CLUSTER_WIDTH / 2)
                {
                    realOnlineBar = Workspace.Width / Workspace.BAR_CLUSTER_WIDTH / 2;
                }
                Workspace.OffsetX = IDX() * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width + realOnlineBar * Workspace.BAR_CLUSTER_WIDTH;

                // OffsetX is never placed past the latest bar's own x position.
                if (Workspace.OffsetX > (IDX()) * Workspace.BAR_CLUSTER_WIDTH)
                {
                    Workspace.OffsetX = (IDX()) * Workspace.BAR_CLUSTER_WIDTH;
                }

                Workspace.OffsetNavIDX = IDX() + Workspace.Width / Workspace.BAR_CLUSTER_WIDTH - OffsetN / 4;

                // A pending jump to newDateTimeOffset overrides that placement, and resetting the
                // field to DateTime.MinValue makes it apply once.
                if (newDateTimeOffset != DateTime.MinValue && CANDLES.Count > 0)
                {
                    KeyValuePair<DateTime, Candle>[] a = CANDLES.ToArray();
                    int idx = 0;
                    // Finds the first candle later than the requested time and then steps back to
                    // the one before it. If no candle is later, the loop ends at IDX() + 1 and the
                    // step back lands on IDX(). The search relies on CANDLES enumerating in time
                    // order.
                    for (idx = 0; idx <= IDX(); idx++)
                    {
                        if (a[idx].Key > newDateTimeOffset)
                        {
                            break;
                        }
                    }
                    if (idx > 0)
                    {
                        idx--;
                    }
                    // Vertical centering then uses that candle's close instead of the last one.
                    offsetCalc = (int)((decimal)Workspace.PRICE_HEIGHT * Math.Round(Math.Round(Workspace.HighestPrice - a[idx].Value.close + ticksize, DigitsAfterComa) / (decimal)ticksize));

                    // Leaves three bars before the target when there are enough bars.
                    if (idx >= 3)
                    {
                        idx -= 3;
                    }
                    newDateTimeOffset = DateTime.MinValue;

                    Workspace.OffsetX = idx * Workspace.BAR_CLUSTER_WIDTH;

                    if (Workspace.OffsetX > (IDX()) * Workspace.BAR_CLUSTER_WIDTH)
                    {
                        Workspace.OffsetX = (IDX()) * Workspace.BAR_CLUSTER_WIDTH;
                    }

                    Workspace.OffsetNavIDX = idx + Workspace.Width / Workspace.BAR_CLUSTER_WIDTH - OffsetN / 4;

                    Workspace.OffsetY = offsetCalc - Workspace.Height / 2;

                }

                // Final clamps keep the view at or below the top and left edges: OffsetY at least
                // 2, the other two at least 0.
                if (Workspace.OffsetY < 2)
                {
                    Workspace.OffsetY = 2;
                }

                if (Workspace.OffsetX < 0)
                {
                    Workspace.OffsetX = 0;
                }

                if (Workspace.OffsetNavIDX < 0)
                {
                    Workspace.OffsetNavIDX = 0;
                }

            }
            else if (centrate_Y)
            {
                // Puts the remembered top price back at the top after the height and HighestPrice
                // changed. Continuing the earlier example, a new HighestPrice of 112 gives 16 * 5
                // + 2 = 82. The cluster and navigation panels are then redrawn to follow the new
                // offset.
                Workspace.OffsetY = (int)((decimal)Workspace.PRICE_HEIGHT * Math.Round(Math.Round(Workspace.HighestPrice - oldPrice, DigitsAfterComa) / ticksize)) + y_add;
                if (Workspace.OffsetY <= 0)
                {
                    Workspace.OffsetY = 2;
                }
                DrawCluster(0);
                NavigatePanel(true);
                NavigatePanelMove();
            }


            // The visible slice starts at OffsetY in the tall bitmap and is as tall as the visible
            // area.
            int iHeight = real_Height;
            int border = Workspace.OffsetY;


            PricesImage.Width = (int)(PricePanelWidth);
            PricesImage.Height = (int)(iHeight);
            PricesImage.Stretch = Stretch.None;
            PricesImage.VerticalAlignment = VerticalAlignment.Top;
            PricesImage.HorizontalAlignment = HorizontalAlignment.Right;
            // Container widths are changed only when they differ or on a forced redraw.
            if ((PriceBg.Width != PricePanelWidth + 1) | redraw)
            {
                PriceBg.Width = PricePanelWidth + 1;
                PriceBg.MinWidth = PricePanelWidth + 1;
                ExpCanvas.Width = PricePanelWidth;
            }

            if (PricePanelWidth > 0 && iHeight > 0)
            {
                // Crops the cached bitmap, and ResourceCreate clips a slice that runs past its
                // edge.
                PricesImage.Source = ResourceCreate(Workspace.PricePanel, PricePanelWidth, iHeight, 0, border);
            }

        }




        /// <summary>
        /// Returns the part of bitmap that starts at the given offsets, or null when there is no
        /// bitmap. An offset past the end is pulled back to the last pixel, and the width or height
        /// is cut so the rectangle ends at the bitmap's edge. For example, an 800-high bitmap with
        /// y_offset 700 and height 200 gives a 100-high crop. The tests compare against
        /// bitmap.Width and Height in device-independent units, which equal pixels for the 96 DPI
        /// bitmaps PricePanel renders.
        /// </summary>
        public BitmapSource ResourceCreate(BitmapSource bitmap, int width, int height, int x_offset, int y_offset)
        {
            int Width = width;
            int Height = height;
            if (bitmap == null)
            {
                return (null);
            }
            if (x_offset >= bitmap.Width)
            {
                x_offset = (int)bitmap.Width - 1;
            }
            if (y_offset >= bitmap.Height)
            {
                y_offset = (int)bitmap.Height - 1;
            }
            if (x_offset + Width >= bitmap.Width)
            {
                Width = (int)bitmap.Width - x_offset;
            }
            if (y_offset + Height >= bitmap.Height)
            {
                Height = (int)bitmap.Height - y_offset;
            }

            return new CroppedBitmap(bitmap, new Int32Rect(x_offset, y_offset, Width, Height));
        }

    }




}
