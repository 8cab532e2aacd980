/*
 * Handles two events of the About window. Saving settings runs as a fixed sequence: the user picks
 * a target in a save dialog, then the code reads the static members of TorraVia and
 * TorraVia.Workspace. Each setting is paired with a literal key through PrepareSettingToSave and
 * written as one line of a text file. A message box then reports success or failure. Clicking a
 * label opens a web page in the system's default handler. The two handlers share no state; the
 * save handler depends only on the current values held by TorraVia when it runs.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SolreRa
{
    /// <summary>
    /// Logica di interazione per About.xaml
    /// </summary>
    public partial class About : Window
    {
        /// <summary>
        /// Runs when the save button is clicked. The order of steps matters: the user chooses a
        /// file, the file is created, every setting is written in a fixed order, and the writer is
        /// closed. The success message appears only if all of that finished without an exception. A
        /// thrown exception anywhere in the sequence jumps to the catch block, so the success
        /// message and the error message never both appear for one click.
        /// </summary>
        private void SaveToFile_Click(object sender, RoutedEventArgs e)
        {

            // This is the WPF-era dialog from Microsoft.Win32, not the WinForms one. Its
            // ShowDialog returns a nullable bool instead of a DialogResult, which is why the
            // result is held as bool? below.
            SaveFileDialog dlg = new SaveFileDialog();
            // When the user types a name with no extension, the dialog appends ".set". For
            // example, typing "gold" yields a FileName ending in "gold.set".
            dlg.DefaultExt = ".set";
            // The filter string alternates a display label and a pattern, separated by '|'. That
            // gives two entries: the first, the default, shows only *.set files, and the second
            // shows all files.
            dlg.Filter = "MetaTrader Preset (*.set)|*.set|All Files|*.*";

            // Blocks until the dialog closes. On confirmation, dlg.FileName holds the full chosen
            // path, and the rest of the method relies on it.
            bool? result = dlg.ShowDialog();

            // Cancelling or closing the dialog yields false, so the method leaves before any file
            // is created or overwritten.
            if (result == false)
            {
                return;
            }

            // Everything from creating the file through closing it and showing the confirmation
            // sits inside one try. A failure in any PrepareSettingToSave call, write, or close
            // ends up in the same generic error message.
            try
            {
                // File.CreateText opens the path for UTF-8 text writing. It creates the file if it
                // is absent and truncates it if it exists, so an earlier preset at the same path
                // is replaced, not appended to.
                StreamWriter settings = System.IO.File.CreateText(dlg.FileName);

                // Each call writes exactly one line, so line order in the file follows statement
                // order. The key text is a literal and does not always match the member it reads:
                // here "MetaTrader_GMT" comes from EvraLorApp_GMT. Renaming a property leaves the
                // file unchanged, while editing a key string changes what the file carries.
                settings.WriteLine(PrepareSettingToSave("MetaTrader_GMT", TorraVia.EvraLorApp_GMT));
                settings.WriteLine(PrepareSettingToSave("_ChartType", TorraVia.ChartType));
                settings.WriteLine(PrepareSettingToSave("_MaxValues_Calculation_Period", ((int)TorraVia.MaxValues_Calculation_Period).ToString()));
                settings.WriteLine(PrepareSettingToSave("_Profile_session_global", TorraVia.Profile_session_global));
                settings.WriteLine(PrepareSettingToSave("_ValuesToShow", ((int)TorraVia.ValuesToShow).ToString()));
                // From here, settings come from TorraVia.Workspace as well as from TorraVia
                // directly. Both are read at the moment of saving, so the file reflects the
                // current state, not any earlier one.
                settings.WriteLine(PrepareSettingToSave("TopPercent", TorraVia.Workspace.TopPercent));
                settings.WriteLine(PrepareSettingToSave("MajorPercent", TorraVia.Workspace.MajorPercent));
                settings.WriteLine(PrepareSettingToSave("MinorPercent", TorraVia.Workspace.MinorPercent));
                // The key ends in "_koef" while the member is named TopValue_k. This is another
                // case where key and member name differ and must be kept apart when editing.
                settings.WriteLine(PrepareSettingToSave("TopValue_koef", TorraVia.Workspace.TopValue_k));
                settings.WriteLine(PrepareSettingToSave("COT", TorraVia.COT));
                settings.WriteLine(PrepareSettingToSave("COT_Color", TorraVia.COT_Color));
                settings.WriteLine(PrepareSettingToSave("COT_Border", TorraVia.COT_Border));
                // This value and most that follow are passed to PrepareSettingToSave as they are
                // held, without conversion here. Any formatting of numbers, flags or colors
                // therefore happens inside that method.
                settings.WriteLine(PrepareSettingToSave("TimeFrame_in_Minutes", TorraVia.TimeFrame_in_Minutes));
                settings.WriteLine(PrepareSettingToSave("Maximize_Mode", TorraVia.Maximize_Mode));
                settings.WriteLine(PrepareSettingToSave("_Online_Bar", TorraVia.Online_Bar));
                settings.WriteLine(PrepareSettingToSave("Reverse_6C_to_USDCAD", TorraVia.Reverse_6C_to_USDCAD));
                settings.WriteLine(PrepareSettingToSave("Reverse_6J_to_USDJPY", TorraVia.Reverse_6J_to_USDJPY));
                settings.WriteLine(PrepareSettingToSave("Reverse_6M_to_USDMXN", TorraVia.Reverse_6M_to_USDMXN));
                settings.WriteLine(PrepareSettingToSave("Reverse_6S_to_USDCHF", TorraVia.Reverse_6S_to_USDCHF));

                // These four zoom and size keys are named "Chart…" in the file but read
                // TickMultiplier, HorizontZoom, VerticalZoom and FontSize from the workspace.
                settings.WriteLine(PrepareSettingToSave("ChartTickMultiplier", TorraVia.Workspace.TickMultiplier));
                settings.WriteLine(PrepareSettingToSave("ChartCellWidthZoom", TorraVia.Workspace.HorizontZoom));
                settings.WriteLine(PrepareSettingToSave("ChartCellHeightZoom", TorraVia.Workspace.VerticalZoom));
                settings.WriteLine(PrepareSettingToSave("ChartCellFontZoom", TorraVia.Workspace.FontSize));
                settings.WriteLine(PrepareSettingToSave("LinesBetweenCells", TorraVia.LinesBetweenCells));
                settings.WriteLine(PrepareSettingToSave("GridOnValuesOnly", TorraVia.GridOnValuesOnly));
                settings.WriteLine(PrepareSettingToSave("CandleBorderWidth", TorraVia.CandleBorderWidth));

                settings.WriteLine(PrepareSettingToSave("Cluster_Bull_Color", TorraVia.Workspace.BullColor));
                settings.WriteLine(PrepareSettingToSave("Cluster_Bear_Color", TorraVia.Workspace.BearColor));
                settings.WriteLine(PrepareSettingToSave("BorderLineColor", TorraVia.BorderLineColor));
                settings.WriteLine(PrepareSettingToSave("GridLineColor", TorraVia.GridLineColor));
                settings.WriteLine(PrepareSettingToSave("CellProfileStrokeColor", TorraVia.CellProfileStrokeColor));

                settings.WriteLine(PrepareSettingToSave("Background_Color", TorraVia.Workspace.BackgroundColor));
                settings.WriteLine(PrepareSettingToSave("Cluster_LowV_Background", TorraVia.Workspace.ClusterBackground));
                settings.WriteLine(PrepareSettingToSave("Cluster_LowV_FontColor", TorraVia.Workspace.ClusterFontColor));

                settings.WriteLine(PrepareSettingToSave("Cluster_MinorV_Background", TorraVia.Workspace.BackgroundVColor_Minor));
                settings.WriteLine(PrepareSettingToSave("Cluster_MajorV_Background", TorraVia.Workspace.BackgroundVColor_Major));

                settings.WriteLine(PrepareSettingToSave("Cluster_AboveMajorV_Background", TorraVia.Workspace.BackgroundVColor_AboveMajor));
                settings.WriteLine(PrepareSettingToSave("Cluster_TopV_Background", TorraVia.Workspace.BackgroundVColor_TopMajor));

                settings.WriteLine(PrepareSettingToSave("Cluster_Minor_Major_FontColor", TorraVia.Workspace.FontVColor_MinorMajor));

                settings.WriteLine(PrepareSettingToSave("Cluster_Above_Major_FontColor", TorraVia.Workspace.FontVColor_AboveMajor));
                settings.WriteLine(PrepareSettingToSave("Cluster_Top_Major_FontColor", TorraVia.Workspace.FontVColor_TopMajor));

                settings.WriteLine(PrepareSettingToSave("Cluster_Minor_Major_Font_Bold", TorraVia.Workspace.FontVBold_MinorMajor));
                settings.WriteLine(PrepareSettingToSave("Cluster_Above_Major_Font_Bold", TorraVia.Workspace.FontVBold_AboveMajor));
                settings.WriteLine(PrepareSettingToSave("Cluster_TopV_Font_Bold", TorraVia.Workspace.FontVBold_TopMajor));

                settings.WriteLine(PrepareSettingToSave("EvraLor_NMax_Background", TorraVia.Workspace.BackgroundDeltaNMaxColor));
                settings.WriteLine(PrepareSettingToSave("EvraLor_NMax_FontColor", TorraVia.Workspace.FontDeltaNMaxColor));

                settings.WriteLine(PrepareSettingToSave("EvraLor_Positive_FontBold", TorraVia.Workspace.FontDBold_Positive));
                settings.WriteLine(PrepareSettingToSave("EvraLor_Negative_Background", TorraVia.Workspace.BackgroundDeltaNColor));
                settings.WriteLine(PrepareSettingToSave("EvraLor_Negative_FontColor", TorraVia.Workspace.FontDeltaNColor));

                settings.WriteLine(PrepareSettingToSave("EvraLor_Positive_Background", TorraVia.Workspace.BackgroundDeltaPColor));
                settings.WriteLine(PrepareSettingToSave("EvraLor_Positive_FontColor", TorraVia.Workspace.FontDeltaPColor));

                settings.WriteLine(PrepareSettingToSave("EvraLor_PMax_Background", TorraVia.Workspace.BackgroundDeltaPMaxColor));
                settings.WriteLine(PrepareSettingToSave("EvraLor_PMax_FontColor", TorraVia.Workspace.FontDeltaPMaxColor));
                settings.WriteLine(PrepareSettingToSave("EvraLor_Negative_FontBold", TorraVia.Workspace.FontDBold_Negative));

                settings.WriteLine(PrepareSettingToSave("TimePanel_Background", TorraVia.Workspace.BackgroundColor_TimePanel));
                settings.WriteLine(PrepareSettingToSave("TimePanel_VolumeColor", TorraVia.Workspace.FontColor_TimePanel));
                settings.WriteLine(PrepareSettingToSave("TimePanel_Separators", TorraVia.Workspace.Separators_TimePanel));
                settings.WriteLine(PrepareSettingToSave("PricePanel_Background", TorraVia.Workspace.BackgroundColor_PricePanel));
                settings.WriteLine(PrepareSettingToSave("PricePanel_FontColor", TorraVia.Workspace.FontColor_PricePanel));
                settings.WriteLine(PrepareSettingToSave("PricePanel_CurrentPrice_Background", TorraVia.Workspace.Background_CurrentPrice));
                settings.WriteLine(PrepareSettingToSave("PricePanel_CurrentPrice_FontColor", TorraVia.Workspace.FontColor_CurrentPrice));
                settings.WriteLine(PrepareSettingToSave("PricePanel_Separators", TorraVia.Workspace.Separators_PricePanel));

                settings.WriteLine(PrepareSettingToSave("NavigationPanel_Background", TorraVia.Workspace.BackgroundColor_NavPanel));
                settings.WriteLine(PrepareSettingToSave("NavigationPanel_Window_Background", TorraVia.Workspace.BackgroundColor_NavWindow));
                settings.WriteLine(PrepareSettingToSave("NavigationPanel_Window_ActiveArea", TorraVia.Workspace.ActiveWindowColor_NavWindow));
                settings.WriteLine(PrepareSettingToSave("NagivationPanel_Window_ActiveRect", TorraVia.Workspace.ActiveWindowRect_NavWindow));
                settings.WriteLine(PrepareSettingToSave("NavigationPanel_Chart_Color", TorraVia.Workspace.ChartColor_NavPanel));
                settings.WriteLine(PrepareSettingToSave("NavigationPanel_Height", TorraVia.Workspace.NavPanelHeight));

                settings.WriteLine(PrepareSettingToSave("Horizontal_Line_Color1", TorraVia.Horizontal_Line_Color1));
                settings.WriteLine(PrepareSettingToSave("Horizontal_Line_Color2", TorraVia.Horizontal_Line_Color2));
                settings.WriteLine(PrepareSettingToSave("Horizontal_Line_Color3", TorraVia.Horizontal_Line_Color3));
                settings.WriteLine(PrepareSettingToSave("BorderColor_HorizontalLine", TorraVia.BorderColor_HorizontalLine));

                settings.WriteLine(PrepareSettingToSave("Vertical_Line_Color1", TorraVia.Vertical_Line_Color1));
                settings.WriteLine(PrepareSettingToSave("Vertical_Line_Color2", TorraVia.Vertical_Line_Color2));
                settings.WriteLine(PrepareSettingToSave("Vertical_Line_Color3", TorraVia.Vertical_Line_Color3));
                settings.WriteLine(PrepareSettingToSave("BorderColor_VerticalLine", TorraVia.BorderColor_VerticalLine));

                settings.WriteLine(PrepareSettingToSave("VD_Volume_Background", TorraVia.Workspace.PanelVolumeBG));
                settings.WriteLine(PrepareSettingToSave("VD_DeltaPos_Background", TorraVia.Workspace.PanelDeltaPosBG));
                settings.WriteLine(PrepareSettingToSave("VD_DeltaNeg_Background", TorraVia.Workspace.PanelDeltaNegBG));
                settings.WriteLine(PrepareSettingToSave("VD_CumDelta_Background", TorraVia.Workspace.PanelCumDeltaBG));
                settings.WriteLine(PrepareSettingToSave("VD_MinDelta_Background", TorraVia.Workspace.PanelMinDeltaBG));
                settings.WriteLine(PrepareSettingToSave("VD_MaxDelta_Background", TorraVia.Workspace.PanelMaxDeltaBG));
                settings.WriteLine(PrepareSettingToSave("VD_Panel_Volume_FontColor", TorraVia.Workspace.PanelVolumeColor));
                settings.WriteLine(PrepareSettingToSave("VD_Panel_Delta_Positive_FontColor", TorraVia.Workspace.PanelDeltaPositiveColor));
                settings.WriteLine(PrepareSettingToSave("VD_Panel_Delta_Negative_FontColor", TorraVia.Workspace.PanelDeltaNegativeColor));
                settings.WriteLine(PrepareSettingToSave("VD_Separator", TorraVia.Workspace.PanelVDSeparator));

                settings.WriteLine(PrepareSettingToSave("VD_Volume_MaxBackground", TorraVia.Workspace.PanelVolumeMaxBG));
                settings.WriteLine(PrepareSettingToSave("VD_DeltaPos_MaxBackground", TorraVia.Workspace.PanelDeltaPosMaxBG));
                settings.WriteLine(PrepareSettingToSave("VD_DeltaNeg_MaxBackground", TorraVia.Workspace.PanelDeltaNegMaxBG));
                settings.WriteLine(PrepareSettingToSave("VD_CumDelta_MaxBackground", TorraVia.Workspace.PanelCumDeltaMaxBG));
                settings.WriteLine(PrepareSettingToSave("VD_MinDelta_MaxBackground", TorraVia.Workspace.PanelMinDeltaMaxBG));
                settings.WriteLine(PrepareSettingToSave("VD_MaxDelta_MaxBackground", TorraVia.Workspace.PanelMaxDeltaMaxBG));

                // Summary and footer indicator switches are written as two parallel groups with
                // matching suffixes: Volumes, Delta, CumDelta, DeltaMinMax, Date, Time. The two
                // cumulative-delta reset settings sit between the groups.
                settings.WriteLine(PrepareSettingToSave("Summary_Indicator_Volumes", TorraVia.Summary_Volume));
                settings.WriteLine(PrepareSettingToSave("Summary_Indicator_Delta", TorraVia.Summary_Delta));
                settings.WriteLine(PrepareSettingToSave("Summary_Indicator_CumDelta", TorraVia.Summary_CumDelta));
                settings.WriteLine(PrepareSettingToSave("Summary_Indicator_DeltaMinMax", TorraVia.Summary_DeltaMinMax));
                settings.WriteLine(PrepareSettingToSave("Summary_Indicator_Date", TorraVia.Summary_Date));
                settings.WriteLine(PrepareSettingToSave("Summary_Indicator_Time", TorraVia.Summary_Time));
                // Both reset settings are stored as separate lines, so the file can hold any
                // combination of the two, whatever the rest of the program allows.
                settings.WriteLine(PrepareSettingToSave("Reset_CumDelta_NewDay", TorraVia.Reset_CumDelta_NewDay));
                settings.WriteLine(PrepareSettingToSave("Reset_CumDelta_NewWeek", TorraVia.Reset_CumDelta_NewWeek));

                settings.WriteLine(PrepareSettingToSave("Footer_Indicator_Volumes", TorraVia.Footer_Volume));
                settings.WriteLine(PrepareSettingToSave("Footer_Indicator_Delta", TorraVia.Footer_Delta));
                settings.WriteLine(PrepareSettingToSave("Footer_Indicator_CumDelta", TorraVia.Footer_CumDelta));
                settings.WriteLine(PrepareSettingToSave("Footer_Indicator_DeltaMinMax", TorraVia.Footer_DeltaMinMax));
                settings.WriteLine(PrepareSettingToSave("Footer_Indicator_Date", TorraVia.Footer_Date));
                settings.WriteLine(PrepareSettingToSave("Footer_Indicator_Time", TorraVia.Footer_Time));

                // The three histogram switches come first, then the three matching default
                // heights, in the same Volumes, Delta, CumDelta order.
                settings.WriteLine(PrepareSettingToSave("Footer_Indicator_Volumes_Histogram", TorraVia.Footer_Volume_Histogram));
                settings.WriteLine(PrepareSettingToSave("Footer_Indicator_Delta_Histogram", TorraVia.Footer_Delta_Histogram));
                settings.WriteLine(PrepareSettingToSave("Footer_Indicator_CumDelta_Histogram", TorraVia.Footer_CumDelta_Histogram));
                settings.WriteLine(PrepareSettingToSave("Footer_Default_VolumeHistogram_Height", TorraVia.Footer_VolumeHistogram_Height));
                settings.WriteLine(PrepareSettingToSave("Footer_Default_DeltaHistogram_Height", TorraVia.Footer_DeltaHistogram_Height));
                settings.WriteLine(PrepareSettingToSave("Footer_Default_CumDeltaHistogram_Height", TorraVia.Footer_CumDeltaHistogram_Height));

                // These three keys are written in the lower-case or mixed spelling of the members
                // they read. The file keeps that exact spelling.
                settings.WriteLine(PrepareSettingToSave("summaryheight", TorraVia.summaryheight));
                settings.WriteLine(PrepareSettingToSave("summaryfontsize", TorraVia.summaryfontsize));
                settings.WriteLine(PrepareSettingToSave("MinSummaryFontSize", TorraVia.MinSummaryFontSize));

                settings.WriteLine(PrepareSettingToSave("VD_VolumeHist_Background", TorraVia.Workspace.PanelVolumeHistBackground));
                settings.WriteLine(PrepareSettingToSave("VD_VolumeHist_MaxBackground", TorraVia.Workspace.PanelVolumeHistMaxBackground));
                settings.WriteLine(PrepareSettingToSave("VD_VolumeHist_BgColor", TorraVia.Workspace.PanelVolumeHistBgColor));

                settings.WriteLine(PrepareSettingToSave("VD_DeltaPosHist_Background", TorraVia.Workspace.PanelDeltaPosHistBackground));
                settings.WriteLine(PrepareSettingToSave("VD_DeltaPosHist_MaxBackground", TorraVia.Workspace.PanelDeltaPosHistMaxBackground));
                settings.WriteLine(PrepareSettingToSave("VD_DeltaNegHist_Background", TorraVia.Workspace.PanelDeltaNegHistBackground));
                settings.WriteLine(PrepareSettingToSave("VD_DeltaNegHist_MaxBackground", TorraVia.Workspace.PanelDeltaNegHistMaxBackground));
                settings.WriteLine(PrepareSettingToSave("VD_DeltaHist_BgColor", TorraVia.Workspace.PanelDeltaHistBgColor));

                settings.WriteLine(PrepareSettingToSave("VD_CumDeltaBearHist_Background", TorraVia.Workspace.PanelCumDeltaBearHistBackground));
                settings.WriteLine(PrepareSettingToSave("VD_CumDeltaBullHist_Background", TorraVia.Workspace.PanelCumDeltaBullHistBackground));
                settings.WriteLine(PrepareSettingToSave("VD_CumDeltaHist_BgColor", TorraVia.Workspace.PanelCumDeltaHistBgColor));

                // The imbalance group mixes keys that match their members with keys that do not.
                // "Imbalance_Show" reads Imbalance_Show_onTheChart, "Imbalance_Type_Data" reads
                // Source_Data, and "Imbalance_Calculate_Mode" reads Calculatemode.
                settings.WriteLine(PrepareSettingToSave("Imbalance_Show", TorraVia.Imbalance_Show_onTheChart));
                settings.WriteLine(PrepareSettingToSave("Imbalance_Type_Data", TorraVia.Source_Data));
                settings.WriteLine(PrepareSettingToSave("Imbalance_Calculate_Mode", TorraVia.Calculatemode));
                settings.WriteLine(PrepareSettingToSave("Imbalance_Major_LowestValue", TorraVia.Imbalance_Major_LowestValue));
                settings.WriteLine(PrepareSettingToSave("Imbalance_DefaultMajor_Value", TorraVia.ImbalanceMajorValue));
                settings.WriteLine(PrepareSettingToSave("Imbalance_DefaultMinor_Value", TorraVia.ImbalanceMinorValue));
                // The ratio is scaled by 10 and cast to int, so the line carries a whole number. A
                // ratio of 1.5 is written as 15. A ratio of 2.25 becomes 22.5, and the cast
                // truncates it to 22, so digits past the first decimal are dropped.
                settings.WriteLine(PrepareSettingToSave("Imbalance_RatioK", (int)(TorraVia.Imbalance_Current_RatioK * 10)));
                settings.WriteLine(PrepareSettingToSave("Imbalance_Color_ASK", TorraVia.Imbalance_Color_ASK));
                settings.WriteLine(PrepareSettingToSave("Imbalance_Color_BID", TorraVia.Imbalance_Color_BID));
                settings.WriteLine(PrepareSettingToSave("Imbalance_OutBorder", TorraVia.Imbalance_OutBorder));
                settings.WriteLine(PrepareSettingToSave("Imbalance_InBorder", TorraVia.Imbalance_InBorder));
                settings.WriteLine(PrepareSettingToSave("Imbalance_Mark", TorraVia.Imbalance_Mark));
                settings.WriteLine(PrepareSettingToSave("Imbalance_Line", TorraVia.Imbalance_Line));
                settings.WriteLine(PrepareSettingToSave("Keep_Imbalance_Lines", TorraVia.Keep_Imbalance_Lines));
                settings.WriteLine(PrepareSettingToSave("Imbalance_OnPeaks", TorraVia.Imbalance_OnPeaks));
                settings.WriteLine(PrepareSettingToSave("Imbalance_Show_EmptyCell", TorraVia.Imbalance_Show_EmptyCell));
                settings.WriteLine(PrepareSettingToSave("Imbalance_Highlight_OnPOC", TorraVia.Imbalance_Highlight_OnPOC));
                settings.WriteLine(PrepareSettingToSave("Imbalance_Highlight_OnPOC_Color", TorraVia.Imbalance_Highlight_OnPOC_Color));

                // The alternative imbalance settings repeat most of the main imbalance keys with
                // an "Alternative_" prefix. They leave out the border, mark and empty-cell keys.
                // Here DefaultMinor is written before DefaultMajor, the reverse of the main
                // group's order.
                settings.WriteLine(PrepareSettingToSave("Alternative_Imbalance_Show", TorraVia.Alternative_Imbalance_Show));
                settings.WriteLine(PrepareSettingToSave("Alternative_Imbalance_Type_Data", TorraVia.Alternative_Source_Data));
                settings.WriteLine(PrepareSettingToSave("Alternative_Imbalance_Calculate_Mode", TorraVia.Alternative_Imbalance_Calculate_Mode));
                settings.WriteLine(PrepareSettingToSave("Alternative_Imbalance_Major_LowestValue", TorraVia.Alternative_Imbalance_Major_LowestValue));
                settings.WriteLine(PrepareSettingToSave("Alternative_Imbalance_DefaultMinor", TorraVia.Alternative_ImbalanceMinorValue));
                settings.WriteLine(PrepareSettingToSave("Alternative_Imbalance_DefaultMajor", TorraVia.Alternative_ImbalanceMajorValue));
                settings.WriteLine(PrepareSettingToSave("Alternative_Imbalance_RatioK", (int)(TorraVia.Alternative_Imbalance_Current_RatioK * 10)));
                settings.WriteLine(PrepareSettingToSave("Alternative_Imbalance_Color_ASK", TorraVia.Alternative_Imbalance_Color_ASK));
                settings.WriteLine(PrepareSettingToSave("Alternative_Imbalance_Color_BID", TorraVia.Alternative_Imbalance_Color_BID));
                settings.WriteLine(PrepareSettingToSave("Alternative_Imbalance_Line", TorraVia.Alternative_Imbalance_Line));
                // The key puts "Alternative_" first, while the member puts "Keep_" first. Key and
                // member are matched only by this statement.
                settings.WriteLine(PrepareSettingToSave("Alternative_Keep_Imbalance_Lines", TorraVia.Keep_Alternative_Imbalance_Line));
                settings.WriteLine(PrepareSettingToSave("Alternative_Imbalance_OnPeaks", TorraVia.Alternative_Imbalance_OnPeaks));
                settings.WriteLine(PrepareSettingToSave("Alternative_Imbalance_Highlight_OnPOC", TorraVia.Alternative_Imbalance_Highlight_OnPOC));
                settings.WriteLine(PrepareSettingToSave("Alternative_Imbalance_Highlight_OnPOC_Color", TorraVia.Alternative_Imbalance_Highlight_OnPOC_Color));

                // The key keeps its trailing underscore as written. The minimum values are read
                // from members named CustomMinor and CustomMajor but stored under "Min_Minor" and
                // "Min_Major" keys.
                settings.WriteLine(PrepareSettingToSave("Unfinished_Auctions_Show_", TorraVia.Unfinished_Auctions_Show));
                settings.WriteLine(PrepareSettingToSave("Unfinished_Auction_Min_Minor_Value", TorraVia.Unfinished_Auction_CustomMinor_Value));
                settings.WriteLine(PrepareSettingToSave("Unfinished_Auction_Min_Major_Value", TorraVia.Unfinished_Auction_CustomMajor_Value));
                settings.WriteLine(PrepareSettingToSave("UnfinishedAuction_Color_Ask", TorraVia.UnfinishedAuction_Color_Ask));
                settings.WriteLine(PrepareSettingToSave("UnfinishedAuction_Color_Bid", TorraVia.UnfinishedAuction_Color_Bid));

                // "VolumeProfile_Show" reads MarketProfile_Show_onTheChart. The profile period is
                // stored under "Profile_Data". The custom start time is written as separate hour
                // and minute lines.
                settings.WriteLine(PrepareSettingToSave("VolumeProfile_Show", TorraVia.MarketProfile_Show_onTheChart));
                settings.WriteLine(PrepareSettingToSave("DeltaProfile_Show", TorraVia.DeltaProfile_Show_onTheChart));
                settings.WriteLine(PrepareSettingToSave("Profile_Data", TorraVia.ProfilePeriod));
                settings.WriteLine(PrepareSettingToSave("Custom_StartHour", TorraVia.CustomStartHour));
                settings.WriteLine(PrepareSettingToSave("Custom_StartMin", TorraVia.CustomStartMin));
                settings.WriteLine(PrepareSettingToSave("VolumeProfile_Histogram_Mode", TorraVia.VolumeProfile_Histogram_Mode));
                settings.WriteLine(PrepareSettingToSave("DeltaProfile_Histogram_Mode", TorraVia.DeltaProfile_Histogram_Mode));
                settings.WriteLine(PrepareSettingToSave("MarketProfileFont", TorraVia.MarketProfileFont));
                settings.WriteLine(PrepareSettingToSave("MarketProfileBackground", TorraVia.MarketProfileBackground));
                settings.WriteLine(PrepareSettingToSave("DeltaProfileBackground", TorraVia.DeltaProfileBackground));
                settings.WriteLine(PrepareSettingToSave("ProfilePointer_Color", TorraVia.ProfilePointer_Color));
                settings.WriteLine(PrepareSettingToSave("VolumeProfile_width", TorraVia.VolumeProfile_width));
                settings.WriteLine(PrepareSettingToSave("DeltaProfile_width", TorraVia.DeltaProfile_width));
                settings.WriteLine(PrepareSettingToSave("VolumeProfileBGColor", TorraVia.VolumeProfileBGColor));
                settings.WriteLine(PrepareSettingToSave("DeltaABProfileBGColor", TorraVia.DeltaABProfileBGColor));
                settings.WriteLine(PrepareSettingToSave("VolumeProfileVAColor", TorraVia.VolumeProfileVAColor));
                settings.WriteLine(PrepareSettingToSave("MarketProfile_ValueArea", TorraVia.MarketProfile_ValueArea));
                settings.WriteLine(PrepareSettingToSave("MarketProfile_ValueAreaPercent", TorraVia.MarketProfile_ValueAreaPercent));
                settings.WriteLine(PrepareSettingToSave("MarketProfileVABackground", TorraVia.MarketProfileVABackground));

                // The value-area settings appear twice in this file. One pair is here as
                // ValueAreaPercent and ValueArea_Color, and the other sits in the profile group as
                // MarketProfile_ValueAreaPercent and related keys. Each pair reads its own
                // members.
                settings.WriteLine(PrepareSettingToSave("HorizontalLine_Until_Chart", TorraVia.HorizontalLine_Until_Chart));
                settings.WriteLine(PrepareSettingToSave("Show_VAH_VAL", TorraVia.Show_VAH_VAL));
                settings.WriteLine(PrepareSettingToSave("Show_VAH_VAL_in_Profiles", TorraVia.Show_VAH_VAL_for_Profiles));
                settings.WriteLine(PrepareSettingToSave("ValueAreaPercent", TorraVia.ValueAreaPercent));
                settings.WriteLine(PrepareSettingToSave("ValueArea_Color", TorraVia.ValueArea_Color));
                // The ten numbered chart type settings are written last, in ascending order after
                // the single _ChartType written near the top.
                settings.WriteLine(PrepareSettingToSave("ChartType_1", TorraVia.ChartType_1));
                settings.WriteLine(PrepareSettingToSave("ChartType_2", TorraVia.ChartType_2));
                settings.WriteLine(PrepareSettingToSave("ChartType_3", TorraVia.ChartType_3));
                settings.WriteLine(PrepareSettingToSave("ChartType_4", TorraVia.ChartType_4));
                settings.WriteLine(PrepareSettingToSave("ChartType_5", TorraVia.ChartType_5));
                settings.WriteLine(PrepareSettingToSave("ChartType_6", TorraVia.ChartType_6));
                settings.WriteLine(PrepareSettingToSave("ChartType_7", TorraVia.ChartType_7));
                settings.WriteLine(PrepareSettingToSave("ChartType_8", TorraVia.ChartType_8));
                settings.WriteLine(PrepareSettingToSave("ChartType_9", TorraVia.ChartType_9));
                settings.WriteLine(PrepareSettingToSave("ChartType_10", TorraVia.ChartType_10));

                // Close flushes the writer's buffer to disk and releases the file. Only after this
                // has succeeded does the code go on to report success. An exception thrown while
                // flushing still reaches the catch below.
                settings.Close();

                // The full path is split on backslashes, and p[^1] takes the last piece, which is
                // the file name shown to the user. For example, "D:\presets\gold.set" splits into
                // three pieces and displays "gold.set". A path with no backslash comes back whole
                // as the single element.
                string[] p = dlg.FileName.Split("\\");
                // This message is reached only when every write and the close completed, so it
                // confirms the whole file, not part of it.
                MessageBox.Show("Settings successfully saved to a file " + p[^1], "Settings saved");

            }
            catch
            {
                // The catch has no exception variable, so the message is the same whatever failed.
                // A failure can come from opening the path, from converting any setting, from
                // writing, or from closing.
                MessageBox.Show("An error encountered while saving the settings to a file.", "Error");  
            }
        }

        /// <summary>
        /// Handles the preview (tunnelling) mouse-up on the label. It reacts to the button being
        /// released over the label, not to a full click gesture.
        /// </summary>
        private void Label_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // UseShellExecute set to true lets the operating system open the address with its
            // default handler. On .NET Core and later, Process.Start defaults this to false, and a
            // web address then cannot be started as if it were a program file.
            Process.Start(new ProcessStartInfo
            {
                FileName = "https://www.charts.example/orderflow",
                UseShellExecute = true,
                WindowStyle = ProcessWindowStyle.Normal
            });
        }
    }
}
