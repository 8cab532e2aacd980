/*
 * Draws one candle's column of the footer panel and works out where each footer section sits
 * vertically. FooterPanelCluster takes candle n and paints each enabled section as a cell in that
 * candle's column: volume and delta histograms and indicators, a cumulative-delta candle and
 * indicator, min/max delta, and time. Cell shades move toward a "max" colour as the value nears a
 * share of the visible maxima, and numbers are drawn on top afterwards. The Y positions and
 * heights it uses come from Recalculate_Footer_Coordinates, so that method must run after any
 * Footer_* switch or summaryheight change and before drawing.
 */
using System;
using System.Timers;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using System.Windows.Media.Effects;
using System.Windows.Markup;
using System.Linq;
using SolreRa;

namespace SolreRa
{
    public partial class TorraVia
    {
        /// <summary>
        /// Paints footer column n. The column spans x from n*BAR_CLUSTER_WIDTH - left_edge + 1 to
        /// (n+1)*BAR_CLUSTER_WIDTH - left_edge. For example, width 10, n 3 and left_edge 5 give x
        /// 26 to 35. maxV, maxD, minCd/maxCd and minVD/maxVD are the scaling limits for volume,
        /// delta, cumulative delta and min/max delta; time is the label text.
        /// </summary>
        public void FooterPanelCluster(ref DrawingContext dc, int n, int left_edge, long maxV, long maxD, long minCd, long maxCd,
                                       long maxVD, long minVD, string time, double newsummaryfontsize)
        {
            // In minimized mode no footer is drawn, so every section and all text are skipped.
            if (Workspace.MINIMIZED_MODE)
                return;

            uint var_VOLUME_BACKGROUND;
            uint var_VOLUME_HISTOGRAM_BACKGROUND;
            uint var_DELTA_HISTOGRAM_BACKGROUND;
            int var_histogram_height;

            // n does two jobs: it picks the candle from CANDLES and, through BAR_CLUSTER_WIDTH,
            // sets the column's x position. The two must agree.
            var x = CANDLES.ElementAt(n).Value;
            long v, d, cd, dmin, dmax;

            // The top 4-pixel strip and its grey line are drawn only when the footer is taller
            // than that strip.
            if (Workspace.FooterPanelHeight > 4)
            {
                FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, 0, 1 * Workspace.BAR_CLUSTER_WIDTH + n * Workspace.BAR_CLUSTER_WIDTH - left_edge, 0 + 4, Workspace.BackgroundColor);
                LineHorizontal(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, 0, 1 * Workspace.BAR_CLUSTER_WIDTH + n * Workspace.BAR_CLUSTER_WIDTH - left_edge, 4, 0xFFA0A0A0, 0, 0);
            }

            if (Footer_Volume == 1)
            {
                // The shade scales from 0 up to TopPercent percent of maxV. For example, maxV 2000
                // and TopPercent 80 give a limit of 1600, so a volume of 1600 or more sits at the
                // max colour end.
                var_VOLUME_BACKGROUND = find_gradient_color(Workspace.PanelVolumeBG, Workspace.PanelVolumeMaxBG, 0, (int)((double)(maxV * Workspace.TopPercent) / 100), x.total_volume);

                FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, Footer_VolumeIndicator_Yposition,
                              1 * Workspace.BAR_CLUSTER_WIDTH + n * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_VolumeIndicator_Yposition + Footer_VolumeIndicator_Height - 2, var_VOLUME_BACKGROUND);

                LineVertical(ref dc, 1 * Workspace.BAR_CLUSTER_WIDTH + n * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_VolumeIndicator_Yposition,
                             1 * Workspace.BAR_CLUSTER_WIDTH + n * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_VolumeIndicator_Yposition + Footer_VolumeIndicator_Height - 1, Workspace.PanelVDSeparator, 0, 0);
                LineHorizontal(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, Footer_VolumeIndicator_Yposition + Footer_VolumeIndicator_Height - 1,
                               1 * Workspace.BAR_CLUSTER_WIDTH + n * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_VolumeIndicator_Yposition + Footer_VolumeIndicator_Height - 1, Workspace.PanelVDSeparator, 0, 0);
            }

            if (Footer_Volume_Histogram == 1)
            {
                var_VOLUME_HISTOGRAM_BACKGROUND = find_gradient_color(Workspace.PanelVolumeHistBackground, Workspace.PanelVolumeHistMaxBackground, 0, (int)((double)(maxV * Workspace.TopPercent) / 100), x.total_volume);

                // This is the offset from the section top to the bar top, so larger volume gives a
                // smaller offset and a taller bar. The bar peaks at 90% of the usable height. With
                // height 52 and volume maxV/2: 50 - (int)(0.9*50*0.5) = 50 - 22 = 28.
                var_histogram_height = (Footer_VolumeHistogram_Height - 2) - (int)(0.9 * (Footer_VolumeHistogram_Height - 2) * x.total_volume / maxV);
                var y = Footer_VolumeHistogram_Yposition + Footer_VolumeHistogram_Height - 2;
                // The whole cell is filled with the histogram background first, then the volume
                // bar is painted over its lower part.
                FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, Footer_VolumeHistogram_Yposition, 1 * Workspace.BAR_CLUSTER_WIDTH + n * Workspace.BAR_CLUSTER_WIDTH - left_edge, y, Workspace.PanelVolumeHistBgColor);
                FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, Footer_VolumeHistogram_Yposition + var_histogram_height, 1 * Workspace.BAR_CLUSTER_WIDTH + n * Workspace.BAR_CLUSTER_WIDTH - left_edge, y, var_VOLUME_HISTOGRAM_BACKGROUND);

                LineVertical(ref dc, 1 * Workspace.BAR_CLUSTER_WIDTH + n * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_VolumeHistogram_Yposition + var_histogram_height,
                             1 * Workspace.BAR_CLUSTER_WIDTH + n * Workspace.BAR_CLUSTER_WIDTH - left_edge, y + 1, Workspace.PanelVDSeparator, 0, 0);
                LineHorizontal(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, y + 1,
                               1 * Workspace.BAR_CLUSTER_WIDTH + n * Workspace.BAR_CLUSTER_WIDTH - left_edge, y + 1, Workspace.PanelVDSeparator, 0, 0);
            }

            if (Footer_Delta_Histogram == 1)
            {
                var_DELTA_HISTOGRAM_BACKGROUND = find_gradient_color(Workspace.PanelDeltaPosHistBackground, Workspace.PanelDeltaPosHistMaxBackground, 0, (int)((double)(maxD * Workspace.TopPercent) / 100), Math.Abs(x.total_delta));
                var var_DELTA_HISTOGRAM_NEGATIVE = find_gradient_color(Workspace.PanelDeltaNegHistBackground, Workspace.PanelDeltaNegHistMaxBackground, 0, (int)((double)(maxD * Workspace.TopPercent) / 100), Math.Abs(x.total_delta));

                // Delta bars grow from the vertical middle of the section: upward for positive
                // delta, downward for negative.
                var y = Footer_DeltaHistogram_Yposition + (Footer_DeltaHistogram_Height - 2) / 2;
                // The height is signed and reaches 45% of the usable height (90% of one half) when
                // |delta| equals maxD. With usable height 40 and delta maxD/2 it is
                // (int)(0.45*40*0.5) = 9.
                var_histogram_height = (int)(0.45 * (Footer_DeltaHistogram_Height - 2) * x.total_delta / maxD);
                FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, Footer_DeltaHistogram_Yposition, 1 * Workspace.BAR_CLUSTER_WIDTH + n * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_DeltaHistogram_Yposition + Footer_DeltaHistogram_Height - 2, Workspace.PanelDeltaHistBgColor);
                // The sign of total_delta picks the positive or negative gradient. Both shades use
                // |delta|, so only the colour family differs.
                FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, y - var_histogram_height, 1 * Workspace.BAR_CLUSTER_WIDTH + n * Workspace.BAR_CLUSTER_WIDTH - 1 - left_edge, y, x.total_delta >= 0 ? var_DELTA_HISTOGRAM_BACKGROUND : var_DELTA_HISTOGRAM_NEGATIVE);

                LineHorizontal(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, Footer_DeltaHistogram_Yposition + Footer_DeltaHistogram_Height - 1,
                               1 * Workspace.BAR_CLUSTER_WIDTH + n * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_DeltaHistogram_Yposition + Footer_DeltaHistogram_Height - 1, Workspace.PanelVDSeparator, 0, 0);
            }

            if (Footer_Delta == 1)
            {
                uint var_DELTA_POSITIVE_BG = find_gradient_color(Workspace.PanelDeltaPosBG, Workspace.PanelDeltaPosMaxBG, 0, (int)((double)(maxD * Workspace.TopPercent) / 100), Math.Abs(x.total_delta));
                uint var_DELTA_NEGATIVE_BG = find_gradient_color(Workspace.PanelDeltaNegBG, Workspace.PanelDeltaNegMaxBG, 0, (int)((double)(maxD * Workspace.TopPercent) / 100), Math.Abs(x.total_delta));

                FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, Footer_DeltaIndicator_Yposition,
                              1 * Workspace.BAR_CLUSTER_WIDTH + n * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_DeltaIndicator_Yposition + Footer_DeltaIndicator_Height - 2, x.total_delta >= 0 ? var_DELTA_POSITIVE_BG : var_DELTA_NEGATIVE_BG);

                LineVertical(ref dc, 1 * Workspace.BAR_CLUSTER_WIDTH + n * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_DeltaIndicator_Yposition,
                             1 * Workspace.BAR_CLUSTER_WIDTH + n * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_DeltaIndicator_Yposition + Footer_DeltaIndicator_Height - 1, Workspace.PanelVDSeparator, 0, 0);
                LineHorizontal(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, Footer_DeltaIndicator_Yposition + Footer_DeltaIndicator_Height - 1,
                               1 * Workspace.BAR_CLUSTER_WIDTH + n * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_DeltaIndicator_Yposition + Footer_DeltaIndicator_Height - 1, Workspace.PanelVDSeparator, 0, 0);
            }

            if (Footer_CumDelta_Histogram == 1)
            {
                // A zero range is replaced by 1 so the divisions below cannot divide by zero when
                // all cumulative deltas are equal.
                var cumdelta_range = (int)(maxCd - minCd) == 0 ? 1 : (int)(maxCd - minCd);
                var delta = x.total_delta;
                var delta_max = x.max_delta;
                var delta_min = x.min_delta;

                var cumdelta_close = x.total_cumdelta;
                // The bar's open is rebuilt from its close minus its own delta. High and low are
                // the open plus the bar's max and min intra-bar delta.
                var cumdelta_open = cumdelta_close - delta;
                var cumdelta_high = cumdelta_open + delta_max;
                var cumdelta_low = cumdelta_open + delta_min;
                // Values map onto 90% of the usable height. y_base sits at 95% of it, so minCd
                // lands at y_base and maxCd at y_base - scale, leaving a 5% margin above and
                // below.
                var scale = (int)(0.9 * (Footer_CumDeltaHistogram_Height - 2));
                // Worked example with usable height 40, minCd 0, maxCd 1000, close 600 and delta
                // 200. scale is 36 and open is 400; y_close is 36*600/1000 = 21 and y_open is 14,
                // so the bar is bullish.
                var y_close = (int)(scale * (cumdelta_close - minCd) / cumdelta_range);
                var y_open = (int)(scale * (cumdelta_open - minCd) / cumdelta_range);
                var y_high = (int)(scale * (cumdelta_high - minCd) / cumdelta_range);
                var y_low = (int)(scale * (cumdelta_low - minCd) / cumdelta_range);
                var y_base = Footer_CumDeltaHistogram_Yposition + (int)((Footer_CumDeltaHistogram_Height - 2) * 0.95);

                FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, Footer_CumDeltaHistogram_Yposition, 1 * Workspace.BAR_CLUSTER_WIDTH + n * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_CumDeltaHistogram_Yposition + Footer_CumDeltaHistogram_Height - 2, Workspace.PanelCumDeltaHistBgColor);
                // The high-low range is drawn as an outline and the open-close body as a filled
                // block. Both are green-or-red by whether the close maps higher than the open.
                Rectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, y_base - y_high, 1 * Workspace.BAR_CLUSTER_WIDTH + n * Workspace.BAR_CLUSTER_WIDTH - left_edge - 1, y_base - y_low, y_close > y_open ? Workspace.PanelCumDeltaBullHistBackground : Workspace.PanelCumDeltaBearHistBackground);
                FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, y_base - y_close, 1 * Workspace.BAR_CLUSTER_WIDTH + n * Workspace.BAR_CLUSTER_WIDTH - left_edge - 1, y_base - y_open, y_close > y_open ? Workspace.PanelCumDeltaBullHistBackground : Workspace.PanelCumDeltaBearHistBackground);

                LineHorizontal(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, Footer_CumDeltaHistogram_Yposition + Footer_CumDeltaHistogram_Height - 1,
                               1 * Workspace.BAR_CLUSTER_WIDTH + n * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_CumDeltaHistogram_Yposition + Footer_CumDeltaHistogram_Height - 1, Workspace.PanelVDSeparator, 0, 0);
            }

            if (Footer_CumDelta == 1)
            {
                // The centre is half the visible cumulative-delta range. The shade grows with the
                // distance of this close from that midpoint. For example, minCd -500 and maxCd
                // 1500 give a centre of 1000. A close of 1500 is then 1000 away and gets the full
                // max colour, while a close of 500 is 0 away and gets the base colour.
                var cumdelta_center_line = (int)((maxCd - minCd) / 2);
                uint var_CUMDELTA_BG = find_gradient_color(Workspace.PanelCumDeltaBG, Workspace.PanelCumDeltaMaxBG, 0, cumdelta_center_line, (int)Math.Abs(cumdelta_center_line - (x.total_cumdelta - minCd)));

                FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, Footer_CumDeltaIndicator_Yposition,
                              1 * Workspace.BAR_CLUSTER_WIDTH + n * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_CumDeltaIndicator_Yposition + Footer_CumDeltaIndicator_Height - 2, var_CUMDELTA_BG);

                LineVertical(ref dc, 1 * Workspace.BAR_CLUSTER_WIDTH + n * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_CumDeltaIndicator_Yposition,
                             1 * Workspace.BAR_CLUSTER_WIDTH + n * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_CumDeltaIndicator_Yposition + Footer_CumDeltaIndicator_Height - 1, Workspace.PanelVDSeparator, 0, 0);
                LineHorizontal(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, Footer_CumDeltaIndicator_Yposition + Footer_CumDeltaIndicator_Height - 1,
                               1 * Workspace.BAR_CLUSTER_WIDTH + n * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_CumDeltaIndicator_Yposition + Footer_CumDeltaIndicator_Height - 1, Workspace.PanelVDSeparator, 0, 0);
            }

            if (Footer_DeltaMinMax == 1)
            {
                // The min-delta limit is taken as an absolute value and compared with |min_delta|,
                // so large negative swings shade like large positive ones.
                uint var_MINDELTA_BG = find_gradient_color(Workspace.PanelMinDeltaBG, Workspace.PanelMinDeltaMaxBG, 0, (int)Math.Abs((minVD * Workspace.TopPercent / 100)), Math.Abs(x.min_delta));
                uint var_MAXDELTA_BG = find_gradient_color(Workspace.PanelMaxDeltaBG, Workspace.PanelMaxDeltaMaxBG, 0, (int)(maxVD * Workspace.TopPercent / 100), x.max_delta);

                // The upper half of the cell shows max delta and the lower half shows min delta.
                // The split is at Footer_MinMaxIndicator_Height / 2.
                FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, Footer_MinMaxIndicator_Yposition, 1 * Workspace.BAR_CLUSTER_WIDTH + n * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_MinMaxIndicator_Yposition + Footer_MinMaxIndicator_Height / 2 - 1, var_MAXDELTA_BG);
                FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, Footer_MinMaxIndicator_Yposition + Footer_MinMaxIndicator_Height / 2, 1 * Workspace.BAR_CLUSTER_WIDTH + n * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_MinMaxIndicator_Yposition + Footer_MinMaxIndicator_Height - 2, var_MINDELTA_BG);

                LineVertical(ref dc, 1 * Workspace.BAR_CLUSTER_WIDTH + n * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_MinMaxIndicator_Yposition,
                             1 * Workspace.BAR_CLUSTER_WIDTH + n * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_MinMaxIndicator_Yposition + Footer_MinMaxIndicator_Height - 1, Workspace.PanelVDSeparator, 0, 0);
                LineHorizontal(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, Footer_MinMaxIndicator_Yposition + Footer_MinMaxIndicator_Height - 1,
                               1 * Workspace.BAR_CLUSTER_WIDTH + n * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_MinMaxIndicator_Yposition + Footer_MinMaxIndicator_Height - 1, Workspace.PanelVDSeparator, 0, 0);
            }

            if (Footer_Time == 1)
            {
                // The time cell gets its own background and separator colours.
                FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, Footer_TimeIndicator_Yposition, 1 * Workspace.BAR_CLUSTER_WIDTH + n * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_TimeIndicator_Yposition + Footer_TimeIndicator_Height - 1, Workspace.BackgroundColor_TimePanel);
                LineVertical(ref dc, 1 * Workspace.BAR_CLUSTER_WIDTH + n * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_TimeIndicator_Yposition,
                             1 * Workspace.BAR_CLUSTER_WIDTH + n * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_TimeIndicator_Yposition + Footer_TimeIndicator_Height - 1, Workspace.Separators_TimePanel, 0, 0);
            }

            // Footer: summary
            v = x.total_volume;
            // The values are read into locals for the text pass. Text is drawn only after every
            // section fill, so no fill can cover it.
            d = x.total_delta;
            cd = x.total_cumdelta;
            dmin = x.min_delta;
            dmax = x.max_delta;
            // A font size of zero or less turns off all summary numbers and the time label, while
            // the coloured cells stay.
            if (newsummaryfontsize > 0)
            {
                // This is the x offset of the numbers inside the column; it shrinks as the font
                // grows.
                var extra = Workspace.BAR_CLUSTER_WIDTH - (int)(newsummaryfontsize / 4);
                if (Footer_Volume == 1)
                {
                    TextOut(ref dc, CalibriLightNormal, v, 1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + extra, Footer_VolumeIndicator_Yposition - 1 + Footer_VolumeIndicator_Height / 2, 18, Workspace.PanelVolumeColor, newsummaryfontsize);
                    if (v >= maxV * Workspace.TopPercent / 100)
                    {
                        TextOut(ref dc, CalibriLightNormal, v, 1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + extra, Footer_VolumeIndicator_Yposition - 1 + Footer_VolumeIndicator_Height / 2, 18, Workspace.PanelVolumeColor, newsummaryfontsize);
                    }
                }
                if (Footer_Delta == 1)
                {
                    // The sign of delta picks the positive or negative text colour.
                    if (d >= 0)
                    {
                        TextOut(ref dc, CalibriLightNormal, d, 1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + extra, Footer_DeltaIndicator_Yposition - 1 + Footer_DeltaIndicator_Height / 2, 18, Workspace.PanelDeltaPositiveColor, newsummaryfontsize);
                        if (d >= maxD * Workspace.TopPercent / 100)
                        {
                            TextOut(ref dc, CalibriLightNormal, d, 1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + extra, Footer_DeltaIndicator_Yposition - 1 + Footer_DeltaIndicator_Height / 2, 18, Workspace.PanelDeltaPositiveColor, newsummaryfontsize);
                        }
                    }
                    else
                    {
                        TextOut(ref dc, CalibriLightNormal, d, 1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + extra, Footer_DeltaIndicator_Yposition - 1 + Footer_DeltaIndicator_Height / 2, 18, Workspace.PanelDeltaNegativeColor, newsummaryfontsize);
                        if (d >= maxD * Workspace.TopPercent / 100)
                        {
                            TextOut(ref dc, CalibriLightNormal, d, 1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + extra, Footer_DeltaIndicator_Yposition - 1 + Footer_DeltaIndicator_Height / 2, 18, Workspace.PanelDeltaNegativeColor, newsummaryfontsize);
                        }
                    }
                }
                if (Footer_CumDelta == 1)
                {
                    // Cumulative delta text uses the same positive/negative colours as delta,
                    // chosen by the sign of the running total.
                    if (cd >= 0)
                    {
                        TextOut(ref dc, CalibriLightNormal, cd, 1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + extra, Footer_CumDeltaIndicator_Yposition - 1 + Footer_CumDeltaIndicator_Height / 2, 18, Workspace.PanelDeltaPositiveColor, newsummaryfontsize);
                    }
                    else
                    {
                        TextOut(ref dc, CalibriLightNormal, cd, 1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + extra, Footer_CumDeltaIndicator_Yposition - 1 + Footer_CumDeltaIndicator_Height / 2, 18, Workspace.PanelDeltaNegativeColor, newsummaryfontsize);
                    }
                }
                if (Footer_DeltaMinMax == 1)
                {
                    // Max delta is placed at one quarter of the min/max cell height and min delta
                    // at three quarters, matching the two halves filled above.
                    TextOut(ref dc, CalibriLightNormal, dmax, 1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + extra, Footer_MinMaxIndicator_Yposition + Footer_MinMaxIndicator_Height / 4, 18, Workspace.PanelDeltaPositiveColor, newsummaryfontsize);
                    TextOut(ref dc, CalibriLightNormal, dmin, 1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + extra, Footer_MinMaxIndicator_Yposition - 1 + Footer_MinMaxIndicator_Height * 3 / 4, 18, Workspace.PanelDeltaNegativeColor, newsummaryfontsize);
                }
                if (Footer_Time == 1)
                {
                    // The time label uses the bold font and is positioned from the middle of the
                    // column rather than the numeric offset.
                    TextOut(ref dc, CalibriBold, time, 1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + Workspace.BAR_CLUSTER_WIDTH / 2, Footer_TimeIndicator_Yposition + Footer_TimeIndicator_Height / 2, 24, Workspace.PanelVolumeColor, newsummaryfontsize);
                }
            }
        }

        /// <summary>
        /// Stacks the enabled footer sections top to bottom in the order volume histogram, volume,
        /// delta histogram, delta, cumulative-delta histogram, cumulative delta, min/max, date and
        /// time. It fills in the Yposition and Height fields that FooterPanelCluster reads, and it
        /// sets the panel's total height. Histogram heights are read as already set; only the
        /// indicator heights are derived here.
        /// </summary>
        public void Recalculate_Footer_Coordinates()
        {
            // A disabled section gets height 0. Single-row sections are summaryheight + 1, min/max
            // is two such rows, and time is summaryheight.
            Footer_VolumeIndicator_Height = (Footer_Volume == 1 ? (summaryheight + 1) : 0);
            Footer_DeltaIndicator_Height = (Footer_Delta == 1 ? (summaryheight + 1) : 0);
            Footer_CumDeltaIndicator_Height = (Footer_CumDelta == 1 ? (summaryheight + 1) : 0);
            Footer_MinMaxIndicator_Height = (Footer_DeltaMinMax == 1 ? (2 * (summaryheight + 1)) : 0);
            Footer_DateIndicator_Height = (Footer_Date == 1 ? (summaryheight + 1) : 0);
            Footer_TimeIndicator_Height = (Footer_Time == 1 ? (summaryheight) : 0);

            // The stack starts at y 1. Each enabled section moves the next one down by its height
            // minus 1, so neighbours share one border row.
            Footer_VolumeHistogram_Yposition = 1;
            // Worked example with summaryheight 14 and only Volume and Time on. Volume sits at y 1
            // with height 15. Every later position becomes 1 + 14 = 15, so time is at 15 with
            // height 14, and the panel height is 29.
            Footer_VolumeIndicator_Yposition = Footer_VolumeHistogram_Yposition + (Footer_Volume_Histogram == 1 ? (Footer_VolumeHistogram_Height - 1) : 0);
            Footer_DeltaHistogram_Yposition = Footer_VolumeIndicator_Yposition + (Footer_Volume == 1 ? (Footer_VolumeIndicator_Height - 1) : 0);
            Footer_DeltaIndicator_Yposition = Footer_DeltaHistogram_Yposition + (Footer_Delta_Histogram == 1 ? (Footer_DeltaHistogram_Height - 1) : 0);
            Footer_CumDeltaHistogram_Yposition = Footer_DeltaIndicator_Yposition + (Footer_Delta == 1 ? (Footer_DeltaIndicator_Height - 1) : 0);
            Footer_CumDeltaIndicator_Yposition = Footer_CumDeltaHistogram_Yposition + (Footer_CumDelta_Histogram == 1 ? (Footer_CumDeltaHistogram_Height - 1) : 0);
            Footer_MinMaxIndicator_Yposition = Footer_CumDeltaIndicator_Yposition + (Footer_CumDelta == 1 ? (Footer_CumDeltaIndicator_Height - 1) : 0);
            Footer_DateIndicator_Yposition = Footer_MinMaxIndicator_Yposition + (Footer_DeltaMinMax == 1 ? (Footer_MinMaxIndicator_Height - 1) : 0);
            Footer_TimeIndicator_Yposition = Footer_DateIndicator_Yposition + (Footer_Date == 1 ? (Footer_DateIndicator_Height - 1) : 0);
            // With every section off, time sits at y 1 with height 0, so the total would be 1.
            // That leftover row is treated as no footer at all.
            Workspace.FooterPanelHeight = Footer_TimeIndicator_Yposition + Footer_TimeIndicator_Height;
            if (Workspace.FooterPanelHeight == 1)
                Workspace.FooterPanelHeight = 0;
            // Footer indicators are marked for drawing only when the panel has more than one row.
            footer_indicator_draw = (Workspace.FooterPanelHeight > 1 ? true : false);
        }
    }
}
