/*
 * Handles the window's workspace settings profile through three pieces.
 * SaveWorkspaceAsDefaultSettingsProfile copies every live chart, colour, panel, indicator,
 * imbalance, profile and chart-type setting into a parallel set of profile fields.
 * ResetSettingsToDefault runs the other way: it writes hard-coded values into the live members and
 * then rebuilds the chart-type list. The PassSettingsToVar overloads turn a loosely typed stored
 * value into a string, an int or a packed colour, with C-style '\0' padding trimmed first. For the
 * int and colour overloads, a value that fails to parse is swallowed, so the target keeps its
 * previous content.
 */
using System;
using System.Collections.Generic;
using System.Security.RightsManagement;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml.Linq;
using Microsoft.Win32;
using Xceed.Wpf.Toolkit;
using System.Runtime.CompilerServices;

namespace SolreRa
{
    public partial class TorraVia : Window
    {

    #region Workspace Settings

    /// <summary>
    /// Copies each live setting into its profile counterpart, reading only and never writing a live
    /// member. Window properties mostly go into an underscore-prefixed twin (ChartType into
    /// _ChartType), while values kept on Workspace go into differently named fields
    /// (Workspace.BullColor into Cluster_Bull_Color). ResetSettingsToDefault writes the same live
    /// members this method reads. A new setting therefore needs a line here and a line there, both
    /// naming the same live member, or a save after a reset will store the wrong thing.
    /// </summary>
    public void SaveWorkspaceAsDefaultSettingsProfile()
        {
            // The general chart options come first. The live time-zone string, chart type,
            // max-value calculation period and session flag are stored under underscore-prefixed
            // names, while the Workspace thresholds land in profile fields with no prefix. So
            // TopPercent on the left is a different member from Workspace.TopPercent on the right.
            _EvraLorApp_GMT                                = EvraLorApp_GMT;
            _ChartType                                          = ChartType;
            TopPercent                                          = Workspace.TopPercent;
            _MaxValues_Calculation_Period                       = MaxValues_Calculation_Period;
            _Profile_session_global                             = Profile_session_global;
            _ValuesToShow                                       = ValuesToShow;
            MajorPercent                                        = Workspace.MajorPercent;
            MinorPercent                                        = Workspace.MinorPercent;
            TopValue_koef                                       = Workspace.TopValue_k;
            // The COT switch and its two colours are copied, but COT_Bold, which
            // ResetSettingsToDefault also sets, has no statement in this method.
            _COT                                                = COT;
            _COT_Color                                          = COT_Color;
            _COT_Border                                         = COT_Border;
            // The Workspace zoom values are renamed on the way into the profile. TickMultiplier
            // goes into ChartTickMultiplier, HorizontZoom into ChartCellWidthZoom, VerticalZoom
            // into ChartCellHeightZoom, and FontSize into ChartCellFontZoom.
            ChartTickMultiplier                                 = Workspace.TickMultiplier;
            ChartCellWidthZoom                                  = Workspace.HorizontZoom;
            ChartCellHeightZoom                                 = Workspace.VerticalZoom;
            ChartCellFontZoom                                   = Workspace.FontSize;
            // The timeframe, maximize flag and online-bar count are stored next to the four
            // Reverse_ flags, each copied unchanged into its underscore twin.
            _TimeFrame_in_Minutes                               = TimeFrame_in_Minutes;
            _Maximize_Mode                                      = Maximize_Mode;
            _Online_Bar                                         = Online_Bar;
            _Reverse_6C_to_USDCAD                               = Reverse_6C_to_USDCAD;
            _Reverse_6J_to_USDJPY                               = Reverse_6J_to_USDJPY;
            _Reverse_6M_to_USDMXN                               = Reverse_6M_to_USDMXN;
            _Reverse_6S_to_USDCHF                               = Reverse_6S_to_USDCHF;

            // The cluster and grid colour block starts here. These are the same whole-number
            // colour values that ResetSettingsToDefault assigns as literals, copied with no
            // conversion.
            Cluster_Bull_Color                                  = Workspace.BullColor;
            Cluster_Bear_Color                                  = Workspace.BearColor;
            // Three colours in this block come from window properties rather than Workspace:
            // BorderLineColor, GridLineColor and CellProfileStrokeColor.
            _BorderLineColor                                    = BorderLineColor;
            _GridLineColor                                      = GridLineColor;
            _CellProfileStrokeColor                             = CellProfileStrokeColor;
            Background_Color                                    = Workspace.BackgroundColor;
            // The cluster colours are tiered. There is a low tier (ClusterBackground and
            // ClusterFontColor), a Minor background, a Major background sharing the Minor font
            // colour, an AboveMajor pair and a TopMajor pair, each copied to its Cluster_ field.
            Cluster_LowV_Background                             = Workspace.ClusterBackground;
            Cluster_LowV_FontColor                              = Workspace.ClusterFontColor;
            Cluster_MinorV_Background                           = Workspace.BackgroundVColor_Minor;
            Cluster_Minor_Major_FontColor                       = Workspace.FontVColor_MinorMajor;
            Cluster_MajorV_Background                           = Workspace.BackgroundVColor_Major;
            Cluster_AboveMajorV_Background                      = Workspace.BackgroundVColor_AboveMajor;
            Cluster_Above_Major_FontColor                       = Workspace.FontVColor_AboveMajor;
            Cluster_TopV_Background                             = Workspace.BackgroundVColor_TopMajor;
            Cluster_Top_Major_FontColor                         = Workspace.FontVColor_TopMajor;
            // The EvraLor colours come in four levels, NMax, Negative, Positive and PMax. Each
            // level has a background and a font colour, taken from the Workspace BackgroundDelta
            // and FontDelta members with the matching suffix.
            EvraLor_NMax_Background                       = Workspace.BackgroundDeltaNMaxColor;
            EvraLor_NMax_FontColor                        = Workspace.FontDeltaNMaxColor;
            EvraLor_Negative_Background                   = Workspace.BackgroundDeltaNColor;
            EvraLor_Negative_FontColor                    = Workspace.FontDeltaNColor;
            EvraLor_Positive_Background                   = Workspace.BackgroundDeltaPColor;
            EvraLor_Positive_FontColor                    = Workspace.FontDeltaPColor;
            EvraLor_PMax_Background                       = Workspace.BackgroundDeltaPMaxColor;
            EvraLor_PMax_FontColor                        = Workspace.FontDeltaPMaxColor;


            // These are boolean bold flags. The names on the two sides are not parallel, so match
            // each pair by its statement here, not by its name.
            Cluster_Minor_Major_Font_Bold                       = Workspace.FontVBold_MinorMajor;
            Cluster_Above_Major_Font_Bold                       = Workspace.FontVBold_AboveMajor;
            Cluster_TopV_Font_Bold                               = Workspace.FontVBold_TopMajor;
            EvraLor_Negative_FontBold                     = Workspace.FontDBold_Positive;
            EvraLor_Positive_FontBold                     = Workspace.FontDBold_Negative;

            // The time-panel colours and the price-panel colours, including the current-price
            // highlight, are copied as separate groups. ResetSettingsToDefault gives both panels
            // identical values.
            TimePanel_Background                                = Workspace.BackgroundColor_TimePanel;
            TimePanel_VolumeColor                               = Workspace.FontColor_TimePanel;
            TimePanel_Separators                                = Workspace.Separators_TimePanel;

            PricePanel_Background                               = Workspace.BackgroundColor_PricePanel;
            PricePanel_FontColor                                = Workspace.FontColor_PricePanel;
            PricePanel_CurrentPrice_Background                  = Workspace.Background_CurrentPrice;
            PricePanel_CurrentPrice_FontColor                   = Workspace.FontColor_CurrentPrice;
            PricePanel_Separators                               = Workspace.Separators_PricePanel;

            // Four navigation-panel colours are copied here. NavigationPanelHeight is a size in
            // the same group, not a colour; the reset value is 33.
            NavigationPanel_Background                          = Workspace.BackgroundColor_NavPanel;
            NavigationPanel_Chart_Color                         = Workspace.ChartColor_NavPanel;
            NavigationPanel_Window_Background                   = Workspace.BackgroundColor_NavWindow;
            NavigationPanel_Window_ActiveArea                   = Workspace.ActiveWindowColor_NavWindow;
            NagivationPanel_Window_ActiveRect                   = Workspace.ActiveWindowRect_NavWindow;
            NavigationPanelHeight                               = Workspace.NavPanelHeight;

            // Each panel measure (Volume, DeltaPos, DeltaNeg, CumDelta, MinDelta, MaxDelta) has a
            // normal background and a Max background, copied as two runs of six.
            VD_Volume_Background                                = Workspace.PanelVolumeBG;
            VD_DeltaPos_Background                              = Workspace.PanelDeltaPosBG;
            VD_DeltaNeg_Background                              = Workspace.PanelDeltaNegBG;
            VD_CumDelta_Background                              = Workspace.PanelCumDeltaBG;
            VD_MinDelta_Background                              = Workspace.PanelMinDeltaBG;
            VD_MaxDelta_Background                              = Workspace.PanelMaxDeltaBG;
            VD_Volume_MaxBackground                             = Workspace.PanelVolumeMaxBG;
            VD_DeltaPos_MaxBackground                           = Workspace.PanelDeltaPosMaxBG;
            VD_DeltaNeg_MaxBackground                           = Workspace.PanelDeltaNegMaxBG;
            VD_CumDelta_MaxBackground                           = Workspace.PanelCumDeltaMaxBG;
            VD_MinDelta_MaxBackground                           = Workspace.PanelMinDeltaMaxBG;
            VD_MaxDelta_MaxBackground                           = Workspace.PanelMaxDeltaMaxBG;
            // The footer histogram colours follow. Volume and the delta pair each have a bar
            // background, a max background and a shared BgColor, while the cumulative-delta
            // histogram uses bear and bull backgrounds instead of a max one.
            VD_VolumeHist_Background                            = Workspace.PanelVolumeHistBackground;
            VD_VolumeHist_MaxBackground                         = Workspace.PanelVolumeHistMaxBackground;
            VD_VolumeHist_BgColor                               = Workspace.PanelVolumeHistBgColor;
            VD_DeltaPosHist_Background                          = Workspace.PanelDeltaPosHistBackground;
            VD_DeltaPosHist_MaxBackground                       = Workspace.PanelDeltaPosHistMaxBackground;
            VD_DeltaNegHist_Background                          = Workspace.PanelDeltaNegHistBackground;
            VD_DeltaNegHist_MaxBackground                       = Workspace.PanelDeltaNegHistMaxBackground;
            VD_DeltaHist_BgColor                                = Workspace.PanelDeltaHistBgColor;
            VD_CumDeltaBearHist_Background                      = Workspace.PanelCumDeltaBearHistBackground;
            VD_CumDeltaBullHist_Background                      = Workspace.PanelCumDeltaBullHistBackground;
            VD_CumDeltaHist_BgColor                             = Workspace.PanelCumDeltaHistBgColor;
            // Three panel font colours and the panel separator colour end the VD block.
            VD_Panel_Volume_FontColor                           = Workspace.PanelVolumeColor;
            VD_Panel_Delta_Negative_FontColor                   = Workspace.PanelDeltaNegativeColor;
            VD_Panel_Delta_Positive_FontColor                   = Workspace.PanelDeltaPositiveColor;
            VD_Separator                                        = Workspace.PanelVDSeparator;
            
            // These are the integer selections for the summary row and the footer.
            // ResetSettingsToDefault only ever assigns 0 or 1 to them, with the three footer
            // histogram heights kept as separate numbers.
            Summary_Indicator_Volumes                           = Summary_Volume;
            Summary_Indicator_Delta                             = Summary_Delta;
            Summary_Indicator_CumDelta                          = Summary_CumDelta;
            Summary_Indicator_DeltaMinMax                       = Summary_DeltaMinMax;
            Summary_Indicator_Date                              = Summary_Date;
            Summary_Indicator_Time                              = Summary_Time;
            Footer_Indicator_Volumes                            = Footer_Volume;
            Footer_Indicator_Delta                              = Footer_Delta;
            Footer_Indicator_CumDelta                           = Footer_CumDelta;
            Footer_Indicator_DeltaMinMax                        = Footer_DeltaMinMax;
            Footer_Indicator_Date                               = Footer_Date;
            Footer_Indicator_Time                               = Footer_Time;
            Footer_Indicator_Volumes_Histogram                  = Footer_Volume_Histogram;
            Footer_Indicator_Delta_Histogram                    = Footer_Delta_Histogram;
            Footer_Indicator_CumDelta_Histogram                 = Footer_CumDelta_Histogram;
            Footer_Default_VolumeHistogram_Height               = Footer_VolumeHistogram_Height;
            Footer_Default_DeltaHistogram_Height                = Footer_DeltaHistogram_Height;
            Footer_Default_CumDeltaHistogram_Height             = Footer_CumDeltaHistogram_Height;
            // The summary row height, its font size and the minimum summary font size are stored
            // together, followed by the two cumulative-delta reset flags for a new day and a new
            // week.
            _summaryheight                                      = summaryheight;
            _summaryfontsize                                    = summaryfontsize;
            _MinSummaryFontSize                                 = MinSummaryFontSize;
            _Reset_CumDelta_NewDay                              = Reset_CumDelta_NewDay;
            _Reset_CumDelta_NewWeek                             = Reset_CumDelta_NewWeek;

            // The main imbalance settings are copied here: the show flag, source, calculation
            // mode, lowest major value, minor and major defaults, ratio, the ASK and BID colours,
            // and the border and mark flags.
            Imbalance_Show                                      = Imbalance_Show_onTheChart;
            Imbalance_Type_Data                                 = Source_Data;
            Imbalance_Calculate_Mode                            = Calculatemode;
            _Imbalance_Major_LowestValue                        = Imbalance_Major_LowestValue;
            Imbalance_DefaultMinor_Value                        = ImbalanceMinorValue;
            Imbalance_DefaultMajor_Value                        = ImbalanceMajorValue;
            Imbalance_RatioK                                    = Imbalance_Current_RatioK;
            _Imbalance_Color_ASK                                = Imbalance_Color_ASK;
            _Imbalance_Color_BID                                = Imbalance_Color_BID;
            _Imbalance_OutBorder                                = Imbalance_OutBorder;
            _Imbalance_InBorder                                 = Imbalance_InBorder;
            _Imbalance_Mark                                     = Imbalance_Mark;

            // The volume and delta profile switches come next. ProfilePeriod is stored as
            // Profile_Data, and the custom start hour and minute are copied unchanged.
            VolumeProfile_Show                                  = MarketProfile_Show_onTheChart;
            DeltaProfile_Show                                   = DeltaProfile_Show_onTheChart;
            Profile_Data                                        = ProfilePeriod;
            Custom_StartHour                                    = CustomStartHour;
            Custom_StartMin                                     = CustomStartMin;
            // These are the histogram-mode flags, colours and widths for both profiles, plus three
            // horizontal and three vertical line colours with one border colour for each
            // direction.
            _VolumeProfile_Histogram_Mode                       = VolumeProfile_Histogram_Mode;
            _DeltaProfile_Histogram_Mode                        = DeltaProfile_Histogram_Mode;
            _MarketProfileBackground                            = MarketProfileBackground;
            _MarketProfileFont                                  = MarketProfileFont;
            _DeltaProfileBackground                             = DeltaProfileBackground;
            _ProfilePointer_Color                               = ProfilePointer_Color;
            _VolumeProfile_width                                = VolumeProfile_width;
            _DeltaProfile_width                                 = DeltaProfile_width;
            _Horizontal_Line_Color1                             = Horizontal_Line_Color1;
            _Horizontal_Line_Color2                             = Horizontal_Line_Color2;
            _Horizontal_Line_Color3                             = Horizontal_Line_Color3;
            _Vertical_Line_Color1                               = Vertical_Line_Color1;
            _Vertical_Line_Color2                               = Vertical_Line_Color2;
            _Vertical_Line_Color3                               = Vertical_Line_Color3;
            _BorderColor_HorizontalLine                         = BorderColor_HorizontalLine;
            _BorderColor_VerticalLine                           = BorderColor_VerticalLine;
            _VolumeProfileBGColor                               = VolumeProfileBGColor;
            _DeltaABProfileBGColor                              = DeltaABProfileBGColor;
            _VolumeProfileVAColor                               = VolumeProfileVAColor;
            // The market-profile value-area switch, percentage and background are copied, along
            // with the flags for horizontal lines and the VAH_VAL markers.
            _MarketProfile_ValueArea                            = MarketProfile_ValueArea;
            _MarketProfile_ValueAreaPercent                     = MarketProfile_ValueAreaPercent;
            _MarketProfileVABackground                          = MarketProfileVABackground;
            _HorizontalLine_Until_Chart                         = HorizontalLine_Until_Chart;
            _Show_VAH_VAL                                       = Show_VAH_VAL;
            _Show_VAH_VAL_for_Profiles                          = Show_VAH_VAL_for_Profiles;


            // ValueAreaPercent and ValueArea_Color are a second value-area pair, kept separate
            // from MarketProfile_ValueAreaPercent and MarketProfileVABackground above.
            _ValueAreaPercent                                   = ValueAreaPercent;
            _ValueArea_Color                                    = ValueArea_Color;

            // The extra imbalance options are copied here: line drawing, keeping lines, peaks
            // only, empty cells, and POC highlighting with its colour.
            _Imbalance_Line                                     = Imbalance_Line;
            _Keep_Imbalance_Lines                               = Keep_Imbalance_Lines;
            _Imbalance_OnPeaks                                  = Imbalance_OnPeaks;
            _Imbalance_Show_EmptyCell                           = Imbalance_Show_EmptyCell;
            _Imbalance_Highlight_OnPOC                          = Imbalance_Highlight_OnPOC;
            _Imbalance_Highlight_OnPOC_Color                    = Imbalance_Highlight_OnPOC_Color;

            // The alternative imbalance mirrors the main imbalance block with its own source,
            // mode, thresholds, ratio, colours and line and POC options. It has no empty-cell or
            // border flags.
            _Alternative_Imbalance_Show                         = Alternative_Imbalance_Show;
            Alternative_Imbalance_Type_Data                     = Alternative_Source_Data;
            _Alternative_Imbalance_Calculate_Mode               = Alternative_Imbalance_Calculate_Mode;
            _Alternative_Imbalance_Major_LowestValue            = Alternative_Imbalance_Major_LowestValue;
            Alternative_Imbalance_DefaultMinor_Value            = Alternative_ImbalanceMinorValue;
            Alternative_Imbalance_DefaultMajor_Value            = Alternative_ImbalanceMajorValue;
            Alternative_Imbalance_RatioK                        = Alternative_Imbalance_Current_RatioK;
            _Alternative_Imbalance_Color_ASK                    = Alternative_Imbalance_Color_ASK;
            _Alternative_Imbalance_Color_BID                    = Alternative_Imbalance_Color_BID;
            _Alternative_Imbalance_Line                         = Alternative_Imbalance_Line;
            _Keep_Alternative_Imbalance_Line                    = Keep_Alternative_Imbalance_Line;
            _Alternative_Imbalance_OnPeaks                      = Alternative_Imbalance_OnPeaks;
            _Alternative_Imbalance_Highlight_OnPOC              = Alternative_Imbalance_Highlight_OnPOC;
            _Alternative_Imbalance_Highlight_OnPOC_Color        = Alternative_Imbalance_Highlight_OnPOC_Color;

            // The unfinished-auction switch, its minor and major threshold values, and its ask and
            // bid colours are copied here. The custom maximum value set in ResetSettingsToDefault
            // is not one of them.
            Unfinished_Auctions_Show_                           = Unfinished_Auctions_Show;
            Unfinished_Auction_Min_Minor_Value                  = Unfinished_Auction_CustomMinor_Value;
            Unfinished_Auction_Min_Major_Value                  = Unfinished_Auction_CustomMajor_Value;
            _UnfinishedAuction_Color_Ask                        = UnfinishedAuction_Color_Ask;
            _UnfinishedAuction_Color_Bid                        = UnfinishedAuction_Color_Bid;

            // The ten chart-type definition strings are copied verbatim; their format is described
            // where ResetSettingsToDefault assigns them.
            _ChartType_1                                        = ChartType_1;
            _ChartType_2                                        = ChartType_2;
            _ChartType_3                                        = ChartType_3;
            _ChartType_4                                        = ChartType_4;
            _ChartType_5                                        = ChartType_5;
            _ChartType_6                                        = ChartType_6;
            _ChartType_7                                        = ChartType_7;
            _ChartType_8                                        = ChartType_8;
            _ChartType_9                                        = ChartType_9;
            _ChartType_10                                       = ChartType_10;

            // The grid and candle options come last: lines between cells, grid on values only, and
            // the candle border width.
            _LinesBetweenCells                                  = LinesBetweenCells;
            _GridOnValuesOnly                                   = GridOnValuesOnly;
            _CandleBorderWidth                                  = CandleBorderWidth;
        }

        /// <summary>
        /// Overwrites every live setting listed below with a hard-coded value. It assigns none of
        /// the profile fields that SaveWorkspaceAsDefaultSettingsProfile fills, so a saved profile
        /// stays as it was until the next save. The colours are packed 32-bit whole numbers written
        /// as literals. After the last assignment, the method rebuilds the chart-type list from the
        /// fresh strings.
        /// </summary>
        public void ResetSettingsToDefault()
        {
            // The time-zone setting is the text "AUTO", and the chart type starts at 1, which is
            // the first of the ten ChartType_n slots assigned further down.
            EvraLorApp_GMT                                 = "AUTO";
            ChartType                                           = 1;
            MaxValues_Calculation_Period                        = max_values_calculation.current_session;
            Profile_session_global                              = false;
            ValuesToShow                                        = ValueToShow.all_values;
            // These Workspace thresholds are plain numbers: top 85, major 68, minor 1, and a
            // TopValue_k factor of 4.
            Workspace.TopPercent                                = 85;
            Workspace.MajorPercent                              = 68;
            Workspace.MinorPercent                              = 1;
            Workspace.TopValue_k                                = 4;
            COT                                                 = true;
            // COT_Bold is set here next to the COT colour and border, though the profile copy
            // keeps only COT, COT_Color and COT_Border.
            COT_Color                                           = 4278190080;
            COT_Border                                          = 4292730333;
            COT_Bold                                            = true;
            // The zoom defaults are one tick per row, a horizontal zoom of 20, a vertical zoom of
            // 7 and a font size of 12. They are read back through the Chart* profile fields when
            // saved.
            Workspace.TickMultiplier                            = 1;
            Workspace.HorizontZoom                              = 20;
            Workspace.VerticalZoom                              = 7;
            Workspace.FontSize                                  = 12;
            // These defaults set a 15-minute timeframe, maximize mode off and an online-bar value
            // of 5, and turn on all four Reverse_ flags.
            TimeFrame_in_Minutes                                = 15;
            Maximize_Mode                                       = false;
            Online_Bar                                          = 5;
            Reverse_6C_to_USDCAD                                = true;
            Reverse_6J_to_USDJPY                                = true;
            Reverse_6M_to_USDMXN                                = true;
            Reverse_6S_to_USDCHF                                = true;

            Workspace.BullColor                                 = 4278231040;
            Workspace.BearColor                                 = 4293918720;
            BorderLineColor                                     = 4285098345;
            GridLineColor                                       = 4278190080;
            CellProfileStrokeColor                              = 4284506208;

            // The grid defaults draw lines between cells, restrict the grid to cells with values,
            // and use a candle border width of 2.
            LinesBetweenCells                                   = true;
            GridOnValuesOnly                                    = true;
            CandleBorderWidth                                   = 2;


            Workspace.BackgroundColor                           = 4280953648;
            Workspace.ClusterBackground                         = 4294638290;
            Workspace.ClusterFontColor                          = 4278190080;
            Workspace.BackgroundVColor_Minor                    = 4294965960;
            Workspace.FontVColor_MinorMajor                     = 4278190080;
            Workspace.BackgroundVColor_Major                    = 4294940928;
            Workspace.BackgroundVColor_AboveMajor               = 4294934272;
            Workspace.FontVColor_AboveMajor                     = 4278190080;
            Workspace.BackgroundVColor_TopMajor                 = 4286611711;
            Workspace.FontVColor_TopMajor                       = 4278190080;
            Workspace.BackgroundDeltaNMaxColor                  = 4294901760;
            Workspace.FontDeltaNMaxColor                        = 4294967295;
            Workspace.BackgroundDeltaNColor                     = 4294965970;
            Workspace.FontDeltaNColor                           = 4278190080;
            Workspace.BackgroundDeltaPColor                     = 4294639570;
            Workspace.FontDeltaPColor                           = 4278190080;
            Workspace.BackgroundDeltaPMaxColor                  = 4278255360;
            Workspace.FontDeltaPMaxColor                        = 4278190080;

            // By default only the minor/major volume font is regular weight; the above-major,
            // top-major and both delta font flags are bold.
            Workspace.FontVBold_MinorMajor                      = false;
            Workspace.FontVBold_AboveMajor                      = true;
            Workspace.FontVBold_TopMajor                        = true;
            Workspace.FontDBold_Positive                        = true;
            Workspace.FontDBold_Negative                        = true;




            // The time panel and the price panel get the same background, font and separator
            // values, so both axes look alike until a user changes one of them.
            Workspace.BackgroundColor_TimePanel                 = 4289309097;
            Workspace.FontColor_TimePanel                       = 4280295456;
            Workspace.Separators_TimePanel                      = 4283453520;

            Workspace.BackgroundColor_PricePanel                = 4289309097;
            Workspace.FontColor_PricePanel                      = 4280295456;
            Workspace.Background_CurrentPrice                   = 4286019447;
            Workspace.FontColor_CurrentPrice                    = 4294967295;
            Workspace.Separators_PricePanel                     = 4283453520;

            Workspace.BackgroundColor_NavPanel                  = 4283782485;
            Workspace.ChartColor_NavPanel                       = 4285726066;
            // The two navigation-window colours here are written as smaller literals than the
            // others, and they are assigned exactly as written.
            Workspace.BackgroundColor_NavWindow                 = 2000715951;
            Workspace.ActiveWindowColor_NavWindow               = 2005975264;
            Workspace.ActiveWindowRect_NavWindow                = 4287151103;
            Workspace.NavPanelHeight                            = 33;
            // The horizontal and vertical line colours are reset inside the navigation block. Both
            // line borders share one value, 4289374890.
            Horizontal_Line_Color1                              = 4286019566;
            Horizontal_Line_Color2                              = 4286036855;
            Horizontal_Line_Color3                              = 4293818231;
            Vertical_Line_Color1                                = 4283782485;
            Vertical_Line_Color2                                = 4290965427;
            Vertical_Line_Color3                                = 4290480264;
            BorderColor_HorizontalLine                          = 4289374890;
            BorderColor_VerticalLine                            = 4289374890;

            // The positive-delta and negative-delta panel backgrounds share one value, while each
            // Max background has its own.
            Workspace.PanelVolumeBG                             = 4291624908;
            Workspace.PanelDeltaPosBG                           = 4291624959;
            Workspace.PanelDeltaNegBG                           = 4291624959;
            Workspace.PanelCumDeltaBG                           = 4288269567;
            Workspace.PanelMinDeltaBG                           = 4292931839;
            Workspace.PanelMaxDeltaBG                           = 4294963424;
            Workspace.PanelVolumeMaxBG                          = 4288204927;
            Workspace.PanelDeltaPosMaxBG                        = 4288205024;
            Workspace.PanelDeltaNegMaxBG                        = 4292923600;
            Workspace.PanelCumDeltaMaxBG                        = 4288200938;
            Workspace.PanelMinDeltaMaxBG                        = 4290826464;
            Workspace.PanelMaxDeltaMaxBG                        = 4292925648;
            // Each of the three histogram background colours (volume, delta and cumulative delta)
            // uses the same value as Workspace.BackgroundColor, 4280953648, so the histogram areas
            // blend into the chart background.
            Workspace.PanelVolumeHistBackground                 = 4279727053;
            Workspace.PanelVolumeHistMaxBackground              = 4280193279;
            Workspace.PanelVolumeHistBgColor                    = 4280953648;
            Workspace.PanelDeltaPosHistBackground               = 4286054263;
            Workspace.PanelDeltaPosHistMaxBackground            = 4288282521;
            Workspace.PanelDeltaNegHistBackground               = 4294932343;
            Workspace.PanelDeltaNegHistMaxBackground            = 4294941081;
            Workspace.PanelDeltaHistBgColor                     = 4280953648;
            // The cumulative-delta bear and bull histogram colours reuse the negative-delta and
            // positive-delta histogram backgrounds, 4294932343 and 4286054263.
            Workspace.PanelCumDeltaBearHistBackground           = 4294932343;
            Workspace.PanelCumDeltaBullHistBackground           = 4286054263;
            Workspace.PanelCumDeltaHistBgColor                  = 4280953648;
            Workspace.PanelVolumeColor                          = 4280295456;
            Workspace.PanelDeltaNegativeColor                   = 4294909984;
            Workspace.PanelDeltaPositiveColor                   = 4280295456;
            Workspace.PanelVDSeparator                          = 4284506208;

            // In the summary row, volume, delta, date and time are set to 1 while cumulative delta
            // and delta min/max are set to 0. Every footer item is set to 0, and each footer
            // histogram height is 60.
            Summary_Volume                                      = 1;
            Summary_Delta                                       = 1;
            Summary_CumDelta                                    = 0;
            Summary_DeltaMinMax                                 = 0;
            Summary_Date                                        = 1;
            Summary_Time                                        = 1;
            Footer_Volume                                       = 0;
            Footer_Delta                                        = 0;
            Footer_CumDelta                                     = 0;
            Footer_DeltaMinMax                                  = 0;
            Footer_Date                                         = 0;
            Footer_Time                                         = 0;
            Footer_Volume_Histogram                             = 0;
            Footer_Delta_Histogram                              = 0;
            Footer_CumDelta_Histogram                           = 0;
            Footer_VolumeHistogram_Height                       = 60;
            Footer_DeltaHistogram_Height                        = 60;
            Footer_CumDeltaHistogram_Height                     = 60;
            // The summary row is 15 high with a font size of 12, and its minimum font size of 6
            // sits below that default.
            summaryheight                                       = 15;
            summaryfontsize                                     = 12;
            MinSummaryFontSize                                  = 6;
            Reset_CumDelta_NewDay                               = false;
            Reset_CumDelta_NewWeek                              = false;

            // The main imbalance starts hidden. Its lowest major value matches the major default
            // at 30, against a minor default of 1, with a ratio of 4.0.
            Imbalance_Show_onTheChart                           = false;
            Source_Data                                         = 0;
            Calculatemode                                       = 0;
            Imbalance_Major_LowestValue                         = 30;
            ImbalanceMinorValue                                 = 1;
            ImbalanceMajorValue                                 = 30;
            Imbalance_Current_RatioK                            = 4.0;
            Imbalance_Color_ASK                                 = 4278226944u;
            Imbalance_Color_BID                                 = 4289724416u;
            Imbalance_OutBorder                                 = true;
            Imbalance_InBorder                                  = true;
            Imbalance_Mark                                      = true;


            // By default the volume profile is shown and the delta profile hidden, with profile
            // period 1. The custom start of hour 0, minute 0 applies from midnight.
            MarketProfile_Show_onTheChart                       = true;
            DeltaProfile_Show_onTheChart                        = false;
            ProfilePeriod                                       = 1;
            CustomStartHour                                     = 0;
            CustomStartMin                                      = 0;
            // Both profiles start in histogram mode. The volume profile is 90 wide and the delta
            // profile 60.
            VolumeProfile_Histogram_Mode                        = true;
            DeltaProfile_Histogram_Mode                         = true;
            MarketProfileBackground                             = 4286545791;
            MarketProfileFont                                   = 4280295456;
            DeltaProfileBackground                              = 4288532464;
            ProfilePointer_Color                                = 4294967040;
            VolumeProfile_width                                 = 90;
            DeltaProfile_width                                  = 60;
            VolumeProfileBGColor                                = 4287401100;
            DeltaABProfileBGColor                               = 4284506208;
            VolumeProfileVAColor                                = 4292072403;

            // Both value-area percentages start at 68: MarketProfile_ValueAreaPercent here and
            // ValueAreaPercent two statements below.
            MarketProfile_ValueArea                             = true;
            MarketProfile_ValueAreaPercent                      = 68;
            MarketProfileVABackground                           = 4288190616;
            HorizontalLine_Until_Chart                          = false;
            Show_VAH_VAL                                        = false;
            Show_VAH_VAL_for_Profiles                           = true;

            ValueAreaPercent                                    = 68;
            ValueArea_Color                                     = 4294967295;

            // All imbalance line options start off, while POC highlighting starts on with colour
            // 4278190335.
            Imbalance_Line                                      = false;
            Keep_Imbalance_Lines                                = false;
            Imbalance_OnPeaks                                   = false;
            Imbalance_Show_EmptyCell                            = false;
            Imbalance_Highlight_OnPOC                           = true;
            Imbalance_Highlight_OnPOC_Color                     = 4278190335;

            // The alternative imbalance uses lower thresholds than the main one: lowest major 10,
            // minor 1 and major 20, with a ratio of 8. Alternative_Imbalance_CustomMaxStrike is
            // set to 20, and the save method does not copy it.
            Alternative_Imbalance_Show                          = false;
            Alternative_Source_Data                             = 0;
            Alternative_Imbalance_Calculate_Mode                = 0;
            Alternative_Imbalance_Major_LowestValue             = 10;
            Alternative_ImbalanceMinorValue                     = 1;
            Alternative_ImbalanceMajorValue                     = 20;
            Alternative_Imbalance_CustomMaxStrike               = 20;
            Alternative_Imbalance_Current_RatioK                = 8;
            Alternative_Imbalance_Color_ASK                     = 4278227199;
            Alternative_Imbalance_Color_BID                     = 4294939080;

            Alternative_Imbalance_Line                          = false;
            Keep_Alternative_Imbalance_Line                     = false;
            Alternative_Imbalance_OnPeaks                       = false;
            Alternative_Imbalance_Highlight_OnPOC               = true;
            Alternative_Imbalance_Highlight_OnPOC_Color         = 4278190335;


            // Unfinished auctions start hidden, with equal minor and major thresholds of 10 and a
            // custom maximum of 100.
            Unfinished_Auctions_Show                            = false;

            Unfinished_Auction_CustomMinor_Value                = 10;
            Unfinished_Auction_CustomMajor_Value                = 10;
            Unfinished_Auction_CustomMax_Value                  = 100;
            UnfinishedAuction_Color_Ask                         = 4290827519u;
            UnfinishedAuction_Color_Bid                         = 4289514239u;

            // Each chart type is a display name, then ';', then twelve '#'-separated integers. All
            // ten defaults keep that shape, so an edited entry should keep the name free of ';'
            // and hold exactly twelve fields.
            ChartType_1                                         = "Volume;11#1#0#0#0#0#1#0#1#1#1#1";//Chart Type 1 -> Volume
            ChartType_2                                         = "Delta;21#2#0#0#0#0#1#0#1#1#1#1";//Chart Type 2 -> Delta
            ChartType_3                                         = "Ask x Bid;41#1#42#1#0#0#0#0#1#1#1#1";//Chart Type 3 -> Ask x Bid
            ChartType_4                                         = "Volume x Delta;11#1#20#2#0#0#0#1#1#1#1#1";//Chart Type 4 -> Volume x Delta
            ChartType_5                                         = "Bid x Ask;43#4#40#3#0#0#1#0#1#1#1#1";//Chart Type 5 -> Bid x Ask
            ChartType_6                                         = "Bid x Ask / VP;43#4#40#3#50#12#4#2#16#0#0#0";//Chart Type 6 -> Bid x Ask / VP
            ChartType_7                                         = "Volume & Profile;10#1#50#12#0#0#4#2#1#1#1#1";//Chart Type 7 -> Volume & Profile
            ChartType_8                                         = "Vol/Delta Profile;10#12#21#13#0#0#4#2#1#1#1#0";//Chart Type 8 -> Vol/Delta Profile
            ChartType_9                                         = "Bid x Ask Profile;43#42#40#41#0#0#0#0#1#1#1#1";//Chart Type 9 -> Bid x Ask Profile
            ChartType_10                                        = "Bid Ask on Profile;31#12#0#0#0#0#3#1#1#1#0#0";//Chart Type 10 -> Bid Ask on Profile

            // The list is rebuilt only after all ten ChartType_n strings hold their reset values,
            // so it cannot pick up a mix of old and new definitions.
            CreateNewChartTypeList(-1);
        }


        /// <summary>
        /// This is the string overload of the converter. A null source leaves app_var unchanged.
        /// Otherwise the source's text, cut at the first '\0', replaces app_var.
        /// </summary>
        public void PassSettingsToVar(Object registry_value, ref string app_var)
        {
            if (registry_value != null)
            {
                app_var = registry_value.ToString();
                // Everything from the first '\0' onward is dropped, so "AUTO\0\0" becomes "AUTO".
                // If there is no '\0', IndexOf returns -1 and Remove(-1) throws
                // ArgumentOutOfRangeException; the empty catch then keeps the whole text.
                try { app_var = app_var.Remove(app_var.IndexOf('\0')); } catch {; }
            }
        }

        /// <summary>
        /// This is the integer overload. A null source, or text that is not a valid Int32, leaves
        /// app_var unchanged.
        /// </summary>
        public void PassSettingsToVar(Object registry_value, ref int app_var)
        {
            if (registry_value != null)
            {
                string new_value = registry_value.ToString();
                // The same '\0' trimming as the string overload, with the same swallowed exception
                // when no '\0' is present.
                try { new_value = new_value.Remove(new_value.IndexOf('\0')); } catch {; }
                // Text such as "42" yields 42. Text like "4.5" or "abc", or a number beyond the
                // Int32 range, throws FormatException or OverflowException. The empty catch
                // swallows it, so the previous value survives.
                try { app_var = Convert.ToInt32(new_value); } catch {; }
            }
        }

        /// <summary>
        /// This is the colour overload. The text is parsed as a UInt32 packed colour and turned
        /// into a Color through ToColor. It is then rebuilt and packed back into app_var through
        /// FromColor. from_MT chooses whether the channels are kept as they are or reordered.
        /// </summary>
        public void PassSettingsToVar(Object registry_value, ref uint app_var, bool from_MT = false)
        {
            if (registry_value != null)
            {
                string new_value = registry_value.ToString();
                try { new_value = new_value.Remove(new_value.IndexOf('\0')); } catch {; }
                try 
                {
                    Color temp_color;
                    // Text that is not an unsigned 32-bit number, such as "-1" or "abc", throws
                    // here. The catch at the end of this block leaves app_var untouched.
                    temp_color = Convert.ToUInt32(new_value).ToColor();
                    // The default path rebuilds the colour from the same alpha, red, green and
                    // blue channels, so app_var gets back the value ToColor and FromColor produce
                    // for the parsed number.
                    if (!from_MT)
                    {
                        app_var = Color.FromArgb(temp_color.A, temp_color.R, temp_color.G, temp_color.B).FromColor();
                    }
                    else
                    {
                        // With from_MT set, alpha is forced to 255 and red and blue trade places.
                        // A parsed colour with A=0, R=10, G=20, B=30 is stored as A=255, R=30,
                        // G=20, B=10.
                        app_var = Color.FromArgb(255, temp_color.B, temp_color.G, temp_color.R).FromColor();
                    }
                } catch {; }
            }
        }


    #endregion
    }
}
