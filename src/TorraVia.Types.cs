/*
 * Defines the shared data shapes for the TorraVia chart window, a partial class. It holds a
 * Win32-style window size record built from POINT, and a Workspace struct whose static fields hold
 * layout sizes, zoom, price and time ranges, fonts and colors. It also holds a set of enums that
 * describe what each chart cell shows, how its background is filled and how candles are drawn.
 * NewChartTypeStruct groups those enums into one chart type description.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Net.Sockets;
using System.IO.MemoryMappedFiles;
using System.Dynamic;
using System.Windows.Interop;
using Xceed.Wpf.Toolkit;
using System.Runtime.CompilerServices;

namespace SolreRa
{
    /// <summary>
    /// Logique d'interaction pour TorraVia.xaml
    /// </summary>
    public partial class TorraVia : Window
    {


        //********************************                 PUBLIC STRUCTURES
        public struct MINMAXINFO
        {
            /// <summary>
            /// The five POINT fields follow the order of the Win32 MINMAXINFO structure: reserved,
            /// maximized size, maximized position, minimum tracking size and maximum tracking size.
            /// Keeping this order and the field types lets a value map onto that layout field by
            /// field.
            /// </summary>
            public POINT ptReserved;
            public POINT ptMaxSize;
            public POINT ptMaxPosition;
            public POINT ptMinTrackSize;
            public POINT ptMaxTrackSize;
        };

        /// <summary>
        /// Names one of three spans of data: the current session, the previous session, or the
        /// whole loaded chart.
        /// </summary>
        public enum max_values_calculation { current_session, previous_session, loaded_chart };

        /// <summary>
        /// A custom object here carries one price and two times. Its type is a plain int, so the
        /// set of valid kinds is not limited by this struct.
        /// </summary>
        public struct CustomObjects
        {
            public int type;
            public decimal coord_price1;
            public DateTime coord_time1;
            public DateTime coord_time2;
        }

        public struct FooterIndicatorsStruct
        {
            public int Type, Height;
        }

        /// <summary>
        /// Every member is static, so a Workspace value holds no data of its own. All code in the
        /// window reads and writes this single shared set of settings, and a change made anywhere
        /// is seen everywhere.
        /// </summary>
        public struct Workspace
        {
            public static int chartwidth, chartheight;
            public static int Width, Height, PricePanelWidth, PricePanelHeight, X, Y, OffsetX, OffsetY, TimePanelWidth, NavPanelWidth, NavPanelHeight, TimePanelHeight,
                           FooterPanelHeight;
            public static decimal HighestPrice, LowestPrice;
            public static DateTime MinTime, MaxTime;
            public static DateTime Load_MinTime, Load_MaxTime;

            public static int BAR_CLUSTER_WIDTH, PRICE_HEIGHT; //integer value to know how much width has each bar inside bar cluster
            public static BitmapSource TimePanelImg, TimePanelInteractiveImg, PricePanel, NavigatePanel, FooterPanelImg, FooterPanelInteractiveImg;
            public static int start_interactive_bar;
            public static uint[] RightPanel, RightTopCorner;

            public static DateTime StartDate;
            public static bool MINIMIZED_MODE;
            public static int NavIDX, OffsetNavIDX;
            public static int VerticalZoom, HorizontZoom, FontSize;
            public static string FontName;
            public static int TickMultiplier;

            public static string CURRENT_TIMEFRAME, CURRENT_CHARTTYPE, CURRENT_APP_GMT;   //for ice and moutain candle charts

            public static uint BackgroundColor, BGColor_Transparency, ClusterBackground, ClusterFontColor, BearColor, BullColor;

            public static uint BackgroundVColor_Minor, BackgroundVColor_Major, BackgroundVColor_AboveMajor, BackgroundVColor_TopMajor;
            public static uint FontVColor_MinorMajor, FontVColor_AboveMajor, FontVColor_TopMajor;
            public static bool FontVBold_MinorMajor, FontVBold_AboveMajor, FontVBold_TopMajor;

            public static uint BackgroundDeltaPColor, BackgroundDeltaNColor, BackgroundDeltaPMaxColor, BackgroundDeltaNMaxColor;
            public static uint FontDeltaPColor, FontDeltaPMaxColor, FontDeltaNColor, FontDeltaNMaxColor;
            public static bool FontDBold_Positive, FontDBold_Negative;

            public static uint PanelVolumeColor, PanelDeltaPositiveColor, PanelDeltaNegativeColor, PanelVolumeBG, PanelDeltaPosBG, PanelDeltaNegBG, PanelCumDeltaBG, PanelMinDeltaBG, PanelMaxDeltaBG;
            public static uint PanelVolumeMaxBG, PanelDeltaPosMaxBG, PanelDeltaNegMaxBG, PanelCumDeltaMaxBG, PanelMinDeltaMaxBG, PanelMaxDeltaMaxBG;

            public static uint PanelVolumeHistBackground, PanelVolumeHistMaxBackground, PanelVolumeHistBgColor;
            public static uint PanelDeltaPosHistBackground, PanelDeltaPosHistMaxBackground, PanelDeltaNegHistBackground, PanelDeltaNegHistMaxBackground, PanelDeltaHistBgColor;
            public static uint PanelCumDeltaBearHistBackground, PanelCumDeltaBullHistBackground, PanelCumDeltaHistBgColor;
            public static uint PanelVDSeparator;

            //colors for panel
            public static uint BackgroundColor_TimePanel, FontColor_TimePanel, Separators_TimePanel;
            public static uint Background_CurrentPrice, FontColor_CurrentPrice;

            public static uint BackgroundColor_PricePanel, FontColor_PricePanel, Separators_PricePanel;
            public static uint BackgroundColor_NavPanel, BackgroundColor_NavWindow, ActiveWindowColor_NavWindow, ActiveWindowRect_NavWindow, ChartColor_NavPanel;
            public static int MinorPercent, MajorPercent, TopPercent;
            public static int TopValueVolume, TopValueDelta, TopValueAsk, TopValueBid, TopValueVolumeSize, TopValueDeltaSize;
            public static int TopValue_k;
            public static int AboutX, AboutY, IndicatorsX, IndicatorsY;
            /// <summary>
            /// The four Reverse flags are the only fields given explicit starting values. Every
            /// other field starts at its type default (0, false, null or DateTime.MinValue) until
            /// something assigns it.
            /// </summary>
            public static bool Reverse_6C_to_USDCAD = true;
            public static bool Reverse_6J_to_USDJPY = true;
            public static bool Reverse_6M_to_USDMXN = true;
            public static bool Reverse_6S_to_USDCHF = true;


            //  SCHEMA setting
            //   -------------------------------------------   Time        <- TimePanelHeight
            //   |  |                            | ||    |
            //   |  |          Chart             | ||    |
            //   |  |                           <--->   |
            //   |  |                            |  |    |
            //   |  |                            | ||    |   <- u32DeltaPanelHeight
            //     Bk
            //   -------------------------------------------   Footer        <- FooterPanel
        }

        /// <summary>
        /// Five display modes, from showing every value down to showing none.
        /// </summary>
        public enum ValueToShow { all_values, indicator_only, indicator_and_high, high_values_only, no_values };

        /// <summary>
        /// Values are grouped by tens: 10s are volume, 20s delta, 30s ask/bid order, and 40s ask or
        /// bid. Inside each pair the even value is the left side and the odd value the right, for
        /// example delta_negative_left 22 and delta_negative_right 23. Zero and 50 stand outside
        /// the groups.
        /// </summary>
        public enum cell_values
        {
            not_used = 0,
            volume_left = 10, volume_right = 11,
            delta_left = 20, delta_right = 21,
            delta_negative_left = 22, delta_negative_right = 23,
            delta_positive_left = 24, delta_positive_right = 25,
            ask_x_bid = 30, bid_x_ask = 31,
            ask_left = 40, ask_right = 41,
            bid_left = 42, bid_right = 43,
            ask_or_bid_left = 44, ask_or_bid_right = 45,
            no_value = 50
        };

        /// <summary>
        /// The parity rule is not uniform here. In 11 to 18 the left member is odd and the right
        /// even, for example delta_profile_left 13 and delta_profile_right 14. In 40 to 45 left is
        /// even and right odd, matching cell_values. Full-cell fills sit at 1 to 4 and 46.
        /// </summary>
        public enum cell_background
        {
            not_used = 0,
            volumes_full_cell = 1, delta_full_cell = 2, ask_full_cell = 3, bid_full_cell = 4,
            volume_profile_left = 11, volume_profile_right = 12,
            delta_profile_left = 13, delta_profile_right = 14,
            delta_negative_left = 15, delta_negative_right = 16,
            delta_positive_left = 17, delta_positive_right = 18,
            ask_profile_left = 40, ask_profile_right = 41,
            bid_profile_left = 42, bid_profile_right = 43,
            ask_or_bid_left = 44, ask_or_bid_right = 45, ask_or_bid_full_cell = 46
        };

        /// <summary>
        /// Each member is a distinct power of two, but there is no Flags attribute. Combined cases
        /// are their own bits: cell_1_and_2 is 16, not cell_1 | cell_2, which is 6. There is no
        /// zero member, so a default field holds 0, which matches no name.
        /// </summary>
        public enum cell_candle { all_cells = 1, cell_1 = 2, cell_2 = 4, cell_3 = 8, cell_1_and_2 = 16, cell_2_and_3 = 32 };

        /// <summary>
        /// Underlying values run from 0 to 3 in declaration order, so None is the default.
        /// </summary>
        public enum cell_spacing { None, No_Candle_But_Space10, No_Candle_But_Space20, No_Candle_But_Space30 };

        /// <summary>
        /// None is the fourth member, value 3, not zero. A field left at its default therefore
        /// reads as lines_around.
        /// </summary>
        public enum cell_style { lines_around, boxes_on_left, boxes_on_right, None, candle_on_left, candle_on_right };

        /// <summary>
        /// This is a class, so copying a variable shares one object rather than duplicating it.
        /// Unassigned fields default to not_used for cells, None for spacing, lines_around for
        /// style and 0 for indicator_area.
        /// </summary>
        public class NewChartTypeStruct
        {
            public string name;
            public int number_of_cells;               //1, 2 or 3
            public cell_values cell1_value, cell2_value, cell3_value;
            public cell_background cell1_background, cell2_background, cell3_background;
            public cell_spacing candle_spacing;
            public cell_style candle_style;
            public cell_candle indicator_area;
            public bool border_lines, grid_lines, profile_bg;


        }

        /// <summary>
        /// A plain pair of ints; the constructor sets both, and a default POINT is (0, 0).
        /// </summary>
        public struct POINT
        {
            public int x;
            public int y;

            public POINT(int x, int y)
            {
                this.x = x;
                this.y = y;
            }
        };

    }
}
