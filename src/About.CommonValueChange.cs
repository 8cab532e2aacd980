/*
 * Routes a change made in one of the About window's settings controls to the shared setting it
 * edits, then runs any chart or panel refresh that the setting needs. CommonValueChange sorts the
 * sender by type (text box, combo box or colour picker) and picks a case by the control's Name. It
 * turns the control's content into a value and hands that value to Process_Variable, along with a
 * range, a label, the set_value flag and the name of a settings group. The settings are members
 * reached through TorraVia and TorraVia.Workspace, and the follow-up calls go to the main window
 * cast to TorraVia. Nothing is processed until RenderComplete is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SolreRa
{
    public partial class About : Window
    {
        /// <summary>
        /// Returns what Process_Variable returns for the matched control, or false when the window
        /// has not finished rendering, when no case matches the sender's type and Name, or when
        /// anything inside a branch throws. set_value defaults to false and is passed to
        /// Process_Variable unchanged in every case; this method never reads it. Most cases give a
        /// storage target by ref, the raw control value, the control itself, a lower and upper
        /// bound, a further number, a label and a settings group name. Some cases use a shorter
        /// call that leaves out the control, the bounds and the label.
        /// </summary>
        private bool CommonValueChange(object sender, bool set_value = false)
        {
            // Until RenderComplete is true, every change event ends here with false. No setting is
            // written and no refresh runs.
            if (!RenderComplete)
            {
                return false;
            }

            // The text box branch passes the box's raw Text to Process_Variable as the value. The
            // two ratio cases are the exceptions: they parse the text into a double first.
            TextBox textBox = sender as TextBox;
            if (textBox != null)
            {
                // This try wraps both the Process_Variable call and the refresh calls after it. If
                // a refresh call throws, the empty catch swallows the exception and the method
                // falls through to the final return false, even if Process_Variable had already
                // returned true.
                try
                {
                    string value = textBox.Text;
                    string name = textBox.Name;

                    // A Name with no case here leaves the switch without returning. Because the
                    // sender is a TextBox, the ComboBox and ColorPicker casts below give null, and
                    // the method ends at the last return false.
                    switch (name)
                    {
                        // The three level percents bound each other with their current values. Top
                        // runs from MajorPercent to 100, Major from MinorPercent to TopPercent,
                        // and Minor from 0 to MajorPercent. With Minor 20, Major 50 and Top 80,
                        // the ranges passed are 50–100 for Top, 20–80 for Major and 0–50 for
                        // Minor.
                        case "Settings_TopPercent": return Process_Variable(ref TorraVia.Workspace.TopPercent, value, Settings_TopPercent, TorraVia.Workspace.MajorPercent, 100, 5, "Top Level", set_value, CommonSettingsBlock);
                        // The bounds are read when the event fires, so an accepted change to Top
                        // or Minor moves the range that the next Major edit is checked against.
                        // The neighbouring values themselves are not changed here.
                        case "Settings_MajorPercent": return Process_Variable(ref TorraVia.Workspace.MajorPercent, value, Settings_MajorPercent, TorraVia.Workspace.MinorPercent, TorraVia.Workspace.TopPercent, 5, "Major Level", set_value, CommonSettingsBlock);
                        case "Settings_MinorPercent": return Process_Variable(ref TorraVia.Workspace.MinorPercent, value, Settings_MinorPercent, 0, TorraVia.Workspace.MajorPercent, 5, "Minor Level", set_value, CommonSettingsBlock);
                        // The number after the bounds changes from setting to setting (13 here; 5,
                        // 8 or 0 elsewhere). It is passed through to Process_Variable as given.
                        case "Settings_TopValue_Koef": return Process_Variable(ref TorraVia.Workspace.TopValue_k, value, Settings_TopValue_Koef, 0, 100, 13, "Average koef", set_value, CommonSettingsBlock);
                        // TimeFrame_in_Minutes is a member of TorraVia itself, not of Workspace.
                        // Its range is 1 to 10080, and no refresh call follows when it is
                        // accepted.
                        case "Settings_TimeFrame_in_Minutes": return Process_Variable(ref TorraVia.TimeFrame_in_Minutes, value, Settings_TimeFrame_in_Minutes, 1, 10080, 0, "TimeFrame", set_value, CommonSettingsBlock);
                        // The four chart zoom cases share one shape: store the value, and only if
                        // Process_Variable accepts it, send one command constant to the main
                        // window through MainWindow_Calls.
                        case "Settings_ChartTickMultiplier":
                            bool TickMultiplier_accepted = Process_Variable(ref TorraVia.Workspace.TickMultiplier, value, Settings_ChartTickMultiplier, 1, 1000, 8, "Tick Multiplier", set_value, CommonSettingsBlock);
                            // The refresh is guarded by the acceptance result, so input that
                            // Process_Variable rejects sends no SET_PRESSUP command.
                            if (TickMultiplier_accepted)
                            {
                                MainWindow_Calls(SET_PRESSUP);
                            }

                            return TickMultiplier_accepted;
                        // Cell width takes 1 to 120. An accepted value sends SET_HZOOMUP.
                        case "Settings_ChartCellWidthZoom":
                            bool HorizontZoom_accepted = Process_Variable(ref TorraVia.Workspace.HorizontZoom, value, Settings_ChartCellWidthZoom, 1, 120, 0, "Cell Width", set_value, CommonSettingsBlock);
                            if (HorizontZoom_accepted)
                            {
                                MainWindow_Calls(SET_HZOOMUP);
                            }

                            return HorizontZoom_accepted;
                        // Cell height takes 1 to 60. An accepted value sends SET_VZOOMUP.
                        case "Settings_ChartCellHeightZoom":
                            bool VerticalZoom_accepted = Process_Variable(ref TorraVia.Workspace.VerticalZoom, value, Settings_ChartCellHeightZoom, 1, 60, 0, "Cell Height", set_value, CommonSettingsBlock);
                            if (VerticalZoom_accepted)
                            {
                                MainWindow_Calls(SET_VZOOMUP);
                            }

                            return VerticalZoom_accepted;
                        // Font size takes 1 to 80. An accepted value sends SET_FZOOMUP.
                        case "Settings_ChartCellFontZoom":
                            bool FontSize_accepted = Process_Variable(ref TorraVia.Workspace.FontSize, value, Settings_ChartCellFontZoom, 1, 80, 0, "Font Size", set_value, CommonSettingsBlock);
                            if (FontSize_accepted)
                            {
                                MainWindow_Calls(SET_FZOOMUP);
                            }

                            return FontSize_accepted;
                        // An accepted Online_Bar value (1 to 100) recomputes the horizontal offset
                        // before the SET_TOLASTBAR command is sent. That order means the command
                        // sees the new offset.
                        case "Settings_Online_Bar":
                            bool Online_Bar_accepted = Process_Variable(ref TorraVia.Online_Bar, value, Settings_Online_Bar, 1, 100, 0, "Online Bar Shift", set_value, CommonSettingsBlock);
                            if (Online_Bar_accepted)
                            {
                                // The offset is the width of all bars minus the workspace width.
                                // For 500 bars of width 12 in a 900-wide workspace it is 500 × 12
                                // − 900 = 5100. With only 50 bars the same formula gives 600 − 900
                                // = −300, and nothing here clamps a negative result. Online_Bar is
                                // not part of this formula.
                                TorraVia.Workspace.OffsetX = TorraVia.IDXCount * TorraVia.Workspace.BAR_CLUSTER_WIDTH - TorraVia.Workspace.Width;
                                MainWindow_Calls(SET_TOLASTBAR);
                            }

                            return Online_Bar_accepted;
                        // Both value-area percents take 1 to 99, go to the
                        // "SummaryIndicatorsSettings" group (a string literal, unlike the block
                        // fields used elsewhere) and trigger no refresh here.
                        case "Settings_MarketProfile_ValueAreaPercent": return Process_Variable(ref TorraVia.MarketProfile_ValueAreaPercent, value, Settings_MarketProfile_ValueAreaPercent, 1, 99, 5, "Value Area", set_value, "SummaryIndicatorsSettings");
                        case "Settings_ValueAreaPercent": return Process_Variable(ref TorraVia.ValueAreaPercent, value, Settings_ValueAreaPercent, 1, 99, 5, "Value Area", set_value, "SummaryIndicatorsSettings");
                        // The ten chart-type slots use the short Process_Variable call: target,
                        // raw text, the number 5, set_value and the group. No control, bounds or
                        // label are passed for them.
                        case "Settings_ChartType1": return Process_Variable(ref TorraVia.ChartType_1, value, 5, set_value, CommonSettingsBlock);
                        case "Settings_ChartType2": return Process_Variable(ref TorraVia.ChartType_2, value, 5, set_value, CommonSettingsBlock);
                        case "Settings_ChartType3": return Process_Variable(ref TorraVia.ChartType_3, value, 5, set_value, CommonSettingsBlock);
                        case "Settings_ChartType4": return Process_Variable(ref TorraVia.ChartType_4, value, 5, set_value, CommonSettingsBlock);
                        case "Settings_ChartType5": return Process_Variable(ref TorraVia.ChartType_5, value, 5, set_value, CommonSettingsBlock);
                        case "Settings_ChartType6": return Process_Variable(ref TorraVia.ChartType_6, value, 5, set_value, CommonSettingsBlock);
                        case "Settings_ChartType7": return Process_Variable(ref TorraVia.ChartType_7, value, 5, set_value, CommonSettingsBlock);
                        case "Settings_ChartType8": return Process_Variable(ref TorraVia.ChartType_8, value, 5, set_value, CommonSettingsBlock);
                        case "Settings_ChartType9": return Process_Variable(ref TorraVia.ChartType_9, value, 5, set_value, CommonSettingsBlock);
                        case "Settings_ChartType10": return Process_Variable(ref TorraVia.ChartType_10, value, 5, set_value, CommonSettingsBlock);
                        // The imbalance strike and ratio cases run Imbalance_Init_Indicator and
                        // then Imbalance_Indicator_Show on the main window, passing the sender to
                        // the second call. Both run only after an accepted value.
                        case "Settings_Imbalance_CustomMinorStrike":
                            bool ImbalanceMinorValue_accepted = Process_Variable(ref TorraVia.ImbalanceMinorValue, value, Settings_Imbalance_CustomMinorStrike, 0, 10000, 0, "Minor Strike", set_value, "SummaryIndicatorsSettings");
                            // Init comes before Show inside this block, so the indicator is
                            // re-initialised with the new setting before it is shown.
                            if (ImbalanceMinorValue_accepted)
                            {
                                (Application.Current.MainWindow as TorraVia)!.Imbalance_Init_Indicator();
                                (Application.Current.MainWindow as TorraVia)!.Imbalance_Indicator_Show(sender);
                            }

                            return ImbalanceMinorValue_accepted;
                        // The lowest major strike takes 1 to 100000 and is stored in
                        // Imbalance_Major_LowestValue, a different member from the current major
                        // strike edited in a neighbouring box.
                        case "Settings_Imbalance_Major_Lowest":
                            bool Imbalance_Major_LowestValue_accepted = Process_Variable(ref TorraVia.Imbalance_Major_LowestValue, value, Settings_Imbalance_Major_Lowest, 1, 100000, 0, "Major Strike Lowest", set_value, "SummaryIndicatorsSettings");
                            if (Imbalance_Major_LowestValue_accepted)
                            {
                                (Application.Current.MainWindow as TorraVia)!.Imbalance_Init_Indicator();
                                (Application.Current.MainWindow as TorraVia)!.Imbalance_Indicator_Show(sender);
                                // After the indicator is re-initialised, the Current Strike box is
                                // rewritten from TorraVia.ImbalanceMajorValue, so the box shows
                                // whatever that member holds after Init ran.
                                Settings_Imbalance_CustomMinStrike.Text = TorraVia.ImbalanceMajorValue.ToString();
                            }

                            return Imbalance_Major_LowestValue_accepted;
                        // This box edits ImbalanceMajorValue directly (1 to 100000). It is the
                        // same value the Lowest case copies into this box's text.
                        case "Settings_Imbalance_CustomMinStrike":
                            bool ImbalanceMajorValue_accepted = Process_Variable(ref TorraVia.ImbalanceMajorValue, value, Settings_Imbalance_CustomMinStrike, 1, 100000, 0, "Current Strike", set_value, "SummaryIndicatorsSettings");
                            if (ImbalanceMajorValue_accepted)
                            {
                                (Application.Current.MainWindow as TorraVia)!.Imbalance_Init_Indicator();
                                (Application.Current.MainWindow as TorraVia)!.Imbalance_Indicator_Show(sender);
                            }

                            return ImbalanceMajorValue_accepted;
                        // The ratio is parsed here instead of inside Process_Variable, so a double
                        // is passed. RatioK starts as the current ratio, so if StringToDouble
                        // throws, the empty catch leaves the current value in place.
                        case "Settings_Imbalance_RatioK":
                            double RatioK = TorraVia.Imbalance_Current_RatioK;
                            try
                            {
                                // The parsed value is rounded to one decimal with Math.Round's
                                // default to-even rule for midpoints. Input "2.36" becomes 2.4,
                                // "2.34" becomes 2.3, and "2.25" becomes 2.2.
                                RatioK = Math.Round((Application.Current.MainWindow as TorraVia)!.StringToDouble(value), 1);
                            }
                            catch { }

                            // The rounded ratio is checked against 1.5 to 10. Unparsable text such
                            // as "abc" with a current ratio of 3.0 passes 3.0 again, so a bad
                            // entry resubmits the existing value instead of failing the parse.
                            bool Imbalance_Current_RatioK_accepted = Process_Variable(ref TorraVia.Imbalance_Current_RatioK, RatioK, Settings_Imbalance_RatioK, 1.5, 10, 0, "Imbalance Ratio", set_value, "SummaryIndicatorsSettings");
                            if (Imbalance_Current_RatioK_accepted)
                            {
                                (Application.Current.MainWindow as TorraVia)!.Imbalance_Init_Indicator();
                                (Application.Current.MainWindow as TorraVia)!.Imbalance_Indicator_Show(sender);
                            }

                            return Imbalance_Current_RatioK_accepted;
                        // The alternative imbalance cases mirror the imbalance cases above with
                        // their own members and their own Alternative_ Init and Show calls. The
                        // minor strike takes 0 to 10000.
                        case "Settings_Alternative_Imbalance_CustomMinorStrike":
                            bool Alternative_ImbalanceMinorValue_accepted = Process_Variable(ref TorraVia.Alternative_ImbalanceMinorValue, value, Settings_Alternative_Imbalance_CustomMinorStrike, 0, 10000, 0, "Minor Strike", set_value, "SummaryIndicatorsSettings");
                            if (Alternative_ImbalanceMinorValue_accepted)
                            {
                                (Application.Current.MainWindow as TorraVia)!.Alternative_Imbalance_Init_Indicator();
                                (Application.Current.MainWindow as TorraVia)!.Alternative_Imbalance_Indicator_Show(sender);
                            }

                            return Alternative_ImbalanceMinorValue_accepted;
                        // The alternative lowest major strike takes 1 to 100000. On acceptance it
                        // rewrites the alternative Current Strike box from
                        // Alternative_ImbalanceMajorValue after the re-initialisation.
                        case "Settings_Alternative_Imbalance_Major_Lowest":
                            bool Alternative_Imbalance_Major_LowestValue_accepted = Process_Variable(ref TorraVia.Alternative_Imbalance_Major_LowestValue, value, Settings_Alternative_Imbalance_Major_Lowest, 1, 100000, 0, "Major Strike Lowest", set_value, "SummaryIndicatorsSettings");
                            if (Alternative_Imbalance_Major_LowestValue_accepted)
                            {
                                (Application.Current.MainWindow as TorraVia)!.Alternative_Imbalance_Init_Indicator();
                                (Application.Current.MainWindow as TorraVia)!.Alternative_Imbalance_Indicator_Show(sender);
                                Settings_Alternative_Imbalance_CustomMinStrike.Text = TorraVia.Alternative_ImbalanceMajorValue.ToString();
                            }

                            return Alternative_Imbalance_Major_LowestValue_accepted;
                        // The alternative current strike (1 to 100000) stores directly into
                        // Alternative_ImbalanceMajorValue.
                        case "Settings_Alternative_Imbalance_CustomMinStrike":
                            bool Alternative_ImbalanceMajorValue_accepted = Process_Variable(ref TorraVia.Alternative_ImbalanceMajorValue, value, Settings_Alternative_Imbalance_CustomMinStrike, 1, 100000, 0, "Current Strike", set_value, "SummaryIndicatorsSettings");
                            if (Alternative_ImbalanceMajorValue_accepted)
                            {
                                (Application.Current.MainWindow as TorraVia)!.Alternative_Imbalance_Init_Indicator();
                                (Application.Current.MainWindow as TorraVia)!.Alternative_Imbalance_Indicator_Show(sender);
                            }

                            return Alternative_ImbalanceMajorValue_accepted;
                        // This works like the imbalance ratio above: start from the current
                        // alternative ratio, parse, round to one decimal, and keep the current
                        // value if parsing throws.
                        case "Settings_Alternative_Imbalance_RatioK":
                            double _RatioK = TorraVia.Alternative_Imbalance_Current_RatioK;
                            try
                            {
                                _RatioK = Math.Round((Application.Current.MainWindow as TorraVia)!.StringToDouble(value), 1);
                            }
                            catch { }

                            // The upper bound here is 30, where the main imbalance ratio uses 10.
                            // Both share the lower bound of 1.5.
                            bool Alternative_Imbalance_Current_RatioK_accepted = Process_Variable(ref TorraVia.Alternative_Imbalance_Current_RatioK, _RatioK, Settings_Alternative_Imbalance_RatioK, 1.5, 30, 0, "Alt Imbalance Ratio", set_value, "SummaryIndicatorsSettings");
                            if (Alternative_Imbalance_Current_RatioK_accepted)
                            {
                                (Application.Current.MainWindow as TorraVia)!.Alternative_Imbalance_Init_Indicator();
                                (Application.Current.MainWindow as TorraVia)!.Alternative_Imbalance_Indicator_Show(sender);
                            }

                            return Alternative_Imbalance_Current_RatioK_accepted;
                        // Both unfinished-auction values take up to 100000. Minor may be 0 and
                        // Major starts at 1. An accepted change re-initialises and then shows that
                        // indicator.
                        case "Settings_Unfinished_Auction_CustomMinor_Value": 
                            bool Unfinished_Auction_CustomMinor_Value_accepted = Process_Variable(ref TorraVia.Unfinished_Auction_CustomMinor_Value, value, Settings_Unfinished_Auction_CustomMinor_Value, 0, 100000, 0, "Minor Value", set_value, "SummaryIndicatorsSettings");
                            if (Unfinished_Auction_CustomMinor_Value_accepted)
                            {
                                (Application.Current.MainWindow as TorraVia)!.UnfinishedAuction_Init_Indicator();
                                (Application.Current.MainWindow as TorraVia)!.UnfinishedAuction_Indicator_Show(sender);
                            }

                            return Unfinished_Auction_CustomMinor_Value_accepted;
                        // As with the minor value, the refresh runs only on acceptance, and the
                        // indicator is initialised before it is shown.
                        case "Settings_Unfinished_Auction_CustomMajor_Value":
                            bool Unfinished_Auction_CustomMajor_Value_accepted = Process_Variable(ref TorraVia.Unfinished_Auction_CustomMajor_Value, value, Settings_Unfinished_Auction_CustomMajor_Value, 1, 100000, 0, "Major Value", set_value, "SummaryIndicatorsSettings");
                            if (Unfinished_Auction_CustomMajor_Value_accepted)
                            {
                                (Application.Current.MainWindow as TorraVia)!.UnfinishedAuction_Init_Indicator();
                                (Application.Current.MainWindow as TorraVia)!.UnfinishedAuction_Indicator_Show(sender);
                            }

                            return Unfinished_Auction_CustomMajor_Value_accepted;
                        // The profile widths (20 to 1000) and the custom session start time all
                        // restart the market profile indicators through
                        // IndicatorsMarketProfile_Restart, only when accepted.
                        case "Settings_VolumeProfile_Width":
                            bool VolumeProfile_width_accepted = Process_Variable(ref TorraVia.VolumeProfile_width, value, Settings_VolumeProfile_Width, 20, 1000, 0, "Volume Profile Width", set_value, "SummaryIndicatorsSettings");
                            if (VolumeProfile_width_accepted)
                            {
                                (Application.Current.MainWindow as TorraVia)!.IndicatorsMarketProfile_Restart(sender);
                            }

                            return VolumeProfile_width_accepted;
                        // This matches the volume profile width above but is stored in
                        // DeltaProfile_width.
                        case "Settings_DeltaProfile_Width":
                            bool DeltaProfile_width_accepted = Process_Variable(ref TorraVia.DeltaProfile_width, value, Settings_DeltaProfile_Width, 20, 1000, 0, "Delta Profile Width", set_value, "SummaryIndicatorsSettings");
                            if (DeltaProfile_width_accepted)
                            {
                                (Application.Current.MainWindow as TorraVia)!.IndicatorsMarketProfile_Restart(sender);
                            }

                            return DeltaProfile_width_accepted;
                        // The hour takes 0 to 23 and the minute 0 to 59. They are checked
                        // separately, so each edit is judged only against its own range.
                        case "Settings_Custom_StartHour":
                            bool CustomStartHour_accepted = Process_Variable(ref TorraVia.CustomStartHour, value, Settings_Custom_StartHour, 0, 23, 0, "Custom Hour", set_value, "SummaryIndicatorsSettings");
                            if (CustomStartHour_accepted)
                            {
                                (Application.Current.MainWindow as TorraVia)!.IndicatorsMarketProfile_Restart(sender);
                            }

                            return CustomStartHour_accepted;
                        // Like the hour case, this restarts the profile indicators only after an
                        // accepted minute value.
                        case "Settings_Custom_StartMin":
                            bool CustomStartMin_accepted = Process_Variable(ref TorraVia.CustomStartMin, value, Settings_Custom_StartMin, 0, 59, 0, "Custom Min", set_value, "SummaryIndicatorsSettings");
                            if (CustomStartMin_accepted)
                            {
                                (Application.Current.MainWindow as TorraVia)!.IndicatorsMarketProfile_Restart(sender);
                            }

                            return CustomStartMin_accepted;
                        // The navigation panel height takes 35 to 1000 and belongs to
                        // InterfaceSettingsBlock. An accepted value is adjusted and then the
                        // workspace is resized with ResizeWorkspace(true).
                        case "Settings_NavigationPanelHeight":
                            bool NavPanelHeight_accepted = Process_Variable(ref TorraVia.Workspace.NavPanelHeight, value, Settings_NavigationPanelHeight, 35, 1000, 0, "Navigation Height", set_value, InterfaceSettingsBlock);
                            if (NavPanelHeight_accepted)
                            {
                                // This check runs after Process_Variable, so it acts on the value
                                // already stored in Workspace.NavPanelHeight. It raises that value
                                // to SET_VZOOMUP when it is lower.
                                if (TorraVia.Workspace.NavPanelHeight < SET_VZOOMUP)
                                {
                                    TorraVia.Workspace.NavPanelHeight = SET_VZOOMUP;
                                }

                                (Application.Current.MainWindow as TorraVia)!.ResizeWorkspace(true);
                            }

                            return NavPanelHeight_accepted;
                        // Each footer chart height takes 1 to 3000. An accepted value resizes the
                        // whole workspace, because the footer takes part of the available height.
                        case "Settings_Footer_VolumeHistogram_Height":
                            bool Footer_VolumeHistogram_Height_accepted = Process_Variable(ref TorraVia.Footer_VolumeHistogram_Height, value, Settings_Footer_VolumeHistogram_Height, 1, 3000, 0, "Volume Histogram Height", set_value, "SummaryIndicatorsSettings");
                            if (Footer_VolumeHistogram_Height_accepted)
                            {
                                if (TorraVia.Footer_VolumeHistogram_Height < 1)
                                {
                                    TorraVia.Workspace.NavPanelHeight = 1;
                                }

                                (Application.Current.MainWindow as TorraVia)!.ResizeWorkspace(true);
                            }

                            return Footer_VolumeHistogram_Height_accepted;
                        // Same pattern as the volume histogram height, with
                        // Footer_DeltaHistogram_Height as the stored member.
                        case "Settings_Footer_DeltaHistogram_Height":
                            bool Footer_DeltaHistogram_Height_accepted = Process_Variable(ref TorraVia.Footer_DeltaHistogram_Height, value, Settings_Footer_DeltaHistogram_Height, 1, 3000, 0, "Delta Histogram Height", set_value, "SummaryIndicatorsSettings");
                            if (Footer_DeltaHistogram_Height_accepted)
                            {
                                if (TorraVia.Footer_VolumeHistogram_Height < 1)
                                {
                                    TorraVia.Workspace.NavPanelHeight = 1;
                                }

                                (Application.Current.MainWindow as TorraVia)!.ResizeWorkspace(true);
                            }

                            return Footer_DeltaHistogram_Height_accepted;
                        // Same pattern again, for the cumulative delta chart height.
                        case "Settings_Footer_CumDeltaHistogram_Height":
                            bool Footer_CumDeltaHistogram_Height_accepted = Process_Variable(ref TorraVia.Footer_CumDeltaHistogram_Height, value, Settings_Footer_CumDeltaHistogram_Height, 1, 3000, 0, "CumDelta Chart Height", set_value, "SummaryIndicatorsSettings");
                            if (Footer_CumDeltaHistogram_Height_accepted)
                            {
                                if (TorraVia.Footer_VolumeHistogram_Height < 1)
                                {
                                    TorraVia.Workspace.NavPanelHeight = 1;
                                }

                                (Application.Current.MainWindow as TorraVia)!.ResizeWorkspace(true);
                            }

                            return Footer_CumDeltaHistogram_Height_accepted;
                        // Unlike the cases above, the three summary cases call TimePanel(true)
                        // whether or not Process_Variable accepted the value, so the time panel is
                        // redrawn even after a rejected entry.
                        case "Settings_SummaryCellHeight":
                            bool summaryheight_accepted = Process_Variable(ref TorraVia.summaryheight, value, Settings_SummaryCellHeight, 6, 120, 0, "Summary Cell Height", set_value, "SummaryIndicatorsSettings");
                            (Application.Current.MainWindow as TorraVia)!.TimePanel(true);
                            return summaryheight_accepted;
                        // The minimum and maximum summary font sizes each take 5 to 60 and are not
                        // bounded by each other here. A minimum of 30 and a maximum of 10 each
                        // pass their own check.
                        case "Settings_SummaryMinFontSize":
                            bool MinSummaryFontSize_accepted = Process_Variable(ref TorraVia.MinSummaryFontSize, value, Settings_SummaryMinFontSize, 5, 60, 0, "Summary Min Font Size", set_value, "SummaryIndicatorsSettings");
                            (Application.Current.MainWindow as TorraVia)!.TimePanel(true);
                            return MinSummaryFontSize_accepted;
                        // Stored in summaryfontsize. This is the same range as the minimum, and
                        // TimePanel is again redrawn unconditionally.
                        case "Settings_SummaryMaxFontSize":
                            bool summaryfontsize_accepted = Process_Variable(ref TorraVia.summaryfontsize, value, Settings_SummaryMaxFontSize, 5, 60, 0, "Summary Max Font Size", set_value, "SummaryIndicatorsSettings");
                            (Application.Current.MainWindow as TorraVia)!.TimePanel(true);
                            return summaryfontsize_accepted;
                        // The candle border width takes 0 to 5, is grouped with the chart colours,
                        // and triggers no refresh here.
                        case "Settings_CandleBorderWidth": return Process_Variable(ref TorraVia.CandleBorderWidth, value, Settings_CandleBorderWidth, 0, 5, 5, "Candle Border Width", set_value, ChartColorsSettingsBlock);
                    }
                }
                catch { }
            }

            // The combo box branch works from SelectedIndex, which WPF sets to −1 when no item is
            // selected. Each case below maps that index to a value of the setting's type, and the
            // item order in each list must match these mappings.
            ComboBox comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                // As in the text box branch, an exception in the mapping, in Process_Variable or
                // in a refresh call is swallowed, and the method returns false.
                try
                {
                    int index = comboBox.SelectedIndex;
                    string name = comboBox.Name;

                    // A Name with no case here leaves the switch, and the colour picker cast below
                    // gives null, so the method returns false.
                    switch (name)
                    {
                        // The GMT value is a string. It stays "AUTO" unless the index is between 1
                        // and 25.
                        case "Settings_MetaTrader_GMT":
                            string GMT_value = "AUTO";
                            try
                            {
                                if (index >= 1 && index <= 25)
                                {
                                    // Index i maps to i − 13: index 1 gives "-12", 13 gives "0"
                                    // and 25 gives "12". Index 0, −1 or anything above 25 leaves
                                    // "AUTO".
                                    GMT_value = Convert.ToString(index - 13);
                                }
                            }
                            catch { }

                            // The short Process_Variable call is used, with 0 as its number
                            // argument and no range. Any range check on the string is left to
                            // Process_Variable.
                            return Process_Variable(ref TorraVia.EvraLorApp_GMT, GMT_value, 0, set_value, CommonSettingsBlock);
                        case "Settings_ChartType":
                            // The index maps to a chart type one higher: index 0 gives 1 and index
                            // 9 gives 10. An index outside 0 to 9, including −1, leaves 0.
                            int chart_type = 0;
                            switch (index)
                            {
                                case 0: chart_type = 1; break;
                                case 1: chart_type = 2; break;
                                case 2: chart_type = 3; break;
                                case 3: chart_type = 4; break;
                                case 4: chart_type = 5; break;
                                case 5: chart_type = 6; break;
                                case 6: chart_type = 7; break;
                                case 7: chart_type = 8; break;
                                case 8: chart_type = 9; break;
                                case 9: chart_type = 10; break;
                            }

                            return Process_Variable(ref TorraVia.ChartType, chart_type, 0, set_value, CommonSettingsBlock);
                        case "Settings_MaxValuesCalculationPeriod":
                            // The period defaults to current_session, so −1 or an index above 2
                            // selects current_session.
                            TorraVia.max_values_calculation period = TorraVia.max_values_calculation.current_session;
                            switch (index)
                            {
                                case 0: period = TorraVia.max_values_calculation.current_session; break;
                                case 1: period = TorraVia.max_values_calculation.previous_session; break;
                                case 2: period = TorraVia.max_values_calculation.loaded_chart; break;
                            }

                            // Picking the period that is already active returns false at once, and
                            // Process_Variable is not called.
                            if (period == TorraVia.MaxValues_Calculation_Period) return false;

                            // The new period is written to TorraVia.MaxValues_Calculation_Period
                            // here, not through Process_Variable's ref argument.
                            TorraVia.MaxValues_Calculation_Period = period;
                            // Process_Variable gets a ref to the local index, with −1 as the
                            // value, so anything it writes through that ref is thrown away when
                            // the method returns. The return value still reports its result.
                            return Process_Variable(ref index, -1, 5, set_value, CommonSettingsBlock);
                        case "Settings_ValuesToShow":
                            // Index 0 to 4 maps to the five ValueToShow members in the order
                            // written. Any other index falls back to all_values.
                            TorraVia.ValueToShow value_to_show = TorraVia.ValueToShow.all_values;
                            switch (index)
                            {
                                case 0: value_to_show = TorraVia.ValueToShow.all_values; break;
                                case 1: value_to_show = TorraVia.ValueToShow.indicator_only; break;
                                case 2: value_to_show = TorraVia.ValueToShow.indicator_and_high; break;
                                case 3: value_to_show = TorraVia.ValueToShow.high_values_only; break;
                                case 4: value_to_show = TorraVia.ValueToShow.no_values; break;
                            }

                            // As with the period, an unchanged choice returns false before any
                            // call, and a new choice is assigned directly before the same call
                            // with the local index and −1.
                            if (value_to_show == TorraVia.ValuesToShow) return false;

                            TorraVia.ValuesToShow = value_to_show;
                            return Process_Variable(ref index, -1, 5, set_value, CommonSettingsBlock);
                        // Boolean lists do not all use the same order. Here index 0 means false,
                        // so the first item turns the option off. In the cases that follow, index
                        // 0 usually means true.
                        case "Settings_ProfileGlobal": return Process_Variable(ref TorraVia.Profile_session_global, index == 0 ? false : true, 5, set_value, CommonSettingsBlock);
                        // Index 0 means true here and in the nearby reverse and value-area cases.
                        // Any other index, including −1, means false.
                        case "Settings_Maximize_Mode": return Process_Variable(ref TorraVia.Maximize_Mode, index == 0 ? true : false, 0, set_value, CommonSettingsBlock);
                        case "Settings_COT": return Process_Variable(ref TorraVia.COT, index == 0 ? true : false, 5, set_value, "SummaryIndicatorsSettings");
                        case "Settings_Reverse_6C_to_USDCAD": return Process_Variable(ref TorraVia.Reverse_6C_to_USDCAD, index == 0 ? true : false, 0, set_value, CommonSettingsBlock);
                        case "Settings_Reverse_6J_to_USDJPY": return Process_Variable(ref TorraVia.Reverse_6J_to_USDJPY, index == 0 ? true : false, 0, set_value, CommonSettingsBlock);
                        case "Settings_Reverse_6M_to_USDMXN": return Process_Variable(ref TorraVia.Reverse_6M_to_USDMXN, index == 0 ? true : false, 0, set_value, CommonSettingsBlock);
                        case "Settings_Reverse_6S_to_USDCHF": return Process_Variable(ref TorraVia.Reverse_6S_to_USDCHF, index == 0 ? true : false, 0, set_value, CommonSettingsBlock);
                        case "Settings_MarketProfile_ValueArea": return Process_Variable(ref TorraVia.MarketProfile_ValueArea, index == 0 ? true : false, 5, set_value, "SummaryIndicatorsSettings");
                        case "Settings_Show_VAH_VAL": return Process_Variable(ref TorraVia.Show_VAH_VAL, index == 0 ? true : false, 5, set_value, "SummaryIndicatorsSettings");
                        case "Settings_Show_VAH_VAL_in_Profiles": return Process_Variable(ref TorraVia.Show_VAH_VAL_for_Profiles, index == 0 ? true : false, 5, set_value, "SummaryIndicatorsSettings");
                        case "Settings_HorizontalLine_Until_Chart": return Process_Variable(ref TorraVia.HorizontalLine_Until_Chart, index == 0 ? true : false, 5, set_value, CommonSettingsBlock);
                        // The three cluster font-bold cases and the two delta font-bold cases
                        // treat index 0 as false and any other index as true.
                        case "Settings_Cluster_Minor_Major_Font_Bold": return Process_Variable(ref TorraVia.Workspace.FontVBold_MinorMajor, index == 0 ? false : true, 5, set_value, ChartColorsSettingsBlock);
                        case "Settings_Cluster_Above_Major_Font_Bold": return Process_Variable(ref TorraVia.Workspace.FontVBold_AboveMajor, index == 0 ? false : true, 5, set_value, ChartColorsSettingsBlock);
                        case "Settings_TopV_Font_Bold": return Process_Variable(ref TorraVia.Workspace.FontVBold_TopMajor, index == 0 ? false : true, 5, set_value, ChartColorsSettingsBlock);
                        case "Settings_EvraLor_Negative_FontBold": return Process_Variable(ref TorraVia.Workspace.FontDBold_Positive, index == 0 ? false : true, 5, set_value, ChartColorsSettingsBlock);
                        case "Settings_EvraLor_Positive_FontBold": return Process_Variable(ref TorraVia.Workspace.FontDBold_Negative, index == 0 ? false : true, 5, set_value, ChartColorsSettingsBlock);
                        // These grid options use index 0 as true and are grouped with the chart
                        // colours. No refresh follows here.
                        case "Settings_LinesBetweenCells": return Process_Variable(ref TorraVia.LinesBetweenCells, index == 0 ? true : false, 5, set_value, ChartColorsSettingsBlock);
                        case "Settings_GridValuesOnly": return Process_Variable(ref TorraVia.GridOnValuesOnly, index == 0 ? true : false, 5, set_value, ChartColorsSettingsBlock);
                        // Both cumulative delta reset options recalculate the cumulative delta and
                        // then redraw the time panel, in that order. Both calls run whether or not
                        // Process_Variable accepted the value.
                        case "Settings_CumDeltaResetNewDay":
                            bool output1 = Process_Variable(ref TorraVia.Reset_CumDelta_NewDay, index == 0 ? true : false, 0, set_value, "SummaryIndicatorsSettings");
                            (Application.Current.MainWindow as TorraVia)!.RecalculateCumDelta();
                            (Application.Current.MainWindow as TorraVia)!.TimePanel(true);
                            return output1;
                        // Same as the new-day reset, but stored in Reset_CumDelta_NewWeek.
                        case "Settings_CumDeltaResetNewWeek":
                            bool output2 = Process_Variable(ref TorraVia.Reset_CumDelta_NewWeek, index == 0 ? true : false, 0, set_value, "SummaryIndicatorsSettings");
                            (Application.Current.MainWindow as TorraVia)!.RecalculateCumDelta();
                            (Application.Current.MainWindow as TorraVia)!.TimePanel(true);
                            return output2;
                        // The summary and footer indicator switches store an int flag: 1 for index
                        // 0 and 0 for any other index. Each case then calls its own Show method on
                        // the main window with the sender, whatever Process_Variable returned.
                        case "Settings_VolumesIndicator":
                            bool Summary_Volume_accepted = Process_Variable(ref TorraVia.Summary_Volume, index == 0 ? 1 : 0, 0, set_value, "SummaryIndicatorsSettings");
                            (Application.Current.MainWindow as TorraVia)!.Summary_Show_VolumeIndicator(sender);
                            return Summary_Volume_accepted;
                        // The delta summary flag follows the same 1/0 mapping and is followed by
                        // Summary_Show_DeltaIndicator.
                        case "Settings_DeltaIndicator":
                            bool Summary_Delta_accepted = Process_Variable(ref TorraVia.Summary_Delta, index == 0 ? 1 : 0, 0, set_value, "SummaryIndicatorsSettings");
                            (Application.Current.MainWindow as TorraVia)!.Summary_Show_DeltaIndicator(sender);
                            return Summary_Delta_accepted;
                        case "Settings_CumDeltaIndicator":
                            bool Summary_CumDelta_accepted = Process_Variable(ref TorraVia.Summary_CumDelta, index == 0 ? 1 : 0, 0, set_value, "SummaryIndicatorsSettings");
                            (Application.Current.MainWindow as TorraVia)!.Summary_Show_CumDeltaIndicator(sender);
                            return Summary_CumDelta_accepted;
                        case "Settings_DeltaMinMaxIndicator":
                            bool Summary_DeltaMinMax_accepted = Process_Variable(ref TorraVia.Summary_DeltaMinMax, index == 0 ? 1 : 0, 0, set_value, "SummaryIndicatorsSettings");
                            (Application.Current.MainWindow as TorraVia)!.Summary_Show_DeltaMinMaxIndicator(sender);
                            return Summary_DeltaMinMax_accepted;
                        // The date and time summary flags use the same mapping and call their own
                        // Show methods.
                        case "Settings_DateIndicator":
                            bool Summary_Date_accepted = Process_Variable(ref TorraVia.Summary_Date, index == 0 ? 1 : 0, 0, set_value, "SummaryIndicatorsSettings");
                            (Application.Current.MainWindow as TorraVia)!.Summary_Show_DateIndicator(sender);
                            return Summary_Date_accepted;
                        case "Settings_TimeIndicator":
                            bool Summary_Time_accepted = Process_Variable(ref TorraVia.Summary_Time, index == 0 ? 1 : 0, 0, set_value, "SummaryIndicatorsSettings");
                            (Application.Current.MainWindow as TorraVia)!.Summary_Show_TimeIndicator(sender);
                            return Summary_Time_accepted;
                        // The footer indicator cases repeat the summary pattern with Footer_
                        // members and Footer_Show_ methods.
                        case "Settings_FooterVolumesIndicator":
                            bool Footer_Volume_accepted = Process_Variable(ref TorraVia.Footer_Volume, index == 0 ? 1 : 0, 0, set_value, "SummaryIndicatorsSettings");
                            (Application.Current.MainWindow as TorraVia)!.Footer_Show_VolumeIndicator(sender);
                            return Footer_Volume_accepted;
                        case "Settings_FooterDeltaIndicator":
                            bool Footer_Delta_accepted = Process_Variable(ref TorraVia.Footer_Delta, index == 0 ? 1 : 0, 0, set_value, "SummaryIndicatorsSettings");
                            (Application.Current.MainWindow as TorraVia)!.Footer_Show_DeltaIndicator(sender);
                            return Footer_Delta_accepted;
                        case "Settings_FooterCumDeltaIndicator":
                            bool Footer_CumDelta_accepted = Process_Variable(ref TorraVia.Footer_CumDelta, index == 0 ? 1 : 0, 0, set_value, "SummaryIndicatorsSettings");
                            (Application.Current.MainWindow as TorraVia)!.Footer_Show_CumDeltaIndicator(sender);
                            return Footer_CumDelta_accepted;
                        case "Settings_FooterDeltaMinMaxIndicator":
                            bool Footer_DeltaMinMax_accepted = Process_Variable(ref TorraVia.Footer_DeltaMinMax, index == 0 ? 1 : 0, 0, set_value, "SummaryIndicatorsSettings");
                            (Application.Current.MainWindow as TorraVia)!.Footer_Show_DeltaMinMaxIndicator(sender);
                            return Footer_DeltaMinMax_accepted;
                        case "Settings_FooterDateIndicator":
                            bool Footer_Date_accepted = Process_Variable(ref TorraVia.Footer_Date, index == 0 ? 1 : 0, 0, set_value, "SummaryIndicatorsSettings");
                            (Application.Current.MainWindow as TorraVia)!.Footer_Show_DateIndicator(sender);
                            return Footer_Date_accepted;
                        case "Settings_FooterTimeIndicator":
                            bool Footer_Time_accepted = Process_Variable(ref TorraVia.Footer_Time, index == 0 ? 1 : 0, 0, set_value, "SummaryIndicatorsSettings");
                            (Application.Current.MainWindow as TorraVia)!.Footer_Show_TimeIndicator(sender);
                            return Footer_Time_accepted;
                        // The footer histogram switches also store 1 or 0 and call their Show
                        // methods every time, whether or not the value was accepted.
                        case "Settings_FooterVolumesHistIndicator":
                            bool Footer_Volume_Histogram_accepted = Process_Variable(ref TorraVia.Footer_Volume_Histogram, index == 0 ? 1 : 0, 0, set_value, "SummaryIndicatorsSettings");
                            (Application.Current.MainWindow as TorraVia)!.Footer_Show_VolumeHistIndicator(sender);
                            return Footer_Volume_Histogram_accepted;
                        case "Settings_FooterDeltaHistIndicator":
                            bool Footer_Delta_Histogram_accepted = Process_Variable(ref TorraVia.Footer_Delta_Histogram, index == 0 ? 1 : 0, 0, set_value, "SummaryIndicatorsSettings");
                            (Application.Current.MainWindow as TorraVia)!.Footer_Show_DeltaHistIndicator(sender);
                            return Footer_Delta_Histogram_accepted;
                        case "Settings_FooterCumDeltaHistIndicator":
                            bool Footer_CumDelta_Histogram_accepted = Process_Variable(ref TorraVia.Footer_CumDelta_Histogram, index == 0 ? 1 : 0, 0, set_value, "SummaryIndicatorsSettings");
                            (Application.Current.MainWindow as TorraVia)!.Footer_Show_CumDeltaHistIndicator(sender);
                            return Footer_CumDelta_Histogram_accepted;
                        // Showing imbalances on the chart stores a bool with index 0 as true, then
                        // always calls Imbalance_Indicator_Show.
                        case "Settings_Imbalance_Show_OnTheChart":
                            bool Imbalance_Show_onTheChart_accepted = Process_Variable(ref TorraVia.Imbalance_Show_onTheChart, index == 0 ? true : false, 0, set_value, "SummaryIndicatorsSettings");
                            (Application.Current.MainWindow as TorraVia)!.Imbalance_Indicator_Show(sender);
                            return Imbalance_Show_onTheChart_accepted;
                        // The imbalance drawing options below only store a bool with index 0 as
                        // true. None of them calls a refresh here.
                        case "Settings_Imbalance_OuterBorder": return Process_Variable(ref TorraVia.Imbalance_OutBorder, index == 0 ? true : false, 5, set_value, "SummaryIndicatorsSettings");
                        case "Settings_Imbalance_InnerBorder": return Process_Variable(ref TorraVia.Imbalance_InBorder, index == 0 ? true : false, 5, set_value, "SummaryIndicatorsSettings");
                        case "Settings_Imbalance_Mark": return Process_Variable(ref TorraVia.Imbalance_Mark, index == 0 ? true : false, 5, set_value, "SummaryIndicatorsSettings");
                        case "Settings_Imbalance_Line": return Process_Variable(ref TorraVia.Imbalance_Line, index == 0 ? true : false, 5, set_value, "SummaryIndicatorsSettings");
                        case "Settings_Keep_Imbalance_Lines": return Process_Variable(ref TorraVia.Keep_Imbalance_Lines, index == 0 ? true : false, 5, set_value, "SummaryIndicatorsSettings");
                        case "Settings_Imbalance_OnPeaks": return Process_Variable(ref TorraVia.Imbalance_OnPeaks, index == 0 ? true : false, 5, set_value, "SummaryIndicatorsSettings");
                        case "Settings_Imbalance_Show_EmptyCell": return Process_Variable(ref TorraVia.Imbalance_Show_EmptyCell, index == 0 ? true : false, 5, set_value, "SummaryIndicatorsSettings");
                        case "Settings_Imbalance_Highlight_OnPOC": return Process_Variable(ref TorraVia.Imbalance_Highlight_OnPOC, index == 0 ? true : false, 5, set_value, "SummaryIndicatorsSettings");
                        // The alternative imbalance visibility always calls
                        // Alternative_Imbalance_Indicator_Show after the store.
                        case "Settings_Alternative_Imbalance_Show":
                            bool Alternative_Imbalance_Show_accepted = Process_Variable(ref TorraVia.Alternative_Imbalance_Show, index == 0 ? true : false, 0, set_value, "SummaryIndicatorsSettings");
                            (Application.Current.MainWindow as TorraVia)!.Alternative_Imbalance_Indicator_Show(sender);
                            return Alternative_Imbalance_Show_accepted;
                        // These alternative imbalance options store a bool and call no refresh.
                        case "Settings_Alternative_Imbalance_Line": return Process_Variable(ref TorraVia.Alternative_Imbalance_Line, index == 0 ? true : false, 5, set_value, "SummaryIndicatorsSettings");
                        case "Settings_Alternative_Keep_Imbalance_Lines": return Process_Variable(ref TorraVia.Keep_Alternative_Imbalance_Line, index == 0 ? true : false, 5, set_value, "SummaryIndicatorsSettings");
                        case "Settings_Alternative_Imbalance_OnPeaks": return Process_Variable(ref TorraVia.Alternative_Imbalance_OnPeaks, index == 0 ? true : false, 5, set_value, "SummaryIndicatorsSettings");
                        case "Settings_Alternative_Imbalance_Highlight_OnPOC": return Process_Variable(ref TorraVia.Alternative_Imbalance_Highlight_OnPOC, index == 0 ? true : false, 5, set_value, "SummaryIndicatorsSettings");
                        // Unfinished auction visibility always calls
                        // UnfinishedAuction_Indicator_Show after the store.
                        case "Settings_Unfinished_Auctions_Show":
                            bool Unfinished_Auctions_Show_accepted = Process_Variable(ref TorraVia.Unfinished_Auctions_Show, index == 0 ? true : false, 0, set_value, "SummaryIndicatorsSettings");
                            (Application.Current.MainWindow as TorraVia)!.UnfinishedAuction_Indicator_Show(sender);
                            return Unfinished_Auctions_Show_accepted;
                        // The volume and delta profile visibility cases each call their own Show
                        // method whether or not the value was accepted.
                        case "Settings_VolumeProfile_Show":
                            bool MarketProfile_Show_onTheChart_accepted = Process_Variable(ref TorraVia.MarketProfile_Show_onTheChart, index == 0 ? true : false, 0, set_value, "SummaryIndicatorsSettings");
                            (Application.Current.MainWindow as TorraVia)!.VolumeProfile_Indicator_Show(sender);
                            return MarketProfile_Show_onTheChart_accepted;
                        case "Settings_DeltaProfile_Show":
                            bool DeltaProfile_Show_onTheChart_accepted = Process_Variable(ref TorraVia.DeltaProfile_Show_onTheChart, index == 0 ? true : false, 0, set_value, "SummaryIndicatorsSettings");
                            (Application.Current.MainWindow as TorraVia)!.DeltaProfile_Indicator_Show(sender);
                            return DeltaProfile_Show_onTheChart_accepted;
                        // The profile period is stored one higher than the index: index 0 gives 1
                        // and index 2 gives 3. With no selection, −1 gives 0.
                        // MarketProfile_Change_Period then runs every time.
                        case "Settings_Profile_Data":
                            bool ProfilePeriod_accepted = Process_Variable(ref TorraVia.ProfilePeriod, index + 1, 0, set_value, "SummaryIndicatorsSettings");
                            (Application.Current.MainWindow as TorraVia)!.MarketProfile_Change_Period(sender);
                            return ProfilePeriod_accepted;
                        // The histogram modes store index 0 as true and always restart the market
                        // profile indicators.
                        case "Settings_VolumeProfile_HistogramMode":
                            bool VolumeProfile_Histogram_Mode_accepted = Process_Variable(ref TorraVia.VolumeProfile_Histogram_Mode, index == 0 ? true : false, 0, set_value, "SummaryIndicatorsSettings");
                            (Application.Current.MainWindow as TorraVia)!.IndicatorsMarketProfile_Restart(sender);
                            return VolumeProfile_Histogram_Mode_accepted;
                        case "Settings_DeltaProfile_HistogramMode":
                            bool DeltaProfile_Histogram_Mode_accepted = Process_Variable(ref TorraVia.DeltaProfile_Histogram_Mode, index == 0 ? true : false, 0, set_value, "SummaryIndicatorsSettings");
                            (Application.Current.MainWindow as TorraVia)!.IndicatorsMarketProfile_Restart(sender);
                            return DeltaProfile_Histogram_Mode_accepted;
                        // The data source and calculation mode store the index unchanged, so −1
                        // can reach Process_Variable. All four of these cases, including the two
                        // alternative ones, call Imbalance_Change_Options.
                        case "Settings_Imbalance_TypeData":
                            bool Source_Data_accepted = Process_Variable(ref TorraVia.Source_Data, index, 0, set_value, "SummaryIndicatorsSettings");
                            (Application.Current.MainWindow as TorraVia)!.Imbalance_Change_Options(sender);
                            return Source_Data_accepted;
                        case "Settings_Imbalance_CalculateMode":
                            bool Calculatemode_accepted = Process_Variable(ref TorraVia.Calculatemode, index, 0, set_value, "SummaryIndicatorsSettings");
                            (Application.Current.MainWindow as TorraVia)!.Imbalance_Change_Options(sender);
                            return Calculatemode_accepted;
                        case "Settings_Alternative_Imbalance_Type_Data":
                            bool Alternative_Source_Data_accepted = Process_Variable(ref TorraVia.Alternative_Source_Data, index, 0, set_value, "SummaryIndicatorsSettings");
                            (Application.Current.MainWindow as TorraVia)!.Imbalance_Change_Options(sender);
                            return Alternative_Source_Data_accepted;
                        // Like the three cases above, the stored value is the raw index and the
                        // refresh goes to Imbalance_Change_Options.
                        case "Settings_Alternative_Imbalance_Calculate_Mode":
                            bool Alternative_Imbalance_Calculate_Mode_accepted = Process_Variable(ref TorraVia.Alternative_Imbalance_Calculate_Mode, index, 0, set_value, "SummaryIndicatorsSettings");
                            (Application.Current.MainWindow as TorraVia)!.Imbalance_Change_Options(sender);
                            return Alternative_Imbalance_Calculate_Mode_accepted;
                    }
                }
                catch { }
            }

            // The colour picker branch reads SelectedColor and passes it through FromColor before
            // storing. The number argument is 5 for chart and indicator colours, 2 for interface
            // and indicator-panel colours, and 4 for profile colours.
            Xceed.Wpf.Toolkit.ColorPicker colorPicker = sender as Xceed.Wpf.Toolkit.ColorPicker;
            if (colorPicker != null)
            {
                try
                {
                    // SelectedColor is a nullable Color. If no colour is selected, the cast throws
                    // InvalidOperationException; the catch below swallows it, and the method
                    // returns false.
                    System.Windows.Media.Color value = (System.Windows.Media.Color)(colorPicker.SelectedColor!);
                    string name = colorPicker.Name;

                    // An unmatched Name falls out of this switch to the final return false.
                    // Nothing is stored.
                    switch (name)
                    {
                        // Every colour case uses the short Process_Variable call. None of them
                        // passes bounds, the control or a label.
                        case "Settings_COT_Color": return Process_Variable(ref TorraVia.COT_Color, value.FromColor(), 5, set_value, "SummaryIndicatorsSettings");
                        case "Settings_COT_Border": return Process_Variable(ref TorraVia.COT_Border, value.FromColor(), 5, set_value, "SummaryIndicatorsSettings");
                        case "Settings_MarketProfileVABackground": return Process_Variable(ref TorraVia.MarketProfileVABackground, value.FromColor(), 5, set_value, "SummaryIndicatorsSettings");
                        case "Settings_ValueArea_Color": return Process_Variable(ref TorraVia.ValueArea_Color, value.FromColor(), 5, set_value, "SummaryIndicatorsSettings");
                        // Cluster, grid, delta and profile background colours belong to
                        // ChartColorsSettingsBlock.
                        case "Settings_Cluster_Bull_Color": return Process_Variable(ref TorraVia.Workspace.BullColor, value.FromColor(), 5, set_value, ChartColorsSettingsBlock);
                        case "Settings_Cluster_Bear_Color": return Process_Variable(ref TorraVia.Workspace.BearColor, value.FromColor(), 5, set_value, ChartColorsSettingsBlock);
                        case "Settings_Cluster_Border_Color": return Process_Variable(ref TorraVia.BorderLineColor, value.FromColor(), 5, set_value, ChartColorsSettingsBlock);
                        case "Settings_Cluster_Grid_Color": return Process_Variable(ref TorraVia.GridLineColor, value.FromColor(), 5, set_value, ChartColorsSettingsBlock);
                        case "Settings_StrokeProfileColor": return Process_Variable(ref TorraVia.CellProfileStrokeColor, value.FromColor(), 5, set_value, ChartColorsSettingsBlock);
                        case "Settings_Background_Color": return Process_Variable(ref TorraVia.Workspace.BackgroundColor, value.FromColor(), 5, set_value, ChartColorsSettingsBlock);
                        case "Settings_LowV_Background": return Process_Variable(ref TorraVia.Workspace.ClusterBackground, value.FromColor(), 5, set_value, ChartColorsSettingsBlock);
                        case "Settings_LowV_Font": return Process_Variable(ref TorraVia.Workspace.ClusterFontColor, value.FromColor(), 5, set_value, ChartColorsSettingsBlock);
                        case "Settings_MinorV_Background": return Process_Variable(ref TorraVia.Workspace.BackgroundVColor_Minor, value.FromColor(), 5, set_value, ChartColorsSettingsBlock);
                        case "Settings_MinorV_Font": return Process_Variable(ref TorraVia.Workspace.FontVColor_MinorMajor, value.FromColor(), 5, set_value, ChartColorsSettingsBlock);
                        case "Settings_MajorV_Background": return Process_Variable(ref TorraVia.Workspace.BackgroundVColor_Major, value.FromColor(), 5, set_value, ChartColorsSettingsBlock);
                        case "Settings_AboveMajorV_Background": return Process_Variable(ref TorraVia.Workspace.BackgroundVColor_AboveMajor, value.FromColor(), 5, set_value, ChartColorsSettingsBlock);
                        case "Settings_AboveMajorV_Font": return Process_Variable(ref TorraVia.Workspace.FontVColor_AboveMajor, value.FromColor(), 5, set_value, ChartColorsSettingsBlock);
                        case "Settings_TopV_Background": return Process_Variable(ref TorraVia.Workspace.BackgroundVColor_TopMajor, value.FromColor(), 5, set_value, ChartColorsSettingsBlock);
                        case "Settings_TopV_Font": return Process_Variable(ref TorraVia.Workspace.FontVColor_TopMajor, value.FromColor(), 5, set_value, ChartColorsSettingsBlock);
                        case "Settings_EvraLor_NMax_Background": return Process_Variable(ref TorraVia.Workspace.BackgroundDeltaNMaxColor, value.FromColor(), 5, set_value, ChartColorsSettingsBlock);
                        case "Settings_EvraLor_NMax_Font": return Process_Variable(ref TorraVia.Workspace.FontDeltaNMaxColor, value.FromColor(), 5, set_value, ChartColorsSettingsBlock);
                        case "Settings_EvraLor_Negative_Background": return Process_Variable(ref TorraVia.Workspace.BackgroundDeltaNColor, value.FromColor(), 5, set_value, ChartColorsSettingsBlock);
                        case "Settings_EvraLor_Negative_Font": return Process_Variable(ref TorraVia.Workspace.FontDeltaNColor, value.FromColor(), 5, set_value, ChartColorsSettingsBlock);
                        case "Settings_EvraLor_Positive_Background": return Process_Variable(ref TorraVia.Workspace.BackgroundDeltaPColor, value.FromColor(), 5, set_value, ChartColorsSettingsBlock);
                        case "Settings_EvraLor_Positive_Font": return Process_Variable(ref TorraVia.Workspace.FontDeltaPColor, value.FromColor(), 5, set_value, ChartColorsSettingsBlock);
                        case "Settings_EvraLor_PMax_Background": return Process_Variable(ref TorraVia.Workspace.BackgroundDeltaPMaxColor, value.FromColor(), 5, set_value, ChartColorsSettingsBlock);
                        case "Settings_EvraLor_PMax_Font": return Process_Variable(ref TorraVia.Workspace.FontDeltaPMaxColor, value.FromColor(), 5, set_value, ChartColorsSettingsBlock);
                        case "Settings_VolumeProfileBGColor": return Process_Variable(ref TorraVia.VolumeProfileBGColor, value.FromColor(), 5, set_value, ChartColorsSettingsBlock);
                        case "Settings_VolumeProfileVAColor": return Process_Variable(ref TorraVia.VolumeProfileVAColor, value.FromColor(), 5, set_value, ChartColorsSettingsBlock);
                        case "Settings_DeltaABProfileBGColor": return Process_Variable(ref TorraVia.DeltaABProfileBGColor, value.FromColor(), 5, set_value, ChartColorsSettingsBlock);
                        // Time panel, price panel, navigation panel and line colours belong to
                        // InterfaceSettingsBlock and pass 2.
                        case "Settings_TimePanel_Background": return Process_Variable(ref TorraVia.Workspace.BackgroundColor_TimePanel, value.FromColor(), 2, set_value, InterfaceSettingsBlock);
                        case "Settings_TimePanel_VolumeColor": return Process_Variable(ref TorraVia.Workspace.FontColor_TimePanel, value.FromColor(), 2, set_value, InterfaceSettingsBlock);
                        case "Settings_TimePanel_Separators": return Process_Variable(ref TorraVia.Workspace.Separators_TimePanel, value.FromColor(), 2, set_value, InterfaceSettingsBlock);
                        case "Settings_PricePanel_Background": return Process_Variable(ref TorraVia.Workspace.BackgroundColor_PricePanel, value.FromColor(), 2, set_value, InterfaceSettingsBlock);
                        case "Settings_PricePanel_FontColor": return Process_Variable(ref TorraVia.Workspace.FontColor_PricePanel, value.FromColor(), 2, set_value, InterfaceSettingsBlock);
                        case "Settings_PricePanel_CurrentPrice_Background": return Process_Variable(ref TorraVia.Workspace.Background_CurrentPrice, value.FromColor(), 2, set_value, InterfaceSettingsBlock);
                        case "Settings_PricePanel_CurrentPrice_FontColor": return Process_Variable(ref TorraVia.Workspace.FontColor_CurrentPrice, value.FromColor(), 2, set_value, InterfaceSettingsBlock);
                        case "Settings_PricePanel_Separators": return Process_Variable(ref TorraVia.Workspace.Separators_PricePanel, value.FromColor(), 2, set_value, InterfaceSettingsBlock);
                        case "Settings_NavigationPanel_Background": return Process_Variable(ref TorraVia.Workspace.BackgroundColor_NavPanel, value.FromColor(), 2, set_value, InterfaceSettingsBlock);
                        case "Settings_NavigationPanel_Chart_Color": return Process_Variable(ref TorraVia.Workspace.ChartColor_NavPanel, value.FromColor(), 2, set_value, InterfaceSettingsBlock);
                        // Fully opaque colours are not stored for the navigation window
                        // background. The picker is given the same colour with alpha 127, and the
                        // method returns true without calling Process_Variable.
                        case "Settings_NavigationPanel_Window_Background":
                            if (value.A == 255)
                            {
                                // Only the alpha channel changes. An opaque colour with alpha 255
                                // comes back with alpha 127 and the same red, green and blue.
                                value.A = 127;
                                // The adjusted colour is written back into the picker, so the
                                // picker shows the half-transparent colour that the next change
                                // event would carry.
                                Settings_NavigationPanel_Window_Background.SelectedColor = value;
                                return true;
                            }

                            return Process_Variable(ref TorraVia.Workspace.BackgroundColor_NavWindow, value.FromColor(), 2, set_value, InterfaceSettingsBlock);
                        // The active area of the navigation window gets the same opaque-to-127
                        // treatment as its background. Only a non-opaque pick is stored.
                        case "Settings_NavigationPanel_Window_ActiveArea":
                            if (value.A == 255)
                            {
                                value.A = 127;
                                Settings_NavigationPanel_Window_ActiveArea.SelectedColor = value;
                                return true;
                            }

                            return Process_Variable(ref TorraVia.Workspace.ActiveWindowColor_NavWindow, value.FromColor(), 2, set_value, InterfaceSettingsBlock);
                        // The active rectangle colour has no alpha check, so a fully opaque colour
                        // is stored as picked.
                        case "Settings_NavigationPanel_Window_ActiveRect": return Process_Variable(ref TorraVia.Workspace.ActiveWindowRect_NavWindow, value.FromColor(), 2, set_value, InterfaceSettingsBlock);
                        case "Settings_Horizontal_Line_Color1": return Process_Variable(ref TorraVia.Horizontal_Line_Color1, value.FromColor(), 2, set_value, InterfaceSettingsBlock);
                        case "Settings_Horizontal_Line_Color2": return Process_Variable(ref TorraVia.Horizontal_Line_Color2, value.FromColor(), 2, set_value, InterfaceSettingsBlock);
                        case "Settings_Horizontal_Line_Color3": return Process_Variable(ref TorraVia.Horizontal_Line_Color3, value.FromColor(), 2, set_value, InterfaceSettingsBlock);
                        case "Settings_Horizontal_Border_Color": return Process_Variable(ref TorraVia.BorderColor_HorizontalLine, value.FromColor(), 2, set_value, InterfaceSettingsBlock);
                        case "Settings_Vertical_Line_Color1": return Process_Variable(ref TorraVia.Vertical_Line_Color1, value.FromColor(), 2, set_value, InterfaceSettingsBlock);
                        case "Settings_Vertical_Line_Color2": return Process_Variable(ref TorraVia.Vertical_Line_Color2, value.FromColor(), 2, set_value, InterfaceSettingsBlock);
                        case "Settings_Vertical_Line_Color3": return Process_Variable(ref TorraVia.Vertical_Line_Color3, value.FromColor(), 2, set_value, InterfaceSettingsBlock);
                        case "Settings_Vertical_Border_Color": return Process_Variable(ref TorraVia.BorderColor_VerticalLine, value.FromColor(), 2, set_value, InterfaceSettingsBlock);
                        // Indicator panel colours pass 2 but belong to the
                        // "SummaryIndicatorsSettings" group.
                        case "Settings_VolumesIndicator_Background": return Process_Variable(ref TorraVia.Workspace.PanelVolumeBG, value.FromColor(), 2, set_value, "SummaryIndicatorsSettings");
                        case "Settings_DeltaPosIndicator_Background": return Process_Variable(ref TorraVia.Workspace.PanelDeltaPosBG, value.FromColor(), 2, set_value, "SummaryIndicatorsSettings");
                        case "Settings_DeltaNegIndicator_Background": return Process_Variable(ref TorraVia.Workspace.PanelDeltaNegBG, value.FromColor(), 2, set_value, "SummaryIndicatorsSettings");
                        case "Settings_CumDeltaIndicator_Background": return Process_Variable(ref TorraVia.Workspace.PanelCumDeltaBG, value.FromColor(), 2, set_value, "SummaryIndicatorsSettings");
                        case "Settings_MinDeltaIndicator_Background": return Process_Variable(ref TorraVia.Workspace.PanelMinDeltaBG, value.FromColor(), 2, set_value, "SummaryIndicatorsSettings");
                        case "Settings_MaxDeltaIndicator_Background": return Process_Variable(ref TorraVia.Workspace.PanelMaxDeltaBG, value.FromColor(), 2, set_value, "SummaryIndicatorsSettings");
                        case "Settings_VolumesIndicator_MaxBackground": return Process_Variable(ref TorraVia.Workspace.PanelVolumeMaxBG, value.FromColor(), 2, set_value, "SummaryIndicatorsSettings");
                        case "Settings_DeltaPosIndicator_MaxBackground": return Process_Variable(ref TorraVia.Workspace.PanelDeltaPosMaxBG, value.FromColor(), 2, set_value, "SummaryIndicatorsSettings");
                        case "Settings_DeltaNegIndicator_MaxBackground": return Process_Variable(ref TorraVia.Workspace.PanelDeltaNegMaxBG, value.FromColor(), 2, set_value, "SummaryIndicatorsSettings");
                        case "Settings_CumDeltaIndicator_MaxBackground": return Process_Variable(ref TorraVia.Workspace.PanelCumDeltaMaxBG, value.FromColor(), 2, set_value, "SummaryIndicatorsSettings");
                        case "Settings_MinDeltaIndicator_MaxBackground": return Process_Variable(ref TorraVia.Workspace.PanelMinDeltaMaxBG, value.FromColor(), 2, set_value, "SummaryIndicatorsSettings");
                        case "Settings_MaxDeltaIndicator_MaxBackground": return Process_Variable(ref TorraVia.Workspace.PanelMaxDeltaMaxBG, value.FromColor(), 2, set_value, "SummaryIndicatorsSettings");
                        case "Settings_Volumes_FontColor": return Process_Variable(ref TorraVia.Workspace.PanelVolumeColor, value.FromColor(), 2, set_value, "SummaryIndicatorsSettings");
                        case "Settings_DeltaNegative_FontColor": return Process_Variable(ref TorraVia.Workspace.PanelDeltaNegativeColor, value.FromColor(), 2, set_value, "SummaryIndicatorsSettings");
                        case "Settings_DeltaPositive_FontColor": return Process_Variable(ref TorraVia.Workspace.PanelDeltaPositiveColor, value.FromColor(), 2, set_value, "SummaryIndicatorsSettings");
                        case "Settings_Indicators_Separators": return Process_Variable(ref TorraVia.Workspace.PanelVDSeparator, value.FromColor(), 2, set_value, "SummaryIndicatorsSettings");
                        case "Settings_VolumeHist_Background": return Process_Variable(ref TorraVia.Workspace.PanelVolumeHistBackground, value.FromColor(), 2, set_value, "SummaryIndicatorsSettings");
                        case "Settings_VolumeHist_MaxBackground": return Process_Variable(ref TorraVia.Workspace.PanelVolumeHistMaxBackground, value.FromColor(), 2, set_value, "SummaryIndicatorsSettings");
                        case "Settings_VolumeHist_BgColor": return Process_Variable(ref TorraVia.Workspace.PanelVolumeHistBgColor, value.FromColor(), 2, set_value, "SummaryIndicatorsSettings");
                        case "Settings_DeltaPosHist_Background": return Process_Variable(ref TorraVia.Workspace.PanelDeltaPosHistBackground, value.FromColor(), 2, set_value, "SummaryIndicatorsSettings");
                        case "Settings_DeltaPosHist_MaxBackground": return Process_Variable(ref TorraVia.Workspace.PanelDeltaPosHistMaxBackground, value.FromColor(), 2, set_value, "SummaryIndicatorsSettings");
                        case "Settings_DeltaNegHist_Background": return Process_Variable(ref TorraVia.Workspace.PanelDeltaNegHistBackground, value.FromColor(), 2, set_value, "SummaryIndicatorsSettings");
                        case "Settings_DeltaNegHist_MaxBackground": return Process_Variable(ref TorraVia.Workspace.PanelDeltaNegHistMaxBackground, value.FromColor(), 2, set_value, "SummaryIndicatorsSettings");
                        case "Settings_DeltaHist_BgColor": return Process_Variable(ref TorraVia.Workspace.PanelDeltaHistBgColor, value.FromColor(), 2, set_value, "SummaryIndicatorsSettings");
                        case "Settings_CumDeltaBearHist_Background": return Process_Variable(ref TorraVia.Workspace.PanelCumDeltaBearHistBackground, value.FromColor(), 2, set_value, "SummaryIndicatorsSettings");
                        case "Settings_CumDeltaBullHist_Background": return Process_Variable(ref TorraVia.Workspace.PanelCumDeltaBullHistBackground, value.FromColor(), 2, set_value, "SummaryIndicatorsSettings");
                        case "Settings_CumDeltaHist_BgColor": return Process_Variable(ref TorraVia.Workspace.PanelCumDeltaHistBgColor, value.FromColor(), 2, set_value, "SummaryIndicatorsSettings");
                        // Imbalance and unfinished-auction colours pass 5 and, like the cases
                        // above, trigger no refresh here.
                        case "Settings_Imbalance_Color_Ask": return Process_Variable(ref TorraVia.Imbalance_Color_ASK, value.FromColor(), 5, set_value, "SummaryIndicatorsSettings");
                        case "Settings_Imbalance_Color_Bid": return Process_Variable(ref TorraVia.Imbalance_Color_BID, value.FromColor(), 5, set_value, "SummaryIndicatorsSettings");
                        case "Settings_Imbalance_Highlight_OnPOC_Color": return Process_Variable(ref TorraVia.Imbalance_Highlight_OnPOC_Color, value.FromColor(), 5, set_value, "SummaryIndicatorsSettings");
                        case "Settings_Alternative_Imbalance_Color_Ask": return Process_Variable(ref TorraVia.Alternative_Imbalance_Color_ASK, value.FromColor(), 5, set_value, "SummaryIndicatorsSettings");
                        case "Settings_Alternative_Imbalance_Color_Bid": return Process_Variable(ref TorraVia.Alternative_Imbalance_Color_BID, value.FromColor(), 5, set_value, "SummaryIndicatorsSettings");
                        case "Settings_Alternative_Imbalance_Highlight_OnPOC_Color": return Process_Variable(ref TorraVia.Alternative_Imbalance_Highlight_OnPOC_Color, value.FromColor(), 5, set_value, "SummaryIndicatorsSettings");
                        case "Settings_UnfinishedAuction_Color_Ask": return Process_Variable(ref TorraVia.UnfinishedAuction_Color_Ask, value.FromColor(), 5, set_value, "SummaryIndicatorsSettings");
                        case "Settings_UnfinishedAuction_Color_Bid": return Process_Variable(ref TorraVia.UnfinishedAuction_Color_Bid, value.FromColor(), 5, set_value, "SummaryIndicatorsSettings");
                        // The four profile colours are the only ones that pass 4.
                        case "Settings_VolumeProfile_Background": return Process_Variable(ref TorraVia.MarketProfileBackground, value.FromColor(), 4, set_value, "SummaryIndicatorsSettings");
                        case "Settings_VolumeProfile_FontColor": return Process_Variable(ref TorraVia.MarketProfileFont, value.FromColor(), 4, set_value, "SummaryIndicatorsSettings");
                        case "Settings_DeltaProfile_Background": return Process_Variable(ref TorraVia.DeltaProfileBackground, value.FromColor(), 4, set_value, "SummaryIndicatorsSettings");
                        case "Settings_Profile_PointerColor": return Process_Variable(ref TorraVia.ProfilePointer_Color, value.FromColor(), 4, set_value, "SummaryIndicatorsSettings");
                    }
                }
                catch { }
            }
            // Reached when the window is rendered but the sender is none of the three control
            // types, its Name matched no case, or its branch threw an exception.
            return false;
        }
    }
}
