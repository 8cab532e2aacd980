/*
 * Holds the chart window's shared settings and the value types that describe what gets drawn. One
 * nested struct carries only static fields, so every layout size, price and time range, zoom
 * level, font, color and cached panel image it declares exists once per process. That state is
 * read and written by name rather than through an instance. The other structs are plain value
 * records: a chart type's cell layout, one bar cluster with its per-price volumes and cached
 * image, a custom drawn object, and a footer indicator row.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace SolreRa
{
    /// <summary>
    /// Derives from the WPF Window class, and here it serves only as the container that scopes the
    /// nested types, so outside code refers to them as MainWindow.Workspace, MainWindow.Cluster and
    /// so on.
    /// </summary>
    public class MainWindow : Window
    {
        #region "CHART WORKSPACE"
        //------------ StructureMetrics -------------//
        public struct Workspace    //Work space metrics
        {
            /// <summary>
            /// Every member of Workspace is static, so a variable of this type carries no data of
            /// its own. All readers and writers share these single copies, and until assigned each
            /// int is 0, each double 0.0, each bool false, each DateTime its default and each
            /// reference null.
            /// </summary>
            public static int chartwidth;
            public static int chartheight;
            public static int Width;
            public static int Height;
            public static int PricePanelWidth;
            public static int PricePanelHeight;
            public static int X;               //Container X top left
            public static int Y;               //Container Y top left
            public static int OffsetX;         //Push container to horizontal
            public static int OffsetY;         //Push container to vertical
            public static int TimePanelWidth;
            public static int NavPanelWidth;
            public static int NavPanelHeight;
            public static int TimePanelHeight;
            public static int FooterPanelHeight;

            public static double HighestPrice;
            public static double LowestPrice;
            public static double TickSize;
            public static DateTime MinTime;
            public static DateTime MaxTime;
            public static DateTime Load_MinTime;
            public static DateTime Load_MaxTime;

            public static int BAR_CLUSTER_WIDTH;
            public static int PRICE_HEIGHT;

            /// <summary>
            /// These are references to immutable WPF bitmaps, so handing one out shares the same
            /// image. Showing a new picture means assigning a new BitmapSource to the field, not
            /// editing the old one.
            /// </summary>
            public static BitmapSource TimePanelImg;
            public static BitmapSource TimePanelInteractiveImg;
            public static BitmapSource PricePanel;
            public static BitmapSource NavigatePanel;
            public static BitmapSource FooterPanelImg;
            public static BitmapSource FooterPanelInteractiveImg;
            public static int start_interactive_bar; //To initialize the interactive bar

            /// <summary>
            /// Static array references: they stay null until some code assigns them, and writing an
            /// element through any holder of the reference changes what every other holder sees.
            /// </summary>
            public static uint[] RightPanel;
            public static uint[] RightTopCorner;

            public static DateTime StartDate;
            public static bool MINIMIZED_MODE;

            //Current setting
            public static int NavIDX;
            public static int OffsetNavIDX;

            /// <summary>
            /// These four flags are the only Workspace fields given an initial value in this
            /// declaration, so they start true while every other field starts at its type's
            /// default.
            /// </summary>
            public static bool Reverse_6C_to_USDCAD = true;
            public static bool Reverse_6J_to_USDJPY = true;
            public static bool Reverse_6M_to_USDMXN = true;
            public static bool Reverse_6S_to_USDCHF = true;

            /// <summary>
            /// Like the other int settings these start at 0, so code that relies on them being set
            /// must assign them before first use.
            /// </summary>
            public static int VerticalZoom;
            public static int HorizontZoom;
            public static int FontSize;
            public static string FontName;
            public static int TickMultiplier;

            public static string CURRENT_TIMEFRAME;

            public static string CURRENT_CHARTTYPE;

            public static string CURRENT_APP_GMT;

            public static uint BackgroundColor;         //Back ground - deep inside the chart
            public static uint BGColor_Transparency;    //Background coloc for high transparency level
            public static uint ClusterBackground;       //Margin of each cluster
            public static uint ClusterFontColor;
            public static uint BearColor;
            public static uint BullColor;
            public static uint ShadowColor;

            //Volume profile panel and total panel
            public static uint BackgroundVColor_Minor;
            public static uint BackgroundVColor_Major;
            public static uint BackgroundVColor_AboveMajor;
            public static uint BackgroundVColor_TopMajor;
            public static uint FontVColor_MinorMajor; //same color
            public static uint FontVColor_AboveMajor;
            public static uint FontVColor_TopMajor;
            public static bool FontVBold_MinorMajor;
            public static bool FontVBold_AboveMajor;
            public static bool FontVBold_TopMajor;

            public static uint BackgroundDeltaPColor; //Delta background
            public static uint BackgroundDeltaNColor;
            public static uint BackgroundDeltaPMaxColor;
            public static uint BackgroundDeltaNMaxColor;
            public static uint FontDeltaPColor;
            public static uint FontDeltaPMaxColor;
            public static uint FontDeltaNColor;
            public static uint FontDeltaNMaxColor;
            public static bool FontDBold_Positive;
            public static bool FontDBold_Negative;

            //Volume Delta Row - footer info
            public static uint PanelVolumeColor;
            public static uint PanelDeltaPositiveColor;
            public static uint PanelDeltaNegativeColor;
            public static uint PanelVolumeBG;
            public static uint PanelDeltaPosBG;
            public static uint PanelDeltaNegBG;
            public static uint PanelCumDeltaBG;
            public static uint PanelMinDeltaBG;
            public static uint PanelMaxDeltaBG;

            public static uint PanelVolumeMaxBG;
            public static uint PanelDeltaPosMaxBG;
            public static uint PanelDeltaNegMaxBG;
            public static uint PanelCumDeltaMaxBG;
            public static uint PanelMinDeltaMaxBG;
            public static uint PanelMaxDeltaMaxBG;

            public static uint PanelVolumeHistBackground;
            public static uint PanelVolumeHistMaxBackground;
            public static uint PanelVolumeHistBgColor;

            public static uint PanelDeltaPosHistBackground;
            public static uint PanelDeltaPosHistMaxBackground;
            public static uint PanelDeltaNegHistBackground;
            public static uint PanelDeltaNegHistMaxBackground;
            public static uint PanelDeltaHistBgColor;

            public static uint PanelCumDeltaBearHistBackground;
            public static uint PanelCumDeltaBullHistBackground;
            public static uint PanelCumDeltaHistBgColor;

            public static uint PanelVDSeparator;

            //Time panel
            public static uint BackgroundColor_TimePanel;
            public static uint FontColor_TimePanel;
            public static uint Separators_TimePanel;

            //Current Price Panel
            public static uint Background_CurrentPrice;
            public static uint FontColor_CurrentPrice;

            //Price panel
            public static uint BackgroundColor_PricePanel;
            public static uint FontColor_PricePanel;
            public static uint Separators_PricePanel;

            //Navigation Panel
            public static uint BackgroundColor_NavPanel;
            public static uint BackgroundColor_NavWindow;
            public static uint ActiveWindowColor_NavWindow;
            public static uint ActiveWindowRect_NavWindow;

            public static uint ChartColor_NavPanel;

            public static int MinorPercent;
            public static int MajorPercent;
            public static int TopPercent;
            public static int TopValueVolume;
            public static int TopValueDelta;
            public static int TopValueAsk;
            public static int TopValueBid;
            public static int TopValue_k;

            //Visual Object current position
            public static int AboutX;
            public static int AboutY;
            public static int IndicatorsX;
            public static int IndicatorsY;
        }
        #endregion

        #region "CHART TYPES"
        //---------------- Chart Type ---------------//
        public struct ChartTypeStruct
        {
            /// <summary>
            /// A chart type is described by a name, a cell count, three fixed value and color-style
            /// pairs and a body style, all stored as plain ints with no range checks in the struct
            /// itself.
            /// </summary>
            public string name;
            public int number_of_cells;
            public int cell1_value;
            public int cell1_colorstyle;
            public int cell2_value;
            public int cell2_colorstyle;
            public int cell3_value;
            public int cell3_colorstyle;
            public int body_style;
        }
        #endregion
        #region "Cluster"
        //-------------- Cluster Metrics ------------//
        public struct Cluster
        {
            /// <summary>
            /// Cluster is a mutable struct. Reading one from an array or list into a local gives a
            /// copy, so changes to its scalar fields are lost unless written back. The arrays and
            /// Img, being references, are shared by the copy and the original.
            /// </summary>
            public DateTime opentime;
            public string range_barid;

            public double open;
            public double close;

            public double high;
            public double low;

            public double dynamic_close;

            /// <summary>
            /// Totals and deltas are long, so sums that pass int's limit of about 2.1 billion still
            /// fit.
            /// </summary>
            public long total_ask;
            public long total_bid;
            public long cumdelta;
            public long delta_min; //Cluster's local
            public long delta_max; //Cluster's local

            /// <summary>
            /// In a default-initialized Cluster these three ints are 0 and prices, ask, bid and Img
            /// are null. A new cluster must therefore have its arrays assigned before any of them
            /// is indexed.
            /// </summary>
            public int modified;
            public int need_regenerate_img;
            public int onfly;
            /// <summary>
            /// Int64 is the same type as the long used for the totals above; the three arrays are
            /// independent references, each allocated separately.
            /// </summary>
            public double[] prices;
            public Int64[] ask;
            public Int64[] bid;

            public int width;
            public int height;
            /// <summary>
            /// width and height are kept as separate ints beside the image reference, and nothing
            /// in this struct keeps them equal to the bitmap's own pixel size.
            /// </summary>
            public BitmapSource Img;

            public int previous_cluster;
        }
        #endregion
        #region "CUSTOM OBJECTS"
        /// <summary>
        /// A user-placed chart object keeps its kind as a plain int, one price coordinate and two
        /// time coordinates, all copied by value along with the struct.
        /// </summary>
        public struct CustomObjects
        {
            public int type;
            public double coord_price1;
            public DateTime coord_time1;
            public DateTime coord_time2;
        }
        #endregion

        #region "Indicators"
        //-------------- INDICATORS ------------------//
        public struct FooterIndicatorsStruct
        {
            /// <summary>
            /// Each footer indicator row is just a height and a type code, both ints that default
            /// to 0.
            /// </summary>
            public int Height;
            public int Type;
        }
        #endregion
    }
}
