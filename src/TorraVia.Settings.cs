/*
 * Stores the chart window's settings and runtime state as static fields of the WPF window class,
 * and converts the ten chart-type setting strings into NewChartTypeStruct entries for
 * ChartTypeList. Many settings come in pairs, one of them marked with an underscore. For chart
 * types, the underscore strings are the defaults that CreateNewChartTypeList falls back on when a
 * slot is reset. Static initialisers run in text order, so a field copied from another, such as
 * Online_Bar = _Online_Bar, takes whatever its source already holds. CreateNewChartTypeList parses
 * each string through TryParseConvertType, which leaves its result in the shared ParseChartType
 * field; ChartTypeToString goes the other way, serialising one entry back into its ChartType_N
 * string and re-parsing it.
 */
using Microsoft.Win32;
using System;
using System.IO.Compression;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using Xceed.Wpf.Toolkit;
using Button = System.Windows.Controls.Button;
using Cursors = System.Windows.Input.Cursors;
using TextBox = System.Windows.Controls.TextBox;
using ToolTip = System.Windows.Controls.ToolTip;

namespace SolreRa
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class TorraVia : Window
    {
        //******* user variable ********

        public static bool update_screen = true;
        public static int shift = 120;
        /// <summary>
        /// Taken once, when the class is first initialised, as 100-nanosecond ticks of local time;
        /// ClusterRefresh further down is captured the same way.
        /// </summary>
        public static long TimerRefresh = DateTime.Now.Ticks;
        /// <summary>
        /// These interaction flags start false, and FooterPanelHist starts at 0; being private
        /// static, they are shared by every instance of the window class.
        /// </summary>
        static bool NavigatePanelMovable = false;
        static bool NavigatePanelResizeUp = false;
        static bool PricePanelVolumeProfileResize = false;
        static bool PricePanelDeltaProfileResize = false;
        static bool FooterPanelResizeUp = false;
        static int FooterPanelHist = 0;
        static bool ClustersMove = false;
        public static BitmapSource MarketProfileTip = null;

        /// <summary>
        /// Held as text, so both copies start with the word "AUTO" rather than a number.
        /// </summary>
        public static string EvraLorApp_GMT = "AUTO";
        public static string _EvraLorApp_GMT = "AUTO";

        /// <summary>
        /// MajorPercent starts at the same 68 as the value-area percentages further down, but it is
        /// a separate field, so changing one leaves the others as they are.
        /// </summary>
        public static int TopPercent = 85;
        public static int MajorPercent = 68;
        public static int MinorPercent = 1;
        public static int TopValue_koef = 4;

        /// <summary>
        /// The plain COT fields and their underscore copies start equal but are separate storage,
        /// so writing one set leaves the other unchanged.
        /// </summary>
        public static bool _COT = true;
        public static bool COT = true;
        public static UInt32 COT_Color = 0xFF000000;
        public static UInt32 COT_Border = 0xFFDDDDDD;
        public static bool COT_Bold = true;


        public static UInt32 _COT_Color = 0xFF000000;
        public static UInt32 _COT_Border = 0xFFDDDDDD;
        public static bool _COT_Bold = true;

        public static bool LinesBetweenCells = true;
        public static bool _LinesBetweenCells = true;

        /// <summary>
        /// ChartType itself is copied from _ChartType lower down, next to Online_Bar, which works
        /// only because _ChartType is initialised earlier in the text.
        /// </summary>
        public static int _ChartType = 1;
        public static int _TimeFrame_in_Minutes = 15;
        public static int TimeFrame_in_Minutes = 15;
        public static int ChartTickMultiplier = 1;

        public static int ChartCellWidthZoom = 20;
        public static int ChartCellHeightZoom = 7;
        public static int ChartCellFontZoom = 12;

        public static bool _Maximize_Mode = false;
        /// <summary>
        /// Static initialisers run top to bottom, so this reads the false already stored in
        /// _Maximize_Mode on the line above.
        /// </summary>
        public static bool Maximize_Mode = _Maximize_Mode;

        /// <summary>
        /// The minimum starts above the maximum (100 against 0) and stays that way until other code
        /// assigns them.
        /// </summary>
        public static int Minimum_TopValue = 100;
        public static int Maximum_TopValue = 0;

        public static int _Online_Bar = 5;

        public static UInt32 Cluster_Bull_Color = 0xFF008000;
        public static UInt32 Cluster_Bear_Color = 0xFFF00000;
        public static UInt32 BorderLineColor = 0xFFAAAAAA;
        /// <summary>
        /// Here the underscore copy is taken from the plain field, the reverse of _Maximize_Mode;
        /// both hold 0xFFAAAAAA because BorderLineColor is initialised on the line before.
        /// </summary>
        public static UInt32 _BorderLineColor = BorderLineColor;
        public static UInt32 GridLineColor = 0xFF000000;
        public static UInt32 _GridLineColor = GridLineColor;
        public static UInt32 CellProfileStrokeColor = 0xFF606060;
        public static UInt32 _CellProfileStrokeColor = CellProfileStrokeColor;
        public static int CandleBorderWidth = 2;
        public static int _CandleBorderWidth = CandleBorderWidth;
        public static bool GridOnValuesOnly = true;
        public static bool _GridOnValuesOnly = GridOnValuesOnly;
        /// <summary>
        /// Enum-typed settings follow the same pairing, and each underscore copy reads the plain
        /// value initialised just above it.
        /// </summary>
        public static ValueToShow ValuesToShow = ValueToShow.all_values;
        public static ValueToShow _ValuesToShow = ValuesToShow;
        public static max_values_calculation MaxValues_Calculation_Period = max_values_calculation.current_session;
        public static max_values_calculation _MaxValues_Calculation_Period = MaxValues_Calculation_Period;
        public static bool Profile_session_global = false;
        public static bool _Profile_session_global = Profile_session_global;
        public static bool Show_VAH_VAL_for_Profiles = true;
        public static bool _Show_VAH_VAL_for_Profiles = Show_VAH_VAL_for_Profiles;
        /// <summary>
        /// Starts with the same value as the three histogram BgColor fields further down, yet each
        /// is its own field and changes independently.
        /// </summary>
        public static UInt32 Background_Color = 0xFF2A2B30;
        public static UInt32 Cluster_LowV_Background = 0xFFFAFAD2;
        public static UInt32 Cluster_LowV_FontColor = 0xFF000000;
        public static UInt32 Cluster_MinorV_Background = 0xFFFFFAC8;
        public static UInt32 Cluster_MajorV_Background = 0xFFFF9900;
        public static UInt32 Cluster_AboveMajorV_Background = 0xFFFF7F00;
        public static UInt32 Cluster_TopV_Background = 0xFF8080FF;
        public static UInt32 Cluster_Minor_Major_FontColor = 0xFF000000;
        public static UInt32 Cluster_Above_Major_FontColor = 0xFF000000;
        public static UInt32 Cluster_Top_Major_FontColor = 0xFF000000;
        public static bool Cluster_Minor_Major_Font_Bold = false;
        public static bool Cluster_Above_Major_Font_Bold = true;
        public static bool Cluster_TopV_Font_Bold = true;

        public static UInt32 EvraLor_NMax_Background = 0xffff0000;
        public static UInt32 EvraLor_NMax_FontColor = 0xFFffffff;
        public static bool EvraLor_Positive_FontBold = true;
        public static UInt32 EvraLor_Negative_Background = 0xFFFFFAD2;
        public static UInt32 EvraLor_Negative_FontColor = 0xFF000000;
        public static UInt32 EvraLor_Positive_Background = 0xFFFAFFD2;
        public static UInt32 EvraLor_Positive_FontColor = 0xFF000000;
        public static UInt32 EvraLor_PMax_Background = 0xff00ff00;
        public static UInt32 EvraLor_PMax_FontColor = 0xFF000000;
        public static bool EvraLor_Negative_FontBold = true;

        /// <summary>
        /// Each VD colour here has a Max partner in the second group of four, in the same order:
        /// volume, cumulative delta, min delta, max delta.
        /// </summary>
        public static UInt32 VD_Volume_Background = 0xFFCCFFCC;
        public static UInt32 VD_CumDelta_Background = 0xFF99CCFF;
        public static UInt32 VD_MinDelta_Background = 0xFFE0F0FF;
        public static UInt32 VD_MaxDelta_Background = 0xFFFFF0E0;
        public static UInt32 VD_Volume_MaxBackground = 0xFF98D07F;
        public static UInt32 VD_CumDelta_MaxBackground = 0xFF98C0EA;
        public static UInt32 VD_MinDelta_MaxBackground = 0xFFC0D0E0;
        public static UInt32 VD_MaxDelta_MaxBackground = 0xFFE0D8D0;

        //FO INDICATOR COLORS

        public static uint VD_VolumeHist_Background = 0xFF1773CD;
        public static uint VD_VolumeHist_MaxBackground = 0xFF1E90FF;
        public static uint VD_VolumeHist_BgColor = 0xFF2A2B30;

        /// <summary>
        /// The positive and negative delta colours start identical but are independent fields.
        /// </summary>
        public static uint VD_DeltaPos_Background = 0xFFCCFFFF;
        public static uint VD_DeltaPos_MaxBackground = 0xFF98D0E0;

        public static uint VD_DeltaNeg_Background = 0xFFCCFFFF;
        public static uint VD_DeltaNeg_MaxBackground = 0xFF98D0E0;

        public static uint VD_DeltaPosHist_Background = 0xFF77FF77;
        public static uint VD_DeltaPosHist_MaxBackground = 0xFF99FF99;
        public static uint VD_DeltaNegHist_Background = 0xFFFF7777;
        public static uint VD_DeltaNegHist_MaxBackground = 0xFFFF9999;
        public static uint VD_DeltaHist_BgColor = 0xFF2A2B30;

        public static uint VD_CumDeltaBearHist_Background = 0xFFFF7777;
        public static uint VD_CumDeltaBullHist_Background = 0xFF77FF77;
        public static uint VD_CumDeltaHist_BgColor = 0xFF2A2B30;

        // END FO INDICATOR COLORS

        public static UInt32 VD_Panel_Volume_FontColor = 0xFF202020;
        public static UInt32 VD_Panel_Delta_Positive_FontColor = 0xFF202020;
        public static UInt32 VD_Panel_Delta_Negative_FontColor = 0xFFFF2020;
        public static UInt32 VD_Separator = 0xFF606060;

        public static UInt32 TimePanel_Background = 0xFFA9A9A9;
        public static UInt32 TimePanel_VolumeColor = 0xFF202020;
        public static UInt32 TimePanel_Separators = 0xFF505050;
        public static UInt32 PricePanel_Background = 0xFFA9A9A9;
        public static UInt32 PricePanel_FontColor = 0xFF202020;
        public static UInt32 PricePanel_CurrentPrice_Background = 0xFF777777;
        public static UInt32 PricePanel_CurrentPrice_FontColor = 0xFFffffff;
        public static UInt32 PricePanel_Separators = 0xFF505050;
        public static UInt32 NavigationPanel_Background = 0xFF555555;
        public static UInt32 NavigationPanel_Window_Background = 0x774080AF;
        public static UInt32 NavigationPanel_Window_ActiveArea = 0x7790C0E0;
        public static UInt32 NagivationPanel_Window_ActiveRect = 0xFF88BBFF;
        public static UInt32 NavigationPanel_Chart_Color = 0xFF72FD72;

        public static UInt32 VolumeProfileBGColor = 0xFF505050;
        public static UInt32 DeltaABProfileBGColor = 0xFF606060;
        public static UInt32 VolumeProfileVAColor = 0xFF7F7F7F;

        public static UInt32 _VolumeProfileBGColor = 0xFF505050;
        public static UInt32 _DeltaABProfileBGColor = 0xFF606060;
        public static UInt32 _VolumeProfileVAColor = 0xFF7F7F7F;

        /// <summary>
        /// The underscore and plain reverse flags all start true and are separate fields, like the
        /// other pairs.
        /// </summary>
        public static bool _Reverse_6C_to_USDCAD = true;
        public static bool _Reverse_6J_to_USDJPY = true;
        public static bool _Reverse_6M_to_USDMXN = true;
        public static bool _Reverse_6S_to_USDCHF = true;

        public static bool Reverse_6C_to_USDCAD = true;
        public static bool Reverse_6J_to_USDJPY = true;
        public static bool Reverse_6M_to_USDMXN = true;
        public static bool Reverse_6S_to_USDCHF = true;

        //******* user variable ********


        public static int NavigationPanelHeight = 33;

        /// <summary>
        /// The underscore copies of these six line colours and two border colours start with
        /// identical values.
        /// </summary>
        public static uint Horizontal_Line_Color1 = 0xFF7777EE;
        public static uint Horizontal_Line_Color2 = 0xFF77BB77;
        public static uint Horizontal_Line_Color3 = 0xFFEE7777;
        public static uint Vertical_Line_Color1 = 0xFF555555;
        public static uint Vertical_Line_Color2 = 0xFFC2EFB3;
        public static uint Vertical_Line_Color3 = 0xFFBB8888;

        public static uint BorderColor_HorizontalLine = 0xFFAAAAAA;
        public static uint BorderColor_VerticalLine = 0xFFAAAAAA;

        public static uint _Horizontal_Line_Color1 = 0xFF7777EE;
        public static uint _Horizontal_Line_Color2 = 0xFF77BB77;
        public static uint _Horizontal_Line_Color3 = 0xFFEE7777;
        public static uint _Vertical_Line_Color1 = 0xFF555555;
        public static uint _Vertical_Line_Color2 = 0xFFC2EFB3;
        public static uint _Vertical_Line_Color3 = 0xFFBB8888;

        public static uint _BorderColor_HorizontalLine = 0xFFAAAAAA;
        public static uint _BorderColor_VerticalLine = 0xFFAAAAAA;

        public static bool object_create = false;

        public static bool horzline_process = false;
        public static bool vertline_process = false;
        public static bool destroyline_process = false;

        /// <summary>
        /// Copied from _Online_Bar (5) and _ChartType (1), both initialised higher up; if these
        /// lines were moved above their sources, the text-order initialisation would leave them at
        /// 0.
        /// </summary>
        public static int Online_Bar = _Online_Bar;
        public static int ChartType = _ChartType;


        /// <summary>
        /// STOP_DATA_LOADING starts false, while the async and stream stop flags start true.
        /// </summary>
        public static bool STOP_DATA_LOADING = false;
        public static bool STOP_ASYNC_LOADING = true;
        public static bool STOP_STREAM_LOADING = true;
        /// <summary>
        /// Starts at DateTime.MinValue, so any real timestamp compares as later.
        /// </summary>
        static DateTime last_loaded = DateTime.MinValue;


        public static string Instrument = "";

        public static int DEFAULT_BAR_CLUSTER_WIDTH = 40;
        public static int DEFAULT_PRICE_HEIGHT = 15;
        public static Point prevPos = new Point(0, 0);
        public static int IDXCount = 0;
        /// <summary>
        /// A decimal holds a tick size such as 0.25 exactly; it starts at 0 until other code
        /// assigns it.
        /// </summary>
        public static decimal EvraLor_TickSize = 0;

        //***************** Imbalance variables ******************

        public static bool Imbalance_Show = false;
        public static int Imbalance_Type_Data = 0;
        /// <summary>
        /// Source_Data and Calculatemode copy the type and mode declared just above them, so both
        /// start at 0.
        /// </summary>
        public static int Source_Data = Imbalance_Type_Data;
        public static int Imbalance_Calculate_Mode = 0;
        public static int Calculatemode = Imbalance_Calculate_Mode;
        public static int _Imbalance_Major_LowestValue = 30;
        public static int Imbalance_Major_LowestValue = 30;
        public static int Imbalance_Minor_LowestValue = 0;
        public static int Imbalance_DefaultMajor_Value = 30;
        public static int Imbalance_DefaultMinor_Value = 1;
        /// <summary>
        /// Imbalance_Current_RatioK copies this 4.00 further down, so the two can later differ.
        /// </summary>
        public static double Imbalance_RatioK = 4.00;

        public static UInt32 _Imbalance_Color_ASK = 0xFF009000;
        public static UInt32 _Imbalance_Color_BID = 0xFFB00000;

        public static bool _Imbalance_OutBorder = true;
        public static bool _Imbalance_InBorder = true;

        public static bool _Imbalance_Mark = true;

        public static UInt32 Imbalance_Color_ASK = 0xFF009000;
        public static UInt32 Imbalance_Color_BID = 0xFFB00000;
        public static bool Imbalance_OutBorder = true;
        public static bool Imbalance_InBorder = true;
        public static bool Imbalance_Mark = true;

        /// <summary>
        /// These take the defaults declared above them, so ImbalanceMinorValue starts at 1, and
        /// ImbalanceMajorValue and Imbalance_CustomMaxStrike both start at 30.
        /// </summary>
        public static int ImbalanceMinorValue = Imbalance_DefaultMinor_Value;
        public static int ImbalanceMajorValue = Imbalance_DefaultMajor_Value;
        public static int Imbalance_CustomMaxStrike = Imbalance_DefaultMajor_Value;
        public static double Imbalance_Current_RatioK = Imbalance_RatioK;
        /// <summary>
        /// Copies Imbalance_Show, so it starts false.
        /// </summary>
        public static bool Imbalance_Show_onTheChart = Imbalance_Show;

        public static bool Imbalance_Line = false;
        public static bool Keep_Imbalance_Lines = false;
        public static bool Imbalance_OnPeaks = false;
        public static bool Imbalance_Show_EmptyCell = false;
        public static bool Imbalance_Highlight_OnPOC = true;
        public static UInt32 Imbalance_Highlight_OnPOC_Color = 0xFF0000FF;

        /// <summary>
        /// The underscore copies of the imbalance line, peaks, empty-cell and POC settings start
        /// equal to the plain fields above.
        /// </summary>
        public static bool _Imbalance_Line = false;
        public static bool _Keep_Imbalance_Lines = false;
        public static bool _Imbalance_OnPeaks = false;
        public static bool _Imbalance_Show_EmptyCell = false;
        public static bool _Imbalance_Highlight_OnPOC = true;
        public static UInt32 _Imbalance_Highlight_OnPOC_Color = 0xFF0000FF;

        //***************** Alternative_Imbalance variables *****************

        public static bool Alternative_Imbalance_Show = true;
        /// <summary>
        /// The alternative set repeats the imbalance block with its own numbers: a major default of
        /// 20 against 30 and a ratio of 8.00 against 4.00.
        /// </summary>
        public static int Alternative_Imbalance_Type_Data = 0;
        public static int Alternative_Source_Data = Alternative_Imbalance_Type_Data;
        public static int Alternative_Imbalance_Calculate_Mode = 0;
        public static int _Alternative_Imbalance_Major_LowestValue = 10;
        public static int Alternative_Imbalance_Major_LowestValue = 10;
        public static int Alternative_Imbalance_Minor_LowestValue = 0;
        public static int Alternative_Imbalance_DefaultMajor_Value = 20;
        public static int Alternative_Imbalance_DefaultMinor_Value = 1;

        /// <summary>
        /// Initialised from the defaults above: minor 1, major 20 and custom max strike 20.
        /// </summary>
        public static int Alternative_ImbalanceMinorValue = Alternative_Imbalance_DefaultMinor_Value;
        public static int Alternative_ImbalanceMajorValue = Alternative_Imbalance_DefaultMajor_Value;
        public static int Alternative_Imbalance_CustomMaxStrike = Alternative_Imbalance_DefaultMajor_Value;
        public static double Alternative_Imbalance_RatioK = 8.00;
        /// <summary>
        /// Copies the 8.00 ratio on the line above.
        /// </summary>
        public static double Alternative_Imbalance_Current_RatioK = Alternative_Imbalance_RatioK;
        public static UInt32 Alternative_Imbalance_Color_ASK = 0xFF0090FF;
        public static UInt32 Alternative_Imbalance_Color_BID = 0xFFFF91C8;

        public static bool Alternative_Imbalance_Line = false;
        public static bool Keep_Alternative_Imbalance_Line = false;
        public static bool Alternative_Imbalance_OnPeaks = false;
        public static bool Alternative_Imbalance_Highlight_OnPOC = true;
        public static UInt32 Alternative_Imbalance_Highlight_OnPOC_Color = 0xFF0000FF;

        public static bool _Alternative_Imbalance_Show = true;
        public static int _Alternative_Imbalance_Calculate_Mode = 0;

        public static UInt32 _Alternative_Imbalance_Color_ASK = 0xFF0090FF;
        public static UInt32 _Alternative_Imbalance_Color_BID = 0xFFFF91C8;

        public static bool _Alternative_Imbalance_Line = false;
        public static bool _Keep_Alternative_Imbalance_Line = false;
        public static bool _Alternative_Imbalance_OnPeaks = false;
        public static bool _Alternative_Imbalance_Highlight_OnPOC = true;
        public static UInt32 _Alternative_Imbalance_Highlight_OnPOC_Color = 0xFF0000FF;

        //***************** UnfinishedAuction variables *****************

        public static bool Unfinished_Auctions_Show_ = false;
        /// <summary>
        /// Here the underscore comes last rather than first; Unfinished_Auctions_Show copies its
        /// false value at initialisation.
        /// </summary>
        public static bool Unfinished_Auctions_Show = Unfinished_Auctions_Show_;

        public static int Unfinished_Auction_Min_Minor_Value = 10;
        public static int Unfinished_Auction_Min_Major_Value = 10;
        /// <summary>
        /// Both custom values start at the minimum of 10, while the custom maximum starts at 100.
        /// </summary>
        public static int Unfinished_Auction_CustomMinor_Value = Unfinished_Auction_Min_Minor_Value;
        public static int Unfinished_Auction_CustomMajor_Value = Unfinished_Auction_Min_Major_Value;

        public static int Unfinished_Auction_CustomMax_Value = 100;

        public static UInt32 UnfinishedAuction_Color_Ask = 0xFFC0D4FF;
        public static UInt32 UnfinishedAuction_Color_Bid = 0xFFACCAFF;

        public static UInt32 _UnfinishedAuction_Color_Ask = 0xFFC0D4FF;
        public static UInt32 _UnfinishedAuction_Color_Bid = 0xFFACCAFF;

        //***************** Market Profile variables is show on Price panel ******************

        public static bool VolumeProfile_Show = true;
        /// <summary>
        /// Volume profile starts shown and delta profile hidden; the two _onTheChart copies below
        /// take these values.
        /// </summary>
        public static bool DeltaProfile_Show = false;

        public static int Profile_Data = 1;
        public static int Custom_StartHour = 0;
        public static int Custom_StartMin = 0;

        public static bool _VolumeProfile_Histogram_Mode = true;
        public static bool _DeltaProfile_Histogram_Mode = true;
        public static bool VolumeProfile_Histogram_Mode = true;
        public static bool DeltaProfile_Histogram_Mode = true;

        /// <summary>
        /// ProfilePeriod, CustomStartHour and CustomStartMin copy Profile_Data (1) and the custom
        /// start time of 0:00.
        /// </summary>
        public static int ProfilePeriod = Profile_Data;
        public static int CustomStartHour = Custom_StartHour;
        public static int CustomStartMin = Custom_StartMin;
        public static bool MarketProfile_Show_onTheChart = VolumeProfile_Show;
        public static bool DeltaProfile_Show_onTheChart = DeltaProfile_Show;

        public static UInt32 _MarketProfileFont = 0xFF202020;
        public static UInt32 _MarketProfileBackground = 0xFF7F7F7F;
        public static UInt32 _DeltaProfileBackground = 0xFF9DCFF0;
        public static UInt32 _ProfilePointer_Color = 0xFFffff00;
        /// <summary>
        /// Profile widths start at 90 and 60 in both the underscore and plain sets.
        /// </summary>
        public static int _VolumeProfile_width = 90;
        public static int _DeltaProfile_width = 60;

        public static UInt32 MarketProfileFont = 0xFF202020;
        public static UInt32 MarketProfileBackground = 0xFF7F7F7F;
        public static UInt32 DeltaProfileBackground = 0xFF9DCFF0;
        public static UInt32 ProfilePointer_Color = 0xFFffff00;
        public static int VolumeProfile_width = 90;
        public static int DeltaProfile_width = 60;



        public static bool MarketProfile_ValueArea = true;
        public static int MarketProfile_ValueAreaPercent = 68;      //Value-Area corridor in %
        public static UInt32 MarketProfileVABackground = 0xFF989898;

        public static bool HorizontalLine_Until_Chart = true;
        public static bool Show_VAH_VAL = true;
        public static int ValueAreaPercent = 68;      //Value-Area corridor in %
        public static UInt32 ValueArea_Color = 0xFFffffff;
        /// <summary>
        /// These underscore copies read MarketProfile_ValueArea and its percentage above, so they
        /// start at true and 68.
        /// </summary>
        public static bool _MarketProfile_ValueArea = MarketProfile_ValueArea;
        public static int _MarketProfile_ValueAreaPercent = MarketProfile_ValueAreaPercent;
        public static UInt32 _MarketProfileVABackground = 0xFF989898;

        /// <summary>
        /// Unlike most pairs, these underscore copies do not start equal to their plain fields: the
        /// horizontal-line and VAH/VAL flags are false here against true above.
        /// </summary>
        public static bool _HorizontalLine_Until_Chart = false;
        public static bool _Show_VAH_VAL = false;
        public static int _ValueAreaPercent = 68;      //Value-Area corridor in %
        public static UInt32 _ValueArea_Color = 0xFFffffff;

        //**************** Summary Indicator **********************

        public static int summaryheight = 15;
        /// <summary>
        /// Each underscore copy reads the plain value on the line before it: 15, 12 and 6.
        /// </summary>
        public static int _summaryheight = summaryheight;
        public static int summaryfontsize = 12;
        public static int _summaryfontsize = summaryfontsize;
        public static int MinSummaryFontSize = 6;
        public static int _MinSummaryFontSize = MinSummaryFontSize;
        public static int addfontsize = 1;

        /// <summary>
        /// Held as ints set to 1 or 0 rather than as bools; volumes, delta, date and time start at
        /// 1, and cumulative delta and min/max delta start at 0.
        /// </summary>
        public static int Summary_Indicator_Volumes = 1;
        public static int Summary_Indicator_Delta = 1;
        public static int Summary_Indicator_CumDelta = 0;
        public static int Summary_Indicator_DeltaMinMax = 0;
        public static int Summary_Indicator_Date = 1;
        public static int Summary_Indicator_Time = 1;

        public static bool _Reset_CumDelta_NewDay = false;
        public static bool _Reset_CumDelta_NewWeek = false;
        //**************** Summary Indicator End **********************

        public static int Summary_Volume = Summary_Indicator_Volumes;
        public static int Summary_Delta = Summary_Indicator_Delta;
        public static int Summary_CumDelta = Summary_Indicator_CumDelta;
        public static int Summary_DeltaMinMax = Summary_Indicator_DeltaMinMax;
        public static int Summary_Date = Summary_Indicator_Date;
        public static int Summary_Time = Summary_Indicator_Time;
        public static bool Reset_CumDelta_NewDay = false;
        public static bool Reset_CumDelta_NewWeek = false;

        /// <summary>
        /// Holds ten entries to match the ten ChartType_N strings and the ten cases in
        /// ChartTypeToString; the loops in CreateNewChartTypeList run over its Length.
        /// </summary>
        public static NewChartTypeStruct[] TotalNewChartTypes = new NewChartTypeStruct[10];

        /// <summary>
        /// The stored chart-type strings, one for each list slot; ChartTypeToString rewrites them.
        /// </summary>
        public static string ChartType_1 = "Volume#1#1#1#0#0#0#0";
        public static string ChartType_2 = "Delta#1#2#2#0#0#0#0";
        public static string ChartType_3 = "Ask x Bid#88832#3#1#14#1#0#0";
        public static string ChartType_4 = "Volume x Delta#64#1#1#12#2#0#0";
        public static string ChartType_5 = "Bid x Ask#1#4#4#13#3#0#0";
        public static string ChartType_6 = "Bid x Ask / VP#1#4#4#13#3#0#5";
        public static string ChartType_7 = "Volumes and Profile#2#11#0#0#5#0#0";
        public static string ChartType_8 = "Bid x Ask / Delta Pr#1#4#4#13#3#2#15";
        public static string ChartType_9 = "Bid x Ask Profile#9#4#14#13#12#0#0";
        public static string ChartType_10 = "Volume Profile#51456#0#5#0#0#0#0";

        /// <summary>
        /// The starting text for each slot, used by CreateNewChartTypeList when its reset_index
        /// picks that slot; nothing here writes to these fields.
        /// </summary>
        public static string _ChartType_1 = "Volume#1#1#1#0#0#0#0";
        public static string _ChartType_2 = "Delta#1#2#2#0#0#0#0";
        public static string _ChartType_3 = "Ask x Bid#88832#3#1#14#1#0#0";
        public static string _ChartType_4 = "Volume x Delta#64#1#1#12#2#0#0";
        public static string _ChartType_5 = "Bid x Ask#1#4#4#13#3#0#0";
        public static string _ChartType_6 = "Bid x Ask / VP#1#4#4#13#3#0#5";
        public static string _ChartType_7 = "Volumes and Profile#2#11#0#0#5#0#0";
        public static string _ChartType_8 = "Bid x Ask / Delta Pr#1#4#4#13#3#2#15";
        public static string _ChartType_9 = "Bid x Ask Profile#9#4#14#13#12#0#0";
        public static string _ChartType_10 = "Volume Profile#51456#0#5#0#0#0#0";


        /// <summary>
        /// Shared output of TryParseConvertType; callers read it right after a true return, before
        /// the next successful parse replaces it.
        /// </summary>
        public static NewChartTypeStruct ParseChartType = new NewChartTypeStruct();

        /// <summary>
        /// Rebuilds all ten TotalNewChartTypes entries from the ChartType_N strings. The default
        /// reset_index of -1 resets no slot, while a value from 0 to 9 parses that slot from its
        /// underscore default; for example, 2 uses _ChartType_3.
        /// </summary>
        public void CreateNewChartTypeList(int reset_index = -1)
        {
            // Slot i pairs with ChartType_{i+1} and _ChartType_{i+1}, the same mapping the switch
            // in ChartTypeToString uses.
            string[] ChartTypes = { ChartType_1, ChartType_2, ChartType_3, ChartType_4, ChartType_5, ChartType_6, ChartType_7, ChartType_8, ChartType_9, ChartType_10 };
            string[] DefaultChartTypes = { _ChartType_1, _ChartType_2, _ChartType_3, _ChartType_4, _ChartType_5, _ChartType_6, _ChartType_7, _ChartType_8, _ChartType_9, _ChartType_10 };
            // Renaming items below can move the list selection, so the index is captured first and
            // restored after the loop.
            int selected = ChartTypeList.SelectedIndex;
            for (int i = 0; i < TotalNewChartTypes.Length; i++)
            {
                // Only the local array slot is swapped; the ChartType_N field keeps its text until
                // ChartTypeToString writes that slot.
                if (i == reset_index) ChartTypes[i] = DefaultChartTypes[i];
                // Fallback entry, used when parsing fails: one volume cell over the whole cell,
                // named after the current list item, so ChartTypeList needs at least ten items.
                TotalNewChartTypes[i] = new NewChartTypeStruct { name = ChartTypeList.Items[i].ToString(), number_of_cells = 1, cell1_value = cell_values.volume_left, cell1_background = cell_background.volumes_full_cell, indicator_area = cell_candle.all_cells };
                // The list item text is passed as the name to use when the parsed name is empty.
                if (TryParseConvertType(ChartTypes[i], TotalNewChartTypes[i].name))
                {
                    TotalNewChartTypes[i] = ParseChartType;
                    // Replaces the list item only when its text differs from the parsed name,
                    // which avoids touching items that already match.
                    if (!Equals(ChartTypeList.Items[i], TotalNewChartTypes[i].name)) ChartTypeList.Items[i] = TotalNewChartTypes[i].name;
                }
            }
            // Sets the index only when it has moved, so an unchanged selection is not reassigned.
            if (ChartTypeList.SelectedIndex != selected) ChartTypeList.SelectedIndex = selected;
        }

        // "name;cell1_value#cell1_background#cell2_value#cell2_background#cell3_value#cell3_background#candle_style#candle_spacing#indicator_area#border_lines#grid_lines#profile_bg"
        private bool TryParseConvertType(string ChartTypeStr, string DefaultValue)
        {
            string[] name_values = null;
            string[] values = null;
            // Both splits must give exact counts: two parts around ';' and twelve values after it.
            // Otherwise the method returns false and ParseChartType keeps its previous content.
            if (StringSplit(ChartTypeStr, ';', ref name_values) == 2 && StringSplit(name_values[1], '#', ref values) == 12)
            {
                // A fresh struct, so no field carries over from an earlier parse.
                ParseChartType = new NewChartTypeStruct();
                // An empty name before ';' takes DefaultValue, which CreateNewChartTypeList passes
                // as the list item text.
                ParseChartType.name = name_values[0] == "" ? DefaultValue : name_values[0];
                // Integers are cast straight to the enums; a number with no named member is kept
                // as is, without an error.
                ParseChartType.cell1_value = (cell_values)StringToInteger(values[0]);
                ParseChartType.cell1_background = (cell_background)StringToInteger(values[1]);
                ParseChartType.cell2_value = (cell_values)StringToInteger(values[2]);
                ParseChartType.cell2_background = (cell_background)StringToInteger(values[3]);
                ParseChartType.cell3_value = (cell_values)StringToInteger(values[4]);
                ParseChartType.cell3_background = (cell_background)StringToInteger(values[5]);
                ParseChartType.candle_style = (cell_style)StringToInteger(values[6]);
                ParseChartType.candle_spacing = (cell_spacing)StringToInteger(values[7]);
                ParseChartType.indicator_area = (cell_candle)StringToInteger(values[8]);
                // Any nonzero value counts as true, so both "1" and "2" turn the flag on.
                ParseChartType.border_lines = StringToInteger(values[9]) != 0;
                ParseChartType.grid_lines = StringToInteger(values[10]) != 0;
                ParseChartType.profile_bg = StringToInteger(values[11]) != 0;
                // The cell count is worked out from which cells hold something: values 1#2#2#0 and
                // the rest zero give 2 cells.
                ParseChartType.number_of_cells = 1;
                if ((ParseChartType.cell2_value != 0) || (ParseChartType.cell2_background != 0))
                {
                    ParseChartType.number_of_cells = 2;
                }
                // This test is separate from the cell2 test, so a third cell with data gives 3
                // even when cell2 is empty; for example, 1#1#0#0#5#0 gives 3.
                if ((ParseChartType.cell3_value != 0) || (ParseChartType.cell3_background != 0))
                {
                    ParseChartType.number_of_cells = 3;
                }

                return true;
            }
            return false;
        }

        // Writes chart type `index` back to its ChartType_N setting; the chart shows the change unless only the name changed
        public void ChartTypeToString(int index, bool name_only)
        {
            // The index must be 0 to 9; anything else throws here on the array access.
            NewChartTypeStruct t = TotalNewChartTypes[index];
            // Writes the same layout TryParseConvertType reads. A "Delta" entry with cell1 1/2,
            // cell2_value 2 and everything else zero becomes "Delta;1#2#2#0#0#0#0#0#0#0#0#0", and
            // bools are written as 1 or 0.
            string s = t.name + ";" + string.Join("#", (int)t.cell1_value, (int)t.cell1_background, (int)t.cell2_value, (int)t.cell2_background,
                (int)t.cell3_value, (int)t.cell3_background, (int)t.candle_style, (int)t.candle_spacing, (int)t.indicator_area,
                t.border_lines ? 1 : 0, t.grid_lines ? 1 : 0, t.profile_bg ? 1 : 0);
            // Stores the string in the setting field for this slot, following the
            // ChartType_{index+1} mapping.
            switch (index)
            {
                case 0: ChartType_1 = s; break;
                case 1: ChartType_2 = s; break;
                case 2: ChartType_3 = s; break;
                case 3: ChartType_4 = s; break;
                case 4: ChartType_5 = s; break;
                case 5: ChartType_6 = s; break;
                case 6: ChartType_7 = s; break;
                case 7: ChartType_8 = s; break;
                case 8: ChartType_9 = s; break;
                case 9: ChartType_10 = s; break;
            }
            // Re-parsing the new string recomputes number_of_cells from the cell fields instead of
            // taking it from t; if the parse fails, the entry keeps its earlier content.
            if (TryParseConvertType(s, t.name)) TotalNewChartTypes[index] = ParseChartType;
            if (!name_only && index == ChartTypeList.SelectedIndex)
            {
                // Called with null sender and arguments, which runs the selection handler directly
                // to redraw the chart with the edited type.
                ChartTypeList_SelectionChanged(null, null);
            }
        }

        public int GetCurrentChartTypeListIndex()
        {
            return ChartTypeList.SelectedIndex;
        }

        /// <summary>
        /// Replacing an item can move the selection, so the index is saved first and assigned back;
        /// the index must already exist in Items.
        /// </summary>
        public void ChangeChartTypeListName(int index, string name)
        {
            int selected = ChartTypeList.SelectedIndex;
            ChartTypeList.Items[index] = name;
            ChartTypeList.SelectedIndex = selected;
        }

        /// <summary>
        /// Static, so one HttpClient is reused by every instance of the window class.
        /// </summary>
        static HttpClient Client = new HttpClient();

        /// <summary>
        /// Both start null until other code creates a token source.
        /// </summary>
        public static CancellationTokenSource cancelTokenSource = null;
        public static CancellationTokenSource FootprintTokenSource = null;

        public static bool query_in_progress = false;
        public static string Footprint_Online_Server = "203.0.113.10";
        public static int Footprint_Online_Port = 25951;
        public static Socket FOOTPRINT_ONLINE = null;
        static object Footprint_SocketData = new object();
        public static string evralor_client = "CDPF0000";

        public static int LastIDX = 0;
        public static long ClusterRefresh = DateTime.Now.Ticks;

        /// <summary>
        /// Both start at -1, outside the non-negative range of bar positions, until the time panel
        /// is built.
        /// </summary>
        public static int timepanel_start_bar = -1;
        public static int timepanel_end_bar = -1;
        public static bool timepanel_need_generate = false;

        public static bool footer_indicator_draw = false;

        /// <summary>
        /// These earlier-maximum trackers all start at 0.
        /// </summary>
        public static long prev_max_volume = 0;
        public static long prev_max_delta = 0;
        public static long prev_minD = 0;
        public static long prev_maxD = 0;

        public static long prev_min_cumdelta = 0;
        public static long prev_max_cumdelta = 0;


        /// <summary>
        /// The current heights below are initialised from these 60-pixel defaults, so resizing one
        /// leaves its default unchanged.
        /// </summary>
        public static int Footer_Default_VolumeHistogram_Height = 60;   //Default VolumeHistogram height in pixel  
        public static int Footer_Default_DeltaHistogram_Height = 60;   //Default DeltaHistogram height in pixel
        public static int Footer_Default_CumDeltaHistogram_Height = 60;   //Default CumDelta height in pixel

        public static int Footer_VolumeHistogram_Height = Footer_Default_VolumeHistogram_Height;   //VolumeHistogram height in pixel  
        public static int Footer_DeltaHistogram_Height = Footer_Default_DeltaHistogram_Height;   //DeltaHistogram height in pixel
        public static int Footer_CumDeltaHistogram_Height = Footer_Default_CumDeltaHistogram_Height;   //CumDelta height in pixel

        /// <summary>
        /// All footer indicators start off at 0, and the Footer_* copies below read these zeros.
        /// </summary>
        public static int Footer_Indicator_Volumes = 0;
        public static int Footer_Indicator_Delta = 0;
        public static int Footer_Indicator_CumDelta = 0;
        public static int Footer_Indicator_DeltaMinMax = 0;
        public static int Footer_Indicator_Date = 0;
        public static int Footer_Indicator_Time = 0;
        public static int Footer_Indicator_Volumes_Histogram = 0;
        public static int Footer_Indicator_Delta_Histogram = 0;
        public static int Footer_Indicator_CumDelta_Histogram = 0;

        public static int Footer_Volume = Footer_Indicator_Volumes;
        public static int Footer_Delta = Footer_Indicator_Delta;
        public static int Footer_CumDelta = Footer_Indicator_CumDelta;
        public static int Footer_DeltaMinMax = Footer_Indicator_DeltaMinMax;
        public static int Footer_Date = Footer_Indicator_Date;
        public static int Footer_Time = Footer_Indicator_Time;
        public static int Footer_Volume_Histogram = Footer_Indicator_Volumes_Histogram;
        public static int Footer_Delta_Histogram = Footer_Indicator_Delta_Histogram;
        public static int Footer_CumDelta_Histogram = Footer_Indicator_CumDelta_Histogram;

    }//end of class
}
