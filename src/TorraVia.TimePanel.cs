/*
 * Renders the panel of per-bar summary rows (volume, delta, cumulative delta, min/max delta, date,
 * time) under the chart, plus an optional footer strip. It draws a window of bars much wider than
 * the screen into cached bitmaps, then copies the visible slice into on-screen WriteableBitmaps.
 * The window lives in timepanel_start_bar and timepanel_end_bar, and drawing is redone only when
 * timepanel_need_generate is set, so plain scrolling becomes a pixel copy. A start_bar above zero
 * also draws an overlay image from that bar to IDX(), pasted over the cached base. Scale changes
 * found while drawing clear MaxValues and PrevDatas and trigger a full recursive redraw.
 */
using Microsoft.Win32;
using System.Windows;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Threading;
using System;
using System.Linq;
using System.Windows.Interop;
using System.Windows.Input;
using System.Windows.Shapes;
using IOPath = System.IO.Path;

namespace SolreRa
{
    public partial class TorraVia : System.Windows.Window, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// redraw forces the cached window to be rebuilt. A start_bar above zero also builds the
        /// overlay image that begins at that bar. With the defaults, the window is rebuilt only
        /// when the view has left it; otherwise drawing depends on timepanel_need_generate and the
        /// rest is a pixel copy.
        /// </summary>
        public void TimePanel(bool redraw = false, int start_bar = 0)
        {
            // In minimized mode nothing is drawn and no state changes, including the cached window
            // bounds.
            if (Workspace.MINIMIZED_MODE)
            {
                return;
            }

            // Stops before the Min and Max calls below, which would throw on an empty sequence of
            // candles.
            if (CANDLES.Count() == 0)
            {
                return;
            }

            int idx = 0;

            // Every fill, line and text call below uses the row positions and heights from these
            // two recalculations, so they must run before any drawing.
            Recalculate_Summary_Coordinates();
            Recalculate_Footer_Coordinates();

            DateTime MinTime = CANDLES.Keys.Min();
            DateTime MaxTime = CANDLES.Keys.Max();

            long max_volume = 0;
            long max_delta = 0;
            long min_delta = 0;
            long max_maxdelta = 0;
            long min_cumdelta = 0;
            long max_cumdelta = 0;

            bool changed_control = false;

            Workspace.MinTime = MinTime;
            Workspace.MaxTime = MaxTime;

            // Whole-series extremes, used as the default scale and to size the fonts. The session
            // loop may later replace all but the cumulative delta ones with per-session values.
            // max_delta is taken over absolute values, so a series whose largest delta is -900
            // against a top positive delta of +400 yields 900.
            max_volume = CANDLES.Max(o => o.Value.total_volume);
            max_delta = CANDLES.Max(o => Math.Abs(o.Value.total_delta));
            max_cumdelta = CANDLES.Max(o => o.Value.total_cumdelta);
            min_cumdelta = CANDLES.Min(o => o.Value.total_cumdelta);
            max_maxdelta = CANDLES.Max(o => o.Value.max_delta);
            min_delta = CANDLES.Min(o => o.Value.min_delta);

            // sbar is the first visible bar. The cached window is dropped (start set to -1) in
            // three cases: the view scrolls left of its first bar, the visible bars plus a two-bar
            // margin reach past its last bar, or a redraw is requested. Example: OffsetX 3000,
            // BAR_CLUSTER_WIDTH 10 and Width 800 give sbar 300 and a right edge of 2 + 300 + 80 =
            // 382, so any end bar below 382 forces a rebuild.
            int sbar = Workspace.OffsetX / Workspace.BAR_CLUSTER_WIDTH;
            if (sbar - timepanel_start_bar < 0)
            {
                timepanel_start_bar = -1;
            }
            if (2 + sbar + Workspace.Width / Workspace.BAR_CLUSTER_WIDTH > timepanel_end_bar)
            {
                timepanel_start_bar = -1;
            }
            if (redraw == true)
            {
                timepanel_start_bar = -1;
            }

            // The new window starts two screen widths left of the offset and spans four screen
            // widths plus eight bars. Continuing the example, start = (3000 - 1600) / 10 = 140,
            // end = 140 + 3200 / 10 + 8 = 468, and TimePanelWidth = (468 - 140 + 1) * 10 = 3290
            // pixels. Near the left edge the start is clamped to bar 0.
            if (timepanel_start_bar == -1)
            {
                timepanel_start_bar = (Workspace.OffsetX - Workspace.Width * 2) / Workspace.BAR_CLUSTER_WIDTH;
                if (timepanel_start_bar < 0)
                {
                    timepanel_start_bar = 0;
                }

                timepanel_end_bar = (timepanel_start_bar + Workspace.Width * 4 / Workspace.BAR_CLUSTER_WIDTH) + 8;

                Workspace.TimePanelWidth = ((timepanel_end_bar - timepanel_start_bar + 1)) * Workspace.BAR_CLUSTER_WIDTH;
                timepanel_need_generate = true;
                // An overlay request may arrive when the window had to be rebuilt. In that case a
                // redraw call first regenerates the base image, then the overlay request is
                // repeated against the fresh window. This call then returns so the work is not
                // done twice.
                if (redraw == false && start_bar > 0)
                {
                    TimePanel(redraw: true, start_bar: 0);
                    TimePanel(redraw: false, start_bar: start_bar);
                    return;
                }
            }

            // w_start is the pixel x of the window's first bar. Every x drawn into the cached
            // image is shifted by it so the image begins at 0. w_end is the pixel just past the
            // last window bar.
            int w_start = timepanel_start_bar * Workspace.BAR_CLUSTER_WIDTH;
            int w_end = (timepanel_end_bar + 1) * Workspace.BAR_CLUSTER_WIDTH;

            // The on-screen bitmap is one pixel wider than the workspace. It is replaced whenever
            // the workspace width or panel height no longer matches it; a height of 0 or 1 leaves
            // the existing bitmap as it is.
            if (TimeGeneratedBitmap == null)
            {
                if (Workspace.TimePanelHeight > 1)
                {
                    TimeGeneratedBitmap = new WriteableBitmap(Workspace.Width + 1, Workspace.TimePanelHeight, 96, 96, PixelFormats.Pbgra32, null);
                    TimeImage.Source = TimeGeneratedBitmap;
                }
            }
            else
            {
                if (Workspace.Width + 1 != TimeGeneratedBitmap.Width || Workspace.TimePanelHeight != TimeGeneratedBitmap.Height)
                {
                    if (Workspace.TimePanelHeight > 1)
                    {
                        TimeGeneratedBitmap = new WriteableBitmap(Workspace.Width + 1, Workspace.TimePanelHeight, 96, 96, PixelFormats.Pbgra32, null);
                        TimeImage.Source = TimeGeneratedBitmap;
                    }
                }
            }

            // Same sizing rule for the footer bitmap, keyed on the footer height.
            if (FooterIndicatorGeneratedBitmap == null)
            {
                if (Workspace.FooterPanelHeight > 1)
                {
                    FooterIndicatorGeneratedBitmap = new WriteableBitmap(Workspace.Width + 1, Workspace.FooterPanelHeight, 96, 96, PixelFormats.Pbgra32, null);
                    FooterIndicatorImage.Source = FooterIndicatorGeneratedBitmap;
                }
            }
            else
            {
                if (Workspace.Width + 1 != FooterIndicatorGeneratedBitmap.Width || Workspace.FooterPanelHeight != FooterIndicatorGeneratedBitmap.Height)
                {
                    if (Workspace.FooterPanelHeight > 1)
                    {
                        FooterIndicatorGeneratedBitmap = new WriteableBitmap(Workspace.Width + 1, Workspace.FooterPanelHeight, 96, 96, PixelFormats.Pbgra32, null);
                        FooterIndicatorImage.Source = FooterIndicatorGeneratedBitmap;
                    }
                }
            }

            // Drawing happens only when the window was rebuilt or an overlay is requested;
            // otherwise the method skips straight to copying already cached pixels.
            if (timepanel_need_generate == true || start_bar > 0)
            {

                int start_bar2 = timepanel_start_bar;
                int stop_bar = timepanel_end_bar;

                // The loop below reads CANDLES by position up to stop_bar, so the window end is
                // limited to IDX().
                if (stop_bar > IDX())
                {
                    stop_bar = IDX();
                }

                DrawingVisual drawingvisual = new DrawingVisual();
                DrawingContext drawingcontext = drawingvisual.RenderOpen();

                // The footer context stays null unless footer_indicator_draw is set.
                DrawingVisual drawingvisual_footer = new DrawingVisual();
                DrawingContext drawingcontext_footer = null;
                if (footer_indicator_draw == true)
                {
                    drawingcontext_footer = drawingvisual_footer.RenderOpen();
                }

                int w = 0, h = 0;

                // For an overlay the image starts at start_bar and runs to one bar past IDX(), so
                // bar x values become relative to start_bar instead of the window start. Example:
                // start_bar 500 with width 10 gives w_start 5000.
                if (start_bar > 0)
                {
                    w_start = start_bar * Workspace.BAR_CLUSTER_WIDTH;
                    w_end = (IDX() + 1) * Workspace.BAR_CLUSTER_WIDTH;
                }

                // Backgrounds are painted only when the window is being rebuilt; in an
                // overlay-only pass these fills are skipped.
                if (timepanel_need_generate == true)
                {
                    if (Workspace.TimePanelHeight > 1)
                    {
                        FillRectangle(ref drawingcontext, 0, 0, w_end - w_start, Workspace.TimePanelHeight - 1, Workspace.BackgroundColor_TimePanel);
                    }
                    // Each row is filled from its Y position to Y + height - 2, leaving its last
                    // pixel row for the separator line drawn after the bar loop.
                    if (VolumeIndicator_Height > 0)
                    {
                        FillRectangle(ref drawingcontext, 0, VolumeIndicator_Yposition, w_end - w_start, VolumeIndicator_Yposition + VolumeIndicator_Height - 2, Workspace.PanelVolumeBG);
                    }
                    if (DeltaIndicator_Height > 0)
                    {
                        FillRectangle(ref drawingcontext, 0, DeltaIndicator_Yposition, w_end - w_start, DeltaIndicator_Yposition + DeltaIndicator_Height - 2, Workspace.PanelDeltaPosBG);
                    }
                    if (CumDeltaIndicator_Height > 0)
                    {
                        FillRectangle(ref drawingcontext, 0, CumDeltaIndicator_Yposition, w_end - w_start, CumDeltaIndicator_Yposition + CumDeltaIndicator_Height - 2, Workspace.PanelCumDeltaBG);
                    }
                    // The min/max row is split into two halves with separate backgrounds. With a
                    // height of 40 the upper half covers Y to Y + 19 and the lower half Y + 20 to
                    // Y + 38, and the dotted midline drawn later sits at Y + 20.
                    if (MinMaxIndicator_Height > 0)
                    {
                        FillRectangle(ref drawingcontext, 0, MinMaxIndicator_Yposition, w_end - w_start, MinMaxIndicator_Yposition + (MinMaxIndicator_Height / 2) - 1, Workspace.PanelMaxDeltaBG);
                        FillRectangle(ref drawingcontext, 0, MinMaxIndicator_Yposition + (MinMaxIndicator_Height / 2), w_end - w_start, MinMaxIndicator_Yposition + MinMaxIndicator_Height - 2, Workspace.PanelMinDeltaBG);
                    }

                    // The footer gets its own background, a top border line and the same per-row
                    // background scheme as the panel, each row enabled by its flag being 1.
                    if (footer_indicator_draw == true)
                    {
                        FillRectangle(ref drawingcontext_footer, 0, 0, w_end - w_start, Workspace.FooterPanelHeight - 1, Workspace.BackgroundColor);
                        LineHorizontal(ref drawingcontext_footer, 0, 0, w_end - w_start, 0, 0xFFA0A0A0);
                        if (Footer_Volume == 1)
                        {
                            FillRectangle(ref drawingcontext_footer, 0, Footer_VolumeIndicator_Yposition, w_end - w_start, Footer_VolumeIndicator_Yposition + Footer_VolumeIndicator_Height - 2, Workspace.PanelVolumeBG);
                        }
                        if (Footer_Volume_Histogram == 1)
                        {
                            FillRectangle(ref drawingcontext_footer, 0, Footer_VolumeHistogram_Yposition, w_end - w_start, Footer_VolumeHistogram_Yposition + Footer_VolumeHistogram_Height - 2, Workspace.PanelVolumeHistBgColor);
                        }
                        if (Footer_Delta == 1)
                        {
                            FillRectangle(ref drawingcontext_footer, 0, Footer_DeltaIndicator_Yposition, w_end - w_start, Footer_DeltaIndicator_Yposition + Footer_DeltaIndicator_Height - 2, Workspace.PanelDeltaPosBG);
                        }
                        if (Footer_Delta_Histogram == 1)
                        {
                            FillRectangle(ref drawingcontext_footer, 0, Footer_DeltaHistogram_Yposition, w_end - w_start, Footer_DeltaHistogram_Yposition + Footer_DeltaHistogram_Height - 2, Workspace.PanelDeltaHistBgColor);
                        }
                        if (Footer_CumDelta == 1)
                        {
                            FillRectangle(ref drawingcontext_footer, 0, Footer_CumDeltaIndicator_Yposition, w_end - w_start, Footer_CumDeltaIndicator_Yposition + Footer_CumDeltaIndicator_Height - 2, Workspace.PanelCumDeltaBG);
                        }
                        if (Footer_CumDelta_Histogram == 1)
                        {
                            FillRectangle(ref drawingcontext_footer, 0, Footer_CumDeltaHistogram_Yposition, w_end - w_start, Footer_CumDeltaHistogram_Yposition + Footer_CumDeltaHistogram_Height - 2, Workspace.PanelCumDeltaHistBgColor);
                        }
                        if (Footer_DeltaMinMax == 1)
                        {
                            FillRectangle(ref drawingcontext_footer, 0, Footer_MinMaxIndicator_Yposition, w_end - w_start, Footer_MinMaxIndicator_Yposition + (Footer_MinMaxIndicator_Height / 2) - 1, Workspace.PanelMaxDeltaBG);
                            FillRectangle(ref drawingcontext_footer, 0, Footer_MinMaxIndicator_Yposition + (Footer_MinMaxIndicator_Height / 2), w_end - w_start, Footer_MinMaxIndicator_Yposition + Footer_MinMaxIndicator_Height - 2, Workspace.PanelMinDeltaBG);
                        }
                        if (Footer_Date == 1)
                        {
                            FillRectangle(ref drawingcontext_footer, 0, Footer_DateIndicator_Yposition, w_end - w_start, Footer_DateIndicator_Yposition + Footer_DateIndicator_Height - 2, Workspace.BackgroundColor_TimePanel);
                        }
                        if (Footer_Time == 1)
                        {
                            FillRectangle(ref drawingcontext_footer, 0, Footer_TimeIndicator_Yposition, w_end - w_start, Footer_TimeIndicator_Yposition + Footer_TimeIndicator_Height - 1, Workspace.BackgroundColor_TimePanel);
                        }
                    }
                }

                // The text size starts at summaryfontsize. It is reduced to the smallest size at
                // which every enabled row's widest expected value fits a box one bar wide and the
                // row height plus one tall. These checks run before the session loop, so they use
                // the whole-series extremes.
                double _summaryfontsize = summaryfontsize;

                if (VolumeIndicator_Height > 0 || Footer_Volume == 1)
                {
                    _summaryfontsize = Math.Min(GetFontSize(max_volume.ToString(), MinSummaryFontSize, summaryfontsize, CalibriLightNormal, Workspace.BAR_CLUSTER_WIDTH, Math.Max(VolumeIndicator_Height, Footer_VolumeHistogram_Height) + 1, 0), _summaryfontsize);
                }
                if (DeltaIndicator_Height > 0 || Footer_Delta == 1)
                {
                    _summaryfontsize = Math.Min(GetFontSize(max_delta.ToString(), MinSummaryFontSize, summaryfontsize, CalibriLightNormal, Workspace.BAR_CLUSTER_WIDTH, Math.Max(DeltaIndicator_Height, Footer_DeltaIndicator_Height) + 1, 0), _summaryfontsize);
                }
                // For the signed rows (cumulative delta and min/max) the longer of the two string
                // forms is measured, so a minus sign counts: -12000 is chosen over 9500.
                if (CumDeltaIndicator_Height > 0 || Footer_CumDelta == 1)
                {
                    _summaryfontsize = Math.Min(GetFontSize((max_cumdelta.ToString().Length > min_cumdelta.ToString().Length) ? max_cumdelta.ToString() : min_cumdelta.ToString(), MinSummaryFontSize, summaryfontsize, CalibriLightNormal, Workspace.BAR_CLUSTER_WIDTH, Math.Max(CumDeltaIndicator_Height, Footer_CumDeltaHistogram_Height) + 1, 0), _summaryfontsize);
                }
                if (MinMaxIndicator_Height > 0 || Footer_DeltaMinMax == 1)
                {
                    _summaryfontsize = Math.Min(GetFontSize((min_delta.ToString().Length > max_maxdelta.ToString().Length) ? min_delta.ToString() : max_maxdelta.ToString(), MinSummaryFontSize, summaryfontsize, CalibriLightNormal, Workspace.BAR_CLUSTER_WIDTH, Math.Max(MinMaxIndicator_Height, Footer_MinMaxIndicator_Height) + 1, 0), _summaryfontsize);
                }
                // The time row is measured with a fixed five-character sample in the HH:mm shape
                // used for the labels.
                if (TimeIndicator_Height > 0 || Footer_Time == 1)
                {
                    _summaryfontsize = Math.Min(GetFontSize(("00:00"), MinSummaryFontSize, summaryfontsize, CalibriLightNormal, Workspace.BAR_CLUSTER_WIDTH, Math.Max(TimeIndicator_Height, Footer_TimeIndicator_Height) + 1, 0), _summaryfontsize);
                }

                // If some row forced a smaller size that is still above the minimum, addfontsize
                // is added on top of the fitted size.
                if (_summaryfontsize < summaryfontsize && _summaryfontsize > MinSummaryFontSize)
                {
                    _summaryfontsize = _summaryfontsize + addfontsize;
                }

                idx = start_bar2;

                // drawed_date_last holds the x of the last bar that passed the date-label spacing
                // check, and s_date_prev the date it carried. dt_min holds the previous bar's
                // time. It starts from a fixed early value, so the first bar can catch a profile
                // boundary lying before it.
                int drawed_date_last = 0;
                string s_date, s_date_prev = "", s_date_formated, s_time;
                DateTime dt, dt2;
                DateTime dt_min = DateTime.Parse("2020.01.01 00:00:00");

                // Bars are visited by position in CANDLES, from the window start to stop_bar, in
                // the order ElementAt returns.
                while (idx <= stop_bar)
                {
                    DateTime dtp = (DateTime)CANDLES.ElementAt(idx).Key;

                    // In an overlay pass, bars older than start_bar's time are skipped, so only
                    // start_bar onward is drawn into the overlay image.
                    if (start_bar > 0)
                    {
                        if (dtp < (DateTime)CANDLES.ElementAt(start_bar).Key)
                        {
                            idx++;
                            continue;
                        }
                    }

                    dt = dtp;
                    dt2 = dtp;

                    s_time = dt2.ToString("HH:mm");
                    s_date = dt2.ToString("yyyy.MM.dd");

                    // The session key spans from SES2 to SES1, by default a 24-hour span ending at
                    // the value SessionIterator returns. At the 10080 timeframe it becomes a
                    // seven-day span starting on the Sunday on or before SES1's date, because
                    // DayOfWeek counts Sunday as 0: a SES1 on a Wednesday moves back three days.
                    DateTime SES1 = SessionIterator(dt);
                    DateTime SES2 = SES1.AddHours(-24);

                    if (Convert.ToInt32(Workspace.CURRENT_TIMEFRAME) == 10080)
                    {
                        SES2 = SES1.AddDays(-1 * ((int)(SES1.DayOfWeek)));
                        SES1 = SES2.AddDays(7);
                    }

                    // The key is built from the default DateTime string forms, so lookups in
                    // MaxValues and PrevDatas match only keys built the same way.
                    string session_key = SES2.ToString() + " " + SES1.ToString();

                    // With period 0 or previous_session, the scales switch to per-session values.
                    // A missing entry triggers Recalculate_Session_MaxValues and is then checked
                    // again. If it is still missing, the scale from the previous bar, or the
                    // whole-series value, stays in effect. Cumulative delta scales are never
                    // replaced here.
                    if (MaxValues_Calculation_Period == 0 || MaxValues_Calculation_Period == max_values_calculation.previous_session)
                    {
                        if (MaxValues.ContainsKey(session_key) == false)
                        {
                            Recalculate_Session_MaxValues();
                        }
                        if (MaxValues.ContainsKey(session_key))
                        {
                            max_volume = MaxValues[session_key].total_volume;
                            max_delta = MaxValues[session_key].total_delta;
                            max_maxdelta = MaxValues[session_key].max_delta;
                            min_delta = MaxValues[session_key].min_delta;
                        }
                        // In previous_session mode PrevDatas maps the session key to another key,
                        // and that session's maxima replace the current ones when present.
                        if (MaxValues_Calculation_Period == max_values_calculation.previous_session)
                        {
                            if (PrevDatas.ContainsKey(session_key))
                            {
                                session_key = PrevDatas[session_key];

                                if (MaxValues.ContainsKey(session_key))
                                {
                                    max_volume = MaxValues[session_key].total_volume;
                                    max_delta = MaxValues[session_key].total_delta;
                                    max_maxdelta = MaxValues[session_key].max_delta;
                                    min_delta = MaxValues[session_key].min_delta;
                                }
                            }
                        }
                    }

                    // On the last bar the scale in use is compared to ControlValues with a 5%
                    // margin: with a stored volume of 1000, a scale of 1060 updates it and 1040
                    // does not. changed_control is set only if a volume was already stored, so the
                    // very first fill does not cause a redraw. The long values are cast to int
                    // when stored.
                    if (idx == stop_bar)
                    {
                        if (max_volume > ControlValues.total_volume * 1.05 || Math.Abs(max_delta) > Math.Abs(ControlValues.total_delta) * 1.05 || max_maxdelta > ControlValues.max_delta * 1.05 || Math.Abs(min_delta) > Math.Abs(ControlValues.min_delta) * 1.05)
                        {
                            if (ControlValues.total_volume > 0)
                            {
                                changed_control = true;
                            }
                            ControlValues.total_volume = (int)max_volume;
                            ControlValues.total_delta = (int)max_delta;
                            ControlValues.max_delta = (int)max_maxdelta;
                            ControlValues.min_delta = (int)min_delta;
                        }
                    }

                    // VolumeDeltaPanelCluster draws the per-bar row contents and
                    // FooterPanelCluster draws the footer copy, each with the current scales and
                    // the fitted font size. w_start converts the bar's x into image coordinates.
                    VolumeDeltaPanelCluster(ref drawingcontext, idx, w_start, max_volume, max_delta, min_cumdelta, max_cumdelta, max_maxdelta, min_delta, s_time, _summaryfontsize);

                    if (footer_indicator_draw == true)
                    {
                        FooterPanelCluster(ref drawingcontext_footer, idx, w_start, max_volume, max_delta, min_cumdelta, max_cumdelta, max_maxdelta, min_delta, s_time, _summaryfontsize);
                    }

                    if (TimeIndicator_Height > 0)
                    {
                        // ch is the step by which each profile marker line is shortened at both
                        // ends; a summaryheight of 30 gives (30 + 2) / 8 = 4.
                        int ch = (summaryheight + 2) / 8;

                        // MP start
                        if (dt == (DateTime)MP_startdate || (dt_min < (DateTime)MP_startdate && dt > (DateTime)MP_startdate && timepanel_need_generate == true))
                        {
                            // The start marker fires when this bar's time equals MP_startdate, or,
                            // during a rebuild, when MP_startdate falls between the previous bar's
                            // time and this one. It is four vertical lines at x offsets 1 to 4
                            // from the bar's left edge. Each is shorter by ch at top and bottom
                            // than the one before, so the tallest is leftmost.
                            if (MarketProfile_Show_onTheChart || DeltaProfile_Show_onTheChart)
                            {
                                for (int c1 = 1; c1 <= 4; c1++)
                                {
                                    LineVertical(ref drawingcontext, c1 + (idx * Workspace.BAR_CLUSTER_WIDTH) - w_start, TimeIndicator_Yposition + (ch * c1), c1 + (idx * Workspace.BAR_CLUSTER_WIDTH) - w_start, TimeIndicator_Yposition - ch * c1 + TimeIndicator_Height, ProfilePointer_Color);
                                }
                            }
                        }

                        // MP stop
                        if (dt < (DateTime)MP_stopdate && idx == IDX())
                        {
                            // The condition above applies only on the final bar, and only when it
                            // is still earlier than MP_stopdate. The marker is then drawn just
                            // past that bar at (idx + 1) bar widths, with lengths reversed so the
                            // tallest line is rightmost, and only during a rebuild.
                            if (MarketProfile_Show_onTheChart || DeltaProfile_Show_onTheChart)
                            {
                                if (timepanel_need_generate == true)
                                {
                                    for (int c1 = 1; c1 <= 4; c1++)
                                    {
                                        LineVertical(ref drawingcontext, c1 + 1 + ((idx + 1) * Workspace.BAR_CLUSTER_WIDTH) - w_start, TimeIndicator_Yposition + (ch * (5 - c1)), c1 + 1 + ((idx + 1) * Workspace.BAR_CLUSTER_WIDTH) - w_start, TimeIndicator_Yposition - ch * (5 - c1) + TimeIndicator_Height, ProfilePointer_Color);
                                    }
                                }
                            }
                        }
                        // The stop marker is drawn inside this bar when its time equals
                        // MP_stopdate, or, during a rebuild, when MP_stopdate lies between the
                        // previous bar and this one. Its lines sit at x offsets 4 down to 1, again
                        // with the tallest line rightmost.
                        if (dt == (DateTime)MP_stopdate || (dt_min < (DateTime)MP_stopdate && dt > (DateTime)MP_stopdate && timepanel_need_generate == true))
                        {
                            if (MarketProfile_Show_onTheChart || DeltaProfile_Show_onTheChart)
                            {
                                for (int c1 = 1; c1 <= 4; c1++)
                                {
                                    LineVertical(ref drawingcontext, (idx * Workspace.BAR_CLUSTER_WIDTH) - w_start + (5 - c1), TimeIndicator_Yposition + (ch * c1), (idx * Workspace.BAR_CLUSTER_WIDTH) - w_start + (5 - c1), TimeIndicator_Yposition - ch * c1 + TimeIndicator_Height, ProfilePointer_Color);
                                }
                            }
                        }
                    }


                    // x_step is the minimum pixel gap between repeated labels of the same date:
                    // the larger of half the screen width and twice the HH:mm text width. For
                    // example, an 800-pixel screen and a 30-pixel label give 400.
                    TextGetSize(s_time, CalibriBold, ref w, ref h);
                    int x_step = (Workspace.Width / 2) > (w * 2) ? (Workspace.Width / 2) : (w * 2);

                    if (Summary_Date == 1 || Footer_Date == 1)
                    {
                        // Date labels are drawn only during a rebuild. A bar qualifies when its
                        // date differs from the last labelled one, or when it lies more than
                        // x_step past the previous labelled position. yyyy.MM.dd is rearranged
                        // into dd.MM.yyyy by taking characters 8–9, 5–6 and 0–3.
                        if (timepanel_need_generate == true)
                        {
                            if ((drawed_date_last + x_step < (idx * Workspace.BAR_CLUSTER_WIDTH) - w_start) || s_date != s_date_prev)
                            {
                                s_date_formated = StringSubstr(s_date, 8, 2) + "." + StringSubstr(s_date, 5, 2) + "." + StringSubstr(s_date, 0, 4);
                                TextGetSize(s_date_formated, CalibriBold, ref w, ref h);

                                // The position is recorded even when the label then turns out not
                                // to fit, so spacing is measured from this bar either way. A label
                                // is drawn only if its text plus 4 pixels of left padding and 2 of
                                // right fits inside TimePanelWidth.
                                drawed_date_last = (idx * Workspace.BAR_CLUSTER_WIDTH) - w_start;
                                if (drawed_date_last + 4 + w + 2 < Workspace.TimePanelWidth)
                                {
                                    // On a date change a separator line marks the bar's left edge.
                                    // The area up to the label's right end is then refilled with
                                    // the panel background, covering anything drawn there so far,
                                    // before the text goes on top.
                                    if (s_date != s_date_prev)
                                    {
                                        if (Summary_Date == 1)
                                        {
                                            LineVertical(ref drawingcontext, (idx * Workspace.BAR_CLUSTER_WIDTH) - w_start, DateIndicator_Yposition - 1, (idx * Workspace.BAR_CLUSTER_WIDTH) - w_start, DateIndicator_Yposition - 1 + DateIndicator_Height, Workspace.Separators_TimePanel);
                                            FillRectangle(ref drawingcontext,
                                               (idx * Workspace.BAR_CLUSTER_WIDTH) + 1 - w_start,
                                               DateIndicator_Yposition,
                                               drawed_date_last + 4 + w + 2,
                                               DateIndicator_Yposition - 1 + DateIndicator_Height,
                                               Workspace.BackgroundColor_TimePanel
                                            );
                                        }
                                        if (Footer_Date == 1)
                                        {
                                            LineVertical(ref drawingcontext_footer, (idx * Workspace.BAR_CLUSTER_WIDTH) - w_start, Footer_DateIndicator_Yposition - 1, (idx * Workspace.BAR_CLUSTER_WIDTH) - w_start, Footer_DateIndicator_Yposition - 1 + Footer_DateIndicator_Height, Workspace.Separators_TimePanel);
                                            FillRectangle(ref drawingcontext_footer,
                                               (idx * Workspace.BAR_CLUSTER_WIDTH) + 1 - w_start,
                                               Footer_DateIndicator_Yposition,
                                               drawed_date_last + 4 + w + 2,
                                               Footer_DateIndicator_Yposition - 1 + Footer_DateIndicator_Height,
                                               Workspace.BackgroundColor_TimePanel
                                            );
                                        }
                                    }

                                    // Text is placed 4 pixels right of the bar edge and vertically
                                    // around the middle of the date row; a zero font size skips
                                    // it.
                                    if (_summaryfontsize > 0)
                                    {
                                        if (Summary_Date == 1)
                                        {
                                            TextOut(ref drawingcontext, CalibriBold, s_date_formated, drawed_date_last + 4, DateIndicator_Yposition + 1 + ((DateIndicator_Height - 1) / 2), 17, Workspace.FontColor_TimePanel, _summaryfontsize);
                                        }
                                        if (Footer_Date == 1)
                                        {
                                            TextOut(ref drawingcontext_footer, CalibriBold, s_date_formated, drawed_date_last + 4, Footer_DateIndicator_Yposition + 1 + ((Footer_DateIndicator_Height - 1) / 2), 17, Workspace.FontColor_TimePanel, _summaryfontsize);
                                        }
                                    }
                                }
                                // s_date_prev advances only when a bar qualified, and the
                                // date-change test compares against it.
                                s_date_prev = s_date;
                            }
                        }
                    }

                    // Recorded for the profile boundary checks on the next bar.
                    dt_min = dt;
                    idx++;
                }

                // Row separators are drawn after all bars so they lie on top of the cluster
                // drawing, on the last pixel row that the background fills left free. The min/max
                // row also gets a dotted midline between its halves.
                if (Summary_Volume == 1)
                {
                    LineHorizontal(ref drawingcontext, 0, VolumeIndicator_Yposition + VolumeIndicator_Height - 1, w_end - w_start, VolumeIndicator_Yposition + VolumeIndicator_Height - 1, Workspace.PanelVDSeparator);
                }
                if (Summary_Delta == 1)
                {
                    LineHorizontal(ref drawingcontext, 0, DeltaIndicator_Yposition + DeltaIndicator_Height - 1, w_end - w_start, DeltaIndicator_Yposition + DeltaIndicator_Height - 1, Workspace.PanelVDSeparator);
                }
                if (Summary_CumDelta == 1)
                {
                    LineHorizontal(ref drawingcontext, 0, CumDeltaIndicator_Yposition + CumDeltaIndicator_Height - 1, w_end - w_start, CumDeltaIndicator_Yposition + CumDeltaIndicator_Height - 1, Workspace.PanelVDSeparator);
                }
                if (Summary_DeltaMinMax == 1)
                {
                    LineDot(ref drawingcontext, 0, MinMaxIndicator_Yposition + (MinMaxIndicator_Height / 2), w_end - w_start, MinMaxIndicator_Yposition + (MinMaxIndicator_Height / 2), Workspace.PanelVDSeparator);
                    LineHorizontal(ref drawingcontext, 0, MinMaxIndicator_Yposition + MinMaxIndicator_Height - 1, w_end - w_start, MinMaxIndicator_Yposition + MinMaxIndicator_Height - 1, Workspace.PanelVDSeparator);
                }
                if (Summary_Date == 1)
                {
                    LineHorizontal(ref drawingcontext, 0, DateIndicator_Yposition + DateIndicator_Height - 1, w_end - w_start, DateIndicator_Yposition + DateIndicator_Height - 1, Workspace.Separators_TimePanel);
                }
                if (Summary_Time == 1)
                {
                    LineHorizontal(ref drawingcontext, 0, TimeIndicator_Yposition + TimeIndicator_Height - 1, w_end - w_start, TimeIndicator_Yposition + TimeIndicator_Height - 1, Workspace.Separators_TimePanel);
                }

                // A bottom border closes the panel.
                if (Workspace.TimePanelHeight > 1)
                {
                    LineHorizontal(ref drawingcontext, 0, Workspace.TimePanelHeight - 1, w_end - w_start, Workspace.TimePanelHeight - 1, 0xFF707070);
                }

                // The context must be closed before the visual is rendered, because its content is
                // only committed on Close. The bitmap is one pixel wider than the drawn span, at
                // 96 DPI, so one drawing unit maps to one pixel.
                drawingcontext.Close();
                TextOptions.SetTextRenderingMode(drawingvisual, TextRenderingMode.ClearType);

                RenderTargetBitmap generatedBitmap = null;
                if (Workspace.TimePanelHeight > 1)
                {
                    generatedBitmap = new RenderTargetBitmap((w_end - w_start) + 1, Workspace.TimePanelHeight, 96, 96, PixelFormats.Pbgra32);
                    generatedBitmap.Render(drawingvisual);
                }

                // Footer separators are added only now, after the main panel is rendered, while
                // the footer context is still open. The footer visual is then closed and
                // rasterized the same way.
                RenderTargetBitmap generatedBitmap_footer = null;
                if (Workspace.FooterPanelHeight > 1)
                {
                    if (Footer_Volume_Histogram == 1)
                    {
                        LineHorizontal(ref drawingcontext_footer, 0, Footer_VolumeHistogram_Yposition + Footer_VolumeHistogram_Height - 1, w_end - w_start, Footer_VolumeHistogram_Yposition + Footer_VolumeHistogram_Height - 1, Workspace.PanelVDSeparator);
                    }
                    if (Footer_Delta_Histogram == 1)
                    {
                        LineHorizontal(ref drawingcontext_footer, 0, Footer_DeltaHistogram_Yposition + Footer_DeltaHistogram_Height - 1, w_end - w_start, Footer_DeltaHistogram_Yposition + Footer_DeltaHistogram_Height - 1, Workspace.PanelVDSeparator);
                    }
                    if (Footer_CumDelta_Histogram == 1)
                    {
                        LineHorizontal(ref drawingcontext_footer, 0, Footer_CumDeltaHistogram_Yposition + Footer_CumDeltaHistogram_Height - 1, w_end - w_start, Footer_CumDeltaHistogram_Yposition + Footer_CumDeltaHistogram_Height - 1, Workspace.PanelVDSeparator);
                    }
                    if (Footer_Volume == 1)
                    {
                        LineHorizontal(ref drawingcontext_footer, 0, Footer_VolumeIndicator_Yposition + Footer_VolumeIndicator_Height - 1, w_end - w_start, Footer_VolumeIndicator_Yposition + Footer_VolumeIndicator_Height - 1, Workspace.PanelVDSeparator);
                    }
                    if (Footer_Delta == 1)
                    {
                        LineHorizontal(ref drawingcontext_footer, 0, Footer_DeltaIndicator_Yposition + Footer_DeltaIndicator_Height - 1, w_end - w_start, Footer_DeltaIndicator_Yposition + Footer_DeltaIndicator_Height - 1, Workspace.PanelVDSeparator);
                    }
                    if (Footer_CumDelta == 1)
                    {
                        LineHorizontal(ref drawingcontext_footer, 0, Footer_CumDeltaIndicator_Yposition + Footer_CumDeltaIndicator_Height - 1, w_end - w_start, Footer_CumDeltaIndicator_Yposition + Footer_CumDeltaIndicator_Height - 1, Workspace.PanelVDSeparator);
                    }
                    if (Footer_DeltaMinMax == 1)
                    {
                        LineDot(ref drawingcontext_footer, 0, Footer_MinMaxIndicator_Yposition + (Footer_MinMaxIndicator_Height / 2), w_end - w_start, Footer_MinMaxIndicator_Yposition + (Footer_MinMaxIndicator_Height / 2), Workspace.PanelVDSeparator);
                        LineHorizontal(ref drawingcontext_footer, 0, Footer_MinMaxIndicator_Yposition + Footer_MinMaxIndicator_Height - 1, w_end - w_start, Footer_MinMaxIndicator_Yposition + Footer_MinMaxIndicator_Height - 1, Workspace.PanelVDSeparator);
                    }
                    if (Footer_Date == 1)
                    {
                        LineHorizontal(ref drawingcontext_footer, 0, Footer_DateIndicator_Yposition + Footer_DateIndicator_Height - 1, w_end - w_start, Footer_DateIndicator_Yposition + Footer_DateIndicator_Height - 1, Workspace.PanelVDSeparator);
                    }

                    drawingcontext_footer.Close();
                    TextOptions.SetTextRenderingMode(drawingvisual_footer, TextRenderingMode.ClearType);

                    generatedBitmap_footer = new RenderTargetBitmap((w_end - w_start) + 1, Workspace.FooterPanelHeight, 96, 96, PixelFormats.Pbgra32);
                    generatedBitmap_footer.Render(drawingvisual_footer);
                }

                // Full passes replace the cached base images; overlay passes store the overlay
                // images. If the overlay's start bar differs from the one last recorded, the base
                // image is fully redrawn first and the new start is recorded afterwards.
                if (start_bar == 0)
                {
                    if (Workspace.TimePanelHeight > 1)
                    {
                        Workspace.TimePanelImg = generatedBitmap;
                    }
                    if (Workspace.FooterPanelHeight > 1)
                    {
                        Workspace.FooterPanelImg = generatedBitmap_footer;
                    }
                }
                else
                {
                    if (Workspace.TimePanelHeight > 1)
                    {
                        Workspace.TimePanelInteractiveImg = generatedBitmap;
                    }
                    if (Workspace.FooterPanelHeight > 1)
                    {
                        Workspace.FooterPanelInteractiveImg = generatedBitmap_footer;
                    }
                    if (Workspace.start_interactive_bar != start_bar)
                    {
                        TimePanel(redraw: true, start_bar: 0);
                        Workspace.start_interactive_bar = start_bar;
                    }
                }
                // Cleared so that later calls only copy pixels until the window moves or a redraw
                // is requested.
                timepanel_need_generate = false;

            }
            // The visible slice of the cached image is copied into the on-screen bitmap. subLeft
            // is the screen offset measured from the window start: OffsetX 3000 with a window
            // starting at bar 140 of width 10 gives 3000 - 1400 = 1600. ResourceCreate receives
            // the cached image, the target size and that offset.
            if (Workspace.TimePanelImg != null && Workspace.TimePanelHeight > 1)
            {
                TimeGeneratedBitmap.Lock();

                int cols = Workspace.Width + 1;
                int subLeft = Workspace.OffsetX - (timepanel_start_bar * Workspace.BAR_CLUSTER_WIDTH);
                BitmapSource resizedImage = ResourceCreate(Workspace.TimePanelImg, cols, Workspace.TimePanelHeight, subLeft, 0);

                // Row stride for Pbgra32 rounds bits up to whole 32-bit words, which is 4 bytes
                // per pixel: 801 columns give (801 * 32 + 31) / 32 * 4 = 3204 bytes.
                int stride = ((cols * PixelFormats.Pbgra32.BitsPerPixel) + 31) / 32 * 4;
                Array pixels = new byte[stride * Workspace.TimePanelHeight * 4];
                resizedImage.CopyPixels(pixels, stride, 0);
                TimeGeneratedBitmap.WritePixels(new Int32Rect(0, 0, cols, Workspace.TimePanelHeight), pixels, stride, 0);

                // The overlay is pasted over the base, but only above the time and date rows,
                // which keep the base image's pixels. An overlay whose height no longer matches
                // the panel is discarded.
                if (Workspace.TimePanelInteractiveImg != null)
                {
                    if (Workspace.TimePanelInteractiveImg.PixelHeight == Workspace.TimePanelHeight)
                    {
                        cols = Workspace.TimePanelInteractiveImg.PixelWidth;
                        // subLeft2 is the overlay's screen x and subLeft its source offset,
                        // starting at 1. If the overlay begins left of the screen, the source
                        // skips the hidden part: subLeft2 -50 gives a source offset of 51, 50
                        // fewer columns and a screen x of 0. If it runs past the right edge, the
                        // width is cut to the screen. Example: bar 500, width 10, OffsetX 4800
                        // gives subLeft2 200 and a paste at x 201.
                        int subLeft2 = (Workspace.start_interactive_bar * Workspace.BAR_CLUSTER_WIDTH) - Workspace.OffsetX;
                        subLeft = 1;

                        if (subLeft2 < 0)
                        {
                            subLeft = 0 - subLeft2 + 1;
                            cols = cols + subLeft2;
                            subLeft2 = 0;
                        }
                        if (subLeft2 + cols > Workspace.Width && subLeft2 < Workspace.Width)
                        {
                            cols = Workspace.Width - subLeft2;
                        }

                        // Pasting needs more than two columns, a start on screen, and some rows
                        // left above the time and date rows. cols - 1 columns are written,
                        // starting one pixel right of subLeft2.
                        if (cols > 2 && subLeft2 < Workspace.Width && Workspace.TimePanelHeight - TimeIndicator_Height - DateIndicator_Height > 0)
                        {
                            resizedImage = ResourceCreate(Workspace.TimePanelInteractiveImg, cols - 1, Workspace.TimePanelHeight - TimeIndicator_Height - DateIndicator_Height, subLeft, 0);

                            stride = ((cols * PixelFormats.Pbgra32.BitsPerPixel) + 31) / 32 * 4;
                            pixels = new byte[stride * (Workspace.TimePanelHeight - (TimeIndicator_Height + DateIndicator_Height)) * 4];
                            resizedImage.CopyPixels(pixels, stride, 0);
                            TimeGeneratedBitmap.WritePixels(new Int32Rect(subLeft2 + 1, 0, (cols) - 1, Workspace.TimePanelHeight - (TimeIndicator_Height + DateIndicator_Height)), pixels, stride, 0);
                        }
                    }
                    else
                    {
                        Workspace.TimePanelInteractiveImg = null;
                    }
                }
                // Both writes happen between Lock and Unlock, so the base and overlay are shown
                // together.
                TimeGeneratedBitmap.Unlock();
            }

            // The footer copy follows the same steps as the panel above: base slice first, then
            // the overlay above the footer time and date rows, discarded on a height mismatch.
            if (Workspace.FooterPanelImg != null && Workspace.FooterPanelHeight > 1)
            {
                int cols = Workspace.Width + 1;
                int subLeft = Workspace.OffsetX - (timepanel_start_bar * Workspace.BAR_CLUSTER_WIDTH);

                FooterIndicatorGeneratedBitmap.Lock();

                BitmapSource resizedImage = ResourceCreate(Workspace.FooterPanelImg, cols, Workspace.FooterPanelHeight, subLeft, 0);

                int stride = ((cols * PixelFormats.Pbgra32.BitsPerPixel) + 31) / 32 * 4;
                Array pixels = new byte[stride * Workspace.FooterPanelHeight * 4];
                resizedImage.CopyPixels(pixels, stride, 0);
                FooterIndicatorGeneratedBitmap.WritePixels(new Int32Rect(0, 0, cols, Workspace.FooterPanelHeight), pixels, stride, 0);

                if (Workspace.FooterPanelInteractiveImg != null)
                {
                    if (Workspace.FooterPanelInteractiveImg.PixelHeight == Workspace.FooterPanelHeight)
                    {
                        cols = Workspace.FooterPanelInteractiveImg.PixelWidth;
                        int subLeft2 = (Workspace.start_interactive_bar * Workspace.BAR_CLUSTER_WIDTH) - Workspace.OffsetX;
                        subLeft = 1;

                        if (subLeft2 < 0)
                        {
                            subLeft = 0 - subLeft2 + 1;
                            cols = cols + subLeft2;
                            subLeft2 = 0;
                        }
                        if (subLeft2 + cols > Workspace.Width && subLeft2 < Workspace.Width)
                        {
                            cols = Workspace.Width - subLeft2;
                        }

                        if (cols > 2 && subLeft2 < Workspace.Width && Workspace.FooterPanelHeight - Footer_TimeIndicator_Height - Footer_DateIndicator_Height > 0)
                        {
                            resizedImage = ResourceCreate(Workspace.FooterPanelInteractiveImg, cols - 1, Workspace.FooterPanelHeight - Footer_TimeIndicator_Height - Footer_DateIndicator_Height, subLeft, 0);

                            stride = ((cols * PixelFormats.Pbgra32.BitsPerPixel) + 31) / 32 * 4;
                            pixels = new byte[stride * (Workspace.FooterPanelHeight - (Footer_TimeIndicator_Height + Footer_DateIndicator_Height)) * 4];
                            resizedImage.CopyPixels(pixels, stride, 0);
                            FooterIndicatorGeneratedBitmap.WritePixels(new Int32Rect(subLeft2 + 1, 0, (cols) - 1, Workspace.FooterPanelHeight - (Footer_TimeIndicator_Height + Footer_DateIndicator_Height)), pixels, stride, 0);
                        }
                    }
                    else
                    {
                        Workspace.FooterPanelInteractiveImg = null;
                    }
                }
                FooterIndicatorGeneratedBitmap.Unlock();
            }

            int width_ = Workspace.Width;
            int height_ = Workspace.TimePanelHeight;

            // Stretch.None keeps the bitmap at its pixel size inside the image element sized to
            // the workspace.
            if (Workspace.TimePanelHeight > 1)
            {
                TimeImage.Width = width_;
                TimeImage.Height = height_;
                TimeImage.Stretch = Stretch.None;
                TimeImage.Margin = new Thickness(0, 0, 0, 0);
            }
            // The background element follows the panel height.
            if (TimeBg.Height != Workspace.TimePanelHeight)
            {
                TimeBg.Height = Workspace.TimePanelHeight;
            }

            if (Workspace.FooterPanelHeight > 1)
            {
                FooterIndicatorImage.Width = Workspace.Width;
                FooterIndicatorImage.Height = Workspace.FooterPanelHeight;
                FooterIndicatorImage.Stretch = Stretch.None;
                FooterIndicatorImage.Margin = new Thickness(0, 0, 0, 0);
            }

            // The footer image is collapsed when the footer height becomes 0 and shown again
            // otherwise; this is checked only when the height changes.
            if (FooterIndicators.Height != Workspace.FooterPanelHeight)
            {
                FooterIndicators.Height = Workspace.FooterPanelHeight;
                if (Workspace.FooterPanelHeight == 0)
                {
                    FooterIndicatorImage.Visibility = Visibility.Collapsed;
                }
                else
                {
                    FooterIndicatorImage.Visibility = Visibility.Visible;
                }
            }

            // When the last bar pushed a scale past ControlValues, all cached session maxima and
            // session mappings are cleared. The whole panel is then redrawn, so every bar is
            // scaled again from freshly computed session values.
            if (changed_control)
            {
                MaxValues.Clear();
                PrevDatas.Clear();

                ClearControlValues();
                TimePanel(redraw: true, start_bar: 0);
            }
        }
    }
}
