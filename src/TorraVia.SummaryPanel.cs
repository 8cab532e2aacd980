/*
 * Draws one candle's column across a set of stacked summary strips: volume, delta, cumulative
 * delta, min/max delta and time. For candle n it reads the candle's totals from CANDLES. For each
 * strip whose height is above zero, it fills a coloured cell and closes it with separator lines on
 * its right and bottom edges. When a positive font size is given, it then prints the numbers over
 * those cells. The caller supplies the scale values, the horizontal scroll offset left_edge and
 * the time label, so each column is coloured against the same figures.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace SolreRa
{
    public partial class TorraVia : Window
    {
        /// <summary>
        /// n indexes CANDLES and also fixes the column: its left x is n * BAR_CLUSTER_WIDTH -
        /// left_edge + 1 and its right x is (n + 1) * BAR_CLUSTER_WIDTH - left_edge. For example,
        /// with n = 3, width 40 and left_edge 100, the column spans x = 21 to 60, and the separator
        /// is drawn on x = 60.
        /// </summary>
        public void VolumeDeltaPanelCluster(ref DrawingContext dc, int n, int left_edge, long maxV, long maxD, long minCd, long maxCd, long maxVD, long minVD, string time, double newsummaryfontsize)
        {
            // Returns before reading any candle, so nothing in this column is drawn or printed in
            // minimized mode.
            if (TorraVia.Workspace.MINIMIZED_MODE) //no need to draw this
                return;

            // ElementAt throws if n is past the end of CANDLES. On a sequence without an indexer,
            // it walks from the start on every call.
            var d = CANDLES.ElementAt(n);

            long summaryvolume;
            long summarydelta;
            long summarycumdelta;
            long summarymindelta;
            long summarymaxdelta;

            //MAIN VOLUME INDICATOR
            if (VolumeIndicator_Height > 0)
            {
                // The colour comes from the strip's base and max colours, the range 0 to
                // TopPercent of maxV, and this candle's volume. For example, maxV = 2000 and
                // TopPercent = 80 give an upper bound of 1600.
                uint volume_color = find_gradient_color(Workspace.PanelVolumeBG, Workspace.PanelVolumeMaxBG, 0, (int)(1.0 * maxV * Workspace.TopPercent / 100), d.Value.total_volume);

                // The fill stops two rows short of the strip's bottom, leaving the last row (Y +
                // height - 1) for the horizontal separator drawn below it.
                FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, VolumeIndicator_Yposition, (n + 1) * Workspace.BAR_CLUSTER_WIDTH - left_edge, VolumeIndicator_Yposition + VolumeIndicator_Height - 2, volume_color);
                LineVertical(ref dc, (n + 1) * Workspace.BAR_CLUSTER_WIDTH - left_edge, VolumeIndicator_Yposition, (n + 1) * Workspace.BAR_CLUSTER_WIDTH - left_edge, VolumeIndicator_Yposition + VolumeIndicator_Height - 1, Workspace.PanelVDSeparator, 0, 0);
                LineHorizontal(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, VolumeIndicator_Yposition + VolumeIndicator_Height - 1, (n + 1) * Workspace.BAR_CLUSTER_WIDTH - left_edge, VolumeIndicator_Yposition + VolumeIndicator_Height - 1, Workspace.PanelVDSeparator, 0, 0);
            }

            //MAIN DELTA INDICATOR
            if (DeltaIndicator_Height > 0)
            {
                // Both sign colours are computed from the absolute delta against TopPercent of
                // maxD; the fill then picks one by the delta's sign, so a delta of exactly zero
                // uses the positive pair.
                uint delta_color_pos = find_gradient_color(Workspace.PanelDeltaPosBG, Workspace.PanelDeltaPosMaxBG, 0, (int)(1.0 * maxD * Workspace.TopPercent / 100), Math.Abs(d.Value.total_delta));
                uint delta_color_neg = find_gradient_color(Workspace.PanelDeltaNegBG, Workspace.PanelDeltaNegMaxBG, 0, (int)(1.0 * maxD * Workspace.TopPercent / 100), Math.Abs(d.Value.total_delta));

                FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, DeltaIndicator_Yposition, (n + 1) * Workspace.BAR_CLUSTER_WIDTH - left_edge, DeltaIndicator_Yposition + DeltaIndicator_Height - 2, (d.Value.total_delta >= 0 ? delta_color_pos : delta_color_neg));
                LineVertical(ref dc, (n + 1) * Workspace.BAR_CLUSTER_WIDTH - left_edge, DeltaIndicator_Yposition, (n + 1) * Workspace.BAR_CLUSTER_WIDTH - left_edge, DeltaIndicator_Yposition + DeltaIndicator_Height - 1, Workspace.PanelVDSeparator, 0, 0);
                LineHorizontal(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, DeltaIndicator_Yposition + DeltaIndicator_Height - 1, (n + 1) * Workspace.BAR_CLUSTER_WIDTH - left_edge, DeltaIndicator_Yposition + DeltaIndicator_Height - 1, Workspace.PanelVDSeparator, 0, 0);
            }

            //MAIN CUMULATIVE DELTA INDICATOR
            if (CumDeltaIndicator_Height > 0)
            {
                // The range is half of maxCd - minCd, cast to int. For example, minCd = -500 and
                // maxCd = 1500 give 1000.
                int cumdelta_center_line = (int)((maxCd - minCd) / 2);
                // The value is the distance of the candle's cumulative delta, shifted by minCd,
                // from the middle of the range. Continuing the example, a cumulative delta of 700
                // shifts to 1200 and gives |1000 - 1200| = 200, so readings near either end sit
                // far from the middle value 0.
                uint cumdelta_color = find_gradient_color(Workspace.PanelCumDeltaBG, Workspace.PanelCumDeltaMaxBG, 0, cumdelta_center_line, (int)Math.Abs(cumdelta_center_line - (d.Value.total_cumdelta - minCd)));

                FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, CumDeltaIndicator_Yposition, (n + 1) * Workspace.BAR_CLUSTER_WIDTH - left_edge, CumDeltaIndicator_Yposition + CumDeltaIndicator_Height - 2, cumdelta_color);
                LineVertical(ref dc, (n + 1) * Workspace.BAR_CLUSTER_WIDTH - left_edge, CumDeltaIndicator_Yposition, (n + 1) * Workspace.BAR_CLUSTER_WIDTH - left_edge, CumDeltaIndicator_Yposition + CumDeltaIndicator_Height - 1, Workspace.PanelVDSeparator, 0, 0);
                LineHorizontal(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, CumDeltaIndicator_Yposition + CumDeltaIndicator_Height - 1, (n + 1) * Workspace.BAR_CLUSTER_WIDTH - left_edge, CumDeltaIndicator_Yposition + CumDeltaIndicator_Height - 1, Workspace.PanelVDSeparator, 0, 0);
            }

            //MAIN MIN/MAX DELTA INDICATOR
            if (MinMaxIndicator_Height > 0)
            {
                // The min delta's range uses the absolute value of minVD times TopPercent, and the
                // candle's min_delta is made positive, so both are compared as magnitudes.
                uint minD_color = find_gradient_color(Workspace.PanelMinDeltaBG, Workspace.PanelMinDeltaMaxBG, 0, (int)(1.0 * Math.Abs(minVD * Workspace.TopPercent) / 100), Math.Abs(d.Value.min_delta));
                // Unlike the min side, max_delta and maxVD go in without Math.Abs.
                uint maxD_color = find_gradient_color(Workspace.PanelMaxDeltaBG, Workspace.PanelMaxDeltaMaxBG, 0, (int)(1.0 * (maxVD * Workspace.TopPercent) / 100), d.Value.max_delta);

                // The strip is split in two: the upper half shows max delta and the lower half min
                // delta. With a height of 40, the top fill covers rows Y to Y+19, the bottom fill
                // Y+20 to Y+38, and row Y+39 takes the separator.
                FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, MinMaxIndicator_Yposition, (n + 1) * Workspace.BAR_CLUSTER_WIDTH - left_edge, MinMaxIndicator_Yposition + MinMaxIndicator_Height / 2 - 1, maxD_color);
                FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, MinMaxIndicator_Yposition + MinMaxIndicator_Height / 2, (n + 1) * Workspace.BAR_CLUSTER_WIDTH - left_edge, MinMaxIndicator_Yposition + MinMaxIndicator_Height - 2, minD_color);
                LineVertical(ref dc, (n + 1) * Workspace.BAR_CLUSTER_WIDTH - left_edge, MinMaxIndicator_Yposition, (n + 1) * Workspace.BAR_CLUSTER_WIDTH - left_edge, MinMaxIndicator_Yposition + MinMaxIndicator_Height - 1, Workspace.PanelVDSeparator, 0, 0);
                LineHorizontal(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, MinMaxIndicator_Yposition + MinMaxIndicator_Height - 1, (n + 1) * Workspace.BAR_CLUSTER_WIDTH - left_edge, MinMaxIndicator_Yposition + MinMaxIndicator_Height - 1, Workspace.PanelVDSeparator, 0, 0);
            }

            //MAIN TIME INDICATOR
            if (TimeIndicator_Height > 0)
            {
                // The time cell fills down to its last row and gets only a right-hand separator,
                // with no bottom line.
                FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, TimeIndicator_Yposition, (n + 1) * Workspace.BAR_CLUSTER_WIDTH - left_edge, TimeIndicator_Yposition + TimeIndicator_Height - 1, Workspace.BackgroundColor_TimePanel);
                LineVertical(ref dc, (n + 1) * Workspace.BAR_CLUSTER_WIDTH - left_edge, TimeIndicator_Yposition, (n + 1) * Workspace.BAR_CLUSTER_WIDTH - left_edge, TimeIndicator_Yposition + TimeIndicator_Height - 1, Workspace.Separators_TimePanel, 0, 0);
            }

            //SUMMARY        
            summaryvolume = d.Value.total_volume;
            // The remaining totals are copied out once here so the print section below reads them
            // without going back to the candle.
            summarydelta = d.Value.total_delta;
            summarycumdelta = d.Value.total_cumdelta;
            summarymindelta = d.Value.min_delta;
            summarymaxdelta = d.Value.max_delta;

            //SUMMARY PRINT DETAILS
            if (newsummaryfontsize > 0)
            {
                // The horizontal text offset is measured from the column's left edge and shrinks
                // as the font grows. For example, width 40 and size 12 give 40 - 3 = 37. Every
                // numeric strip below uses this same offset.
                int summaryvolume_xpos = Workspace.BAR_CLUSTER_WIDTH - (int)(newsummaryfontsize / 4);

                //VOLUME
                if (VolumeIndicator_Height > 0)
                {
                    // Text is placed at the strip's vertical middle, one pixel up: Y - 1 + height
                    // / 2.
                    TextOut(ref dc, CalibriLightNormal, summaryvolume, 1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + summaryvolume_xpos, VolumeIndicator_Yposition - 1 + (VolumeIndicator_Height) / 2, 18, Workspace.PanelVolumeColor, newsummaryfontsize);
                    // Once volume reaches TopPercent of maxV, the same text is drawn a second time
                    // at the same spot and in the same colour.
                    if (summaryvolume >= (maxV * Workspace.TopPercent / 100))
                        TextOut(ref dc, CalibriLightNormal, summaryvolume, 1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + summaryvolume_xpos, VolumeIndicator_Yposition - 1 + (VolumeIndicator_Height) / 2, 18, Workspace.PanelVolumeColor, newsummaryfontsize);
                }

                //DELTA
                if (DeltaIndicator_Height > 0)
                {
                    // The sign of the delta picks between the positive and negative text colours;
                    // zero counts as positive.
                    if (summarydelta >= 0)
                    {
                        TextOut(ref dc, CalibriLightNormal, summarydelta, 1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + summaryvolume_xpos, DeltaIndicator_Yposition - 1 + (DeltaIndicator_Height) / 2, 18, Workspace.PanelDeltaPositiveColor, newsummaryfontsize);
                        // The second draw follows the same threshold rule as volume, using
                        // TopPercent of maxD.
                        if (summarydelta >= (maxD * Workspace.TopPercent / 100))
                            TextOut(ref dc, CalibriLightNormal, summarydelta, 1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + summaryvolume_xpos, DeltaIndicator_Yposition - 1 + (DeltaIndicator_Height) / 2, 18, Workspace.PanelDeltaPositiveColor, newsummaryfontsize);
                    }
                    else
                    {
                        TextOut(ref dc, CalibriLightNormal, summarydelta, 1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + summaryvolume_xpos, DeltaIndicator_Yposition - 1 + (DeltaIndicator_Height) / 2, 18, Workspace.PanelDeltaNegativeColor, newsummaryfontsize);
                        if (summarydelta >= (maxD * Workspace.TopPercent / 100))
                            TextOut(ref dc, CalibriLightNormal, summarydelta, 1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + summaryvolume_xpos, DeltaIndicator_Yposition - 1 + (DeltaIndicator_Height) / 2, 18, Workspace.PanelDeltaNegativeColor, newsummaryfontsize);
                    }
                }

                //CUMULATIVE DELTA
                if (CumDeltaIndicator_Height > 0)
                {
                    // Cumulative delta gets a single draw in the sign colour, with no threshold
                    // check.
                    if (summarycumdelta >= 0)
                        TextOut(ref dc, CalibriLightNormal, summarycumdelta, 1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + summaryvolume_xpos, CumDeltaIndicator_Yposition - 1 + (CumDeltaIndicator_Height) / 2, 18, Workspace.PanelDeltaPositiveColor, newsummaryfontsize);
                    else
                        TextOut(ref dc, CalibriLightNormal, summarycumdelta, 1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + summaryvolume_xpos, CumDeltaIndicator_Yposition - 1 + (CumDeltaIndicator_Height) / 2, 18, Workspace.PanelDeltaNegativeColor, newsummaryfontsize);
                }

                //MIN MAX DELTA
                if (MinMaxIndicator_Height > 0)
                {
                    // Max delta is printed near the first quarter of the strip and min delta near
                    // three quarters, each inside its own coloured half. With a height of 40,
                    // these land at Y + 10 and Y + 29.
                    TextOut(ref dc, CalibriLightNormal, summarymaxdelta, 1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + summaryvolume_xpos, MinMaxIndicator_Yposition + MinMaxIndicator_Height / 2 / 2, 18, Workspace.PanelDeltaPositiveColor, newsummaryfontsize);
                    TextOut(ref dc, CalibriLightNormal, summarymindelta, 1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + summaryvolume_xpos, MinMaxIndicator_Yposition - 1 + MinMaxIndicator_Height * 3 / 4, 18, Workspace.PanelDeltaNegativeColor, newsummaryfontsize);
                }

                //TIME
                if (TimeIndicator_Height > 0)
                {
                    // Time uses bold text centred on the column's middle (half of
                    // BAR_CLUSTER_WIDTH) rather than the offset used for the numbers, and takes
                    // the volume text colour.
                    TextOut(ref dc, CalibriBold, time, 1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + Workspace.BAR_CLUSTER_WIDTH / 2, TimeIndicator_Yposition - 1 + (TimeIndicator_Height / 2), 24, Workspace.PanelVolumeColor, newsummaryfontsize);
                }
            }
        }
    }
}
