/*
 * Draws the chart's cluster columns and the price ladder, and keeps the scroll offsets that both
 * use in step. DrawCluster copies each cluster's prepared image into one shared WriteableBitmap
 * the size of the view. It skips clusters outside the scrolled rectangle and crops partly visible
 * ones through ResourceCreate. PricePanel finds the price range of all clusters and pads it. It
 * renders one full-height ladder, with optional volume and delta profile columns, caches it in
 * Workspace.PricePanel and shows only the slice at OffsetY. Workspace.HighestPrice, set by
 * PricePanel, fixes every cluster's vertical position in DrawCluster, so PricePanel redraws the
 * clusters itself when the ladder height changes.
 */
using Microsoft.Win32;
using System;
using System.IO.Compression;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Xceed.Wpf.Toolkit;

namespace SolreRa
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// onlyOne is the first column index to draw. With 0 the whole view is cleared and redrawn.
        /// With a larger value the existing pixels stay and only columns from onlyOne through IDX
        /// are written over them.
        /// </summary>
        public void DrawCluster(int onlyOne = 0)
        {
            if (IDX < 0) return;
            if (Workspace.MINIMIZED_MODE) return;
            // TickMultiplier is the divisor in the vertical position formulas below, so zero must
            // stop the method before them.
            if (Workspace.TickMultiplier == 0) return;

            int a = 0;
            int cc;
            int i2;
            int i = 0;
            int d;
            int e;
            int g;
            // Stays -1 until the first cluster passes both visibility checks, then holds that
            // cluster's Clusters slot for the NavIDX update at the end.
            int lastclusterindex = -1;

            //left most point visible that the current chart's workspace can see is now
            int Lvisible = Workspace.OffsetX - Workspace.BAR_CLUSTER_WIDTH;
            //right most point visible that the current chart's workspace can see is now
            int Rvisible = Workspace.OffsetX + Workspace.Width;
            //top most ypoint visible that the current chart's workspace can see is now
            int Tvisible = Workspace.OffsetY;
            //bot most ypoint visible that the current chart's workspace can see is now
            int Bvisible = Workspace.OffsetY + Workspace.Height;

            //leftmost point on the chart
            int lMostClusterToDraw = (int)((double)Workspace.OffsetX / Workspace.BAR_CLUSTER_WIDTH) - 5;
            //rightmost point on the chart
            int rMostClusterToDraw = (int)((double)(Workspace.OffsetX + Workspace.Width) / Workspace.BAR_CLUSTER_WIDTH) + 4;

            // Column range example: OffsetX 1000, BAR_CLUSTER_WIDTH 20 and Width 800 give columns
            // 45 to 94 before clamping, a few columns of margin on each side of the view.
            int colEnd;

            // Clamps the range to existing columns; the regeneration loop below stops before
            // rMostClusterToDraw, so column IDX is handled by the check inside the drawing loop
            // instead.
            if (lMostClusterToDraw < 0) lMostClusterToDraw = 0;

            if (rMostClusterToDraw > IDX) rMostClusterToDraw = IDX;

            //regenerate if needed
            for (colEnd = lMostClusterToDraw; colEnd < rMostClusterToDraw; colEnd++)
            {
                a = ClusterINDEX(colEnd);
                if (Clusters[a].need_regenerate_img == 1) GenerateClusterImage(a, colEnd);
            }

            // A partial redraw starting right of everything drawable has nothing to show, so it
            // returns before the bitmap is locked.
            if (onlyOne > 0 && onlyOne > rMostClusterToDraw) return;

            // A WriteableBitmap cannot be created with zero height.
            if (Workspace.Height < 1) Workspace.Height = 1;

            // The target bitmap is one pixel wider than the workspace. Every branch below locks
            // it, and the single Unlock after the drawing loop releases that lock.
            if (ClusterGeneratedBitmap == null)
            {
                ClusterGeneratedBitmap = new WriteableBitmap(Workspace.Width + 1, Workspace.Height, 96, 96, PixelFormats.Pbgra32, null);
                MainImage.Source = ClusterGeneratedBitmap;
                ClusterGeneratedBitmap.Lock();

                ClusterGeneratedBitmap.Clear(Workspace.BackgroundColor.ToColor());
            }
            else
            {
                // A size change needs a new bitmap, which must also be set as MainImage.Source or
                // the old one stays on screen.
                if (Workspace.Width + 1 != ClusterGeneratedBitmap.Width || Workspace.Height != ClusterGeneratedBitmap.Height)
                {
                    ClusterGeneratedBitmap = new WriteableBitmap(Workspace.Width + 1, Workspace.Height, 96, 96, PixelFormats.Pbgra32, null);
                    MainImage.Source = ClusterGeneratedBitmap;
                    ClusterGeneratedBitmap.Lock();

                    ClusterGeneratedBitmap.Clear(Workspace.BackgroundColor.ToColor());
                }
                else
                {
                    ClusterGeneratedBitmap.Lock();

                    // Only a full redraw clears the reused bitmap; a partial redraw keeps the
                    // pixels of columns left of onlyOne.
                    if (onlyOne == 0)
                    {
                        ClusterGeneratedBitmap.Clear(Workspace.BackgroundColor.ToColor());
                    }
                }
            }

            BitmapSource clusterImg;
            int cleft;
            int ctop;
            int reloadon = 0;
            int reloadonY = 0;

            // Runs only for a full redraw, after the clear and while the bitmap is locked.
            if (onlyOne == 0) DrawObjects();

            // Every column from onlyOne through IDX is tested, not just the clamped range above,
            // but the two checks below drop the off-screen ones.
            for (i = onlyOne; i <= IDX; i++)
            {
                a = ClusterINDEX(i);

                //left x of a cluster is determined by index i of the cluster at the index i*cluster_width
                d = i * Workspace.BAR_CLUSTER_WIDTH;
                //top y of a cluster is determined by the cluster max relative to the highest price of the chart
                //multiplied by price_height (so the number of slot is varied by the cluster size)
                e = Workspace.PRICE_HEIGHT * (int)MathRound((GroupPriceValue(Workspace.HighestPrice) - GroupPriceValue(Clusters[a].high)) / Workspace.TickMultiplier);
                //bot y of a cluster is determined with same function and +Workspace.TickMultiplier to offset to greater than the current cluster by 1 ticksize. That is to mark the bottom of the current cluster.
                g = Workspace.PRICE_HEIGHT * (int)MathRound((GroupPriceValue(Workspace.HighestPrice) - GroupPriceValue(Clusters[a].low) + Workspace.TickMultiplier) / Workspace.TickMultiplier);

                // Horizontal cull: the left edge must lie within one cluster width left of the
                // view, or inside the view.
                if (d < Lvisible || d >= Rvisible)
                {
                    continue;
                }
                // Vertical cull: skips a cluster lying wholly above the view top or wholly below
                // its bottom.
                if (g <= Tvisible || e >= Bvisible)
                {
                    continue;
                }

                if (lastclusterindex < 0) lastclusterindex = a;

                if (Clusters[a].need_regenerate_img == 1) GenerateClusterImage(a, i);

                // cc and i2 start as the full size of the cluster image. reloadon and reloadonY
                // are the x and y offsets into that image where the visible part begins.
                cleft = ctop = 0;
                reloadon = reloadonY = 0;
                cc = Clusters[a].width;
                i2 = Clusters[a].height;

                //Top Left point of the cluster onscreen, vs the topleft point of the chart
                cleft = d - Workspace.OffsetX;
                ctop = e - Workspace.OffsetY;

                //define that this cluster extends beyond the left most x point of the visible chart?
                if (d < Lvisible + Workspace.BAR_CLUSTER_WIDTH + 1)
                {
                    // d is at or left of OffsetX here, so the columns left of the view are cut
                    // from the source. For example, OffsetX 1000 and d 990 give reloadon 10: the
                    // image is read from x 10, ten pixels narrower, and placed at screen x 0.
                    reloadon = Lvisible + Workspace.BAR_CLUSTER_WIDTH - d;

                    cc -= reloadon;
                    cleft = 0;
                }

                //define that this cluster extends beyond the right most x point of the visible chart?
                if (d >= Rvisible - Workspace.BAR_CLUSTER_WIDTH)
                {
                    // Right clipping keeps only the pixels up to the view's right edge. For
                    // example, Rvisible 1800 and d 1790 leave cc 10, and this replaces any
                    // left-clipped width.
                    cc = Rvisible - d;
                }

                // Three vertical cases: only the top is cut off, only the bottom is cut off, or
                // the cluster spans the whole view height. A cluster fully inside the view keeps
                // its full height and the ctop computed above.
                if (e < Tvisible && g > Tvisible && g < Bvisible)
                {
                    reloadonY = Tvisible - e;

                    i2 = g - Tvisible + 1;
                    ctop = 0;
                }
                else if (e > Tvisible && e < Bvisible && g >= Bvisible)
                {
                    i2 = Bvisible - e;
                }
                else if (e <= Tvisible && g >= Bvisible)
                {
                    reloadonY = Tvisible - e;

                    i2 = Bvisible - Tvisible;
                    ctop = 0;
                }

                // A zero-sized crop would yield an empty copy, so the column is skipped.
                if (cc == 0 || i2 == 0)
                {
                    continue;
                }

                // Crops the cluster image at (reloadon, reloadonY) with size cc by i2.
                // ResourceCreate shrinks the size if it would run past the image edge.
                clusterImg = ResourceCreate(Clusters[a].Img, cc, i2, reloadon, reloadonY);

                if (clusterImg != null)
                {
                    // Skips the copy if the destination rectangle would extend past the target
                    // bitmap.
                    if (cleft + cc <= ClusterGeneratedBitmap.Width && ctop + i2 <= ClusterGeneratedBitmap.Height)
                    {
                        // Row stride rounded up to a four-byte boundary. With 32 bits per pixel
                        // this equals cc * 4, so cc 20 gives 80 bytes.
                        int stride = (cc * PixelFormats.Pbgra32.BitsPerPixel + 31) / 32 * 4;
                        // CopyPixels needs at least stride * i2 bytes in the buffer.
                        Array pixelData = new byte[stride * i2 * 4];

                        clusterImg.CopyPixels(pixelData, stride, 0);
                        ClusterGeneratedBitmap.WritePixels(new Int32Rect(cleft, ctop, cc, i2), pixelData, stride, 0);
                    }
                }
            }
            ClusterGeneratedBitmap.Unlock();

            // NavIDX is set only while it is still -1; it stays -1 if no cluster was visible.
            if (Workspace.NavIDX == -1) Workspace.NavIDX = lastclusterindex;

            // Called after the bitmap is unlocked, on every call, both full and partial.
            DrawImbalanceObjects();
        }

        /// <summary>
        /// redraw &gt; 0 forces the ladder image to be rebuilt even when its size and price range
        /// are unchanged.
        /// </summary>
        public void PricePanel(int redraw = 0)
        {
            if (IDX == -1) return;

            double max = -1, min = -1;

            int j = 0;
            int height = Workspace.PricePanelHeight;
            int pricelength = 0;
            int i2 = 0;

            if (Workspace.MINIMIZED_MODE) return;

            if (ticksize == 0) return;

            // PRICE_HEIGHT and BAR_CLUSTER_WIDTH are divisors further down, so zero values must
            // end the method here.
            if (Workspace.PRICE_HEIGHT == 0 || Workspace.BAR_CLUSTER_WIDTH == 0 || Workspace.chartheight == 0) return;

            // Total panel width is the price column, the volume profile column, the delta profile
            // column and the default width. The render width is one less.
            Workspace.PricePanelWidth = PriceWidth + VolumeProfile_ActualWidth + DeltaProfile_ActualWidth + DEFAULT_PRICEPANEL_WIDTH;
            int width = Workspace.PricePanelWidth - 1;

            DrawingVisual drawingVisual = new DrawingVisual();

            if (IDX < 0) return;

            max = NormalizeDouble(GroupPriceValue(Clusters[0].high) * Workspace.TickSize, DigitsAfterComa);
            min = NormalizeDouble(GroupPriceValue(Clusters[0].low) * Workspace.TickSize, DigitsAfterComa);
            // Scans Clusters slots 0 through IDX for the overall high and low, converted back to
            // prices through Workspace.TickSize and rounded to DigitsAfterComa.
            for (j = 0; j <= IDX; j++)
            {
                double fivepxv = NormalizeDouble(GroupPriceValue(Clusters[j].high) * Workspace.TickSize, DigitsAfterComa);
                double fivepxv2 = NormalizeDouble(GroupPriceValue(Clusters[j].low) * Workspace.TickSize, DigitsAfterComa);

                if (max < fivepxv) max = fivepxv;
                if (min > fivepxv2) min = fivepxv2;
            }

            // make price fits with the price panel by substract/extend max and min price of the range
            int voffset = (Convert.ToInt32(Bg.ActualHeight) + 1) + Convert.ToInt32(FooterIndicators.ActualHeight);
            // voffset / PRICE_HEIGHT is integer division, so the range is padded by whole rows on
            // each side. For example, 641 / 16 gives 40 ticks above max and 40 below min, letting
            // the extreme prices scroll to either edge.
            max = NormalizeDouble(max + ticksize * MathRound(voffset / Workspace.PRICE_HEIGHT), DigitsAfterComa);
            min = NormalizeDouble(min - ticksize * MathRound(voffset / Workspace.PRICE_HEIGHT), DigitsAfterComa);

            // Rows counted inclusively: max 101.00, min 99.00 and ticksize 0.25 give 1 + 8 = 9
            // rows.
            if (ticksize > 0) pricelength = 1 + (int)((max - min) / ticksize);
            else pricelength = 0;

            // The ladder always has at least 22 more rows than fit in the workspace height.
            int minimumdisplayheight = (int)(22 + (int)(MainWindow.Workspace.Height / MainWindow.Workspace.PRICE_HEIGHT));

            if (pricelength < minimumdisplayheight)
            {
                pricelength = minimumdisplayheight;
            }

            // If the padded range is shorter than pricelength ticks, max is raised so the range
            // spans exactly pricelength ticks above min.
            double lowest = NormalizeDouble(min + pricelength * ticksize, DigitsAfterComa);
            if (max < lowest)
            {
                max = lowest;
            }

            // Pixel height of the full ladder: two extra pixels plus one PRICE_HEIGHT per row.
            height = 2 + pricelength * Workspace.PRICE_HEIGHT;

            //unify redraw checks
            bool regen_all = false;
            double newhighestprice = 0;
            int newyoffset = 0;

            // If nothing changed, the cached Workspace.PricePanel image is reused and only the
            // visible slice is cropped again further down.
            if (Workspace.PricePanelHeight != height || max != Workspace.HighestPrice || min != Workspace.LowestPrice || redraw > 0)
            {
                // Before HighestPrice changes, this records the price at the top of the current
                // view and the pixel offset within its row, so OffsetY can be rebuilt later to
                // keep that price at the top. Example: HighestPrice 105, OffsetY 50, PRICE_HEIGHT
                // 16 and ticksize 0.25 give 3 whole rows, so 104.25 with 2 pixels left over.
                if (Workspace.PricePanelHeight != height && IDX != -1)
                {
                    //remap the current highest price and the lowest price on the y axis of the price panel
                    regen_all = true;
                    newhighestprice = NormalizeDouble(Workspace.HighestPrice - Math.Floor((double)Workspace.OffsetY / Workspace.PRICE_HEIGHT) * ticksize, DigitsAfterComa);
                    newyoffset = Workspace.OffsetY % Workspace.PRICE_HEIGHT;
                }

                Workspace.PricePanelHeight = height;

                //start drawing
                DrawingContext drawingContext = drawingVisual.RenderOpen();

                int rendertxtw = 0;
                int rendertxth = 0;

                // The label of max sets the needed price column width. The column grows in steps
                // of 20 until the text fits, and shrinks in steps of 20 while more than 20 pixels
                // would be spare. For example, text 95 wide with default 60 and PriceWidth 0 grows
                // to PriceWidth 40.
                TextGetSize(" " + DoubleToString(max, DigitsAfterComa), CalibriBold, ref rendertxtw, ref rendertxth);

                if (rendertxtw > DEFAULT_PRICEPANEL_WIDTH + PriceWidth)
                {
                    while (rendertxtw > DEFAULT_PRICEPANEL_WIDTH + PriceWidth)
                    {
                        PriceWidth += 20;
                        Workspace.PricePanelWidth += 20;
                    }

                    DrawBG();
                }

                if (rendertxtw + 20 < DEFAULT_PRICEPANEL_WIDTH + PriceWidth && PriceWidth > 0)
                {
                    while (rendertxtw + 20 < DEFAULT_PRICEPANEL_WIDTH + PriceWidth && PriceWidth > 0)
                    {
                        PriceWidth -= 20;
                        if (PriceWidth < 0) PriceWidth = 0;
                        Workspace.PricePanelWidth -= 20;
                    }

                    DrawBG();
                }

                // DrawCluster reads HighestPrice for every cluster's vertical position, so the new
                // range must be stored before the clusters are drawn again.
                if (max != Workspace.HighestPrice || min != Workspace.LowestPrice)
                {
                    Workspace.HighestPrice = max;
                    Workspace.LowestPrice = min;
                }

                FillRectangle(ref drawingContext, 0, 0, width, height, Workspace.BackgroundColor_PricePanel);

                double currentheadprice = max;
                int si = 0;
                int fontsize = Workspace.FontSize;
                int iterator = 0;

                // iter is the number of entries in MarketProfile.prices; both the max scan and the
                // per-row search are bounded by it.
                int iter = (int)ArraySize(MarketProfile.prices);
                long maxProfile = 0;
                long maxDelta = 0;
                int topvol = 0;
                int minorvol = 0;
                int majorvol = 0;

                // maxProfile is the largest ask + bid at any level and maxDelta the largest
                // absolute ask - bid. They scale the bar lengths and colour grades.
                if (MarketProfile_Show_onTheChart || DeltaProfile_Show_onTheChart)
                {
                    //get the max profile and delta of the entire chart to use as percentage for coloring
                    iterator = 0;
                    for (; iterator < iter; iterator++)
                    {
                        if ((MarketProfile.ask[iterator] + MarketProfile.bid[iterator]) > maxProfile) maxProfile = MarketProfile.ask[iterator] + MarketProfile.bid[iterator];
                        if (MathAbs(MarketProfile.ask[iterator] - MarketProfile.bid[iterator]) > maxDelta) maxDelta = MathAbs(MarketProfile.ask[iterator] - MarketProfile.bid[iterator]);
                    }

                    // color grading of total profile volume for top/bot/middle color
                    //top volume when vol > topvol

                    topvol = (int)MathRound(maxProfile * Workspace.TopPercent / 100d);
                    // The three volume thresholds are percentages of maxProfile. For example,
                    // maxProfile 1000 with TopPercent 90, MajorPercent 60 and MinorPercent 20
                    // gives 900, 600 and 201.
                    minorvol = (int)MathRound(maxProfile * Workspace.MinorPercent / 100d) + 1;
                    majorvol = (int)MathRound(maxProfile * Workspace.MajorPercent / 100d);

                    if (MarketProfile_Show_onTheChart) FillRectangle(ref drawingContext, 0, 0, VolumeProfile_ActualWidth - 1, height - 1, MarketProfileBackground);
                    if (DeltaProfile_Show_onTheChart) FillRectangle(ref drawingContext, VolumeProfile_ActualWidth, 0, VolumeProfile_ActualWidth + DeltaProfile_ActualWidth - 1, height - 1, DeltaProfileBackground);
                }

                // Walks down from max one Workspace.TickSize at a time over pricelength *
                // TickMultiplier raw ticks. Only prices whose GroupPriceValue equals their own
                // tick count become rows, and si, the row number, advances only for those.
                for (int j2 = 0; j2 < pricelength * Workspace.TickMultiplier; j2++)
                {
                    if (GroupPriceValue(currentheadprice) == (int)MathRound(currentheadprice / Workspace.TickSize))
                    {
                        if (si * Workspace.PRICE_HEIGHT >= 0 || GroupPriceValue(currentheadprice) == GroupPriceValue(CURRENT_PRICE))
                        {
                            //highlight the current price line that is being displayed?
                            if (GroupPriceValue(currentheadprice) == GroupPriceValue(CURRENT_PRICE))
                            {
                                // The current price row is filled before the separator and text
                                // are drawn, so they stay visible on the highlight.
                                FillRectangle(ref drawingContext, 0, si * Workspace.PRICE_HEIGHT, width, (si + 1) * Workspace.PRICE_HEIGHT, Workspace.Background_CurrentPrice);
                            }

                            LineHorizontal(ref drawingContext, 0, (int)(si * Workspace.PRICE_HEIGHT), width, (int)(si * Workspace.PRICE_HEIGHT), Workspace.Separators_PricePanel);

                            string buffer = DoubleToString(currentheadprice, DigitsAfterComa);

                            if (fontsize > 0)
                            {
                                //If current price light up
                                if (GroupPriceValue(currentheadprice) == GroupPriceValue(CURRENT_PRICE))
                                {
                                    // Price text is placed near the right edge of the panel and
                                    // vertically centred in the row.
                                    TextOut(ref drawingContext, CalibriBold, buffer, 1 + width - 4, si * Workspace.PRICE_HEIGHT + Workspace.PRICE_HEIGHT / 2, 18, Workspace.FontColor_CurrentPrice);
                                }
                                else
                                {
                                    TextOut(ref drawingContext, CalibriBold, buffer, 1 + width - 4, si * Workspace.PRICE_HEIGHT + Workspace.PRICE_HEIGHT / 2, 18, Workspace.FontColor_PricePanel);

                                }
                            }

                            if (MarketProfile_Show_onTheChart || DeltaProfile_Show_onTheChart)
                            {
                                iterator = 0;
                                // Linear search for the row's grouped value. An entry of 0 ends
                                // the search, so entries after the first zero are never matched.
                                for (; iterator < iter; iterator++)
                                {
                                    //if found the same price level in marketprofile.prices
                                    if (MarketProfile.prices[iterator] == GroupPriceValue(currentheadprice) || MarketProfile.prices[iterator] == 0)
                                    {
                                        break;
                                    }
                                }

                                // The found flag is checked again because the loop also stops on a
                                // 0 entry or at the end of the array.
                                if (iterator < iter && MarketProfile.prices[iterator] == GroupPriceValue(currentheadprice))
                                {
                                    //total transaction on that price level
                                    long transact = MarketProfile.ask[iterator] + MarketProfile.bid[iterator];

                                    uint proBack = Workspace.ClusterBackground;
                                    uint fontcolor = MarketProfileFont;
                                    bool isVBold = false;

                                    long delta = MarketProfile.ask[iterator] - MarketProfile.bid[iterator];

                                    // select different colors for volume greater than top/major/minor profile of the chart
                                    if (transact > topvol)
                                    {
                                        proBack = Workspace.BackgroundVColor_TopMajor;
                                        isVBold = Workspace.FontVBold_TopMajor;
                                    }
                                    else if (transact > majorvol)
                                    {
                                        proBack = Workspace.BackgroundVColor_AboveMajor;
                                        isVBold = Workspace.FontVBold_AboveMajor;
                                    }
                                    else if (transact > minorvol)
                                    {
                                        //Saturation is between minorcolor-majorcolor
                                        proBack = find_gradient_color(Workspace.BackgroundVColor_Minor, Workspace.BackgroundVColor_Major, (int)minorvol, (int)majorvol, (int)transact);
                                        isVBold = Workspace.FontVBold_MinorMajor;
                                    }

                                    uint delcol;

                                    // Delta colour grades from the base colour to the max colour
                                    // by |delta| against maxDelta, with separate colour pairs for
                                    // buying and selling dominance.
                                    if (delta >= 0)
                                    {
                                        delcol = (uint)find_gradient_color(Workspace.BackgroundDeltaPColor, Workspace.BackgroundDeltaPMaxColor, 0, (int)MathAbs(maxDelta), (int)MathAbs(delta));
                                    }
                                    else
                                    {
                                        delcol = (uint)find_gradient_color(Workspace.BackgroundDeltaNColor, Workspace.BackgroundDeltaNMaxColor, 0, (int)MathAbs(maxDelta), (int)MathAbs(delta));
                                    }

                                    if (MarketProfile_Show_onTheChart && transact > 0)
                                    {
                                        //volume profile bid+ask
                                        i2 = (int)MathRound(transact * VolumeProfile_ActualWidth * 1.0 / maxProfile);

                                        // Outside histogram mode every bar fills the whole column
                                        // width.
                                        if (!VolumeProfile_Histogram_Mode) i2 = (int)MathRound(maxProfile * VolumeProfile_ActualWidth * 1.0 / maxProfile);

                                        // Bars shorter than 2 pixels are raised to 2, so every
                                        // traded level shows a bar.
                                        if (i2 < 2) i2 = 2;

                                        // The value-area shade fills the column left of the bar,
                                        // for rows priced from MarketProfile.close up to
                                        // MarketProfile.open.
                                        if (MarketProfile_ValueArea && currentheadprice <= MarketProfile.open && currentheadprice >= MarketProfile.close)
                                        {
                                            FillRectangle(ref drawingContext, 0, 1 + si * Workspace.PRICE_HEIGHT, VolumeProfile_ActualWidth - i2, (1 + si) * Workspace.PRICE_HEIGHT, MarketProfileVABackground);
                                        }

                                        // Bars are right-aligned, running from
                                        // VolumeProfile_ActualWidth - i2 to the column's right
                                        // edge.
                                        FillRectangle(ref drawingContext, VolumeProfile_ActualWidth - i2, 1 + si * Workspace.PRICE_HEIGHT, VolumeProfile_ActualWidth - 1, (1 + si) * Workspace.PRICE_HEIGHT, ((uint)0xFFFFFFFF) & proBack);
                                        TextOut(ref drawingContext, CalibriNormal, transact, VolumeProfile_ActualWidth - 4, 1 + si * Workspace.PRICE_HEIGHT + Workspace.PRICE_HEIGHT / 2, 18, fontcolor);

                                        if (isVBold)
                                        { //duplicate to make it look bolder
                                            TextOut(ref drawingContext, CalibriNormal, transact, VolumeProfile_ActualWidth - 4, 1 + si * Workspace.PRICE_HEIGHT + Workspace.PRICE_HEIGHT / 2, 18, fontcolor);
                                        }
                                    }
                                    if (DeltaProfile_Show_onTheChart)
                                    {
                                        // Same proportional, right-aligned bar rule as the volume
                                        // column, applied to |delta| against maxDelta inside the
                                        // delta column.
                                        i2 = (int)MathRound(MathAbs(delta) * DeltaProfile_ActualWidth * 1.0 / maxDelta);
                                        if (!DeltaProfile_Histogram_Mode) i2 = (int)MathRound(MathAbs(maxDelta) * DeltaProfile_ActualWidth * 1.0 / maxDelta);
                                        if (i2 < 2) i2 = 2;
                                        FillRectangle(ref drawingContext, VolumeProfile_ActualWidth + DeltaProfile_ActualWidth - i2, 1 + si * Workspace.PRICE_HEIGHT, VolumeProfile_ActualWidth + DeltaProfile_ActualWidth - 1, (1 + si) * Workspace.PRICE_HEIGHT, ((uint)0xFFFFFFFF) & delcol);

                                        TextOut(ref drawingContext, CalibriNormal, delta, VolumeProfile_ActualWidth + DeltaProfile_ActualWidth - 4, 1 + si * Workspace.PRICE_HEIGHT + Workspace.PRICE_HEIGHT / 2, 18, fontcolor);
                                        if (isVBold)
                                        { //duplicate to make it look bolder
                                            TextOut(ref drawingContext, CalibriNormal, delta, VolumeProfile_ActualWidth + DeltaProfile_ActualWidth - 4, 1 + si * Workspace.PRICE_HEIGHT + Workspace.PRICE_HEIGHT / 2, 18, fontcolor);
                                        }
                                    }
                                }
                            }
                        }
                        si++;
                    }

                    currentheadprice = NormalizeDouble(currentheadprice - Workspace.TickSize, DigitsAfterComa);
                }

                // A separator line marks the right edge of each profile column that is shown.
                if (MarketProfile_Show_onTheChart)
                {
                    LineVertical(ref drawingContext, VolumeProfile_ActualWidth - 1, 0, VolumeProfile_ActualWidth - 1, height - 1, Workspace.Separators_PricePanel);
                }

                if (DeltaProfile_Show_onTheChart)
                {
                    LineVertical(ref drawingContext, VolumeProfile_ActualWidth + DeltaProfile_ActualWidth - 1, 0, VolumeProfile_ActualWidth + DeltaProfile_ActualWidth - 1, height - 1, Workspace.Separators_PricePanel);
                }

                // The context must be closed before the visual is rendered into the bitmap.
                drawingContext.Close();

                TextOptions.SetTextRenderingMode(drawingVisual, TextRenderingMode.ClearType);
                RenderTargetBitmap resbmp = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);

                resbmp.Render(drawingVisual);

                // The full-height ladder is cached; scrolling only crops it at OffsetY and does
                // not render it again.
                Workspace.PricePanel = resbmp;
            }

            // Pixel y of the last cluster's close below HighestPrice, one tick lower. Example:
            // HighestPrice 105, close 104, ticksize 0.25 and PRICE_HEIGHT 16 give 5 rows, so 80.
            int i = (int)(Workspace.PRICE_HEIGHT * MathRound(NormalizeDouble(Workspace.HighestPrice - Clusters[IDX].close + ticksize, DigitsAfterComa) / ticksize));

            // OffsetY 0 marks the first placement. The view is centred vertically on the last
            // close, and scrolled so the last cluster sits Online_Bar columns from the right edge,
            // at most half the visible columns.
            if (Workspace.OffsetY == 0)
            {
                int rpoff = (int)NavBg.ActualWidth - 140;

                Workspace.OffsetY = i - Workspace.Height / 2;

                int off = Online_Bar;

                if (off > Workspace.Width / Workspace.BAR_CLUSTER_WIDTH / 2) off = Workspace.Width / Workspace.BAR_CLUSTER_WIDTH / 2;

                // Example: Width 800 and cluster width 20 give 40 columns and a cap of 20. With
                // IDX 100 and off 5, OffsetX = 2000 - 800 + 100 = 1300.
                Workspace.OffsetX = IDX * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width + off * Workspace.BAR_CLUSTER_WIDTH;
                if (Workspace.OffsetX > IDX * Workspace.BAR_CLUSTER_WIDTH) Workspace.OffsetX = IDX * Workspace.BAR_CLUSTER_WIDTH;

                Workspace.OffsetNavIDX = (IDX + Workspace.Width / Workspace.BAR_CLUSTER_WIDTH) - rpoff / 4;

                // A pending jump date picks the last cluster opened at or before that date. The
                // view is centred on its close and starts three columns to its left. The date is
                // then reset so the jump happens only once.
                if (newDateTimeOffset != DateTime.MinValue && IDX > -1)
                {
                    int setindex = 0;

                    setindex = 0;
                    for (; setindex <= IDX; setindex++)
                    {
                        if (Clusters[ClusterINDEX(setindex)].opentime > newDateTimeOffset) break;
                    }
                    if (setindex > 0) setindex--;

                    i = (int)(Workspace.PRICE_HEIGHT * MathRound(NormalizeDouble(Workspace.HighestPrice - Clusters[ClusterINDEX(setindex)].close + ticksize, DigitsAfterComa) / ticksize));

                    if (setindex >= 3) setindex -= 3;

                    newDateTimeOffset = DateTime.MinValue;

                    Workspace.OffsetX = setindex * Workspace.BAR_CLUSTER_WIDTH;
                    if (Workspace.OffsetX > IDX * Workspace.BAR_CLUSTER_WIDTH) Workspace.OffsetX = IDX * Workspace.BAR_CLUSTER_WIDTH;

                    Workspace.OffsetNavIDX = (setindex + Workspace.Width / Workspace.BAR_CLUSTER_WIDTH) - rpoff / 4;

                    Workspace.OffsetY = i - Workspace.Height / 2;
                }
                else Workspace.StartDate = Clusters[ClusterINDEX(IDX)].opentime;

                // Clamps the initial offsets so the view never starts above the ladder top or left
                // of the first column.
                if (Workspace.OffsetY < 2) Workspace.OffsetY = 2;
                if (Workspace.OffsetX < 0) Workspace.OffsetX = 0;

                if (Workspace.OffsetNavIDX < 0) Workspace.OffsetNavIDX = 0;
            }
            else if (regen_all)
            {
                // The ladder height changed, so OffsetY is rebuilt to put the recorded top price
                // back at the view top. Example: new HighestPrice 110 and recorded 104.25 give 23
                // rows * 16 + 2 = 370. Clusters and navigation are then redrawn against the new
                // HighestPrice.
                Workspace.OffsetY = (int)(Workspace.PRICE_HEIGHT * MathRound(NormalizeDouble(Workspace.HighestPrice - newhighestprice, DigitsAfterComa) / ticksize)) + newyoffset;
                if (Workspace.OffsetY <= 0) Workspace.OffsetY = 2;
                DrawCluster();
                this.NavigatePanel(1);
                this.NavigatePanelMove();
            }


            // The visible slice is voffset pixels high, the same height used for the range padding
            // above.
            i2 = voffset;
            int y_offset = Workspace.OffsetY;

            PricesImage.Width = width;
            PricesImage.Height = i2;
            PricesImage.Stretch = System.Windows.Media.Stretch.None;
            PricesImage.VerticalAlignment = VerticalAlignment.Top;
            PricesImage.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;

            // The panel widths are updated only when they change or a redraw is forced.
            if (PriceBg.Width != width + 1 || redraw > 0)
            {
                PriceBg.Width = width + 1;
                PriceBg.MinWidth = width + 1;
                ExpCanvas.Width = width;
            }

            // update the background price panel image
            if (width > 0 && i2 > 0) PricesImage.Source = ResourceCreate(Workspace.PricePanel, width, i2, 0, y_offset);
        }

        /// <summary>
        /// Crops bitmap to width by height starting at (x_offset, y_offset). Offsets past the image
        /// are moved to its last pixel, and the size is cut to what remains. For example, a 200
        /// pixel tall image with y_offset 180 and height 50 gives height 20. A null bitmap returns
        /// null.
        /// </summary>
        public BitmapSource ResourceCreate(BitmapSource bitmap, int width, int height, int x_offset, int y_offset)
        {
            int cut_w = width;
            int cut_h = height;

            if (bitmap == null) return null;


            if (x_offset >= bitmap.Width) x_offset = (int)bitmap.Width - 1;
            if (y_offset >= bitmap.Height) y_offset = (int)bitmap.Height - 1;

            if (x_offset + cut_w >= bitmap.Width) cut_w = (int)bitmap.Width - x_offset;
            if (y_offset + cut_h >= bitmap.Height) cut_h = (int)bitmap.Height - y_offset;

            return new CroppedBitmap(bitmap, new Int32Rect(x_offset, y_offset, cut_w, cut_h));
        }
    }
}
