/*
 * Applies one setting, given as a name and a text value, to the chart application's shared state.
 * The name picks a case. That case passes the value to the main window's PassSettingsToVar
 * together with a ref to the field that should receive it. Each target is a static field of
 * TorraVia or a field under TorraVia.Workspace. The method keeps no state between calls and
 * returns nothing; its only effects are writes into those shared fields, which the rest of the
 * program reads. It is meant to be called once per pair, on the UI thread, after a TorraVia main
 * window exists. Names it does not know are ignored, and a repeated name overwrites the earlier
 * result, except for the two ratio settings, which are rescaled on every write.
 */
using System.Windows;
using System.Windows.Controls;

namespace SolreRa
{
    public partial class About : Window
    {
        /// <summary>
        /// Matches var against the string literals below by exact, case-sensitive comparison, so
        /// keys that differ only in case or an underscore do not match. A null var matches no case
        /// and does nothing. value is passed on untouched: this method does no trimming, parsing or
        /// validation, and whatever conversion happens is done inside PassSettingsToVar. Every case
        /// re-reads Application.Current.MainWindow. The cast throws if that window is not a
        /// TorraVia, and the call fails on null if no main window is set yet. MainWindow may only
        /// be read on the application's UI thread.
        /// </summary>
        private void ParseConfigString(string var, string value)
        {
            // Scratch integer for the two enum settings. A ref argument must have exactly the
            // parameter's type, so an enum field cannot be passed where a ref int is expected.
            // Those cases load into this local and cast afterwards. Because the variable is local,
            // it restarts at 0 on every call and no value leaks from one key to the next.
            int intvalue = 0;
            // There is no default branch. An unrecognised key, including a misspelled or retired
            // one, is skipped silently and leaves all fields as they were.
            switch (var)
            {
                // The key string and the field name differ here, as in many cases below. The
                // literal is what stored settings contain, so the field can be renamed freely, but
                // changing the literal stops existing settings from being read into it.
                case "MetaTrader_GMT":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.EvraLorApp_GMT);
                    break;
                // Because a ref argument's type must match exactly, the declared type of the
                // target field decides which form of PassSettingsToVar handles the text. Changing
                // a field's type therefore changes how its stored value is interpreted. Keys with
                // a leading underscore, like this one, must keep it to match.
                case "_ChartType":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.ChartType);
                    break;
                // Enum setting routed through intvalue: the number is read into the int first,
                // then cast to the enum type.
                case "_MaxValues_Calculation_Period":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref intvalue);
                    // An int-to-enum cast does not check the range. If 7 is written and the enum
                    // has no member 7, the field still holds 7. If intvalue is left untouched, the
                    // field gets the enum's zero value rather than keeping its old one.
                    TorraVia.MaxValues_Calculation_Period = ((TorraVia.max_values_calculation)intvalue);
                    break;
                case "_Profile_session_global":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Profile_session_global);
                    break;
                // Uses the same scratch intvalue as the period setting above. That is safe because
                // a single call runs only one case.
                case "_ValuesToShow":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref intvalue);
                    // Same unchecked cast as above: an out-of-range number is stored as is, and an
                    // untouched intvalue yields the zero member.
                    TorraVia.ValuesToShow = (TorraVia.ValueToShow)intvalue;
                    break;
                // These percentage thresholds and the coefficient below live under
                // TorraVia.Workspace rather than directly on TorraVia. Moving a field between the
                // two owners means updating the ref path here as well.
                case "TopPercent":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.TopPercent);
                    break;
                case "MajorPercent":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.MajorPercent);
                    break;
                case "MinorPercent":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.MinorPercent);
                    break;
                // The stored key spells out "koef" while the field is TopValue_k; only the literal
                // matters for matching.
                case "TopValue_koef":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.TopValue_k);
                    break;
                // COT takes its flag or value through the plain form of PassSettingsToVar. Its two
                // companions below pass the extra true argument instead.
                case "COT":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.COT);
                    break;
                // The trailing true selects a different handling inside PassSettingsToVar than the
                // two-argument form. Which entries receive it follows the pattern of neighbouring
                // cases with the same field type, and a new entry of that type should copy that
                // form.
                case "COT_Color":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.COT_Color, true);
                    break;
                case "COT_Border":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.COT_Border, true);
                    break;
                // The timeframe is read into a local first instead of straight into the shared
                // field, so that a zero result cannot overwrite the current timeframe.
                case "TimeFrame_in_Minutes":
                    // In C# a local declared in one switch section is in scope for the whole
                    // switch block. No other case can declare another Time_Frame.
                    int Time_Frame = 0;
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref Time_Frame);
                    // If the call writes 15, TimeFrame_in_Minutes becomes 15. If it writes 0 or
                    // leaves the local at its initial 0, the earlier timeframe is kept, so a zero
                    // or empty entry never clears it.
                    if (Time_Frame != 0)
                        TorraVia.TimeFrame_in_Minutes = Time_Frame;
                    break;
                // Tick multiplier, cell zoom factors and font size all go into Workspace fields.
                // Nothing here checks their range, so zero or negative numbers reach the fields
                // unchanged if PassSettingsToVar stores them.
                case "ChartTickMultiplier":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.TickMultiplier);
                    break;
                // Horizontal and vertical zoom are separate keys and separate fields; loading one
                // never changes the other.
                case "ChartCellWidthZoom":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.HorizontZoom);
                    break;
                case "ChartCellHeightZoom":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.VerticalZoom);
                    break;
                case "ChartCellFontZoom":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.FontSize);
                    break;
                // Window and live-bar flags are plain TorraVia statics, set with the two-argument
                // form.
                case "Maximize_Mode":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Maximize_Mode);
                    break;
                case "_Online_Bar":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Online_Bar);
                    break;
                // Each of the four instrument-reversal switches has its own key and field. They
                // are independent, so any subset can be on at once.
                case "Reverse_6C_to_USDCAD":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Reverse_6C_to_USDCAD);
                    break;
                case "Reverse_6J_to_USDJPY":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Reverse_6J_to_USDJPY);
                    break;
                case "Reverse_6M_to_USDMXN":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Reverse_6M_to_USDMXN);
                    break;
                case "Reverse_6S_to_USDCHF":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Reverse_6S_to_USDCHF);
                    break;
                // Colour targets are mixed: most cluster colours sit under Workspace, while
                // BorderLineColor, GridLineColor and CellProfileStrokeColor below are direct
                // TorraVia statics. Check the owner before adding or moving an entry.
                case "Background_Color":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.BackgroundColor, true);
                    break;
                case "Cluster_Bull_Color":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.BullColor, true);
                    break;
                case "Cluster_Bear_Color":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.BearColor, true);
                    break;
                case "BorderLineColor":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.BorderLineColor, true);
                    break;
                case "GridLineColor":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.GridLineColor, true);
                    break;
                case "CellProfileStrokeColor":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.CellProfileStrokeColor, true);
                    break;
                case "Cluster_LowV_Background":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.ClusterBackground, true);
                    break;
                case "Cluster_LowV_FontColor":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.ClusterFontColor, true);
                    break;
                case "Cluster_MinorV_Background":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.BackgroundVColor_Minor, true);
                    break;
                case "Cluster_MajorV_Background":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.BackgroundVColor_Major, true);
                    break;
                case "Cluster_AboveMajorV_Background":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.BackgroundVColor_AboveMajor, true);
                    break;
                case "Cluster_TopV_Background":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.BackgroundVColor_TopMajor, true);
                    break;
                case "Cluster_Minor_Major_FontColor":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.FontVColor_MinorMajor, true);
                    break;
                case "Cluster_Above_Major_FontColor":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.FontVColor_AboveMajor, true);
                    break;
                case "Cluster_Top_Major_FontColor":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.FontVColor_TopMajor, true);
                    break;
                // The three bold flags use the two-argument form, unlike the colour entries around
                // them, because they are not read with the extra true argument.
                case "Cluster_Minor_Major_Font_Bold":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.FontVBold_MinorMajor);
                    break;
                case "Cluster_Above_Major_Font_Bold":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.FontVBold_AboveMajor);
                    break;
                case "Cluster_TopV_Font_Bold":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.FontVBold_TopMajor);
                    break;
                // Grid and cell-line switches plus the candle border width are direct TorraVia
                // statics, not Workspace fields.
                case "LinesBetweenCells":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.LinesBetweenCells);
                    break;
                case "GridOnValuesOnly":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.GridOnValuesOnly);
                    break;
                case "CandleBorderWidth":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.CandleBorderWidth);
                    break;

                // Positive, negative and extreme (PMax/NMax) background and font colours for this
                // block are interleaved with the two bold flags. Case order has no effect, because
                // the switch jumps straight to the matching label.
                case "EvraLor_NMax_Background":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.BackgroundDeltaNMaxColor, true);
                    break;
                case "EvraLor_NMax_FontColor":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.FontDeltaNMaxColor, true);
                    break;
                // This positive bold flag sits between colour entries; its negative counterpart
                // appears at the end of the block.
                case "EvraLor_Positive_FontBold":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.FontDBold_Positive);
                    break;
                case "EvraLor_Negative_Background":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.BackgroundDeltaNColor, true);
                    break;
                case "EvraLor_Negative_FontColor":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.FontDeltaNColor, true);
                    break;
                case "EvraLor_Positive_Background":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.BackgroundDeltaPColor, true);
                    break;
                case "EvraLor_Positive_FontColor":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.FontDeltaPColor, true);
                    break;
                case "EvraLor_PMax_Background":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.BackgroundDeltaPMaxColor, true);
                    break;
                case "EvraLor_PMax_FontColor":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.FontDeltaPMaxColor, true);
                    break;
                case "EvraLor_Negative_FontBold":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.FontDBold_Negative);
                    break;

                // Time-panel and price-panel colours, including the current-price marker and the
                // separators, each have their own key. All of them are read with the true argument
                // into Workspace fields.
                case "TimePanel_Background":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.BackgroundColor_TimePanel, true);
                    break;
                case "TimePanel_VolumeColor":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.FontColor_TimePanel, true);
                    break;
                case "TimePanel_Separators":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.Separators_TimePanel, true);
                    break;
                case "PricePanel_Background":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.BackgroundColor_PricePanel, true);
                    break;
                case "PricePanel_FontColor":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.FontColor_PricePanel, true);
                    break;
                case "PricePanel_CurrentPrice_Background":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.Background_CurrentPrice, true);
                    break;
                case "PricePanel_CurrentPrice_FontColor":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.FontColor_CurrentPrice, true);
                    break;
                case "PricePanel_Separators":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.Separators_PricePanel, true);
                    break;

                // Navigation-panel colours use the true argument. The panel height further down is
                // numeric and uses the plain form.
                case "NavigationPanel_Background":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.BackgroundColor_NavPanel, true);
                    break;
                case "NavigationPanel_Window_Background":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.BackgroundColor_NavWindow, true);
                    break;
                case "NavigationPanel_Window_ActiveArea":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.ActiveWindowColor_NavWindow, true);
                    break;
                // The prefix of this key is spelled differently from its neighbours'. Matching is
                // exact, so only a stored name with this same spelling reaches
                // ActiveWindowRect_NavWindow.
                case "NagivationPanel_Window_ActiveRect":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.ActiveWindowRect_NavWindow, true);
                    break;
                case "NavigationPanel_Chart_Color":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.ChartColor_NavPanel, true);
                    break;
                case "NavigationPanel_Height":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.NavPanelHeight);
                    break;

                // Three horizontal and three vertical line colours plus one border colour per
                // orientation. All are TorraVia statics, and each slot number is its own key.
                case "Horizontal_Line_Color1":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Horizontal_Line_Color1, true);
                    break;
                case "Horizontal_Line_Color2":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Horizontal_Line_Color2, true);
                    break;
                case "Horizontal_Line_Color3":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Horizontal_Line_Color3, true);
                    break;
                case "Vertical_Line_Color1":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Vertical_Line_Color1, true);
                    break;
                case "Vertical_Line_Color2":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Vertical_Line_Color2, true);
                    break;
                case "Vertical_Line_Color3":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Vertical_Line_Color3, true);
                    break;
                case "BorderColor_HorizontalLine":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.BorderColor_HorizontalLine, true);
                    break;
                case "BorderColor_VerticalLine":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.BorderColor_VerticalLine, true);
                    break;

                // Footer panel colours come in pairs: a normal background and a Max background for
                // each of volume, positive delta, negative delta, cumulative, min and max delta.
                // Loading one of a pair does not derive or change the other.
                case "VD_Volume_Background":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.PanelVolumeBG, true);
                    break;
                case "VD_DeltaPos_Background":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.PanelDeltaPosBG, true);
                    break;
                case "VD_DeltaNeg_Background":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.PanelDeltaNegBG, true);
                    break;
                case "VD_CumDelta_Background":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.PanelCumDeltaBG, true);
                    break;
                case "VD_MinDelta_Background":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.PanelMinDeltaBG, true);
                    break;
                case "VD_MaxDelta_Background":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.PanelMaxDeltaBG, true);
                    break;
                case "VD_Volume_MaxBackground":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.PanelVolumeMaxBG, true);
                    break;
                case "VD_DeltaPos_MaxBackground":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.PanelDeltaPosMaxBG, true);
                    break;
                case "VD_DeltaNeg_MaxBackground":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.PanelDeltaNegMaxBG, true);
                    break;
                case "VD_CumDelta_MaxBackground":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.PanelCumDeltaMaxBG, true);
                    break;
                case "VD_MinDelta_MaxBackground":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.PanelMinDeltaMaxBG, true);
                    break;
                case "VD_MaxDelta_MaxBackground":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.PanelMaxDeltaMaxBG, true);
                    break;
                // Histogram colours follow the same pairing, with one extra background colour per
                // histogram. The cumulative-delta histogram splits into bear and bull colours
                // instead of normal and max.
                case "VD_VolumeHist_Background":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.PanelVolumeHistBackground, true);
                    break;
                case "VD_VolumeHist_MaxBackground":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.PanelVolumeHistMaxBackground, true);
                    break;
                case "VD_VolumeHist_BgColor":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.PanelVolumeHistBgColor, true);
                    break;
                case "VD_DeltaPosHist_Background":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.PanelDeltaPosHistBackground, true);
                    break;
                case "VD_DeltaPosHist_MaxBackground":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.PanelDeltaPosHistMaxBackground, true);
                    break;
                case "VD_DeltaNegHist_Background":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.PanelDeltaNegHistBackground, true);
                    break;
                case "VD_DeltaNegHist_MaxBackground":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.PanelDeltaNegHistMaxBackground, true);
                    break;
                case "VD_DeltaHist_BgColor":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.PanelDeltaHistBgColor, true);
                    break;
                case "VD_CumDeltaBearHist_Background":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.PanelCumDeltaBearHistBackground, true);
                    break;
                case "VD_CumDeltaBullHist_Background":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.PanelCumDeltaBullHistBackground, true);
                    break;
                case "VD_CumDeltaHist_BgColor":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.PanelCumDeltaHistBgColor, true);
                    break;
                // Footer panel font colours and the separator colour close this block; all are
                // Workspace fields read with the true argument.
                case "VD_Panel_Volume_FontColor":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.PanelVolumeColor, true);
                    break;
                case "VD_Panel_Delta_Positive_FontColor":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.PanelDeltaPositiveColor, true);
                    break;
                case "VD_Panel_Delta_Negative_FontColor":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.PanelDeltaNegativeColor, true);
                    break;
                case "VD_Separator":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Workspace.PanelVDSeparator, true);
                    break;

                // The summary indicator switches form one set, and the footer switches further
                // down are a separate set of fields. A key from one set never changes a field of
                // the other.
                case "Summary_Indicator_Volumes":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Summary_Volume);
                    break;
                case "Summary_Indicator_Delta":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Summary_Delta);
                    break;
                case "Summary_Indicator_CumDelta":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Summary_CumDelta);
                    break;
                case "Summary_Indicator_DeltaMinMax":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Summary_DeltaMinMax);
                    break;
                case "Summary_Indicator_Date":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Summary_Date);
                    break;
                case "Summary_Indicator_Time":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Summary_Time);
                    break;
                    
                // Day and week reset flags are independent keys. Both can be set, and this method
                // does not make them exclusive.
                case "Reset_CumDelta_NewDay":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Reset_CumDelta_NewDay);
                    break;
                case "Reset_CumDelta_NewWeek":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Reset_CumDelta_NewWeek);
                    break;

                // The footer has the same six indicator switches as the summary, plus three
                // histogram switches and their heights.
                case "Footer_Indicator_Volumes":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Footer_Volume);
                    break;
                case "Footer_Indicator_Delta":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Footer_Delta);
                    break;
                case "Footer_Indicator_CumDelta":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Footer_CumDelta);
                    break;
                case "Footer_Indicator_DeltaMinMax":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Footer_DeltaMinMax);
                    break;
                case "Footer_Indicator_Date":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Footer_Date);
                    break;
                case "Footer_Indicator_Time":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Footer_Time);
                    break;
                case "Footer_Indicator_Volumes_Histogram":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Footer_Volume_Histogram);
                    break;
                case "Footer_Indicator_Delta_Histogram":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Footer_Delta_Histogram);
                    break;
                case "Footer_Indicator_CumDelta_Histogram":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Footer_CumDelta_Histogram);
                    break;
                // The keys say "Default" but the target fields do not. The heights are stored as
                // given, with no minimum applied here.
                case "Footer_Default_VolumeHistogram_Height":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Footer_VolumeHistogram_Height);
                    break;
                case "Footer_Default_DeltaHistogram_Height":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Footer_DeltaHistogram_Height);
                    break;
                case "Footer_Default_CumDeltaHistogram_Height":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Footer_CumDeltaHistogram_Height);
                    break;

                // These two keys are all lower case and match only in that form. Nothing here
                // keeps summaryfontsize at or above MinSummaryFontSize; each is stored
                // independently.
                case "summaryheight":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.summaryheight);
                    break;
                case "summaryfontsize":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.summaryfontsize);
                    break;
                case "MinSummaryFontSize":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.MinSummaryFontSize);
                    break;

                // Several imbalance keys map to differently named fields (show, data type and
                // calculate mode). The key literal must stay as is to keep reading existing
                // settings.
                case "Imbalance_Show":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Imbalance_Show_onTheChart);
                    break;
                case "Imbalance_Type_Data":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Source_Data);
                    break;
                case "Imbalance_Calculate_Mode":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Calculatemode);
                    break;
                case "Imbalance_Major_LowestValue":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Imbalance_Major_LowestValue);
                    break;
                case "Imbalance_DefaultMinor_Value":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.ImbalanceMinorValue);
                    break;
                case "Imbalance_DefaultMajor_Value":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.ImbalanceMajorValue);
                    break;
                // The ratio is stored at ten times its working value and scaled down right after
                // loading.
                case "Imbalance_RatioK":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Imbalance_Current_RatioK);
                    // Divides whatever the field holds after the call. If the call writes 25 into
                    // a floating-point field, it becomes 2.5; in an integer field it would
                    // truncate to 2. If the call leaves the field untouched, the old value is
                    // divided again, so the same key seen twice can shrink it further.
                    TorraVia.Imbalance_Current_RatioK /= 10;
                    break;
                case "Imbalance_Color_ASK":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Imbalance_Color_ASK, true);
                    break;
                case "Imbalance_Color_BID":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Imbalance_Color_BID, true);
                    break;
                // The outer and inner border, mark, line and empty-cell switches use the
                // two-argument form. Unlike the imbalance colours, they are not read with the true
                // argument.
                case "Imbalance_OutBorder":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Imbalance_OutBorder);
                    break;
                case "Imbalance_InBorder":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Imbalance_InBorder);
                    break;
                case "Imbalance_Mark":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Imbalance_Mark);
                    break;
                case "Imbalance_Line":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Imbalance_Line);
                    break;
                case "Keep_Imbalance_Lines":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Keep_Imbalance_Lines);
                    break;
                case "Imbalance_OnPeaks":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Imbalance_OnPeaks);
                    break;
                case "Imbalance_Show_EmptyCell":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Imbalance_Show_EmptyCell);
                    break;
                case "Imbalance_Highlight_OnPOC":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Imbalance_Highlight_OnPOC);
                    break;
                // The colour for highlighting on the point of control is the only true-argument
                // entry in this tail group.
                case "Imbalance_Highlight_OnPOC_Color":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Imbalance_Highlight_OnPOC_Color, true);
                    break;

                // The alternative imbalance settings are a parallel, separately stored set. Its
                // minor and major keys drop the "_Value" suffix the main set uses, and it has no
                // border, mark or empty-cell entries in this switch.
                case "Alternative_Imbalance_Show":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Alternative_Imbalance_Show);
                    break;
                case "Alternative_Imbalance_Type_Data":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Alternative_Source_Data);
                    break;
                case "Alternative_Imbalance_Calculate_Mode":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Alternative_Imbalance_Calculate_Mode);
                    break;
                case "Alternative_Imbalance_Major_LowestValue":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Alternative_Imbalance_Major_LowestValue);
                    break;
                case "Alternative_Imbalance_DefaultMinor":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Alternative_ImbalanceMinorValue);
                    break;
                case "Alternative_Imbalance_DefaultMajor":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Alternative_ImbalanceMajorValue);
                    break;
                // Same tenfold storage as the main ratio, into its own field.
                case "Alternative_Imbalance_RatioK":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Alternative_Imbalance_Current_RatioK);
                    // The same rules apply as for the main ratio: integer fields truncate, and
                    // repeated or unwritten loads divide the held value again.
                    TorraVia.Alternative_Imbalance_Current_RatioK /= 10;
                    break;
                case "Alternative_Imbalance_Color_ASK":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Alternative_Imbalance_Color_ASK, true);
                    break;
                case "Alternative_Imbalance_Color_BID":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Alternative_Imbalance_Color_BID, true);
                    break;
                case "Alternative_Imbalance_Line":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Alternative_Imbalance_Line);
                    break;
                // The key puts "Alternative" first and "Lines" in the plural, while the field is
                // Keep_Alternative_Imbalance_Line. Match on the literal, not the field name.
                case "Alternative_Keep_Imbalance_Lines":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Keep_Alternative_Imbalance_Line);
                    break;
                case "Alternative_Imbalance_OnPeaks":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Alternative_Imbalance_OnPeaks);
                    break;
                case "Alternative_Imbalance_Highlight_OnPOC":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Alternative_Imbalance_Highlight_OnPOC);
                    break;
                case "Alternative_Imbalance_Highlight_OnPOC_Color":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Alternative_Imbalance_Highlight_OnPOC_Color, true);
                    break;

                // This key must keep its trailing underscore to match. The two minimum-value keys
                // feed the Custom minor and major fields.
                case "Unfinished_Auctions_Show_":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Unfinished_Auctions_Show);
                    break;
                case "Unfinished_Auction_Min_Minor_Value":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Unfinished_Auction_CustomMinor_Value);
                    break;
                case "Unfinished_Auction_Min_Major_Value":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Unfinished_Auction_CustomMajor_Value);
                    break;
                case "UnfinishedAuction_Color_Ask":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.UnfinishedAuction_Color_Ask, true);
                    break;
                case "UnfinishedAuction_Color_Bid":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.UnfinishedAuction_Color_Bid, true);
                    break;

                // The volume profile's key feeds the MarketProfile_ field, while the delta
                // profile's key matches its field name. Both are independent switches.
                case "VolumeProfile_Show":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.MarketProfile_Show_onTheChart);
                    break;
                case "DeltaProfile_Show":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.DeltaProfile_Show_onTheChart);
                    break;
                // The profile data key selects ProfilePeriod. The custom start hour and minute
                // below are stored without range checks, so they are used as loaded.
                case "Profile_Data":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.ProfilePeriod);
                    break;
                // Hour and minute are separate keys. A start time needs both entries, and one
                // loaded without the other keeps the previous value of the missing part.
                case "Custom_StartHour":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.CustomStartHour);
                    break;
                case "Custom_StartMin":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.CustomStartMin);
                    break;
                case "VolumeProfile_Histogram_Mode":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.VolumeProfile_Histogram_Mode);
                    break;
                case "DeltaProfile_Histogram_Mode":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.DeltaProfile_Histogram_Mode);
                    break;
                case "MarketProfileFont":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.MarketProfileFont, true);
                    break;
                case "MarketProfileBackground":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.MarketProfileBackground, true);
                    break;
                case "DeltaProfileBackground":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.DeltaProfileBackground, true);
                    break;
                case "ProfilePointer_Color":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.ProfilePointer_Color, true);
                    break;
                // Profile widths are numeric and use the plain form; the profile background and
                // value-area colours around them use the true argument.
                case "VolumeProfile_width":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.VolumeProfile_width);
                    break;
                case "DeltaProfile_width":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.DeltaProfile_width);
                    break;
                case "VolumeProfileBGColor":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.VolumeProfileBGColor, true);
                    break;
                case "DeltaABProfileBGColor":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.DeltaABProfileBGColor, true);
                    break;
                case "VolumeProfileVAColor":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.VolumeProfileVAColor, true);
                    break;
                // The value-area switch and its percentage belong to the market profile. The
                // separate ValueAreaPercent key further down writes a different field, and nothing
                // here keeps the two equal.
                case "MarketProfile_ValueArea":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.MarketProfile_ValueArea);
                    break;
                case "MarketProfile_ValueAreaPercent":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.MarketProfile_ValueAreaPercent);
                    break;
                case "MarketProfileVABackground":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.MarketProfileVABackground, true);
                    break;
                case "HorizontalLine_Until_Chart":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.HorizontalLine_Until_Chart);
                    break;
                case "Show_VAH_VAL":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Show_VAH_VAL);
                    break;
                // The key says "_in_Profiles" while the field says "_for_Profiles". This flag is
                // separate from the chart-wide Show_VAH_VAL above.
                case "Show_VAH_VAL_in_Profiles":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.Show_VAH_VAL_for_Profiles);
                    break;
                case "ValueAreaPercent":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.ValueAreaPercent);
                    break;
                case "ValueArea_Color":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.ValueArea_Color, true);
                    break;

                // There are ten numbered chart-type slots, each with its own key and field. They
                // are unrelated here to the "_ChartType" key, which fills TorraVia.ChartType, and
                // loading one slot never touches the others.
                case "ChartType_1":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.ChartType_1);
                    break;
                case "ChartType_2":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.ChartType_2);
                    break;
                case "ChartType_3":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.ChartType_3);
                    break;
                case "ChartType_4":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.ChartType_4);
                    break;
                case "ChartType_5":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.ChartType_5);
                    break;
                case "ChartType_6":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.ChartType_6);
                    break;
                case "ChartType_7":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.ChartType_7);
                    break;
                case "ChartType_8":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.ChartType_8);
                    break;
                case "ChartType_9":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.ChartType_9);
                    break;
                case "ChartType_10":
                    ((TorraVia)Application.Current.MainWindow).PassSettingsToVar(value, ref TorraVia.ChartType_10);
                    break;
            }
        }
    }
}
