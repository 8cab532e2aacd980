/*
 * Startup, settings persistence and menu sync for the main chart window. SaveCurrentSettings
 * writes the window's display, indicator, imbalance, profile and chart-type settings as named
 * values under one key in the current user's registry hive. OnInit is the startup sequence. It
 * stops the UI timer, resets, loads and applies settings, syncs the two drop-down lists, builds
 * the shared Calibri typefaces, checks authorization and shows the access-denied window if needed,
 * takes a host:port override for the data server, and finally wires and starts the timers.
 * SetMenuDropDownList and DefaultValues are called from OnInit but are also public on their own.
 */
using System;
using System.Security.Cryptography;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;
using Xceed.Wpf.Toolkit;
using System.IO.Packaging;
using System.Windows.Controls.Ribbon;
using System.Net.Http;
using System.Net.Sockets;
using Microsoft.Win32;
using Assets;

namespace SolreRa
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    /// 
    public partial class MainWindow : Window
    {

                /// <summary>
                /// Writes each setting as a named value under Software\EvraLor in
                /// HKEY_CURRENT_USER. Most values are converted with ToString, so they are stored
                /// as registry strings. A reader must use the same key names and parse the same
                /// text forms back.
                /// </summary>
                public void SaveCurrentSettings()
        {
            // write last state
            try
            {
                // CreateSubKey opens the key for writing if it exists and creates it if not. The
                // using block closes the handle even when a SetValue throws.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\EvraLor"))
                {
                if (key != null)
                {
                    // Passed without ToString, so SetValue picks the registry value kind from the
                    // runtime type (an Int32 is stored as a DWORD, a string as a string). Whatever
                    // reads this value must expect that kind rather than text.
                    key.SetValue("MetaTrader_GMT", _MetaTrader_GMT);
                    // ToString with no format provider uses the current culture for numeric types.
                    // For example, a fractional value of 0.5 is written as "0,5" under a culture
                    // that uses a comma separator, so the reading side must parse with the same
                    // culture.
                    key.SetValue("ChartType", _ChartType.ToString());
                    key.SetValue("TopPercent", TopPercent.ToString());
                    key.SetValue("MajorPercent", MajorPercent.ToString());
                    key.SetValue("MinorPercent", MinorPercent.ToString());
                    key.SetValue("TopValue_koef", TopValue_koef.ToString());
                    key.SetValue("COT", _COT.ToString());
                    key.SetValue("COT_Color", _COT_Color.ToString());
                    key.SetValue("COT_Border", _COT_Border.ToString());
                    key.SetValue("COT_Bold", _COT_Bold.ToString());
                    key.SetValue("TimeFrame_in_Minutes", _TimeFrame_in_Minutes.ToString());
                    key.SetValue("Maximize_Mode", _Maximize_Mode.ToString());
                    key.SetValue("Online_Bar", _Online_Bar.ToString());
                    key.SetValue("Reverse_6C_to_USDCAD", _Reverse_6C_to_USDCAD.ToString());
                    key.SetValue("Reverse_6J_to_USDJPY", _Reverse_6J_to_USDJPY.ToString());
                    key.SetValue("Reverse_6M_to_USDMXN", _Reverse_6M_to_USDMXN.ToString());
                    key.SetValue("Reverse_6S_to_USDCHF", _Reverse_6S_to_USDCHF.ToString());
                    key.SetValue("ChartTickMultiplier", ChartTickMultiplier.ToString());
                    key.SetValue("ChartCellWidthZoom", ChartCellWidthZoom.ToString());
                    key.SetValue("ChartCellHeightZoom", ChartCellHeightZoom.ToString());
                    key.SetValue("ChartCellFontZoom", ChartCellFontZoom.ToString());
                    key.SetValue("LinesBetweenCells", _LinesBetweenCells.ToString());
                    key.SetValue("Cluster_Bull_Color", Cluster_Bull_Color.ToString());
                    key.SetValue("Cluster_Bear_Color", Cluster_Bear_Color.ToString());
                    key.SetValue("Cluster_Shadow_Color", Cluster_Shadow_Color.ToString());
                    key.SetValue("Background_Color", Background_Color.ToString());
                    key.SetValue("Cluster_LowV_Background", Cluster_LowV_Background.ToString());
                    key.SetValue("Cluster_LowV_FontColor", Cluster_LowV_FontColor.ToString());
                    key.SetValue("Cluster_MinorV_Background", Cluster_MinorV_Background.ToString());
                    key.SetValue("Cluster_MajorV_Background", Cluster_MajorV_Background.ToString());
                    key.SetValue("Cluster_AboveMajorV_Background", Cluster_AboveMajorV_Background.ToString());
                    key.SetValue("Cluster_TopV_Background", Cluster_TopV_Background.ToString());
                    key.SetValue("Cluster_Minor_Major_FontColor", Cluster_Minor_Major_FontColor.ToString());
                    key.SetValue("Cluster_Above_Major_FontColor", Cluster_Above_Major_FontColor.ToString());
                    key.SetValue("Cluster_Top_Major_FontColor", Cluster_Top_Major_FontColor.ToString());
                    key.SetValue("Cluster_Minor_Major_Font_Bold", Cluster_Minor_Major_Font_Bold.ToString());
                    key.SetValue("Cluster_Above_Major_Font_Bold", Cluster_Above_Major_Font_Bold.ToString());
                    key.SetValue("Cluster_TopV_Font_Bold", Cluster_TopV_Font_Bold.ToString());
                    key.SetValue("EvraLor_NMax_Background", EvraLor_NMax_Background.ToString());
                    key.SetValue("EvraLor_NMax_FontColor", EvraLor_NMax_FontColor.ToString());
                    key.SetValue("EvraLor_Positive_FontBold", EvraLor_Positive_FontBold.ToString());
                    key.SetValue("EvraLor_Negative_Background", EvraLor_Negative_Background.ToString());
                    key.SetValue("EvraLor_Negative_FontColor", EvraLor_Negative_FontColor.ToString());
                    key.SetValue("EvraLor_Positive_Background", EvraLor_Positive_Background.ToString());
                    key.SetValue("EvraLor_Positive_FontColor", EvraLor_Positive_FontColor.ToString());
                    key.SetValue("EvraLor_PMax_Background", EvraLor_PMax_Background.ToString());
                    key.SetValue("EvraLor_PMax_FontColor", EvraLor_PMax_FontColor.ToString());
                    key.SetValue("EvraLor_Negative_FontBold", EvraLor_Negative_FontBold.ToString());
                    key.SetValue("TimePanel_Background", TimePanel_Background.ToString());
                    key.SetValue("TimePanel_VolumeColor", TimePanel_VolumeColor.ToString());
                    key.SetValue("TimePanel_Separators", TimePanel_Separators.ToString());
                    key.SetValue("PricePanel_Background", PricePanel_Background.ToString());
                    key.SetValue("PricePanel_FontColor", PricePanel_FontColor.ToString());
                    key.SetValue("PricePanel_CurrentPrice_Background", PricePanel_CurrentPrice_Background.ToString());
                    key.SetValue("PricePanel_CurrentPrice_FontColor", PricePanel_CurrentPrice_FontColor.ToString());
                    key.SetValue("PricePanel_Separators", PricePanel_Separators.ToString());


                    // Navigation panel colors and panel height follow. Each key name, not the
                    // member name, is what a reader has to look up.
                    key.SetValue("NavigationPanel_Background", NavigationPanel_Background.ToString());
                    key.SetValue("NavigationPanel_Window_Background", NavigationPanel_Window_Background.ToString());
                    key.SetValue("NavigationPanel_Window_ActiveArea", NavigationPanel_Window_ActiveArea.ToString());
                    // The key keeps the member's spelling "Nagivation", so a reader searching for
                    // "Navigation" under this name will not find it.
                    key.SetValue("NagivationPanel_Window_ActiveRect", NagivationPanel_Window_ActiveRect.ToString());
                    key.SetValue("NavigationPanel_Chart_Color", NavigationPanel_Chart_Color.ToString());
                    // The key name differs from the member it stores, NavigationPanelHeight, so
                    // the two cannot be matched by name.
                    key.SetValue("NavigationPanel_PanelHeight", NavigationPanelHeight.ToString());


                    // Three horizontal and three vertical line colors, then the two border colors.
                    key.SetValue("Horizontal_Line_Color1", _Horizontal_Line_Color1.ToString());
                    key.SetValue("Horizontal_Line_Color2", _Horizontal_Line_Color2.ToString());
                    key.SetValue("Horizontal_Line_Color3", _Horizontal_Line_Color3.ToString());
                    key.SetValue("Vertical_Line_Color1", _Vertical_Line_Color1.ToString());
                    key.SetValue("Vertical_Line_Color2", _Vertical_Line_Color2.ToString());
                    key.SetValue("Vertical_Line_Color3", _Vertical_Line_Color3.ToString());
                    key.SetValue("BorderColor_HorizontalLine", _BorderColor_HorizontalLine.ToString());
                    key.SetValue("BorderColor_VerticalLine", _BorderColor_VerticalLine.ToString());


                    // Colors for the volume and delta panel cells, then their font colors and
                    // separator.
                    key.SetValue("VD_Volume_Background", VD_Volume_Background.ToString());
                    key.SetValue("VD_DeltaPos_Background", VD_DeltaPos_Background.ToString());
                    key.SetValue("VD_DeltaNeg_Background", VD_DeltaNeg_Background.ToString());
                    key.SetValue("VD_CumDelta_Background", VD_CumDelta_Background.ToString());
                    key.SetValue("VD_MinDelta_Background", VD_MinDelta_Background.ToString());
                    key.SetValue("VD_MaxDelta_Background", VD_MaxDelta_Background.ToString());
                    key.SetValue("VD_Panel_Volume_FontColor", VD_Panel_Volume_FontColor.ToString());
                    key.SetValue("VD_Panel_Delta_Positive_FontColor", VD_Panel_Delta_Positive_FontColor.ToString());
                    key.SetValue("VD_Panel_Delta_Negative_FontColor", VD_Panel_Delta_Negative_FontColor.ToString());
                    key.SetValue("VD_Separator", VD_Separator.ToString());

                    // Like MetaTrader_GMT, these six are stored without ToString, so their
                    // registry kind follows their runtime type instead of always being a string.
                    key.SetValue("VD_Volume_MaxBackground", VD_Volume_MaxBackground);
                    key.SetValue("VD_DeltaPos_MaxBackground", VD_DeltaPos_MaxBackground);
                    key.SetValue("VD_DeltaNeg_MaxBackground", VD_DeltaNeg_MaxBackground);
                    key.SetValue("VD_CumDelta_MaxBackground", VD_CumDelta_MaxBackground);
                    key.SetValue("VD_MinDelta_MaxBackground", VD_MinDelta_MaxBackground);
                    key.SetValue("VD_MaxDelta_MaxBackground", VD_MaxDelta_MaxBackground);


                    // On/off flags for the summary indicators, plus the two cumulative-delta reset
                    // options.
                    key.SetValue("Summary_Indicator_Volumes", Summary_Indicator_Volumes.ToString());
                    key.SetValue("Summary_Indicator_Delta", Summary_Indicator_Delta.ToString());
                    key.SetValue("Summary_Indicator_CumDelta", Summary_Indicator_CumDelta.ToString());
                    key.SetValue("Summary_Indicator_DeltaMinMax", Summary_Indicator_DeltaMinMax.ToString());

                    key.SetValue("Summary_Indicator_Date", Summary_Indicator_Date.ToString());
                    key.SetValue("Summary_Indicator_Time", Summary_Indicator_Time.ToString());
                    key.SetValue("Reset_CumDelta_NewDay", _Reset_CumDelta_NewDay.ToString());
                    key.SetValue("Reset_CumDelta_NewWeek", _Reset_CumDelta_NewWeek.ToString());


                    // Footer indicator flags, including the three histogram rows, followed by the
                    // default histogram heights.
                    key.SetValue("Footer_Indicator_Volumes", Footer_Indicator_Volumes.ToString());
                    key.SetValue("Footer_Indicator_Delta", Footer_Indicator_Delta.ToString());
                    key.SetValue("Footer_Indicator_CumDelta", Footer_Indicator_CumDelta.ToString());
                    key.SetValue("Footer_Indicator_DeltaMinMax", Footer_Indicator_DeltaMinMax.ToString());
                    key.SetValue("Footer_Indicator_Date", Footer_Indicator_Date.ToString());
                    key.SetValue("Footer_Indicator_Time", Footer_Indicator_Time.ToString());
                    key.SetValue("Footer_Indicator_Volumes_Histogram", Footer_Indicator_Volumes_Histogram.ToString());
                    key.SetValue("Footer_Indicator_Delta_Histogram", Footer_Indicator_Delta_Histogram.ToString());
                    key.SetValue("Footer_Indicator_CumDelta_Histogram", Footer_Indicator_CumDelta_Histogram.ToString());

                    key.SetValue("Footer_Default_VolumeHistogram_Height", Footer_Default_VolumeHistogram_Height.ToString());
                    key.SetValue("Footer_Default_DeltaHistogram_Height", Footer_Default_DeltaHistogram_Height.ToString());
                    key.SetValue("Footer_Default_CumDeltaHistogram_Height", Footer_Default_CumDeltaHistogram_Height.ToString());

                    // Histogram colors: the regular and maximum-value fill plus a background for
                    // each of volume, delta and cumulative delta.
                    key.SetValue("VD_VolumeHist_Background", VD_VolumeHist_Background.ToString());
                    key.SetValue("VD_VolumeHist_MaxBackground", VD_VolumeHist_MaxBackground.ToString());
                    key.SetValue("VD_VolumeHist_BgColor", VD_VolumeHist_BgColor.ToString());

                    key.SetValue("VD_DeltaPosHist_Background", VD_DeltaPosHist_Background.ToString());
                    key.SetValue("VD_DeltaPosHist_MaxBackground", VD_DeltaPosHist_MaxBackground.ToString());
                    key.SetValue("VD_DeltaNegHist_Background", VD_DeltaNegHist_Background.ToString());
                    key.SetValue("VD_DeltaNegHist_MaxBackground", VD_DeltaNegHist_MaxBackground.ToString());
                    key.SetValue("VD_DeltaHist_BgColor", VD_DeltaHist_BgColor.ToString());

                    key.SetValue("VD_CumDeltaBearHist_Background", VD_CumDeltaBearHist_Background.ToString());
                    key.SetValue("VD_CumDeltaBullHist_Background", VD_CumDeltaBullHist_Background.ToString());
                    key.SetValue("VD_CumDeltaHist_BgColor", VD_CumDeltaHist_BgColor.ToString());

                    // First imbalance set. Some values come through public members and some
                    // through underscore fields, but each is written under the name shown.
                    key.SetValue("Imbalance_Show", Imbalance_Show.ToString());
                    key.SetValue("Imbalance_Type_Data", Imbalance_Type_Data.ToString());
                    key.SetValue("Imbalance_Calculate_Mode", Imbalance_Calculate_Mode.ToString());
                    key.SetValue("Imbalance_Major_LowestValue", _Imbalance_Major_LowestValue.ToString());
                    key.SetValue("Imbalance_DefaultMajor_Value", Imbalance_DefaultMajor_Value.ToString());
                    key.SetValue("Imbalance_DefaultMinor_Value", Imbalance_DefaultMinor_Value.ToString());
                    key.SetValue("Imbalance_RatioK", Imbalance_RatioK.ToString());
                    key.SetValue("Imbalance_Color_ASK", _Imbalance_Color_ASK.ToString());
                    key.SetValue("Imbalance_Color_BID", _Imbalance_Color_BID.ToString());
                    key.SetValue("Imbalance_OutBorder", _Imbalance_OutBorder.ToString());
                    key.SetValue("Imbalance_InBorder", _Imbalance_InBorder.ToString());
                    key.SetValue("Imbalance_Mark", _Imbalance_Mark.ToString());
                    key.SetValue("Imbalance_Line", _Imbalance_Line.ToString());
                    key.SetValue("Keep_Imbalance_Lines", _Keep_Imbalance_Lines.ToString());
                    key.SetValue("Imbalance_OnPeaks", _Imbalance_OnPeaks.ToString());
                    key.SetValue("Imbalance_Show_EmptyCell", _Imbalance_Show_EmptyCell.ToString());
                    key.SetValue("Imbalance_Highlight_OnPOC", _Imbalance_Highlight_OnPOC.ToString());
                    key.SetValue("Imbalance_Highlight_OnPOC_Color", _Imbalance_Highlight_OnPOC_Color.ToString());

                    // This key ends with an underscore, unlike the matching "Imbalance_Show" key
                    // above. The loader has to use this exact string.
                    key.SetValue("Alternative_Imbalance_Show_", _Alternative_Imbalance_Show.ToString());
                    key.SetValue("Alternative_Imbalance_Type_Data", Alternative_Imbalance_Type_Data.ToString());
                    key.SetValue("Alternative_Imbalance_Calculate_Mode", _Alternative_Imbalance_Calculate_Mode.ToString());
                    key.SetValue("Alternative_Imbalance_Major_LowestValue", _Alternative_Imbalance_Major_LowestValue.ToString());
                    // The key drops the "_Value" suffix of the member it stores. The minor value
                    // is written before the major one, the reverse of the first imbalance set.
                    key.SetValue("Alternative_Imbalance_DefaultMinor", Alternative_Imbalance_DefaultMinor_Value.ToString());
                    key.SetValue("Alternative_Imbalance_DefaultMajor", Alternative_Imbalance_DefaultMajor_Value.ToString());
                    key.SetValue("Alternative_Imbalance_RatioK", Alternative_Imbalance_RatioK.ToString());
                    key.SetValue("Alternative_Imbalance_Color_ASK", _Alternative_Imbalance_Color_ASK.ToString());
                    key.SetValue("Alternative_Imbalance_Color_BID", _Alternative_Imbalance_Color_BID.ToString());
                    key.SetValue("Alternative_Imbalance_Line", _Alternative_Imbalance_Line.ToString());
                    // The key name and the field name order their words differently
                    // ("Keep_Alternative_Imbalance_Line" is stored as
                    // "Alternative_Keep_Imbalance_Lines").
                    key.SetValue("Alternative_Keep_Imbalance_Lines", _Keep_Alternative_Imbalance_Line.ToString());
                    key.SetValue("Alternative_Imbalance_OnPeaks", _Alternative_Imbalance_OnPeaks.ToString());
                    key.SetValue("Alternative_Imbalance_Highlight_OnPOC", _Alternative_Imbalance_Highlight_OnPOC.ToString());
                    key.SetValue("Alternative_Imbalance_Highlight_OnPOC_Color", _Alternative_Imbalance_Highlight_OnPOC_Color.ToString());

                    // Unfinished-auction settings: the show flag, the minor and major thresholds,
                    // and the ask and bid colors.
                    key.SetValue("Unfinished_Auctions_Show_", Unfinished_Auctions_Show_.ToString());
                    key.SetValue("Unfinished_Auction_Min_Minor_Value", Unfinished_Auction_Min_Minor_Value.ToString());
                    key.SetValue("Unfinished_Auction_Min_Major_Value", Unfinished_Auction_Min_Major_Value.ToString());
                    key.SetValue("UnfinishedAuction_Color_Ask", _UnfinishedAuction_Color_Ask.ToString());
                    key.SetValue("UnfinishedAuction_Color_Bid", _UnfinishedAuction_Color_Bid.ToString());

                    // Volume and delta profile switches, data source, custom start hour and
                    // minute, and the profile drawing options that follow.
                    key.SetValue("VolumeProfile_Show", VolumeProfile_Show.ToString());
                    key.SetValue("DeltaProfile_Show", DeltaProfile_Show.ToString());
                    key.SetValue("Profile_Data", Profile_Data.ToString());
                    key.SetValue("Custom_StartHour", Custom_StartHour.ToString());
                    key.SetValue("Custom_StartMin", Custom_StartMin.ToString());

                    key.SetValue("VolumeProfile_Histogram_Mode", _VolumeProfile_Histogram_Mode.ToString());
                    key.SetValue("DeltaProfile_Histogram_Mode", _DeltaProfile_Histogram_Mode.ToString());
                    key.SetValue("MarketProfileFont", _MarketProfileFont.ToString());
                    key.SetValue("MarketProfileBackground", _MarketProfileBackground.ToString());
                    key.SetValue("DeltaProfileBackground", _DeltaProfileBackground.ToString());
                    key.SetValue("ProfilePointer_Color", _ProfilePointer_Color.ToString());
                    key.SetValue("VolumeProfile_width", _VolumeProfile_width.ToString());
                    key.SetValue("DeltaProfile_width", _DeltaProfile_width.ToString());
                    key.SetValue("VolumeProfileBGColor", _VolumeProfileBGColor.ToString());
                    key.SetValue("DeltaABProfileBGColor", _DeltaABProfileBGColor.ToString());
                    key.SetValue("VolumeProfileVAColor", _VolumeProfileVAColor.ToString());
                    key.SetValue("MarketProfile_ValueArea", _MarketProfile_ValueArea.ToString());
                    key.SetValue("MarketProfile_ValueAreaPercent", _MarketProfile_ValueAreaPercent.ToString());
                    key.SetValue("MarketProfileVABackground", _MarketProfileVABackground.ToString());
                    key.SetValue("HorizontalLine_Until_Chart", _HorizontalLine_Until_Chart.ToString());
                    key.SetValue("Show_VAH_VAL", _Show_VAH_VAL.ToString());
                    key.SetValue("ValueAreaPercent", _ValueAreaPercent.ToString());
                    key.SetValue("ValueArea_Color", _ValueArea_Color.ToString());

                    // Ten chart-type slots, each stored without ToString, so their registry kind
                    // follows their runtime type.
                    key.SetValue("ChartType_1", _ChartType_1);
                    key.SetValue("ChartType_2", _ChartType_2);
                    key.SetValue("ChartType_3", _ChartType_3);
                    key.SetValue("ChartType_4", _ChartType_4);
                    key.SetValue("ChartType_5", _ChartType_5);
                    key.SetValue("ChartType_6", _ChartType_6);
                    key.SetValue("ChartType_7", _ChartType_7);
                    key.SetValue("ChartType_8", _ChartType_8);
                    key.SetValue("ChartType_9", _ChartType_9);
                    key.SetValue("ChartType_10", _ChartType_10);
                }
                }
            }
            catch
            {
                // Any exception from any SetValue lands here. Values written before the failing
                // one stay in the registry and later ones are skipped. One message box is shown
                // and nothing is rethrown.
                System.Windows.MessageBox.Show("Error writing settings to registry. Use simple authorization by visiting https://portal.example");
            }

        }

        /// <summary>
        /// A public instance field rather than a constant, so other code can change it at run time.
        /// </summary>
        public int DEFAULT_PRICEPANEL_WIDTH = 60;    
        DateTime newDateTimeOffset = DateTime.MinValue;
        DateTime LastSubsrcription_Time = DateTime.MinValue;

        public bool Online_Interactive = true;
        DateTime Custom_End_time = new DateTime(2020, 1, 1, 0, 0, 0);
        DateTime myUpdateTime = new DateTime(1970, 1, 1, 0, 0, 0);
        string MessageFromServer = "";
        string FirstStringFromServer = "";
        string last_rangeid = "";
        int MAXIDX = 5000;

        public string FuturesName = "";
        private string Expiration = "";

        /// <summary>
        /// Fixed pixel sizes; each of the four indicator rows starts at 16.
        /// </summary>
        int IW_Width = 550;
        int IW_Height = 400;
        int DateIndicator_Height = 16;
        int TimeIndicator_Height = 16;
        int VolumeIndicator_Height = 16;
        int DeltaIndicator_Height = 16;

        /// <summary>
        /// UI-thread timer. OnInit sets it to 200 ms and its Tick awaits Timer(). Because the
        /// handler is async, a new tick can start while an earlier tick's awaited work is still
        /// pending.
        /// </summary>
        DispatcherTimer timer = new DispatcherTimer();
        /// <summary>
        /// UI-thread timer whose interval and Tick handler are set in OnInit to 19 seconds and
        /// GetUpdatesAsync.
        /// </summary>
        DispatcherTimer getdata_timer = new DispatcherTimer();

        /// <summary>
        /// Only builds the XAML tree. Settings, authorization and timers are set up in OnInit,
        /// which reads laid-out sizes such as Bg.ActualWidth.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Selects the TimeFrameList and ChartTypeList entries that match the current
        /// TimeFrame_in_Minutes and ChartType values. It maps through fixed indices, so these cases
        /// must change whenever the list items are reordered.
        /// </summary>
        public void SetMenuDropDownList()
        {
            TimeFrameList.SelectedIndex = -1;
            switch (TimeFrame_in_Minutes)
            {
                case 1:
                    TimeFrameList.SelectedIndex = 0;
                    break;
                case 5:
                    TimeFrameList.SelectedIndex = 1;
                    break;
                case 15:
                    TimeFrameList.SelectedIndex = 2;
                    break;
                case 60:
                    TimeFrameList.SelectedIndex = 3;
                    break;
                case 1440:
                    TimeFrameList.SelectedIndex = 4;
                    break;
                // The short timeframes jump past index 5 (2 minutes selects 6), so index 5 is
                // never selected by this switch.
                case 2:
                    TimeFrameList.SelectedIndex = 6;
                    break;
                case 3:
                    TimeFrameList.SelectedIndex = 7;
                    break;
                case 4:
                    TimeFrameList.SelectedIndex = 8;
                    break;
                case 6:
                    TimeFrameList.SelectedIndex = 9;
                    break;
                case 10:
                    TimeFrameList.SelectedIndex = 10;
                    break;
                case 12:
                    TimeFrameList.SelectedIndex = 11;
                    break;
                case 20:
                    TimeFrameList.SelectedIndex = 12;
                    break;
                case 30:
                    TimeFrameList.SelectedIndex = 13;
                    break;
                case 120:
                    TimeFrameList.SelectedIndex = 14;
                    break;
                case 180:
                    TimeFrameList.SelectedIndex = 15;
                    break;
                case 240:
                    TimeFrameList.SelectedIndex = 16;
                    break;
                case 360:
                    TimeFrameList.SelectedIndex = 17;
                    break;
                case 480:
                    TimeFrameList.SelectedIndex = 18;
                    break;
                case 10080:
                    TimeFrameList.SelectedIndex = 19;
                    break;
                // Any minute count not listed, for example 45, selects index 21. Index 20 is never
                // chosen here.
                default:
                    TimeFrameList.SelectedIndex = 21;
                    break;
            }
            // ChartType 1 to 10 maps to index ChartType − 1 (7 selects 6). Any other value has no
            // case, so ChartTypeList keeps its previous selection.
            switch (ChartType)
            {
                case 1: ChartTypeList.SelectedIndex = 0; break;
                case 2: ChartTypeList.SelectedIndex = 1; break;
                case 3: ChartTypeList.SelectedIndex = 2; break;
                case 4: ChartTypeList.SelectedIndex = 3; break;
                case 5: ChartTypeList.SelectedIndex = 4; break;
                case 6: ChartTypeList.SelectedIndex = 5; break;
                case 7: ChartTypeList.SelectedIndex = 6; break;
                case 8: ChartTypeList.SelectedIndex = 7; break;
                case 9: ChartTypeList.SelectedIndex = 8; break;
                case 10: ChartTypeList.SelectedIndex = 9; break;
            }

        }
        /// <summary>
        /// Maximizes the window when Maximize_Mode is set, then applies DefaultWorkspace. Called
        /// from OnInit after the stored settings are loaded, so Maximize_Mode reflects them.
        /// </summary>
        public void DefaultValues()
        {
            if (Maximize_Mode)
            {
                this.WindowState = WindowState.Maximized;
            }
            DefaultWorkspace();
        }

        /// <summary>
        /// Shows the navigation window with only its access-denied canvas visible, owned by this
        /// window. If that fails, it discards the instance and tries once more with a new one.
        /// </summary>
        public void AccessDenied()
        {
            // Created lazily and reused, so position is set only when a new instance is made.
            if (navigation == null)
            {
                navigation = new Navigation();
                Window window = Application.Current.MainWindow;
                // Offsets the window by 250 and 300 from the main window's centre. For a main
                // window 1000×800 at (100, 50), Top = 400 − 250 + 50 = 200 and Left = 500 − 300 +
                // 100 = 300.
                navigation.Top = window.ActualHeight / 2 - 250 + window.Top;
                navigation.Left = window.ActualWidth / 2 - 300 + window.Left;
            }
            try
            {
                // Owner is set on every call, so the navigation window stays above this window and
                // closes with it.
                navigation.Owner = this;
                navigation.AccessDeniedCanvas.Visibility = Visibility.Visible;
                navigation.BasicAbout.Visibility = Visibility.Hidden;
                navigation.HowToUseTorraVia.Visibility = Visibility.Hidden;
                navigation.Show();
                navigation.Focus();

            }
            catch
            {
                // Closing a window in a bad state can itself throw, so that error is ignored to
                // reach the rebuild below.
                try { navigation.Close(); } catch { }
                try
                {
                    // something wrong with prev window --> create new window and set owner
                    navigation = null;
                    // A fresh instance, because a WPF window that has been closed cannot be shown
                    // again.
                    navigation = new Navigation();
                    Window window = Application.Current.MainWindow;
                    navigation.Top = window.ActualHeight / 2 - 250 + window.Top;
                    navigation.Left = window.ActualWidth / 2 - 300 + window.Left;
                    navigation.AccessDeniedCanvas.Visibility = Visibility.Visible;
                    navigation.BasicAbout.Visibility = Visibility.Hidden;
                    navigation.HowToUseTorraVia.Visibility = Visibility.Hidden;
                    // Owner is set after the panel visibility here, and Focus is not called on
                    // this path.
                    navigation.Owner = this;
                    navigation.Show();
                }
                catch
                {
                }
            }
        }


        /// <summary>
        /// Startup sequence; the order of the calls below matters. Settings are reset, loaded and
        /// applied before anything reads them. Authorization runs before the timers start. The 200
        /// ms timer starts last.
        /// </summary>
        public void OnInit()
        {
            // Stops the 200 ms timer in case it is already running. It is started again only at
            // the end, once settings, fonts and server address are in place.
            timer.Stop();
            // These calls run in a fixed order. SetMenuDropDownList reads TimeFrame_in_Minutes and
            // ChartType, so it comes after the calls that may change them.
            ResetSettingsToDefault();
            LoadSettings();
            SaveWorkspaceAsDefaultSettingsProfile();
            DefaultValues();
            SetMenuDropDownList();

            // Four shared typefaces: Calibri and Calibri Light, each in bold (condensed) and
            // normal (extra-condensed).
            CalibriBold = new Typeface(new FontFamily("Calibri"), FontStyles.Normal, FontWeights.Bold, FontStretches.Condensed);
            CalibriNormal = new Typeface(new FontFamily("Calibri"), FontStyles.Normal, FontWeights.Normal, FontStretches.ExtraCondensed);
            CalibriLightNormal = new Typeface(new FontFamily("Calibri Light"), FontStyles.Normal, FontWeights.Normal, FontStretches.ExtraCondensed);
            CalibriLightBold = new Typeface(new FontFamily("Calibri Light"), FontStyles.Normal, FontWeights.Bold, FontStretches.Condensed);

            // Needs Bg to have been laid out. Before layout ActualWidth is 0, which gives a width
            // of −59, and WPF rejects a negative Width.
            TimeImage.Width = (int)Bg.ActualWidth - 59;
            // A fixed light grey (#cccccc) background for ExpCanvas.
            ExpCanvas.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#cccccc"));  

            // The first call creates the authorizer window and positions it. Later calls reuse it
            // and run Authorisation on it again.
            if (authorizer == null)
            {
                authorizer = new Authorizer();
                Window window1 = Application.Current.MainWindow;
                // Offsets of 200 and 275 from the main window's centre, computed the same way as
                // in AccessDenied.
                authorizer.Top = window1.ActualHeight / 2 - 200 + window1.Top;
                authorizer.Left = window1.ActualWidth / 2 - 275 + window1.Left;
            }
            else
            {
                // Re-runs authorization on the existing instance, so auth_subscription and
                // ExpirationDate below come from this run.
                authorizer.Authorisation();
            }
            // Updates the expiration icon from the authorizer's ExpirationDate, on both the new
            // and the reused path.
            ExpirationIcon(authorizer.ExpirationDate);
            // Any auth_subscription value other than 2 or 4 opens the access-denied window.
            // Startup still continues, and the timers are wired below either way.
            if ((authorizer.auth_subscription != 2)&&(authorizer.auth_subscription != 4))
            {
                AccessDenied();
            }

            // Change server name and port if another address is given
            string address = Find_Server();
            try
            {
                string[] substrings = null;
                int srvport = 0;
                // The text is split at ':' into host and port. When it splits into "host" and
                // "9000", the server becomes "host" and the port 9000.
                StringSplit(address, ':', ref substrings);
                // substrings[1] throws if there is no second part. The empty catch below then
                // leaves the current server and port unchanged.
                srvport = (int)StringToInteger(substrings[1]);
                // A port of zero or less is ignored, so the earlier server and port stay in use.
                if (srvport > 0)
                {
                    Footprint_Server = substrings[0];
                    Footprint_Port = srvport;
                }
            }
            catch { }

            // The data fetch interval is 19 seconds. Each tick awaits GetUpdatesAsync on the UI
            // thread.
            getdata_timer.Interval = TimeSpan.FromMilliseconds(19000);
            // Each call to OnInit adds another Tick handler to this timer, because handlers are
            // added here and never removed.
            getdata_timer.Tick += new EventHandler(async (s, a) => { await GetUpdatesAsync(); });
            // The display timer runs every 200 ms. Each tick awaits Timer() on the UI thread.
            timer.Interval = TimeSpan.FromMilliseconds(200);
            timer.Tick += new EventHandler(async (s, a) => { await Timer(); });
            // The UI timer is started last, after settings, fonts, authorization and the server
            // address are in place.
            timer.Start();
        }
    }
}
