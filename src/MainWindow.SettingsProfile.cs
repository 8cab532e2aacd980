/*
 * Handles three kinds of settings work on MainWindow: copying the live chart settings into their
 * stored default-profile counterparts, overwriting the live settings with hard-coded defaults, and
 * turning raw stored values into typed fields. SaveWorkspaceAsDefaultSettingsProfile reads from
 * Workspace and from MainWindow members, and writes to a parallel set of members, mostly with the
 * same name plus a leading underscore. ResetSettingsToDefault writes only the live side, so its
 * values reach the stored side only if Save runs afterwards. The PassSettingsToVar overloads take
 * an object, cut its text at the first NUL character and parse it into a ref variable. Except for
 * the bool overload, they leave that variable untouched when the value is null or does not parse.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace SolreRa
{
    public partial class MainWindow
    {

        /// <summary>
        /// Copies every live setting into its stored counterpart by plain assignment, in one
        /// direction only: nothing here reads the stored side back or validates a value. Workspace
        /// supplies the cluster, colour, zoom and panel values, and the rest come from MainWindow
        /// members. A new setting needs a line here and a default in ResetSettingsToDefault, or the
        /// stored profile will not follow it.
        /// </summary>
        public void SaveWorkspaceAsDefaultSettingsProfile()
        {
            // On every line in this method the left side is the stored copy and the right side is
            // the live value. Where the two names differ, a text search for one name will not find
            // its partner.
            _MetaTrader_GMT = MetaTrader_GMT;
            _ChartType = ChartType;

            // Custom Workspace Settings
            TopPercent = Workspace.TopPercent;
            // The percent thresholds and Workspace.TopValue_k come from Workspace, and the last
            // one is stored as TopValue_koef.
            MajorPercent = Workspace.MajorPercent;
            MinorPercent = Workspace.MinorPercent;
            TopValue_koef = Workspace.TopValue_k;

            // COT visibility and its two colours are copied here, and COT_Bold is not among the
            // copied values.
            _COT = COT;
            _COT_Color = COT_Color; 
            _COT_Border = COT_Border;

            // The tick multiplier and the three zoom values come from Workspace, and
            // ResetSettingsToDefault gives them 1, 20, 7 and 12.
            ChartTickMultiplier = Workspace.TickMultiplier;

            ChartCellWidthZoom = Workspace.HorizontZoom;
            ChartCellHeightZoom = Workspace.VerticalZoom;
            ChartCellFontZoom = Workspace.FontSize;

            // The timeframe is copied as a plain value, and its reset default is 15.
            _TimeFrame_in_Minutes = TimeFrame_in_Minutes;
            
            _Maximize_Mode = Maximize_Mode;
            _Online_Bar = Online_Bar;

            // The four reverse flags are independent booleans, and each one resets to true.
            _Reverse_6C_to_USDCAD = Reverse_6C_to_USDCAD;
            _Reverse_6J_to_USDJPY = Reverse_6J_to_USDJPY;
            _Reverse_6M_to_USDMXN = Reverse_6M_to_USDMXN;
            _Reverse_6S_to_USDCHF = Reverse_6S_to_USDCHF;


            // EvraLor Settings
            Cluster_Bull_Color = Workspace.BullColor;
            // The colours are copied as the same numeric values, with no conversion on this path.
            Cluster_Bear_Color = Workspace.BearColor;
            Cluster_Shadow_Color = Workspace.ShadowColor;
            Background_Color = Workspace.BackgroundColor;


            // Cluster Volume Settings

            // 1. Volume Cell Options
            Cluster_LowV_Background = Workspace.ClusterBackground;
            Cluster_LowV_FontColor = Workspace.ClusterFontColor;

            // 2. Minor Value Options
            Cluster_MinorV_Background = Workspace.BackgroundVColor_Minor;
            // A single font colour serves both the Minor and the Major level, because this method
            // stores no separate Major font colour.
            Cluster_Minor_Major_FontColor = Workspace.FontVColor_MinorMajor;
            

            // 3. Major Value Options
            Cluster_MajorV_Background = Workspace.BackgroundVColor_Major;


            // 4. Above Major Value Options
            Cluster_AboveMajorV_Background = Workspace.BackgroundVColor_AboveMajor;
            Cluster_Above_Major_FontColor = Workspace.FontVColor_AboveMajor;
            

            // 5. TopVolume Options
            Cluster_TopV_Background = Workspace.BackgroundVColor_TopMajor;
            Cluster_Top_Major_FontColor = Workspace.FontVColor_TopMajor;            


            // EvraLor Settings

            // 1. Delta Max Options
            EvraLor_NMax_Background = Workspace.BackgroundDeltaNMaxColor;
            EvraLor_NMax_FontColor = Workspace.FontDeltaNMaxColor;

            // 2. Delta negative Options
            EvraLor_Negative_Background = Workspace.BackgroundDeltaNColor;
            EvraLor_Negative_FontColor = Workspace.FontDeltaNColor;

            // 3. Delta Positive Options
            EvraLor_Positive_Background = Workspace.BackgroundDeltaPColor;
            EvraLor_Positive_FontColor = Workspace.FontDeltaPColor;

            // 4. Delta Max Options
            EvraLor_PMax_Background = Workspace.BackgroundDeltaPMaxColor;
            EvraLor_PMax_FontColor = Workspace.FontDeltaPMaxColor;

            // These are the bold flags for the three upper volume levels. The Minor/Major flag
            // resets to false and the other two reset to true.
            Cluster_Minor_Major_Font_Bold = Workspace.FontVBold_MinorMajor;
            Cluster_Above_Major_Font_Bold = Workspace.FontVBold_AboveMajor;
            Cluster_TopV_Font_Bold = Workspace.FontVBold_TopMajor;

            EvraLor_Negative_FontBold = Workspace.FontDBold_Positive;
            EvraLor_Positive_FontBold = Workspace.FontDBold_Negative;


            // Indicators
            TimePanel_Background = Workspace.BackgroundColor_TimePanel;
            TimePanel_VolumeColor = Workspace.FontColor_TimePanel;
            TimePanel_Separators = Workspace.Separators_TimePanel;


            PricePanel_Background = Workspace.BackgroundColor_PricePanel;
            PricePanel_FontColor = Workspace.FontColor_PricePanel;
            PricePanel_CurrentPrice_Background = Workspace.Background_CurrentPrice;
            PricePanel_CurrentPrice_FontColor = Workspace.FontColor_CurrentPrice;
            PricePanel_Separators = Workspace.Separators_PricePanel;


            NavigationPanel_Background = Workspace.BackgroundColor_NavPanel;
            NavigationPanel_Chart_Color = Workspace.ChartColor_NavPanel;

            NavigationPanel_Window_Background = Workspace.BackgroundColor_NavWindow;
            NavigationPanel_Window_ActiveArea = Workspace.ActiveWindowColor_NavWindow;
            NagivationPanel_Window_ActiveRect = Workspace.ActiveWindowRect_NavWindow;

            // The navigation panel height is a size, not a colour, and its reset default is 33.
            NavigationPanelHeight = Workspace.NavPanelHeight;





            // The volume/delta panel has six rows: Volume, DeltaPos, DeltaNeg, CumDelta, MinDelta
            // and MaxDelta. Each row has a normal background here and a Max background in the next
            // block.
            VD_Volume_Background = Workspace.PanelVolumeBG;
            VD_DeltaPos_Background = Workspace.PanelDeltaPosBG;
            VD_DeltaNeg_Background = Workspace.PanelDeltaNegBG;
            VD_CumDelta_Background = Workspace.PanelCumDeltaBG;
            VD_MinDelta_Background = Workspace.PanelMinDeltaBG;
            VD_MaxDelta_Background = Workspace.PanelMaxDeltaBG;

            // VD Max Panel 
            VD_Volume_MaxBackground = Workspace.PanelVolumeMaxBG;
            VD_DeltaPos_MaxBackground = Workspace.PanelDeltaPosMaxBG;
            VD_DeltaNeg_MaxBackground = Workspace.PanelDeltaNegMaxBG;
            VD_CumDelta_MaxBackground = Workspace.PanelCumDeltaMaxBG;
            VD_MinDelta_MaxBackground = Workspace.PanelMinDeltaMaxBG;
            VD_MaxDelta_MaxBackground = Workspace.PanelMaxDeltaMaxBG;

            // VD Histograms
            VD_VolumeHist_Background = Workspace.PanelVolumeHistBackground;
            VD_VolumeHist_MaxBackground = Workspace.PanelVolumeHistMaxBackground;
            VD_VolumeHist_BgColor = Workspace.PanelVolumeHistBgColor;

            VD_DeltaPosHist_Background = Workspace.PanelDeltaPosHistBackground;
            VD_DeltaPosHist_MaxBackground = Workspace.PanelDeltaPosHistMaxBackground;
            VD_DeltaNegHist_Background = Workspace.PanelDeltaNegHistBackground;
            VD_DeltaNegHist_MaxBackground = Workspace.PanelDeltaNegHistMaxBackground;
            VD_DeltaHist_BgColor = Workspace.PanelDeltaHistBgColor;

            // The cumulative delta histogram uses a Bear and a Bull colour, where the delta
            // histogram above uses a Pos/Neg pair with Max variants.
            VD_CumDeltaBearHist_Background = Workspace.PanelCumDeltaBearHistBackground;
            VD_CumDeltaBullHist_Background = Workspace.PanelCumDeltaBullHistBackground;
            VD_CumDeltaHist_BgColor = Workspace.PanelCumDeltaHistBgColor;

            // VD Font Color
            VD_Panel_Volume_FontColor = Workspace.PanelVolumeColor;
            VD_Panel_Delta_Negative_FontColor = Workspace.PanelDeltaNegativeColor;
            VD_Panel_Delta_Positive_FontColor = Workspace.PanelDeltaPositiveColor;

            // VD Separator Color
            VD_Separator = Workspace.PanelVDSeparator;


            // 2. The Panel Graph
            Summary_Indicator_Volumes = Summary_Volume;
            // The summary and footer toggles are copied as plain values. ResetSettingsToDefault
            // gives them 0 or 1, for example Summary_Volume 1 and Footer_Volume 0.
            Summary_Indicator_Delta = Summary_Delta;
            Summary_Indicator_CumDelta = Summary_CumDelta;
            Summary_Indicator_DeltaMinMax = Summary_DeltaMinMax;
            Summary_Indicator_Date = Summary_Date;
            Summary_Indicator_Time = Summary_Time;

            // Footer Graph
            Footer_Indicator_Volumes = Footer_Volume;
            Footer_Indicator_Delta = Footer_Delta;
            Footer_Indicator_CumDelta = Footer_CumDelta;
            Footer_Indicator_DeltaMinMax = Footer_DeltaMinMax;
            Footer_Indicator_Date = Footer_Date;
            Footer_Indicator_Time = Footer_Time;

            // 3. Footer Histograms
            Footer_Indicator_Volumes_Histogram = Footer_Volume_Histogram;
            Footer_Indicator_Delta_Histogram = Footer_Delta_Histogram;
            Footer_Indicator_CumDelta_Histogram = Footer_CumDelta_Histogram;
            
            // The histogram heights are stored under Default names, and each one resets to 60.
            Footer_Default_VolumeHistogram_Height = Footer_VolumeHistogram_Height;
            Footer_Default_DeltaHistogram_Height = Footer_DeltaHistogram_Height;
            Footer_Default_CumDeltaHistogram_Height = Footer_CumDeltaHistogram_Height;

            // These are the cumulative delta reset flags, both false by default.
            _Reset_CumDelta_NewDay = Reset_CumDelta_NewDay;
            _Reset_CumDelta_NewWeek = Reset_CumDelta_NewWeek;

            // This block holds the primary imbalance settings. Several pairs change name across
            // the assignment; for example, Imbalance_DefaultMajor_Value takes
            // Imbalance_CustomMinStrike. Follow the right-hand names when tracing where a value
            // comes from.
            Imbalance_Show = Imbalance_Show_onTheChart;
            Imbalance_Type_Data = Source_Data;

            Imbalance_Calculate_Mode = Calculatemode;

            _Imbalance_Major_LowestValue = Imbalance_Major_LowestValue;

            Imbalance_DefaultMinor_Value = Imbalance_CustomMinorStrike;
            Imbalance_DefaultMajor_Value = Imbalance_CustomMinStrike;

            // The ratio coefficient resets to 4 for the primary imbalance and to 8 for the
            // alternative one.
            Imbalance_RatioK = Imbalance_Current_RatioK;

            _Imbalance_Color_ASK = Imbalance_Color_ASK;
            _Imbalance_Color_BID = Imbalance_Color_BID;

            _Imbalance_OutBorder = Imbalance_OutBorder;
            _Imbalance_InBorder = Imbalance_InBorder;

            _Imbalance_Mark = Imbalance_Mark;


            // These are the volume and delta profile visibility, the period selection and the
            // custom start time. ProfilePeriod resets to 1 and the start time resets to hour 0,
            // minute 0.
            VolumeProfile_Show = MarketProfile_Show_onTheChart;

            DeltaProfile_Show = DeltaProfile_Show_onTheChart;

            Profile_Data = ProfilePeriod;

            Custom_StartHour = CustomStartHour;
            Custom_StartMin = CustomStartMin;



            _VolumeProfile_Histogram_Mode = VolumeProfile_Histogram_Mode;
            _DeltaProfile_Histogram_Mode = DeltaProfile_Histogram_Mode;

            _MarketProfileBackground = MarketProfileBackground;
            _MarketProfileFont = MarketProfileFont;

            _DeltaProfileBackground = DeltaProfileBackground;

            _ProfilePointer_Color = ProfilePointer_Color;

            // The profile widths reset to 90 for volume and 60 for delta.
            _VolumeProfile_width = VolumeProfile_width;
            _DeltaProfile_width = DeltaProfile_width;

            // Horizontal Level Lines
            _Horizontal_Line_Color1 = Horizontal_Line_Color1;
            _Horizontal_Line_Color2 = Horizontal_Line_Color2;
            _Horizontal_Line_Color3 = Horizontal_Line_Color3;

            // Vertical Level Lines
            _Vertical_Line_Color1 = Vertical_Line_Color1;
            _Vertical_Line_Color2 = Vertical_Line_Color2;
            _Vertical_Line_Color3 = Vertical_Line_Color3;

            // Level Lines Border Color
            _BorderColor_HorizontalLine = BorderColor_HorizontalLine;
            _BorderColor_VerticalLine = BorderColor_VerticalLine;


            // Both Volume and Delta Profiles
            _VolumeProfileBGColor = VolumeProfileBGColor;

            // Active - Both Volume and Delta Profiles
            _DeltaABProfileBGColor = DeltaABProfileBGColor;

            // Both Volume and Delta Profiles
            _VolumeProfileVAColor = VolumeProfileVAColor;

            // Profile Value Area
            _MarketProfile_ValueArea = MarketProfile_ValueArea;
            // Two separate value-area percentages are stored, here and at _ValueAreaPercent below.
            // Both reset to 68, but no code here ties them together.
            _MarketProfile_ValueAreaPercent = MarketProfile_ValueAreaPercent;

            // Value Area colors
            _MarketProfileVABackground = MarketProfileVABackground;

            // Horizontal Level Lines Options
            _HorizontalLine_Until_Chart = HorizontalLine_Until_Chart;

            // Show VAH VAL
            _Show_VAH_VAL = Show_VAH_VAL;

            _ValueAreaPercent = ValueAreaPercent;
            _ValueArea_Color = ValueArea_Color;



            // MarketProfile options
            _Imbalance_Line = Imbalance_Line;

            _Keep_Imbalance_Lines = Keep_Imbalance_Lines;

            _Imbalance_OnPeaks = Imbalance_OnPeaks;

            _Imbalance_Show_EmptyCell = Imbalance_Show_EmptyCell;

            _Imbalance_Highlight_OnPOC = Imbalance_Highlight_OnPOC;
            _Imbalance_Highlight_OnPOC_Color = Imbalance_Highlight_OnPOC_Color;





            // The alternative imbalance block mirrors the primary one setting for setting, with
            // its own source, mode, thresholds, ratio and colours. This lets the two be configured
            // independently.
            _Alternative_Imbalance_Show = Alternative_Imbalance_Show;

            Alternative_Imbalance_Type_Data = Alternative_Source_Data;

            _Alternative_Imbalance_Calculate_Mode = Alternative_Imbalance_Calculate_Mode;

            _Alternative_Imbalance_Major_LowestValue = Alternative_Imbalance_Major_LowestValue;

            Alternative_Imbalance_DefaultMinor_Value = Alternative_Imbalance_CustomMinorStrike;
            Alternative_Imbalance_DefaultMajor_Value = Alternative_Imbalance_CustomMinStrike;

            Alternative_Imbalance_RatioK = Alternative_Imbalance_Current_RatioK;

            _Alternative_Imbalance_Color_ASK = Alternative_Imbalance_Color_ASK;
            _Alternative_Imbalance_Color_BID = Alternative_Imbalance_Color_BID;

            _Alternative_Imbalance_Line = Alternative_Imbalance_Line;

            _Keep_Alternative_Imbalance_Line = Keep_Alternative_Imbalance_Line;

            _Alternative_Imbalance_OnPeaks = Alternative_Imbalance_OnPeaks;

            _Alternative_Imbalance_Highlight_OnPOC = Alternative_Imbalance_Highlight_OnPOC;
            _Alternative_Imbalance_Highlight_OnPOC_Color = Alternative_Imbalance_Highlight_OnPOC_Color;





            // For unfinished auctions, the visibility flag is stored under a name with a trailing
            // underscore, and the two thresholds are stored under Min names.
            Unfinished_Auctions_Show_ = Unfinished_Auctions_Show;

            Unfinished_Auction_Min_Minor_Value = Unfinished_Auction_CustomMinor_Value;
            Unfinished_Auction_Min_Major_Value = Unfinished_Auction_CustomMajor_Value;

            _UnfinishedAuction_Color_Ask = UnfinishedAuction_Color_Ask;
            _UnfinishedAuction_Color_Bid = UnfinishedAuction_Color_Bid;




            // Chart Profiles
            _ChartType_1 = ChartType_1;
            // The ten chart profile definitions are copied as whole strings, and their contents
            // are neither parsed nor checked here.
            _ChartType_2 = ChartType_2;
            _ChartType_3 = ChartType_3;
            _ChartType_4 = ChartType_4;
            _ChartType_5 = ChartType_5;
            _ChartType_6 = ChartType_6;
            _ChartType_7 = ChartType_7;
            _ChartType_8 = ChartType_8;
            _ChartType_9 = ChartType_9;
            _ChartType_10 = ChartType_10;


            // The flag for lines between cells resets to true.
            _LinesBetweenCells = LinesBetweenCells;
        }

        /// <summary>
        /// Puts fixed literal defaults into the live settings on Workspace and on MainWindow
        /// members. The stored counterparts are not written here, so the defaults become the stored
        /// profile only when SaveWorkspaceAsDefaultSettingsProfile is called afterwards. Nothing is
        /// read from storage, so changing a default means editing the literal in this method.
        /// </summary>
        public void ResetSettingsToDefault()
        {
            // The time offset default is the text AUTO rather than a number.
            MetaTrader_GMT = "AUTO";
            ChartType = 1;

            // Custom Workspace Settings
            Workspace.TopPercent = 85;
            // The percent thresholds default to Top 85, Major 68 and Minor 1, with TopValue_k at
            // 4.
            Workspace.MajorPercent = 68;
            Workspace.MinorPercent = 1;
            Workspace.TopValue_k = 4;

            COT = true;
            // These two colours are written as decimal uint literals while most colours below use
            // hex. Both forms are plain uint values, so either style works when editing.
            COT_Color = 4278190080u;
            COT_Border = 4292730333u;
            // COT_Bold is set here, but SaveWorkspaceAsDefaultSettingsProfile has no line for it.
            COT_Bold = true;

            Workspace.TickMultiplier = 1;

            Workspace.HorizontZoom = 20;
            Workspace.VerticalZoom = 7;
            Workspace.FontSize = 12;

            TimeFrame_in_Minutes = 15;

            Maximize_Mode = false;
            Online_Bar = 5;

            Reverse_6C_to_USDCAD = true;
            Reverse_6J_to_USDJPY = true;
            Reverse_6M_to_USDMXN = true;
            Reverse_6S_to_USDCHF = true;


            // EvraLor Settings

            // Delta Settings
            Workspace.BullColor = 0xFF008000;
            // The colours from here on are hex uint literals, and most of them start with the byte
            // FF.
            Workspace.BearColor = 0xFFF00000;
            Workspace.ShadowColor = 0xFFAAAAAA;
            Workspace.BackgroundColor = 0xFF2A2B30;


            // Cluster Volume Settings

            // 1. Volume Cell Options
            Workspace.ClusterBackground = 0xFFFAFAD2;
            Workspace.ClusterFontColor = 0xFF000000;

            // 2. Minor Value Options
            Workspace.BackgroundVColor_Minor = 0xFFFFFAC8;
            Workspace.FontVColor_MinorMajor = 0xFF000000;
            

            // 3. Major Value Options
            Workspace.BackgroundVColor_Major = 0xFFFF9900;


            // 4. Above Major Value Options
            Workspace.BackgroundVColor_AboveMajor = 0xFFFF7F00;
            Workspace.FontVColor_AboveMajor = 0xFF000000;
            

            // 5. TopVolume Options
            Workspace.BackgroundVColor_TopMajor = 0xFF8080FF;
            Workspace.FontVColor_TopMajor = 0xFF000000;
            

            // EvraLor Settings

            // 1. Delta Max Options
            Workspace.BackgroundDeltaNMaxColor = 0xFFFF0000;
            Workspace.FontDeltaNMaxColor = 0xFFFFFFFF;

            // 2. Delta negative Options
            Workspace.BackgroundDeltaNColor = 0xFFFFFAD2;
            Workspace.FontDeltaNColor = 0xFF000000;            

            // 3. Delta Positive Options
            Workspace.BackgroundDeltaPColor = 0xFFFAFFD2;
            Workspace.FontDeltaPColor = 0xFF000000;

            // 4. Delta Max Options
            Workspace.BackgroundDeltaPMaxColor = 0xFF00FF00;
            Workspace.FontDeltaPMaxColor = 0xFF000000;

            Workspace.FontVBold_MinorMajor = false;
            Workspace.FontVBold_AboveMajor = true;
            Workspace.FontVBold_TopMajor = true;

            Workspace.FontDBold_Positive = true;
            Workspace.FontDBold_Negative = true;


            // Indicators
            Workspace.BackgroundColor_TimePanel = 0xFFA9A9A9;
            Workspace.FontColor_TimePanel = 0xFF202020;
            Workspace.Separators_TimePanel = 0xFF505050;


            Workspace.BackgroundColor_PricePanel = 0xFFA9A9A9;
            Workspace.FontColor_PricePanel = 0xFF202020;
            Workspace.Background_CurrentPrice = 0xFF777777;
            Workspace.FontColor_CurrentPrice = 0xFFFFFFFF;
            Workspace.Separators_PricePanel = 0xFF505050;


            Workspace.BackgroundColor_NavPanel = 0xFF555555;
            Workspace.ChartColor_NavPanel = 0xFF72FD72;

            Workspace.BackgroundColor_NavWindow = 0x774080AF;
            Workspace.ActiveWindowColor_NavWindow = 0x7790C0E0;
            Workspace.ActiveWindowRect_NavWindow = 0xFF88BBFF;

            Workspace.NavPanelHeight = 33;


            // Horizontal Level Lines
            Horizontal_Line_Color1 = 0xFF7777EE;
            Horizontal_Line_Color2 = 0xFF77BB77;
            Horizontal_Line_Color3 = 0xFFEE7777;

            // Vertical Level Lines
            Vertical_Line_Color1 = 0xFF555555;
            Vertical_Line_Color2 = 0xFFC2EFB3;
            Vertical_Line_Color3 = 0xFFBB8888;

            // Level Lines Border Color
            BorderColor_HorizontalLine = 0xFFAAAAAA;
            BorderColor_VerticalLine = 0xFFAAAAAA;



            // The DeltaPos and DeltaNeg panels share the same default background, while their Max
            // variants below differ.
            Workspace.PanelVolumeBG = 0xFFCCFFCC;
            Workspace.PanelDeltaPosBG = 0xFFCCFFFF;
            Workspace.PanelDeltaNegBG = 0xFFCCFFFF;
            Workspace.PanelCumDeltaBG = 0xFF99CCFF;
            Workspace.PanelMinDeltaBG = 0xFFE0F0FF;
            Workspace.PanelMaxDeltaBG = 0xFFFFF0E0;

            // VD Max Panel 
            Workspace.PanelVolumeMaxBG = 0xFF98D07F;
            Workspace.PanelDeltaPosMaxBG = 0xFF98D0E0;
            Workspace.PanelDeltaNegMaxBG = 0xFFE0D0D0;
            Workspace.PanelCumDeltaMaxBG = 0xFF98C0EA;
            Workspace.PanelMinDeltaMaxBG = 0xFFC0D0E0;
            Workspace.PanelMaxDeltaMaxBG = 0xFFE0D8D0;

            // VD Histograms
            Workspace.PanelVolumeHistBackground = 0xFF1773CD;
            Workspace.PanelVolumeHistMaxBackground = 0xFF1E90FF;
            Workspace.PanelVolumeHistBgColor = 0xFF2A2B30;

            Workspace.PanelDeltaPosHistBackground = 0xFF77FF77;
            Workspace.PanelDeltaPosHistMaxBackground = 0xFF99FF99;
            Workspace.PanelDeltaNegHistBackground = 0xFFFF7777;
            Workspace.PanelDeltaNegHistMaxBackground = 0xFFFF9999;
            Workspace.PanelDeltaHistBgColor = 0xFF2A2B30;

            // The cumulative delta histogram reuses the delta histogram's two default colours. All
            // three histogram background colours equal the default of Workspace.BackgroundColor.
            Workspace.PanelCumDeltaBearHistBackground = 0xFFFF7777;
            Workspace.PanelCumDeltaBullHistBackground = 0xFF77FF77;
            Workspace.PanelCumDeltaHistBgColor = 0xFF2A2B30;


            // VD Font Color
            Workspace.PanelVolumeColor = 0xFF202020;
            Workspace.PanelDeltaNegativeColor = 0xFFFF2020;
            Workspace.PanelDeltaPositiveColor = 0xFF202020;


            // VD Separator Color
            Workspace.PanelVDSeparator = 0xFF606060;



            // 2. The Panel Graph
            Summary_Volume = 1;
            // The summary rows use 1 and 0 as on/off values: volume, delta, date and time are on,
            // while cumulative delta and min/max are off.
            Summary_Delta = 1;
            Summary_CumDelta = 0;
            Summary_DeltaMinMax = 0;
            Summary_Date = 1;
            Summary_Time = 1;


            // Footer Graph
            Footer_Volume = 0;
            // Every footer row and every footer histogram starts with the value 0.
            Footer_Delta = 0;
            Footer_CumDelta = 0;
            Footer_DeltaMinMax = 0;
            Footer_Date = 0;
            Footer_Time = 0;


            Footer_Volume_Histogram = 0;
            Footer_Delta_Histogram = 0;
            Footer_CumDelta_Histogram = 0;
            Footer_VolumeHistogram_Height = 60;
            Footer_DeltaHistogram_Height = 60;
            Footer_CumDeltaHistogram_Height = 60;



            Reset_CumDelta_NewDay = false;
            Reset_CumDelta_NewWeek = false;

            Imbalance_Show_onTheChart = false;
            Source_Data = 0;
            Calculatemode = 0;

            // The primary imbalance thresholds default to a lowest Major value of 30, a custom
            // minor strike of 1 and a custom min strike of 30.
            Imbalance_Major_LowestValue = 30;            

            Imbalance_CustomMinorStrike = 1;
            Imbalance_CustomMinStrike = 30;

            Imbalance_Current_RatioK = 4;

            Imbalance_Color_ASK = 4278226944u;
            Imbalance_Color_BID = 4289724416u;

            Imbalance_OutBorder = true;
            Imbalance_InBorder = true;

            Imbalance_Mark = true;


            MarketProfile_Show_onTheChart = true;
            DeltaProfile_Show_onTheChart = false;
            ProfilePeriod = 1;
            CustomStartHour = 0;
            CustomStartMin = 0;



            // Both profiles default to histogram mode.
            VolumeProfile_Histogram_Mode = true;
            DeltaProfile_Histogram_Mode = true;

            MarketProfileBackground = 0xFF7F7F7F;
            MarketProfileFont = 0xFF202020;

            DeltaProfileBackground = 0xFF9DCFF0;

            ProfilePointer_Color = 0xFFFFFF00;

            VolumeProfile_width = 90;
            DeltaProfile_width = 60;

            // Both Volume and Delta Profiles
            VolumeProfileBGColor = 0xFF505050;

            // Active - Both Volume and Delta Profiles
            DeltaABProfileBGColor = 0xFF606060;

            // Both Volume and Delta Profiles
            VolumeProfileVAColor = 0xFF7F7F7F;

            // Profile Value Area
            MarketProfile_ValueArea = true;

            // The value area defaults to on at 68 percent. This matches Workspace.MajorPercent
            // above, though each is a separate setting.
            MarketProfile_ValueAreaPercent = 68;

            // Value Area colors
            MarketProfileVABackground = 0xFF989898;

            // Horizontal Level Lines Options
            HorizontalLine_Until_Chart = false;

            // Show VAH VAL
            Show_VAH_VAL = false;

            ValueAreaPercent = 68;
            ValueArea_Color = 0xFFFFFFFF;



            // MarketProfile options
            Imbalance_Line = false;

            Keep_Imbalance_Lines = false;

            Imbalance_OnPeaks = false;

            Imbalance_Show_EmptyCell = false;

            Imbalance_Highlight_OnPOC = true;
            Imbalance_Highlight_OnPOC_Color = 0xFF0000FF;



            Alternative_Imbalance_Show = false;
            Alternative_Source_Data = 0;
            Alternative_Imbalance_Calculate_Mode = 0;

            Alternative_Imbalance_Major_LowestValue = 10;            

            Alternative_Imbalance_CustomMinorStrike = 1;
            Alternative_Imbalance_CustomMinStrike = 20;
            // CustomMaxStrike is set here but has no line in the Save method, and the same holds
            // for Unfinished_Auction_CustomMax_Value below.
            Alternative_Imbalance_CustomMaxStrike = 20;

            Alternative_Imbalance_Current_RatioK = 8;

            // Imbalance colors
            Alternative_Imbalance_Color_ASK = 0xFF0090FF;
            Alternative_Imbalance_Color_BID = 0xFFFF91C8;
            

            Alternative_Imbalance_Line = false;

            Keep_Alternative_Imbalance_Line = false;

            Alternative_Imbalance_OnPeaks = false;

            Alternative_Imbalance_Highlight_OnPOC = true;
            Alternative_Imbalance_Highlight_OnPOC_Color = 0xFF0000FF;

            Unfinished_Auctions_Show = false;

            Unfinished_Auction_CustomMinor_Value = 10;
            Unfinished_Auction_CustomMajor_Value = 10;
            Unfinished_Auction_CustomMax_Value = 100;


            // Unfinished auction basic colors
            UnfinishedAuction_Color_Ask = 0xFFC0D4FF;
            UnfinishedAuction_Color_Bid = 0xFFACCAFF;



            // Chart Profiles
            ChartType_1 = "Volume#1#1#1#0#0#0#0";
            // Each chart profile is a '#'-separated string: a display name followed by seven
            // numeric fields. Nothing here checks the layout, so keep new or edited entries in the
            // same shape as the others.
            ChartType_2 = "Delta#1#2#2#0#0#0#0";
            ChartType_3 = "Ask x Bid#88832#3#1#14#1#0#0";
            ChartType_4 = "Volume x Delta#64#1#1#12#2#0#0";
            ChartType_5 = "Bid x Ask#1#4#4#13#3#0#0";
            ChartType_6 = "Bid x Ask / VP#1#4#4#13#3#0#5";
            ChartType_7 = "Volumes and Profile#2#11#0#0#5#0#0";
            ChartType_8 = "Delta Profile#1#6#7#15#9#0#0";
            ChartType_9 = "Bid x Ask Profile#9#4#14#13#12#0#0";
            ChartType_10 = "Volume Profile#51456#0#5#0#0#0#0";

            LinesBetweenCells = true;
        }

        /// <summary>
        /// Sets a string from a stored value. A null value leaves app_var as it was. Otherwise the
        /// value's text replaces app_var, cut at the first NUL character when one is present.
        /// </summary>
        public void PassSettingsToVar(object registry_value, ref string app_var)
        {
            if (registry_value != null)
            {
                app_var = registry_value.ToString();

                try
                {
                    // IndexOf returns -1 when there is no NUL, and Remove(-1) then throws
                    // ArgumentOutOfRangeException. The empty catch swallows it and the full text
                    // is kept. Example: "abc\0\0" becomes "abc".
                    app_var = app_var.Remove(app_var.IndexOf('\0'));
                }
                catch { }
            }
        }

        /// <summary>
        /// The integer version trims at the first NUL the same way, then converts with
        /// Convert.ToInt32. If the value is null, or the text is not a valid Int32 (letters, a
        /// decimal point such as "1.5", or a number past the Int32 range such as 3000000000),
        /// app_var keeps its previous value because the exception is swallowed.
        /// </summary>
        public void PassSettingsToVar(object registry_value, ref int app_var)
        {
            if (registry_value != null)
            {
                string x = registry_value.ToString();

                try
                {
                    x = x.Remove(x.IndexOf('\0'));
                }
                catch { }


                // Parsing sits in its own try block, so a failed trim never stops it and a failed
                // parse never overwrites app_var.
                try
                {
                    app_var = Convert.ToInt32(x);
                }
                catch {  }
            }
        }

        /// <summary>
        /// The colour version requires the text to parse as UInt32, and the number then goes
        /// through the ToColor and FromColor extension methods. With from_MT set, the colour is
        /// rebuilt with its red and blue channels swapped and alpha forced to 255 before FromColor
        /// is applied. Any parse failure leaves app_var unchanged.
        /// </summary>
        public void PassSettingsToVar(object registry_value, ref uint app_var, bool from_MT = false)
        {
            if (registry_value != null)
            {
                string x = registry_value.ToString();

                try
                {
                    x = x.Remove(x.IndexOf('\0'));
                }
                catch { }


                try
                {

                    // The default path is a straight round trip through ToColor and FromColor,
                    // with no change to the channels.
                    if (!from_MT)
                    {
                        app_var = System.Convert.ToUInt32(x).ToColor().FromColor();
                    }
                    else
                    {
                        // Color.FromArgb takes alpha, red, green and blue, so passing B, G, R
                        // moves the parsed blue into red and the parsed red into blue. Example: if
                        // ToColor gives R 0x10, G 0x20, B 0x30 with any alpha, the result has
                        // alpha 255, R 0x30, G 0x20 and B 0x10. The same string is parsed three
                        // times, so each call yields the same number.
                        app_var = System.Windows.Media.Color.FromArgb(255,
                            System.Convert.ToUInt32(x).ToColor().B,
                            System.Convert.ToUInt32(x).ToColor().G,
                            System.Convert.ToUInt32(x).ToColor().R
                            ).FromColor();

                    }
                }
                catch {  }
            }
        }

        /// <summary>
        /// The floating-point version trims at the NUL, converts with StringToDouble, then passes
        /// the result through NormalizeDouble with 1 as the second argument. An exception from
        /// either call leaves app_var unchanged.
        /// </summary>
        public void PassSettingsToVar(object registry_value, ref double app_var)
        {
            if (registry_value != null)
            {
                string x = registry_value.ToString();

                try
                {
                    x = x.Remove(x.IndexOf('\0'));
                }
                catch { }

                try
                {
                    app_var = NormalizeDouble(StringToDouble(x), 1);
                }
                catch {   }
            }
        }

        /// <summary>
        /// The boolean version also reports whether a value was present. Unlike the other
        /// overloads, it always writes app_var when the value is not null, even if the text is not
        /// recognised.
        /// </summary>
        public bool PassSettingsToVar(object registry_value, ref bool app_var)
        {
            if (registry_value != null)
            {
                string x = registry_value.ToString();

                try
                {
                    x = x.Remove(x.IndexOf('\0'));
                }
                catch { }


                // app_var is cleared first, so any text other than the two accepted spellings ends
                // as false. For example, "TRUE", "1", "yes" or " true" with a leading space all
                // give false.
                app_var = false;

                // The comparison is exact apart from these two forms, and bool.ToString() produces
                // "True", which matches.
                if (x == "True" || x == "true")
                {
                    app_var = true;
                }

                // A return of true means a value was found and applied, not that the value itself
                // was true.
                return true;
            }
            else
            {
                // For a null value, app_var is left untouched and the caller gets false, so it can
                // tell that nothing was applied.
                return false;
            }
        }
    }
}
