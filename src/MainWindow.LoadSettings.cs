/*
 * Loads the window's stored display, chart and indicator settings from a per-user registry key
 * into fields of this class and of Workspace, then forces a few chart numbers back into working
 * ranges. Each stored value is read by name and passed, with a ref to its target field, to
 * PassSettingsToVar, which every read shares and which decides how the raw registry object is
 * written into the field. All reads sit in one try block with an empty catch, so a missing key or
 * any failing read silently ends loading and leaves the remaining fields as they were before the
 * call. The range checks run after the try in every case, so zooms, tick multiplier, font size,
 * online bar and navigation panel height end up usable even when nothing was read.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Win32;                      //Class Registry
using System.Net.NetworkInformation;        //Class Ping
using System.Net.Sockets;
using System.Timers;
using System.Security.Cryptography;

namespace SolreRa
{
public partial class MainWindow : System.Windows.Window
{

//==================Настройки =====================//

        public void LoadSettings()
        {
            // LoadSettings changes only fields and does not redraw anything, so code that reads
            // these fields sees the new values only when it next runs. The try covers opening the
            // key as well as every read, and the empty catch hides the cause of any failure,
            // including one raised inside PassSettingsToVar.
            try
            {
                // OpenSubKey with only a name opens the key read-only and returns null when the
                // key does not exist, as on a first run. A using on a null reference is allowed,
                // but the first settings.GetValue call then throws NullReferenceException, which
                // the empty catch swallows, so no field is assigned. The key is disposed when the
                // block exits, including when a read throws.
                using (var settings = Registry.CurrentUser.OpenSubKey(@"Software\EvraLor"))
                {
                    // GetValue returns null for a value name that is not stored, so any single
                    // setting can be absent while the rest still load; what happens to a null or
                    // to a value of an unexpected type is up to PassSettingsToVar. The reads run
                    // top to bottom, so a throw at one read skips every read below it. For
                    // example, a throw while reading ChartType leaves every field from TopPercent
                    // down to ChartType_10 at its previous value.
                    PassSettingsToVar(settings.GetValue("MetaTrader_GMT"), ref MetaTrader_GMT);
                    PassSettingsToVar(settings.GetValue("ChartType"), ref ChartType);
                    // The Workspace targets are passed by ref, which C# allows only for fields and
                    // not for properties, so turning any of these Workspace members into a
                    // property would stop these lines compiling.
                    PassSettingsToVar(settings.GetValue("TopPercent"), ref Workspace.TopPercent);
                    PassSettingsToVar(settings.GetValue("MajorPercent"), ref Workspace.MajorPercent);
                    PassSettingsToVar(settings.GetValue("MinorPercent"), ref Workspace.MinorPercent);
                    // The quoted value names are what tie each field to stored data, and several
                    // differ from the field they fill, as here, where TopValue_koef fills
                    // TopValue_k. Renaming a field leaves stored values reachable, while changing
                    // a quoted name makes the value stored under the old name unreachable.
                    PassSettingsToVar(settings.GetValue("TopValue_koef"), ref Workspace.TopValue_k);
                    PassSettingsToVar(settings.GetValue("COT"), ref COT);
                    // Calls whose target is a colour, like COT_Color and COT_Border, pass a third
                    // argument of false; other targets such as COT_Bold and TimeFrame_in_Minutes
                    // leave it out. Follow the same pattern when adding a setting of the same
                    // kind.
                    PassSettingsToVar(settings.GetValue("COT_Color"), ref COT_Color, false);
                    PassSettingsToVar(settings.GetValue("COT_Border"), ref COT_Border, false);
                    PassSettingsToVar(settings.GetValue("COT_Bold"), ref COT_Bold);
                    PassSettingsToVar(settings.GetValue("TimeFrame_in_Minutes"), ref TimeFrame_in_Minutes);
                    // TickMultiplier, HorizontZoom, VerticalZoom and FontSize, loaded on these
                    // four lines, are the values checked against ranges after the try, so an
                    // out-of-range stored number is replaced before the method returns.
                    PassSettingsToVar(settings.GetValue("ChartTickMultiplier"), ref Workspace.TickMultiplier);
                    PassSettingsToVar(settings.GetValue("ChartCellWidthZoom"), ref Workspace.HorizontZoom);
                    PassSettingsToVar(settings.GetValue("ChartCellHeightZoom"), ref Workspace.VerticalZoom);
                    // The stored name is ChartCellFontZoom, but the target is Workspace.FontSize,
                    // which the check after the try resets to 12 when it is at most 0 or above 80.
                    PassSettingsToVar(settings.GetValue("ChartCellFontZoom"), ref Workspace.FontSize);
                    PassSettingsToVar(settings.GetValue("Maximize_Mode"), ref Maximize_Mode);
                    PassSettingsToVar(settings.GetValue("Online_Bar"), ref Online_Bar);
                    // The four Reverse_ values are each read from their own name; this method
                    // applies no link or consistency check between them.
                    PassSettingsToVar(settings.GetValue("Reverse_6C_to_USDCAD"), ref Reverse_6C_to_USDCAD);
                    PassSettingsToVar(settings.GetValue("Reverse_6J_to_USDJPY"), ref Reverse_6J_to_USDJPY);
                    PassSettingsToVar(settings.GetValue("Reverse_6M_to_USDMXN"), ref Reverse_6M_to_USDMXN);
                    PassSettingsToVar(settings.GetValue("Reverse_6S_to_USDCHF"), ref Reverse_6S_to_USDCHF);
                    // The long run of Workspace colour reads from here to VD_Separator gets no
                    // range or format check in this method after reading; each takes whatever
                    // PassSettingsToVar writes.
                    PassSettingsToVar(settings.GetValue("Cluster_Bull_Color"), ref Workspace.BullColor, false);
                    PassSettingsToVar(settings.GetValue("Cluster_Bear_Color"), ref Workspace.BearColor, false);
                    PassSettingsToVar(settings.GetValue("Cluster_Shadow_Color"), ref Workspace.ShadowColor, false);
                    PassSettingsToVar(settings.GetValue("Background_Color"), ref Workspace.BackgroundColor, false);
                    PassSettingsToVar(settings.GetValue("LinesBetweenCells"), ref LinesBetweenCells);
                    PassSettingsToVar(settings.GetValue("Cluster_LowV_Background"), ref Workspace.ClusterBackground, false);
                    PassSettingsToVar(settings.GetValue("Cluster_LowV_FontColor"), ref Workspace.ClusterFontColor, false);
                    PassSettingsToVar(settings.GetValue("Cluster_MinorV_Background"), ref Workspace.BackgroundVColor_Minor, false);
                    PassSettingsToVar(settings.GetValue("Cluster_MajorV_Background"), ref Workspace.BackgroundVColor_Major, false);
                    PassSettingsToVar(settings.GetValue("Cluster_AboveMajorV_Background"), ref Workspace.BackgroundVColor_AboveMajor, false);
                    PassSettingsToVar(settings.GetValue("Cluster_TopV_Background"), ref Workspace.BackgroundVColor_TopMajor, false);
                    PassSettingsToVar(settings.GetValue("Cluster_Minor_Major_FontColor"), ref Workspace.FontVColor_MinorMajor, false);
                    PassSettingsToVar(settings.GetValue("Cluster_Above_Major_FontColor"), ref Workspace.FontVColor_AboveMajor, false);
                    PassSettingsToVar(settings.GetValue("Cluster_Top_Major_FontColor"), ref Workspace.FontVColor_TopMajor, false);
                    PassSettingsToVar(settings.GetValue("Cluster_Minor_Major_Font_Bold"), ref Workspace.FontVBold_MinorMajor);
                    PassSettingsToVar(settings.GetValue("Cluster_Above_Major_Font_Bold"), ref Workspace.FontVBold_AboveMajor);
                    PassSettingsToVar(settings.GetValue("Cluster_TopV_Font_Bold"), ref Workspace.FontVBold_TopMajor);
                    PassSettingsToVar(settings.GetValue("EvraLor_NMax_Background"), ref Workspace.BackgroundDeltaNMaxColor, false);
                    PassSettingsToVar(settings.GetValue("EvraLor_NMax_FontColor"), ref Workspace.FontDeltaNMaxColor, false);
                    PassSettingsToVar(settings.GetValue("EvraLor_Positive_FontBold"), ref Workspace.FontDBold_Positive);
                    PassSettingsToVar(settings.GetValue("EvraLor_Negative_Background"), ref Workspace.BackgroundDeltaNColor, false);
                    PassSettingsToVar(settings.GetValue("EvraLor_Negative_FontColor"), ref Workspace.FontDeltaNColor, false);
                    PassSettingsToVar(settings.GetValue("EvraLor_Positive_Background"), ref Workspace.BackgroundDeltaPColor, false);
                    PassSettingsToVar(settings.GetValue("EvraLor_Positive_FontColor"), ref Workspace.FontDeltaPColor, false);
                    PassSettingsToVar(settings.GetValue("EvraLor_PMax_Background"), ref Workspace.BackgroundDeltaPMaxColor, false);
                    PassSettingsToVar(settings.GetValue("EvraLor_PMax_FontColor"), ref Workspace.FontDeltaPMaxColor, false);
                    PassSettingsToVar(settings.GetValue("EvraLor_Negative_FontBold"), ref Workspace.FontDBold_Negative);
                    PassSettingsToVar(settings.GetValue("TimePanel_Background"), ref Workspace.BackgroundColor_TimePanel, false);
                    PassSettingsToVar(settings.GetValue("TimePanel_VolumeColor"), ref Workspace.FontColor_TimePanel, false);
                    PassSettingsToVar(settings.GetValue("TimePanel_Separators"), ref Workspace.Separators_TimePanel, false);
                    PassSettingsToVar(settings.GetValue("PricePanel_Background"), ref Workspace.BackgroundColor_PricePanel, false);
                    PassSettingsToVar(settings.GetValue("PricePanel_FontColor"), ref Workspace.FontColor_PricePanel, false);
                    PassSettingsToVar(settings.GetValue("PricePanel_CurrentPrice_Background"), ref Workspace.Background_CurrentPrice, false);
                    PassSettingsToVar(settings.GetValue("PricePanel_CurrentPrice_FontColor"), ref Workspace.FontColor_CurrentPrice, false);
                    PassSettingsToVar(settings.GetValue("PricePanel_Separators"), ref Workspace.Separators_PricePanel, false);
                    PassSettingsToVar(settings.GetValue("NavigationPanel_Background"), ref Workspace.BackgroundColor_NavPanel, false);
                    PassSettingsToVar(settings.GetValue("NavigationPanel_Window_Background"), ref Workspace.BackgroundColor_NavWindow, false);
                    PassSettingsToVar(settings.GetValue("NavigationPanel_Window_ActiveArea"), ref Workspace.ActiveWindowColor_NavWindow, false);
                    // This name begins with NagivationPanel, unlike the Navigation prefix of its
                    // neighbours. Lookups go by this exact text, so changing it to match the
                    // others would stop the value stored under the current name from being found.
                    PassSettingsToVar(settings.GetValue("NagivationPanel_Window_ActiveRect"), ref Workspace.ActiveWindowRect_NavWindow, false);
                    PassSettingsToVar(settings.GetValue("NavigationPanel_Chart_Color"), ref Workspace.ChartColor_NavPanel, false);
                    PassSettingsToVar(settings.GetValue("NavigationPanel_Height"), ref Workspace.NavPanelHeight);
                    PassSettingsToVar(settings.GetValue("Horizontal_Line_Color1"), ref Horizontal_Line_Color1, false);
                    PassSettingsToVar(settings.GetValue("Horizontal_Line_Color2"), ref Horizontal_Line_Color2, false);
                    PassSettingsToVar(settings.GetValue("Horizontal_Line_Color3"), ref Horizontal_Line_Color3, false);
                    PassSettingsToVar(settings.GetValue("Vertical_Line_Color1"), ref Vertical_Line_Color1, false);
                    PassSettingsToVar(settings.GetValue("Vertical_Line_Color2"), ref Vertical_Line_Color2, false);
                    PassSettingsToVar(settings.GetValue("Vertical_Line_Color3"), ref Vertical_Line_Color3, false);
                    PassSettingsToVar(settings.GetValue("BorderColor_HorizontalLine"), ref BorderColor_HorizontalLine, false);
                    PassSettingsToVar(settings.GetValue("BorderColor_VerticalLine"), ref BorderColor_VerticalLine, false);
                    PassSettingsToVar(settings.GetValue("VD_Volume_Background"), ref Workspace.PanelVolumeBG, false);
                    PassSettingsToVar(settings.GetValue("VD_DeltaPos_Background"), ref Workspace.PanelDeltaPosBG, false);
                    PassSettingsToVar(settings.GetValue("VD_DeltaNeg_Background"), ref Workspace.PanelDeltaNegBG, false);
                    PassSettingsToVar(settings.GetValue("VD_CumDelta_Background"), ref Workspace.PanelCumDeltaBG, false);
                    PassSettingsToVar(settings.GetValue("VD_MinDelta_Background"), ref Workspace.PanelMinDeltaBG, false);
                    PassSettingsToVar(settings.GetValue("VD_MaxDelta_Background"), ref Workspace.PanelMaxDeltaBG, false);
                    PassSettingsToVar(settings.GetValue("VD_Volume_MaxBackground"), ref Workspace.PanelVolumeMaxBG, false);
                    PassSettingsToVar(settings.GetValue("VD_DeltaPos_MaxBackground"), ref Workspace.PanelDeltaPosMaxBG, false);
                    PassSettingsToVar(settings.GetValue("VD_DeltaNeg_MaxBackground"), ref Workspace.PanelDeltaNegMaxBG, false);
                    PassSettingsToVar(settings.GetValue("VD_CumDelta_MaxBackground"), ref Workspace.PanelCumDeltaMaxBG, false);
                    PassSettingsToVar(settings.GetValue("VD_MinDelta_MaxBackground"), ref Workspace.PanelMinDeltaMaxBG, false);
                    PassSettingsToVar(settings.GetValue("VD_MaxDelta_MaxBackground"), ref Workspace.PanelMaxDeltaMaxBG, false);
                    PassSettingsToVar(settings.GetValue("VD_VolumeHist_Background"), ref Workspace.PanelVolumeHistBackground, false);
                    PassSettingsToVar(settings.GetValue("VD_VolumeHist_MaxBackground"), ref Workspace.PanelVolumeHistMaxBackground, false);
                    PassSettingsToVar(settings.GetValue("VD_VolumeHist_BgColor"), ref Workspace.PanelVolumeHistBgColor, false);
                    PassSettingsToVar(settings.GetValue("VD_DeltaPosHist_Background"), ref Workspace.PanelDeltaPosHistBackground, false);
                    PassSettingsToVar(settings.GetValue("VD_DeltaPosHist_MaxBackground"), ref Workspace.PanelDeltaPosHistMaxBackground, false);
                    PassSettingsToVar(settings.GetValue("VD_DeltaNegHist_Background"), ref Workspace.PanelDeltaNegHistBackground, false);
                    PassSettingsToVar(settings.GetValue("VD_DeltaNegHist_MaxBackground"), ref Workspace.PanelDeltaNegHistMaxBackground, false);
                    PassSettingsToVar(settings.GetValue("VD_DeltaHist_BgColor"), ref Workspace.PanelDeltaHistBgColor, false);
                    PassSettingsToVar(settings.GetValue("VD_CumDeltaBearHist_Background"), ref Workspace.PanelCumDeltaBearHistBackground, false);
                    PassSettingsToVar(settings.GetValue("VD_CumDeltaBullHist_Background"), ref Workspace.PanelCumDeltaBullHistBackground, false);
                    PassSettingsToVar(settings.GetValue("VD_CumDeltaHist_BgColor"), ref Workspace.PanelCumDeltaHistBgColor, false);
                    PassSettingsToVar(settings.GetValue("VD_Panel_Volume_FontColor"), ref Workspace.PanelVolumeColor, false);
                    PassSettingsToVar(settings.GetValue("VD_Panel_Delta_Positive_FontColor"), ref Workspace.PanelDeltaPositiveColor, false);
                    PassSettingsToVar(settings.GetValue("VD_Panel_Delta_Negative_FontColor"), ref Workspace.PanelDeltaNegativeColor, false);
                    PassSettingsToVar(settings.GetValue("VD_Separator"), ref Workspace.PanelVDSeparator, false);
                    // The Summary_ and Footer_ groups hold one field per indicator in each group,
                    // each filled from its own value name, so the two groups are loaded
                    // independently of each other.
                    PassSettingsToVar(settings.GetValue("Summary_Indicator_Volumes"), ref Summary_Volume);
                    PassSettingsToVar(settings.GetValue("Summary_Indicator_Delta"), ref Summary_Delta);
                    PassSettingsToVar(settings.GetValue("Summary_Indicator_CumDelta"), ref Summary_CumDelta);
                    PassSettingsToVar(settings.GetValue("Summary_Indicator_DeltaMinMax"), ref Summary_DeltaMinMax);
                    PassSettingsToVar(settings.GetValue("Summary_Indicator_Date"), ref Summary_Date);
                    PassSettingsToVar(settings.GetValue("Summary_Indicator_Time"), ref Summary_Time);
                    // Reset_CumDelta_NewDay and Reset_CumDelta_NewWeek are read separately; this
                    // method does nothing to reconcile them when both are set.
                    PassSettingsToVar(settings.GetValue("Reset_CumDelta_NewDay"), ref Reset_CumDelta_NewDay);
                    PassSettingsToVar(settings.GetValue("Reset_CumDelta_NewWeek"), ref Reset_CumDelta_NewWeek);
                    PassSettingsToVar(settings.GetValue("Footer_Indicator_Volumes"), ref Footer_Volume);
                    PassSettingsToVar(settings.GetValue("Footer_Indicator_Delta"), ref Footer_Delta);
                    PassSettingsToVar(settings.GetValue("Footer_Indicator_CumDelta"), ref Footer_CumDelta);
                    PassSettingsToVar(settings.GetValue("Footer_Indicator_DeltaMinMax"), ref Footer_DeltaMinMax);
                    PassSettingsToVar(settings.GetValue("Footer_Indicator_Date"), ref Footer_Date);
                    PassSettingsToVar(settings.GetValue("Footer_Indicator_Time"), ref Footer_Time);
                    PassSettingsToVar(settings.GetValue("Footer_Indicator_Volumes_Histogram"), ref Footer_Volume_Histogram);
                    PassSettingsToVar(settings.GetValue("Footer_Indicator_Delta_Histogram"), ref Footer_Delta_Histogram);
                    PassSettingsToVar(settings.GetValue("Footer_Indicator_CumDelta_Histogram"), ref Footer_CumDelta_Histogram);
                    // The three Footer_Default_ histogram heights are taken as stored and, unlike
                    // NavPanelHeight, get no minimum in this method.
                    PassSettingsToVar(settings.GetValue("Footer_Default_VolumeHistogram_Height"), ref Footer_VolumeHistogram_Height);
                    PassSettingsToVar(settings.GetValue("Footer_Default_DeltaHistogram_Height"), ref Footer_DeltaHistogram_Height);
                    PassSettingsToVar(settings.GetValue("Footer_Default_CumDeltaHistogram_Height"), ref Footer_CumDeltaHistogram_Height);
                    // Several imbalance value names differ from their targets: Imbalance_Show
                    // fills Imbalance_Show_onTheChart, Imbalance_Type_Data fills Source_Data, and
                    // Imbalance_Calculate_Mode fills Calculatemode.
                    PassSettingsToVar(settings.GetValue("Imbalance_Show"), ref Imbalance_Show_onTheChart);
                    PassSettingsToVar(settings.GetValue("Imbalance_Type_Data"), ref Source_Data);
                    PassSettingsToVar(settings.GetValue("Imbalance_Calculate_Mode"), ref Calculatemode);
                    PassSettingsToVar(settings.GetValue("Imbalance_Major_LowestValue"), ref Imbalance_Major_LowestValue);
                    // The Minor default goes to Imbalance_CustomMinorStrike, and the Major default
                    // on the next line goes to Imbalance_CustomMinStrike. The quoted name decides
                    // which stored value a field receives, not the field's own name.
                    PassSettingsToVar(settings.GetValue("Imbalance_DefaultMinor_Value"), ref Imbalance_CustomMinorStrike);
                    PassSettingsToVar(settings.GetValue("Imbalance_DefaultMajor_Value"), ref Imbalance_CustomMinStrike);
                    PassSettingsToVar(settings.GetValue("Imbalance_RatioK"), ref Imbalance_Current_RatioK);
                    PassSettingsToVar(settings.GetValue("Imbalance_Color_ASK"), ref Imbalance_Color_ASK, false);
                    PassSettingsToVar(settings.GetValue("Imbalance_Color_BID"), ref Imbalance_Color_BID, false);
                    PassSettingsToVar(settings.GetValue("Imbalance_OutBorder"), ref Imbalance_OutBorder);
                    PassSettingsToVar(settings.GetValue("Imbalance_InBorder"), ref Imbalance_InBorder);
                    PassSettingsToVar(settings.GetValue("Imbalance_Mark"), ref Imbalance_Mark);
                    PassSettingsToVar(settings.GetValue("Imbalance_Line"), ref Imbalance_Line);
                    PassSettingsToVar(settings.GetValue("Keep_Imbalance_Lines"), ref Keep_Imbalance_Lines);
                    PassSettingsToVar(settings.GetValue("Imbalance_OnPeaks"), ref Imbalance_OnPeaks);
                    PassSettingsToVar(settings.GetValue("Imbalance_Show_EmptyCell"), ref Imbalance_Show_EmptyCell);
                    PassSettingsToVar(settings.GetValue("Imbalance_Highlight_OnPOC"), ref Imbalance_Highlight_OnPOC);
                    PassSettingsToVar(settings.GetValue("Imbalance_Highlight_OnPOC_Color"), ref Imbalance_Highlight_OnPOC_Color, false);
                    // The Alternative_ group mirrors the main imbalance settings with its own
                    // value names and fields, so both sets load independently. This value name
                    // ends in an underscore, and that underscore is part of the text looked up.
                    PassSettingsToVar(settings.GetValue("Alternative_Imbalance_Show_"), ref Alternative_Imbalance_Show);
                    PassSettingsToVar(settings.GetValue("Alternative_Imbalance_Type_Data"), ref Alternative_Source_Data);
                    PassSettingsToVar(settings.GetValue("Alternative_Imbalance_Calculate_Mode"), ref Alternative_Imbalance_Calculate_Mode);
                    PassSettingsToVar(settings.GetValue("Alternative_Imbalance_Major_LowestValue"), ref Alternative_Imbalance_Major_LowestValue);
                    PassSettingsToVar(settings.GetValue("Alternative_Imbalance_DefaultMinor"), ref Alternative_Imbalance_CustomMinorStrike);
                    PassSettingsToVar(settings.GetValue("Alternative_Imbalance_DefaultMajor"), ref Alternative_Imbalance_CustomMinStrike);
                    PassSettingsToVar(settings.GetValue("Alternative_Imbalance_RatioK"), ref Alternative_Imbalance_Current_RatioK);
                    PassSettingsToVar(settings.GetValue("Alternative_Imbalance_Color_ASK"), ref Alternative_Imbalance_Color_ASK, false);
                    PassSettingsToVar(settings.GetValue("Alternative_Imbalance_Color_BID"), ref Alternative_Imbalance_Color_BID, false);
                    PassSettingsToVar(settings.GetValue("Alternative_Imbalance_Line"), ref Alternative_Imbalance_Line);
                    // Alternative_Keep_Imbalance_Lines fills _Keep_Alternative_Imbalance_Line,
                    // whose name orders the words differently from the stored name.
                    PassSettingsToVar(settings.GetValue("Alternative_Keep_Imbalance_Lines"), ref _Keep_Alternative_Imbalance_Line);
                    PassSettingsToVar(settings.GetValue("Alternative_Imbalance_OnPeaks"), ref Alternative_Imbalance_OnPeaks);
                    PassSettingsToVar(settings.GetValue("Alternative_Imbalance_Highlight_OnPOC"), ref Alternative_Imbalance_Highlight_OnPOC);
                    PassSettingsToVar(settings.GetValue("Alternative_Imbalance_Highlight_OnPOC_Color"), ref Alternative_Imbalance_Highlight_OnPOC_Color, false);
                    // Unfinished_Auctions_Show_ also ends in an underscore that must match the
                    // stored name exactly.
                    PassSettingsToVar(settings.GetValue("Unfinished_Auctions_Show_"), ref Unfinished_Auctions_Show);
                    PassSettingsToVar(settings.GetValue("Unfinished_Auction_Min_Minor_Value"), ref Unfinished_Auction_CustomMinor_Value);
                    PassSettingsToVar(settings.GetValue("Unfinished_Auction_Min_Major_Value"), ref Unfinished_Auction_CustomMajor_Value);
                    PassSettingsToVar(settings.GetValue("UnfinishedAuction_Color_Ask"), ref UnfinishedAuction_Color_Ask, false);
                    PassSettingsToVar(settings.GetValue("UnfinishedAuction_Color_Bid"), ref UnfinishedAuction_Color_Bid, false);
                    // VolumeProfile_Show fills MarketProfile_Show_onTheChart, so the volume
                    // profile switch lives in a field with the MarketProfile prefix.
                    PassSettingsToVar(settings.GetValue("VolumeProfile_Show"), ref MarketProfile_Show_onTheChart);
                    PassSettingsToVar(settings.GetValue("DeltaProfile_Show"), ref DeltaProfile_Show_onTheChart);
                    // Profile_Data fills ProfilePeriod. CustomStartHour and CustomStartMin, read
                    // next, get no 0–23 or 0–59 check in this method.
                    PassSettingsToVar(settings.GetValue("Profile_Data"), ref ProfilePeriod);
                    PassSettingsToVar(settings.GetValue("Custom_StartHour"), ref CustomStartHour);
                    PassSettingsToVar(settings.GetValue("Custom_StartMin"), ref CustomStartMin);
                    PassSettingsToVar(settings.GetValue("VolumeProfile_Histogram_Mode"), ref VolumeProfile_Histogram_Mode);
                    PassSettingsToVar(settings.GetValue("DeltaProfile_Histogram_Mode"), ref DeltaProfile_Histogram_Mode);
                    PassSettingsToVar(settings.GetValue("MarketProfileFont"), ref MarketProfileFont, false);
                    PassSettingsToVar(settings.GetValue("MarketProfileBackground"), ref MarketProfileBackground, false);
                    PassSettingsToVar(settings.GetValue("DeltaProfileBackground"), ref DeltaProfileBackground, false);
                    PassSettingsToVar(settings.GetValue("ProfilePointer_Color"), ref ProfilePointer_Color, false);
                    // Neither profile width gets a minimum or maximum here, unlike NavPanelHeight
                    // below.
                    PassSettingsToVar(settings.GetValue("VolumeProfile_width"), ref VolumeProfile_width);
                    PassSettingsToVar(settings.GetValue("DeltaProfile_width"), ref DeltaProfile_width);
                    PassSettingsToVar(settings.GetValue("VolumeProfileBGColor"), ref VolumeProfileBGColor, false);
                    PassSettingsToVar(settings.GetValue("DeltaABProfileBGColor"), ref DeltaABProfileBGColor, false);
                    PassSettingsToVar(settings.GetValue("VolumeProfileVAColor"), ref VolumeProfileVAColor, false);
                    PassSettingsToVar(settings.GetValue("MarketProfile_ValueArea"), ref MarketProfile_ValueArea);
                    PassSettingsToVar(settings.GetValue("MarketProfile_ValueAreaPercent"), ref MarketProfile_ValueAreaPercent);
                    PassSettingsToVar(settings.GetValue("MarketProfileVABackground"), ref MarketProfileVABackground, false);

                    PassSettingsToVar(settings.GetValue("HorizontalLine_Until_Chart"), ref HorizontalLine_Until_Chart);

                    PassSettingsToVar(settings.GetValue("Show_VAH_VAL"), ref Show_VAH_VAL);
                    // ValueAreaPercent is a separate field from MarketProfile_ValueAreaPercent
                    // above, with its own stored name, and, like it, gets no range check here.
                    PassSettingsToVar(settings.GetValue("ValueAreaPercent"), ref ValueAreaPercent);
                    PassSettingsToVar(settings.GetValue("ValueArea_Color"), ref ValueArea_Color, false);
                    // ChartType_1 to ChartType_10 are ten separate fields, each read from its own
                    // numbered name, and ChartType at the top is another field again. Adding
                    // another one needs its own read line here.
                    PassSettingsToVar(settings.GetValue("ChartType_1"), ref ChartType_1);
                    PassSettingsToVar(settings.GetValue("ChartType_2"), ref ChartType_2);
                    PassSettingsToVar(settings.GetValue("ChartType_3"), ref ChartType_3);
                    PassSettingsToVar(settings.GetValue("ChartType_4"), ref ChartType_4);
                    PassSettingsToVar(settings.GetValue("ChartType_5"), ref ChartType_5);
                    PassSettingsToVar(settings.GetValue("ChartType_6"), ref ChartType_6);
                    PassSettingsToVar(settings.GetValue("ChartType_7"), ref ChartType_7);
                    PassSettingsToVar(settings.GetValue("ChartType_8"), ref ChartType_8);
                    PassSettingsToVar(settings.GetValue("ChartType_9"), ref ChartType_9);
                    PassSettingsToVar(settings.GetValue("ChartType_10"), ref ChartType_10);
                }
            }
            catch
            {
            }

            // The range checks come after the try, so they also cover values left over from a
            // failed or absent load. HorizontZoom outside 1 to 120 is reset to 20, so a stored 0
            // or 150 becomes 20, while 1 and 120 are kept.
            if (Workspace.HorizontZoom < 1 || Workspace.HorizontZoom > 120)
            {
                Workspace.HorizontZoom = 20;
            }
            // VerticalZoom must be within 1 to 60 and is otherwise reset to 7; for example, 61
            // becomes 7, not 60.
            if (Workspace.VerticalZoom < 1 || Workspace.VerticalZoom > 60)
            {
                Workspace.VerticalZoom = 7;
            }
            // TickMultiplier outside 1 to 1000 is reset to 1, so 0 becomes 1 and 1001 also becomes
            // 1 rather than 1000. Out-of-range values are replaced by a default, not moved to the
            // nearest bound.
            if (Workspace.TickMultiplier < 1 || Workspace.TickMultiplier > 1000)
            {
                Workspace.TickMultiplier = 1;
            }
            // FontSize is tested with <= 0 rather than < 1, so any positive value up to 80 is
            // kept; 0 or 81 becomes 12.
            if (Workspace.FontSize <= 0 || Workspace.FontSize > 80)
            {
                Workspace.FontSize = 12;
            }
            // Online_Bar is raised to the bound itself, so 0 or 1 becomes 2. There is no upper
            // limit.
            if (Online_Bar < 2)
            {
                Online_Bar = 2;
            }
            // NavPanelHeight below 32 is raised to exactly 32, so 10 becomes 32, while any larger
            // height is kept as stored.
            if (Workspace.NavPanelHeight < 32)
            {
                Workspace.NavPanelHeight = 32;
            }
        }
}
}
