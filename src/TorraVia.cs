/*
 * Keeps part of a WPF chart window that stores candles and per-price cluster data in time-sorted
 * dictionaries, saves its display settings to the current user's registry, and attaches a native
 * window-message hook. The constructor loads the XAML and subscribes to SourceInitialized;
 * win_SourceInitialized attaches WindowProc only when that event fires, because the native window
 * handle does not exist before then. SaveCurrentSettings and SetMenuDropDownList read the same
 * settings members. The first writes them out as registry values, and the second maps the
 * timeframe and chart type onto the two drop-down lists. DefaultValues applies the maximize
 * setting and then hands off to DefaultWorkspace, while IDX gives callers the position of the
 * newest candle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Net.Sockets;
using Xceed.Wpf.Toolkit;
using System.Net.Http.Headers;
using System.Net.Http;
using Microsoft.Win32;
using System.Windows.Ink;
using System.Text.Json;

namespace SolreRa
{
    /// <summary>
    /// Interaction logic for TorraVia.xaml
    /// </summary>
    public partial class TorraVia : Window
    {
        /// <summary>
        /// Public and not constant, so other code can replace this starting width at run time
        /// instead of treating it as a fixed default.
        /// </summary>
        public int DEFAULT_PRICEPANEL_WIDTH = 60;
        /// <summary>
        /// Starts at DateTime.MinValue, like LastLoadedProfileTime, MarketProfileTime and
        /// LastClusterTime below, so any comparison against it sees the earliest possible time
        /// until it is assigned.
        /// </summary>
        DateTime newDateTimeOffset = DateTime.MinValue;

        public bool Online_Interactive = true;
        /// <summary>
        /// Both timestamps get fixed midnight values at construction, and code that compares
        /// against them sees those values until they are reassigned.
        /// </summary>
        DateTime Custom_End_time = new DateTime(2020, 1, 1, 0, 0, 0);
        DateTime myUpdateTime = new DateTime(1970, 1, 1, 0, 0, 0);
        string MessageFromServer = "";
        string FirstStringFromServer = "";
        string last_rangeid = "";
        /// <summary>
        /// Two-level map: the outer SortedDictionary enumerates bar times in ascending order, and
        /// the inner Dictionary maps each price to its Cluster. The inner map has no defined
        /// ordering, so any code that needs prices in order must sort them itself.
        /// </summary>
        SortedDictionary<DateTime, Dictionary<decimal, Cluster>> CLUSTERS = new SortedDictionary<DateTime, Dictionary<decimal, Cluster>>();
        /// <summary>
        /// SortedDictionary enumerates candles in ascending time order. Position Count-1, which is
        /// the index IDX returns, is therefore the latest candle time.
        /// </summary>
        SortedDictionary<DateTime, Candle> CANDLES = new SortedDictionary<DateTime, Candle>();
        /// <summary>
        /// The live profile and the last loaded profile are separate price-to-Cluster maps, and
        /// each has its own timestamp field just below, starting at DateTime.MinValue.
        /// </summary>
        Dictionary<decimal, Cluster> MarketProfile = new Dictionary<decimal, Cluster>();
        Dictionary<decimal, Cluster> LastLoadedProfile = new Dictionary<decimal, Cluster>();
        DateTime LastLoadedProfileTime = DateTime.MinValue;
        DateTime MarketProfileTime = DateTime.MinValue;

        #region Procedures which provide drawing
        /// <summary>
        /// Keyed by string, so each key gets its own CandleMaxValues. ControlValues below is a
        /// single instance kept apart from this map.
        /// </summary>
        Dictionary<string, CandleMaxValues> MaxValues = new Dictionary<string, CandleMaxValues>();
        CandleMaxValues ControlValues = new CandleMaxValues();
        Dictionary<string, string> PrevDatas = new Dictionary<string, string>();
        DateTime LastClusterTime = DateTime.MinValue;
        /// <summary>
        /// Ordered by price ascending because it is a SortedDictionary. The two maps that follow
        /// hold long values per price with no ordering, so a lookup by price works in any of the
        /// three but only this one enumerates in price order.
        /// </summary>
        SortedDictionary<decimal, bool> LastCluster = new SortedDictionary<decimal, bool>();
        Dictionary<decimal, long> LastClusterAskData = new Dictionary<decimal, long>();
        Dictionary<decimal, long> LastClusterBidData = new Dictionary<decimal, long>();

        /// <summary>
        /// Returns the zero-based position of the newest candle, or -1 when CANDLES is empty. With
        /// three candles it stores 3 in IDXCount and returns 2; with none it stores 0 and returns
        /// -1.
        /// </summary>
        public int IDX()
        {
            // The assignment inside the condition updates the IDXCount field on every call,
            // including the empty case, so IDXCount always matches the count at the last call
            // rather than at the last change to CANDLES.
            if ((IDXCount = CANDLES.Count()) > 0)
                return IDXCount - 1;
            else
                return -1;
        }

        #endregion

        /// <summary>
        /// Loads the XAML-defined layout and defers hook installation to SourceInitialized, since
        /// WindowInteropHelper cannot give a usable handle before the native window is created.
        /// </summary>
        public TorraVia()
        {
            InitializeComponent();
            // Subscribing here, before the window is shown, ensures the handler runs as soon as
            // the native handle exists. Subscribing after the window is shown would mean the event
            // had already fired and the hook would never be attached.
            this.SourceInitialized += new EventHandler(win_SourceInitialized);
        }

        /// <summary>
        /// Writes every display, indicator, imbalance, profile and chart-type setting as a named
        /// value under one per-user registry subkey. Most values are converted to strings with
        /// ToString, so a loader must parse them back. A value name that changes between saving and
        /// loading leaves the old stored value unread.
        /// </summary>
        public void SaveCurrentSettings()
        {
            try
            {
                // CreateSubKey opens the subkey if it already exists and creates it otherwise. The
                // using block closes the handle even when a SetValue throws partway through.
                using (RegistryKey registryKey = Registry.CurrentUser.CreateSubKey(@"Software\EvraLor"))
                {
                    // Guards against a null key. If it is null, nothing is written and no message
                    // is shown, unlike the exception path below.
                    if (registryKey != null)
                    {
                        // Passed without ToString, so SetValue picks the registry value kind from
                        // the runtime type. An int is stored as a DWORD and a string as a string
                        // value, so the matching loader has to read it as that kind.
                        registryKey.SetValue("MetaTrader_GMT", _EvraLorApp_GMT);
                        registryKey.SetValue("ChartType", _ChartType.ToString());
                        // Both enum members are cast to int before ToString, so the registry holds
                        // the numeric value (for example "2") and not the enum member name.
                        registryKey.SetValue("MaxValues_Calculation_Period", ((int)_MaxValues_Calculation_Period).ToString());
                        registryKey.SetValue("ValuesToShow", ((int)_ValuesToShow).ToString());
                        registryKey.SetValue("Profile_session_global", _Profile_session_global.ToString());
                        registryKey.SetValue("TopPercent", TopPercent.ToString());
                        registryKey.SetValue("MajorPercent", MajorPercent.ToString());
                        registryKey.SetValue("MinorPercent", MinorPercent.ToString());
                        registryKey.SetValue("TopValue_koef", TopValue_koef.ToString());
                        registryKey.SetValue("COT", _COT.ToString());
                        registryKey.SetValue("COT_Color", _COT_Color.ToString());
                        registryKey.SetValue("COT_Border", _COT_Border.ToString());
                        registryKey.SetValue("TimeFrame_in_Minutes", _TimeFrame_in_Minutes.ToString());
                        registryKey.SetValue("Maximize_Mode", _Maximize_Mode.ToString());
                        registryKey.SetValue("Online_Bar", _Online_Bar.ToString());
                        registryKey.SetValue("Reverse_6C_to_USDCAD", _Reverse_6C_to_USDCAD.ToString());
                        registryKey.SetValue("Reverse_6J_to_USDJPY", _Reverse_6J_to_USDJPY.ToString());
                        registryKey.SetValue("Reverse_6M_to_USDMXN", _Reverse_6M_to_USDMXN.ToString());
                        registryKey.SetValue("Reverse_6S_to_USDCHF", _Reverse_6S_to_USDCHF.ToString());
                        registryKey.SetValue("ChartTickMultiplier", ChartTickMultiplier.ToString());
                        registryKey.SetValue("ChartCellWidthZoom", ChartCellWidthZoom.ToString());
                        registryKey.SetValue("ChartCellHeightZoom", ChartCellHeightZoom.ToString());
                        registryKey.SetValue("ChartCellFontZoom", ChartCellFontZoom.ToString());
                        registryKey.SetValue("LinesBetweenCells", _LinesBetweenCells.ToString());
                        registryKey.SetValue("GridOnValuesOnly", _GridOnValuesOnly.ToString());
                        registryKey.SetValue("CandleBorderWidth", _CandleBorderWidth.ToString());
                        registryKey.SetValue("Cluster_Bull_Color", Cluster_Bull_Color.ToString());
                        registryKey.SetValue("Cluster_Bear_Color", Cluster_Bear_Color.ToString());
                        registryKey.SetValue("BorderLineColor", _BorderLineColor.ToString());
                        registryKey.SetValue("GridLineColor", _GridLineColor.ToString());
                        registryKey.SetValue("CellProfileStrokeColor", _CellProfileStrokeColor.ToString());
                        registryKey.SetValue("Background_Color", Background_Color.ToString());
                        registryKey.SetValue("Cluster_LowV_Background", Cluster_LowV_Background.ToString());
                        registryKey.SetValue("Cluster_LowV_FontColor", Cluster_LowV_FontColor.ToString());
                        registryKey.SetValue("Cluster_MinorV_Background", Cluster_MinorV_Background.ToString());
                        registryKey.SetValue("Cluster_MajorV_Background", Cluster_MajorV_Background.ToString());
                        registryKey.SetValue("Cluster_AboveMajorV_Background", Cluster_AboveMajorV_Background.ToString());
                        registryKey.SetValue("Cluster_TopV_Background", Cluster_TopV_Background.ToString());
                        registryKey.SetValue("Cluster_Minor_Major_FontColor", Cluster_Minor_Major_FontColor.ToString());
                        registryKey.SetValue("Cluster_Above_Major_FontColor", Cluster_Above_Major_FontColor.ToString());
                        registryKey.SetValue("Cluster_Top_Major_FontColor", Cluster_Top_Major_FontColor.ToString());
                        registryKey.SetValue("Cluster_Minor_Major_Font_Bold", Cluster_Minor_Major_Font_Bold.ToString());
                        registryKey.SetValue("Cluster_Above_Major_Font_Bold", Cluster_Above_Major_Font_Bold.ToString());
                        registryKey.SetValue("Cluster_TopV_Font_Bold", Cluster_TopV_Font_Bold.ToString());
                        registryKey.SetValue("EvraLor_NMax_Background", EvraLor_NMax_Background.ToString());
                        registryKey.SetValue("EvraLor_NMax_FontColor", EvraLor_NMax_FontColor.ToString());
                        registryKey.SetValue("EvraLor_Positive_FontBold", EvraLor_Positive_FontBold.ToString());
                        registryKey.SetValue("EvraLor_Negative_Background", EvraLor_Negative_Background.ToString());
                        registryKey.SetValue("EvraLor_Negative_FontColor", EvraLor_Negative_FontColor.ToString());
                        registryKey.SetValue("EvraLor_Positive_Background", EvraLor_Positive_Background.ToString());
                        registryKey.SetValue("EvraLor_Positive_FontColor", EvraLor_Positive_FontColor.ToString());
                        registryKey.SetValue("EvraLor_PMax_Background", EvraLor_PMax_Background.ToString());
                        registryKey.SetValue("EvraLor_PMax_FontColor", EvraLor_PMax_FontColor.ToString());
                        registryKey.SetValue("EvraLor_Negative_FontBold", EvraLor_Negative_FontBold.ToString());
                        registryKey.SetValue("TimePanel_Background", TimePanel_Background.ToString());
                        registryKey.SetValue("TimePanel_VolumeColor", TimePanel_VolumeColor.ToString());
                        registryKey.SetValue("TimePanel_Separators", TimePanel_Separators.ToString());
                        registryKey.SetValue("PricePanel_Background", PricePanel_Background.ToString());
                        registryKey.SetValue("PricePanel_FontColor", PricePanel_FontColor.ToString());
                        registryKey.SetValue("PricePanel_CurrentPrice_Background", PricePanel_CurrentPrice_Background.ToString());
                        registryKey.SetValue("PricePanel_CurrentPrice_FontColor", PricePanel_CurrentPrice_FontColor.ToString());
                        registryKey.SetValue("PricePanel_Separators", PricePanel_Separators.ToString());
                        registryKey.SetValue("NavigationPanel_Background", NavigationPanel_Background.ToString());
                        registryKey.SetValue("NavigationPanel_Window_Background", NavigationPanel_Window_Background.ToString());
                        registryKey.SetValue("NavigationPanel_Window_ActiveArea", NavigationPanel_Window_ActiveArea.ToString());
                        // The value name is written exactly as spelled here, and any code that
                        // reads it must use the identical string or it will not find the stored
                        // value.
                        registryKey.SetValue("NagivationPanel_Window_ActiveRect", NagivationPanel_Window_ActiveRect.ToString());
                        registryKey.SetValue("NavigationPanel_Chart_Color", NavigationPanel_Chart_Color.ToString());
                        // Stored as NavigationPanel_Height while the member is
                        // NavigationPanelHeight, so the registry name and the member name are not
                        // interchangeable when looking the value up.
                        registryKey.SetValue("NavigationPanel_Height", NavigationPanelHeight.ToString());
                        registryKey.SetValue("Horizontal_Line_Color1", _Horizontal_Line_Color1.ToString());
                        registryKey.SetValue("Horizontal_Line_Color2", _Horizontal_Line_Color2.ToString());
                        registryKey.SetValue("Horizontal_Line_Color3", _Horizontal_Line_Color3.ToString());
                        registryKey.SetValue("Vertical_Line_Color1", _Vertical_Line_Color1.ToString());
                        registryKey.SetValue("Vertical_Line_Color2", _Vertical_Line_Color2.ToString());
                        registryKey.SetValue("Vertical_Line_Color3", _Vertical_Line_Color3.ToString());
                        registryKey.SetValue("BorderColor_HorizontalLine", _BorderColor_HorizontalLine.ToString());
                        registryKey.SetValue("BorderColor_VerticalLine", _BorderColor_VerticalLine.ToString());
                        registryKey.SetValue("VD_Volume_Background", VD_Volume_Background.ToString());
                        registryKey.SetValue("VD_DeltaPos_Background", VD_DeltaPos_Background.ToString());
                        registryKey.SetValue("VD_DeltaNeg_Background", VD_DeltaNeg_Background.ToString());
                        registryKey.SetValue("VD_CumDelta_Background", VD_CumDelta_Background.ToString());
                        registryKey.SetValue("VD_MinDelta_Background", VD_MinDelta_Background.ToString());
                        registryKey.SetValue("VD_MaxDelta_Background", VD_MaxDelta_Background.ToString());
                        registryKey.SetValue("VD_Panel_Volume_FontColor", VD_Panel_Volume_FontColor.ToString());
                        registryKey.SetValue("VD_Panel_Delta_Positive_FontColor", VD_Panel_Delta_Positive_FontColor.ToString());
                        registryKey.SetValue("VD_Panel_Delta_Negative_FontColor", VD_Panel_Delta_Negative_FontColor.ToString());
                        registryKey.SetValue("VD_Separator", VD_Separator.ToString());
                        // These six max-background values are passed without ToString, like the
                        // GMT value above. Their registry kind therefore follows each member's
                        // runtime type, while the non-max VD backgrounds just above are always
                        // stored as strings.
                        registryKey.SetValue("VD_Volume_MaxBackground", VD_Volume_MaxBackground);
                        registryKey.SetValue("VD_DeltaPos_MaxBackground", VD_DeltaPos_MaxBackground);
                        registryKey.SetValue("VD_DeltaNeg_MaxBackground", VD_DeltaNeg_MaxBackground);
                        registryKey.SetValue("VD_CumDelta_MaxBackground", VD_CumDelta_MaxBackground);
                        registryKey.SetValue("VD_MinDelta_MaxBackground", VD_MinDelta_MaxBackground);
                        registryKey.SetValue("VD_MaxDelta_MaxBackground", VD_MaxDelta_MaxBackground);
                        registryKey.SetValue("Summary_Indicator_Volumes", Summary_Indicator_Volumes.ToString());
                        registryKey.SetValue("Summary_Indicator_Delta", Summary_Indicator_Delta.ToString());
                        registryKey.SetValue("Summary_Indicator_CumDelta", Summary_Indicator_CumDelta.ToString());
                        registryKey.SetValue("Summary_Indicator_DeltaMinMax", Summary_Indicator_DeltaMinMax.ToString());
                        registryKey.SetValue("Summary_Indicator_Date", Summary_Indicator_Date.ToString());
                        registryKey.SetValue("Summary_Indicator_Time", Summary_Indicator_Time.ToString());
                        registryKey.SetValue("Reset_CumDelta_NewDay", _Reset_CumDelta_NewDay.ToString());
                        registryKey.SetValue("Reset_CumDelta_NewWeek", _Reset_CumDelta_NewWeek.ToString());
                        registryKey.SetValue("Footer_Indicator_Volumes", Footer_Indicator_Volumes.ToString());
                        registryKey.SetValue("Footer_Indicator_Delta", Footer_Indicator_Delta.ToString());
                        registryKey.SetValue("Footer_Indicator_CumDelta", Footer_Indicator_CumDelta.ToString());
                        registryKey.SetValue("Footer_Indicator_DeltaMinMax", Footer_Indicator_DeltaMinMax.ToString());
                        registryKey.SetValue("Footer_Indicator_Date", Footer_Indicator_Date.ToString());
                        registryKey.SetValue("Footer_Indicator_Time", Footer_Indicator_Time.ToString());
                        registryKey.SetValue("Footer_Indicator_Volumes_Histogram", Footer_Indicator_Volumes_Histogram.ToString());
                        registryKey.SetValue("Footer_Indicator_Delta_Histogram", Footer_Indicator_Delta_Histogram.ToString());
                        registryKey.SetValue("Footer_Indicator_CumDelta_Histogram", Footer_Indicator_CumDelta_Histogram.ToString());
                        registryKey.SetValue("Footer_Default_VolumeHistogram_Height", Footer_Default_VolumeHistogram_Height.ToString());
                        registryKey.SetValue("Footer_Default_DeltaHistogram_Height", Footer_Default_DeltaHistogram_Height.ToString());
                        registryKey.SetValue("Footer_Default_CumDeltaHistogram_Height", Footer_Default_CumDeltaHistogram_Height.ToString());
                        // These three value names are taken from the underscore-prefixed members
                        // with the underscore dropped, and the first two are lowercase. Registry
                        // value names are not case-sensitive, so a lookup in a different case
                        // still finds them.
                        registryKey.SetValue("summaryheight", _summaryheight.ToString());
                        registryKey.SetValue("summaryfontsize", _summaryfontsize.ToString());
                        registryKey.SetValue("MinSummaryFontSize", _MinSummaryFontSize.ToString());
                        registryKey.SetValue("VD_VolumeHist_Background", VD_VolumeHist_Background.ToString());
                        registryKey.SetValue("VD_VolumeHist_MaxBackground", VD_VolumeHist_MaxBackground.ToString());
                        registryKey.SetValue("VD_VolumeHist_BgColor", VD_VolumeHist_BgColor.ToString());
                        registryKey.SetValue("VD_DeltaPosHist_Background", VD_DeltaPosHist_Background.ToString());
                        registryKey.SetValue("VD_DeltaPosHist_MaxBackground", VD_DeltaPosHist_MaxBackground.ToString());
                        registryKey.SetValue("VD_DeltaNegHist_Background", VD_DeltaNegHist_Background.ToString());
                        registryKey.SetValue("VD_DeltaNegHist_MaxBackground", VD_DeltaNegHist_MaxBackground.ToString());
                        registryKey.SetValue("VD_DeltaHist_BgColor", VD_DeltaHist_BgColor.ToString());
                        registryKey.SetValue("VD_CumDeltaBearHist_Background", VD_CumDeltaBearHist_Background.ToString());
                        registryKey.SetValue("VD_CumDeltaBullHist_Background", VD_CumDeltaBullHist_Background.ToString());
                        registryKey.SetValue("VD_CumDeltaHist_BgColor", VD_CumDeltaHist_BgColor.ToString());
                        registryKey.SetValue("Imbalance_Show", Imbalance_Show.ToString());
                        registryKey.SetValue("Imbalance_Type_Data", Imbalance_Type_Data.ToString());
                        registryKey.SetValue("Imbalance_Calculate_Mode", Imbalance_Calculate_Mode.ToString());
                        registryKey.SetValue("Imbalance_Major_LowestValue", _Imbalance_Major_LowestValue.ToString());
                        registryKey.SetValue("Imbalance_DefaultMajor_Value", Imbalance_DefaultMajor_Value.ToString());
                        registryKey.SetValue("Imbalance_DefaultMinor_Value", Imbalance_DefaultMinor_Value.ToString());
                        registryKey.SetValue("Imbalance_RatioK", Imbalance_RatioK.ToString());
                        registryKey.SetValue("Imbalance_Color_ASK", _Imbalance_Color_ASK.ToString());
                        registryKey.SetValue("Imbalance_Color_BID", _Imbalance_Color_BID.ToString());
                        registryKey.SetValue("Imbalance_OutBorder", _Imbalance_OutBorder.ToString());
                        registryKey.SetValue("Imbalance_InBorder", _Imbalance_InBorder.ToString());
                        registryKey.SetValue("Imbalance_Mark", _Imbalance_Mark.ToString());
                        registryKey.SetValue("Imbalance_Line", _Imbalance_Line.ToString());
                        registryKey.SetValue("Keep_Imbalance_Lines", _Keep_Imbalance_Lines.ToString());
                        registryKey.SetValue("Imbalance_OnPeaks", _Imbalance_OnPeaks.ToString());
                        registryKey.SetValue("Imbalance_Show_EmptyCell", _Imbalance_Show_EmptyCell.ToString());
                        registryKey.SetValue("Imbalance_Highlight_OnPOC", _Imbalance_Highlight_OnPOC.ToString());
                        registryKey.SetValue("Imbalance_Highlight_OnPOC_Color", _Imbalance_Highlight_OnPOC_Color.ToString());
                        // The value name keeps a trailing underscore that the member name does not
                        // have. Readers must use this exact name, just as the
                        // Unfinished_Auctions_Show_ entry below must be read back with its own
                        // trailing underscore.
                        registryKey.SetValue("Alternative_Imbalance_Show_", _Alternative_Imbalance_Show.ToString());
                        registryKey.SetValue("Alternative_Imbalance_Type_Data", Alternative_Imbalance_Type_Data.ToString());
                        registryKey.SetValue("Alternative_Imbalance_Calculate_Mode", _Alternative_Imbalance_Calculate_Mode.ToString());
                        registryKey.SetValue("Alternative_Imbalance_Major_LowestValue", _Alternative_Imbalance_Major_LowestValue.ToString());
                        registryKey.SetValue("Alternative_Imbalance_DefaultMinor", Alternative_Imbalance_DefaultMinor_Value.ToString());
                        registryKey.SetValue("Alternative_Imbalance_DefaultMajor", Alternative_Imbalance_DefaultMajor_Value.ToString());
                        registryKey.SetValue("Alternative_Imbalance_RatioK", Alternative_Imbalance_RatioK.ToString());
                        registryKey.SetValue("Alternative_Imbalance_Color_ASK", _Alternative_Imbalance_Color_ASK.ToString());
                        registryKey.SetValue("Alternative_Imbalance_Color_BID", _Alternative_Imbalance_Color_BID.ToString());
                        registryKey.SetValue("Alternative_Imbalance_Line", _Alternative_Imbalance_Line.ToString());
                        // Here the registry name (Alternative_Keep_Imbalance_Lines) and the member
                        // (_Keep_Alternative_Imbalance_Line) differ in word order and plural. The
                        // registry name is the one that matters when reading back.
                        registryKey.SetValue("Alternative_Keep_Imbalance_Lines", _Keep_Alternative_Imbalance_Line.ToString());
                        registryKey.SetValue("Alternative_Imbalance_OnPeaks", _Alternative_Imbalance_OnPeaks.ToString());
                        registryKey.SetValue("Alternative_Imbalance_Highlight_OnPOC", _Alternative_Imbalance_Highlight_OnPOC.ToString());
                        registryKey.SetValue("Alternative_Imbalance_Highlight_OnPOC_Color", _Alternative_Imbalance_Highlight_OnPOC_Color.ToString());
                        registryKey.SetValue("Unfinished_Auctions_Show_", Unfinished_Auctions_Show_.ToString());
                        registryKey.SetValue("Unfinished_Auction_Min_Minor_Value", Unfinished_Auction_Min_Minor_Value.ToString());
                        registryKey.SetValue("Unfinished_Auction_Min_Major_Value", Unfinished_Auction_Min_Major_Value.ToString());
                        registryKey.SetValue("UnfinishedAuction_Color_Ask", _UnfinishedAuction_Color_Ask.ToString());
                        registryKey.SetValue("UnfinishedAuction_Color_Bid", _UnfinishedAuction_Color_Bid.ToString());
                        registryKey.SetValue("VolumeProfile_Show", VolumeProfile_Show.ToString());
                        registryKey.SetValue("DeltaProfile_Show", DeltaProfile_Show.ToString());
                        registryKey.SetValue("Profile_Data", Profile_Data.ToString());
                        registryKey.SetValue("Custom_StartHour", Custom_StartHour.ToString());
                        registryKey.SetValue("Custom_StartMin", Custom_StartMin.ToString());
                        registryKey.SetValue("VolumeProfile_Histogram_Mode", _VolumeProfile_Histogram_Mode.ToString());
                        registryKey.SetValue("DeltaProfile_Histogram_Mode", _DeltaProfile_Histogram_Mode.ToString());
                        registryKey.SetValue("MarketProfileFont", _MarketProfileFont.ToString());
                        registryKey.SetValue("MarketProfileBackground", _MarketProfileBackground.ToString());
                        registryKey.SetValue("DeltaProfileBackground", _DeltaProfileBackground.ToString());
                        registryKey.SetValue("ProfilePointer_Color", _ProfilePointer_Color.ToString());
                        registryKey.SetValue("VolumeProfile_width", _VolumeProfile_width.ToString());
                        registryKey.SetValue("DeltaProfile_width", _DeltaProfile_width.ToString());
                        registryKey.SetValue("VolumeProfileBGColor", _VolumeProfileBGColor.ToString());
                        registryKey.SetValue("DeltaABProfileBGColor", _DeltaABProfileBGColor.ToString());
                        registryKey.SetValue("VolumeProfileVAColor", _VolumeProfileVAColor.ToString());
                        registryKey.SetValue("MarketProfile_ValueArea", _MarketProfile_ValueArea.ToString());
                        registryKey.SetValue("MarketProfile_ValueAreaPercent", _MarketProfile_ValueAreaPercent.ToString());
                        registryKey.SetValue("MarketProfileVABackground", _MarketProfileVABackground.ToString());
                        registryKey.SetValue("HorizontalLine_Until_Chart", _HorizontalLine_Until_Chart.ToString());
                        registryKey.SetValue("Show_VAH_VAL", _Show_VAH_VAL.ToString());
                        registryKey.SetValue("Show_VAH_VAL_in_Profiles", _Show_VAH_VAL_for_Profiles.ToString());
                        registryKey.SetValue("ValueAreaPercent", _ValueAreaPercent.ToString());
                        registryKey.SetValue("ValueArea_Color", _ValueArea_Color.ToString());
                        // The ten chart-type slots are passed as-is without ToString, so each
                        // slot's registry kind comes from its member's runtime type.
                        registryKey.SetValue("ChartType_1", _ChartType_1);
                        registryKey.SetValue("ChartType_2", _ChartType_2);
                        registryKey.SetValue("ChartType_3", _ChartType_3);
                        registryKey.SetValue("ChartType_4", _ChartType_4);
                        registryKey.SetValue("ChartType_5", _ChartType_5);
                        registryKey.SetValue("ChartType_6", _ChartType_6);
                        registryKey.SetValue("ChartType_7", _ChartType_7);
                        registryKey.SetValue("ChartType_8", _ChartType_8);
                        registryKey.SetValue("ChartType_9", _ChartType_9);
                        registryKey.SetValue("ChartType_10", _ChartType_10);
                    }
                }
            }
            catch 
            {
                // Any exception from opening the key or writing a value ends here. Values written
                // before the failure stay in the registry and later ones are not written, so the
                // stored settings can end up as a mix of new and previous values.
                System.Windows.MessageBox.Show("Error writing settings to registry. Use simple authorization by visiting https://account.example");
            }
        }

        /// <summary>
        /// Static hook that WPF calls for every message sent to this window's native handle. It
        /// only intercepts the one message number tested below and leaves handled false for all
        /// others, so WPF processes them normally.
        /// </summary>
        private static IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Only this message is routed to WmGetMinMaxInfo, which receives the handle and the
            // lParam that points to the native structure carrying the window's size and position
            // limits.
            if (msg == 0x0024)
            {
                WmGetMinMaxInfo(hwnd, lParam);
                // Setting handled to true stops WPF from running its own processing for this
                // message after the hook, so the limits written by WmGetMinMaxInfo are the ones
                // the system uses.
                handled = true;
            }
            // Zero is returned for every message. For unhandled messages WPF ignores the return
            // value because handled stays false.
            return (IntPtr)0;
        }

        /// <summary>
        /// Runs once the native window exists, which is the earliest point at which
        /// HwndSource.FromHwnd can find a source for this window's handle.
        /// </summary>
        private void win_SourceInitialized(object sender, EventArgs e)
        {
            HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            // Each call adds another hook, so raising SourceInitialized more than once would cause
            // WindowProc to run more than once per message.
            source.AddHook(new HwndSourceHook(WindowProc));
        }

        /// <summary>
        /// Plain object instances that hold no data, so only their identity matters to whatever
        /// code uses them.
        /// </summary>
        Object FootprintLoadOnlineData = new Object();
        /// <summary>
        /// Both maps are keyed by string. One holds the last response text per key and the other
        /// the last fetch time per key, so a key present in one is not guaranteed to be present in
        /// the other.
        /// </summary>
        Dictionary<string, string> Footprint_SocketResponces = new Dictionary<string, string>();        
        Dictionary<string, DateTime> Footprint_LastFetchTime = new Dictionary<string, DateTime>();
        /// <summary>
        /// DispatcherTimer raises its Tick on the dispatcher thread that created it, here the
        /// window's UI thread, so tick handlers can touch controls directly.
        /// </summary>
        DispatcherTimer timer = new DispatcherTimer();
        DateTime getdata_timer = DateTime.MinValue;
        public string FuturesName = "";
        private string Expiration = "";
        /// <summary>
        /// Maximizes on every Loaded event regardless of the Maximize_Mode setting. DefaultValues,
        /// by contrast, maximizes only when that setting is on.
        /// </summary>
        private void win_Loaded(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Maximized;
        }
        Object Receive_Object = new Object();


        /// <summary>
        /// Fixed pixel sizes set at construction, with each of the four indicator rows starting at
        /// 16.
        /// </summary>
        int IW_Width = 550;
        int IW_Height = 400;
        int DateIndicator_Height = 16;
        int TimeIndicator_Height = 16;
        int VolumeIndicator_Height = 16;
        int DeltaIndicator_Height = 16;

        /// <summary>
        /// Maps the current timeframe and chart type onto the two menu drop-downs. Timeframe
        /// positions are not in minute order (2 minutes is position 6, 240 minutes is position 16),
        /// and positions 5 and 20 are never selected here. Any minute count not listed, such as 45,
        /// selects position 21.
        /// </summary>
        public void SetMenuDropDownList()
        {
            // The selection is cleared first. Because every branch below sets an index, the list
            // ends with a definite selection, but it passes briefly through no selection, and
            // SelectionChanged handlers can see that.
            TimeFrameList.SelectedIndex = -1;
            if (TimeFrame_in_Minutes == 1) { TimeFrameList.SelectedIndex = 0; }
            else if (TimeFrame_in_Minutes == 5) { TimeFrameList.SelectedIndex = 1; }
            else if (TimeFrame_in_Minutes == 15) { TimeFrameList.SelectedIndex = 2; }
            else if (TimeFrame_in_Minutes == 60) { TimeFrameList.SelectedIndex = 3; }
            else if (TimeFrame_in_Minutes == 1440) { TimeFrameList.SelectedIndex = 4; }
            else if (TimeFrame_in_Minutes == 2) { TimeFrameList.SelectedIndex = 6; }
            else if (TimeFrame_in_Minutes == 3) { TimeFrameList.SelectedIndex = 7; }
            else if (TimeFrame_in_Minutes == 4) { TimeFrameList.SelectedIndex = 8; }
            else if (TimeFrame_in_Minutes == 6) { TimeFrameList.SelectedIndex = 9; }
            else if (TimeFrame_in_Minutes == 10) { TimeFrameList.SelectedIndex = 10; }
            else if (TimeFrame_in_Minutes == 12) { TimeFrameList.SelectedIndex = 11; }
            else if (TimeFrame_in_Minutes == 20) { TimeFrameList.SelectedIndex = 12; }
            else if (TimeFrame_in_Minutes == 30) { TimeFrameList.SelectedIndex = 13; }
            else if (TimeFrame_in_Minutes == 120) { TimeFrameList.SelectedIndex = 14; }
            else if (TimeFrame_in_Minutes == 180) { TimeFrameList.SelectedIndex = 15; }
            else if (TimeFrame_in_Minutes == 240) { TimeFrameList.SelectedIndex = 16; }
            else if (TimeFrame_in_Minutes == 360) { TimeFrameList.SelectedIndex = 17; }
            else if (TimeFrame_in_Minutes == 480) { TimeFrameList.SelectedIndex = 18; }
            else if (TimeFrame_in_Minutes == 10080) { TimeFrameList.SelectedIndex = 19; }
            else
            {
                TimeFrameList.SelectedIndex = 21; //Custom TimeFrame selected
            }

            // The chart-type list must be rebuilt before it is indexed below. Passing -1 is the
            // argument this method always uses.
            CreateNewChartTypeList(-1);

            // ChartType is one-based. With four entries, ChartType 3 selects
            // TotalNewChartTypes[2], and ChartType 6 falls to the next branch and selects the last
            // entry, TotalNewChartTypes[3]. A ChartType of zero or less leaves CurrentChartType
            // unchanged.
            if (ChartType >= 1 && ChartType <= TotalNewChartTypes.Count())
            {
                CurrentChartType = TotalNewChartTypes[ChartType - 1];
            }
            else if (ChartType > 0)
            {
                // Values above the list size are clamped to the last entry instead of throwing an
                // index error.
                CurrentChartType = TotalNewChartTypes[TotalNewChartTypes.Count() - 1];
            }

            // The drop-down selection follows ChartType directly (n selects position n-1) only for
            // 1 through 10. Any other value leaves the previous selection in place, even when
            // CurrentChartType was clamped above.
            if (ChartType == 1) { ChartTypeList.SelectedIndex = 0; }
            else if (ChartType == 2) { ChartTypeList.SelectedIndex = 1; }
            else if (ChartType == 3) { ChartTypeList.SelectedIndex = 2; }
            else if (ChartType == 4) { ChartTypeList.SelectedIndex = 3; }
            else if (ChartType == 5) { ChartTypeList.SelectedIndex = 4; }
            else if (ChartType == 6) { ChartTypeList.SelectedIndex = 5; }
            else if (ChartType == 7) { ChartTypeList.SelectedIndex = 6; }
            else if (ChartType == 8) { ChartTypeList.SelectedIndex = 7; }
            else if (ChartType == 9) { ChartTypeList.SelectedIndex = 8; }
            else if (ChartType == 10) { ChartTypeList.SelectedIndex = 9; }
        }

        /// <summary>
        /// Applies startup defaults in a fixed order, window state first and then the workspace
        /// layout.
        /// </summary>
        public void DefaultValues()
        {
            // The window is maximized only when Maximize_Mode is true. When it is false the
            // current window state is left as it is, not restored to normal.
            if (Maximize_Mode) { this.WindowState = WindowState.Maximized; }

            DefaultWorkspace();
        }
    }
}
