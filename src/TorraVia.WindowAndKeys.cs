/*
 * Handles the main chart window's frame and keyboard. It holds shared chart state: panel Y
 * positions and heights, imbalance thresholds, typefaces, footer bitmaps and window references.
 * Win32 calls fit a maximized borderless window to the monitor's work area. Handlers drag, close,
 * maximize and minimize the window. Each indicator method sends its current setting flag to the
 * open Indicators window, or calls a restart routine when that window is null. Keyboard handlers
 * are attached only after OnInit runs on first render; keys flip flags, move Workspace offsets and
 * call ReDrawChart.
 */
using System;


using System.Net.Http;
using System.Net.Sockets;
using System.Net.NetworkInformation;

using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shell;
using System.Windows.Threading;
using System.Windows.Interop;

using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Media3D;

using System.Text.Json;
using System.Windows.Media.Imaging;

using Microsoft.Win32;

using System.Threading;


namespace SolreRa
{
    /// <summary>
    /// Логика взаимодействия для MainWindow.xaml
    /// </summary>
    public partial class TorraVia : Window
    {
        /// <summary>
        /// The TA_ values are distinct powers of two, so alignments can be combined with a bitwise
        /// OR; for example TA_CENTER | TA_VCENTER gives 24.
        /// </summary>
        const int TA_LEFT = 1;
        const int TA_TOP = 4;
        const int TA_CENTER = 8;
        const int TA_RIGHT = 2;
        const int TA_VCENTER = 16;

        /// <summary>
        /// These click anchors are static, so every TorraVia instance shares the same points.
        /// </summary>
        private static Point spotClicked;
        private static Point NavspotClicked;
        private static Point NavspotResizeUpClicked;
        private static Point PricespotResizeUpClicked;
        private static Point FooterspotResizeUpClicked;
        const int COLOR_FORMAT_XRGB_NOALPHA = 8,
                  COLOR_FORMAT_ARGB_RAW = 16;
        // weights
        const int FW_REGULAR = 0,
                    FW_BOLD = 1;
        /// <summary>
        /// The Left-arrow handler sets this when a step would scroll before offset 0, at the moment
        /// it clamps OffsetX to 0.
        /// </summary>
        private bool LoadHistory = false;
        public int PreDefined_Mode = 0;

        /// <summary>
        /// These constants hold only caption strings; their odd names are kept as they stand.
        /// </summary>
        public const string ______________________ = "--- Volume/Delta Top Panel ---";

        public const string __________________________ = "--- Other settings ---";

        public const string ___________________________ = "--- Reverse Pairs settings ---";

        /// <summary>
        /// These window references are static. The indicator methods below test indicators for null
        /// to choose between calling its buttons directly and running a restart routine.
        /// </summary>
        public static Authorizer authorizer;
        public static About aboutWindow;
        public static Indicators indicators;
        public static Navigation navigation;

        /// <summary>
        /// Default threshold pairs, held as plain integers with no range checks in this file.
        /// </summary>
        public int imbalance_ask = 75;
        public int imbalance_bid = 25;
        public int alt_imbalance_ask = 20;
        public int alt_imbalance_bid = 80;
        public int ua_ask = 3;
        public int ua_bid = 1;

        /// <summary>
        /// Default width of the price column, in pixels.
        /// </summary>
        private int PriceWidth = 105;
        private bool got_access_denied = false;
        private int ForceRoundIncomingPrice;

        decimal MarketProfileVAH = 0;
        decimal MarketProfileVAL = 0;

        /// <summary>
        /// Static, so the object list and the object being built are shared by all instances.
        /// </summary>
        public static CustomObjects[] MyObjects;
        public static CustomObjects BuildingObject;
        public static decimal ticksize;
        int DigitsAfterComa;

        int TMS;
        decimal CURRENT_PRICE;


        /// <summary>
        /// Ask_Equal_Bid/Ask_Above_Bid (0/1) match the Calculatemode values tested in
        /// Imbalance_Change_Options. AskBid_Ratio/Zero_Side (0/1) match Source_Data. Both_Options
        /// (2) has no branch there, so Source_Data == 2 clicks neither source button.
        /// </summary>
        public const int Ask_Equal_Bid = 0;
        public const int Ask_Above_Bid = 1;
        public const int AskBid_Ratio = 0;
        public const int Zero_Side = 1;
        public const int Both_Options = 2;

        int VolumeProfile_ActualWidth;
        int DeltaProfile_ActualWidth;

        DateTime MP_startdate;
        DateTime MP_stopdate;

        /// <summary>
        /// Off/On match the 0/1 flags such as Summary_Volume and Footer_Time, which the show
        /// methods compare with 1.
        /// </summary>
        public const int Off = 0;
        public const int On = 1;

        /// <summary>
        /// Summary indicator Y positions start at 0. The cumulative-delta and min/max heights
        /// default to 60.
        /// </summary>
        int TimeIndicator_Yposition = 0;
        int DateIndicator_Yposition = 0;
        int VolumeIndicator_Yposition = 0;
        int DeltaIndicator_Yposition = 0;
        int CumDeltaIndicator_Yposition = 0;
        int MinMaxIndicator_Yposition = 0;

        int CumDeltaIndicator_Height = 60;
        int MinMaxIndicator_Height = 60;

        /// <summary>
        /// Only declared here; each stays null until assigned.
        /// </summary>
        Typeface CalibriBold;
        Typeface CalibriNormal;
        Typeface CalibriLightBold;
        Typeface CalibriLightNormal;

        private bool History_Date = false;


        /// <summary>
        /// Static, so the current chart type is one value shared by all instances.
        /// </summary>
        public static NewChartTypeStruct CurrentChartType;


        private static string FOOTPRINT_HISTORY_HOST = "https://evralor.com";
        private static string FOOTPRINT_MASTER_HOST = "hub.feedsource.example";
        private static int FOOTPRINT_MASTER_PORT = 25550;

        public int evralor_clientid;

        // (Footer Bitmap and structures)
        public WriteableBitmap ClusterGeneratedBitmap;
        /// <summary>
        /// Bitmaps for the time strip and the footer indicators, alongside the cluster bitmap
        /// above.
        /// </summary>
        public WriteableBitmap TimeGeneratedBitmap;
        public WriteableBitmap FooterIndicatorGeneratedBitmap;

        /// <summary>
        /// One entry per footer indicator row; its size is not set here.
        /// </summary>
        public FooterIndicatorsStruct[] FooterIndicator;

        /// <summary>
        /// Footer row Y offsets start at 0.
        /// </summary>
        int Footer_VolumeIndicator_Yposition = 0;
        int Footer_VolumeHistogram_Yposition = 0;
        int Footer_DeltaIndicator_Yposition = 0;
        int Footer_DeltaHistogram_Yposition = 0;
        int Footer_CumDeltaIndicator_Yposition = 0;
        int Footer_CumDeltaHistogram_Yposition = 0;
        int Footer_MinMaxIndicator_Yposition = 0;
        int Footer_DateIndicator_Yposition = 0;
        int Footer_TimeIndicator_Yposition = 0;

        /// <summary>
        /// Every footer row defaults to 60 pixels high except the time row, which uses 20.
        /// </summary>
        int Footer_VolumeIndicator_Height = 60;
        int Footer_DeltaIndicator_Height = 60;
        int Footer_CumDeltaIndicator_Height = 60;
        int Footer_MinMaxIndicator_Height = 60;
        int Footer_DateIndicator_Height = 60;
        int Footer_TimeIndicator_Height = 20;


        /// <summary>
        /// MONITORINFO is a class, so it is passed as a pointer without ref. Its cbSize initializer
        /// meets the Win32 requirement that the size be set before the call.
        /// </summary>
        [global::System.Runtime.InteropServices.DllImport("user32", EntryPoint = "GetMonitorInfo")]
        internal static extern bool GetMonitorInfo(IntPtr hMonitor, MONITORINFO lpmi);

        [global::System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetCursorPos")]
        private static extern bool GetCursorPos(ref Point lpPoint);

        /// <summary>
        /// The flags argument 2 is MONITOR_DEFAULTTONEAREST, so a window lying between monitors
        /// still gets the nearest one.
        /// </summary>
        [global::System.Runtime.InteropServices.DllImport("User32", EntryPoint = "MonitorFromWindow")]
        internal static extern IntPtr MonitorFromWindow(IntPtr handle, int flags);

        /// <summary>
        /// Sequential layout matches the Win32 RECT: four 32-bit edges in left, top, right, bottom
        /// order.
        /// </summary>
        [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential)]
        public struct RECT
        {
            public int left, top, right, bottom;
        }

        [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential)]
        public class MONITORINFO
        {
            /// <summary>
            /// Marshal.SizeOf computes the native size: 4 + 16 + 16 + 4 = 40 bytes.
            /// </summary>
            public int cbSize = global::System.Runtime.InteropServices.Marshal.SizeOf(typeof(MONITORINFO));
            public RECT rcMonitor = new RECT();
            public RECT rcWork = new RECT();
            public int dwFlags = 0;
        }

        // WM_GETMINMAXINFO: a maximized window (WindowStyle None) covers the monitor's work area, not the task bar
        private static void WmGetMinMaxInfo(IntPtr hwnd, IntPtr lParam)
        {
            // Copies the MINMAXINFO that lParam points to. It is edited as a managed value and
            // written back at the end.
            MINMAXINFO mmi = (MINMAXINFO)global::System.Runtime.InteropServices.Marshal.PtrToStructure(lParam, typeof(MINMAXINFO));
            IntPtr monitor = MonitorFromWindow(hwnd, 2);
            if (monitor != IntPtr.Zero)
            {
                MONITORINFO monitorInfo = new MONITORINFO();
                GetMonitorInfo(monitor, monitorInfo);
                RECT rcWorkArea = monitorInfo.rcWork;
                RECT rcMonitorArea = monitorInfo.rcMonitor;
                // Position is measured from the monitor origin and size comes from the work area.
                // Example: monitor (0,0)-(1920,1080) with a 40 px top taskbar has work area
                // (0,40)-(1920,1080), giving position (0,40) and size 1920x1040.
                mmi.ptMaxPosition.x = Math.Abs(rcWorkArea.left - rcMonitorArea.left);
                mmi.ptMaxPosition.y = Math.Abs(rcWorkArea.top - rcMonitorArea.top);
                mmi.ptMaxSize.x = Math.Abs(rcWorkArea.right - rcWorkArea.left);
                mmi.ptMaxSize.y = Math.Abs(rcWorkArea.bottom - rcWorkArea.top);
            }
            // Writes the changed values back into the caller's buffer. If MonitorFromWindow
            // returned zero, the structure goes back unchanged.
            global::System.Runtime.InteropServices.Marshal.StructureToPtr(mmi, lParam, true);
        }

        /// <summary>
        /// Clicks in the time-indicator strip at the bottom are left to other handlers and start no
        /// drag. Example: TimeImage 500 + TopPanel 30 - click Y 515 = 15. If that is below
        /// TimeIndicator_Height and X is inside Workspace.Width, the method returns.
        /// </summary>
        private void TopPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point point_up = e.GetPosition(TopPanel);
            if (Convert.ToDecimal(TimeImage.ActualHeight) > 0)
            {
                if (Convert.ToDecimal(TimeImage.ActualHeight + TopPanel.ActualHeight - point_up.Y) < TimeIndicator_Height)
                {
                    if (point_up.X < TorraVia.Workspace.Width)
                    {
                        return;
                    }
                }
            }
            // DragMove throws if the left button is no longer pressed; the empty catch discards
            // that exception.
            try
            {
                // update_screen stays false while DragMove blocks until the mouse button is
                // released, then is set true again.
                update_screen = false;
                this.DragMove();
                update_screen = true;
            }
            catch
            {

            }
        }

        #region Window Controls
        /// <summary>
        /// Close sequence: unhook and stop the timer before dropping it, raise the three stop
        /// flags, then restore the default workspace. It then blocks the UI thread for 500 ms
        /// before shutting the application down.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            timer.IsEnabled = false;
            timer.Tick -= new EventHandler(cdTimer);
            timer.Stop();
            timer = null;
            STOP_ASYNC_LOADING = true;
            STOP_DATA_LOADING = true;
            STOP_STREAM_LOADING = true;

            DefaultWorkspace();

            System.Threading.Thread.Sleep(500);
            App.Current.Shutdown();
        }
        /// <summary>
        /// Toggles between maximized and normal. It then recenters on the middle bar and redraws,
        /// because the chart area size has changed.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            if (base.WindowState == WindowState.Maximized)
            {
                base.WindowState = WindowState.Normal;
            }
            else
            {
                base.WindowState = WindowState.Maximized;
            }
            PointToMiddleBar();
            ReDrawChart(false);
        }
        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            base.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Each Summary_Show_ method clicks the On or Off button for its flag (1 means On) in the
        /// Indicators window. With no window open, it runs IndicatorsSummary_Restart instead.
        /// </summary>
        public void Summary_Show_VolumeIndicator(object sender)
        {
            if (indicators != null)
            {
                if (Summary_Volume == 1)
                    indicators.VolumesOnButton_Click(sender, null);
                else
                    indicators.VolumesOffButton_Click(sender, null);
            }
            else
            {
                IndicatorsSummary_Restart(sender);
            }
        }
        public void Summary_Show_DeltaIndicator(object sender)
        {
            if (indicators != null)
            {
                if (Summary_Delta == 1)
                    indicators.DeltaOnButton_Click(sender, null);
                else
                    indicators.DeltaOffButton_Click(sender, null);
            }
            else
            {
                IndicatorsSummary_Restart(sender);
            }
        }
        public void Summary_Show_CumDeltaIndicator(object sender)
        {
            if (indicators != null)
            {
                if (Summary_CumDelta == 1)
                    indicators.CumDeltaOnButton_Click(sender, null);
                else
                    indicators.CumDeltaOffButton_Click(sender, null);
            }
            else
            {
                IndicatorsSummary_Restart(sender);
            }
        }
        public void Summary_Show_DeltaMinMaxIndicator(object sender)
        {
            if (indicators != null)
            {
                if (Summary_DeltaMinMax == 1)
                    indicators.DeltaMinMaxOnButton_Click(sender, null);
                else
                    indicators.DeltaMinMaxOffButton_Click(sender, null);
            }
            else
            {
                IndicatorsSummary_Restart(sender);
            }
        }
        public void Summary_Show_DateIndicator(object sender)
        {
            if (indicators != null)
            {
                if (Summary_Date == 1)
                    indicators.DateOnButton_Click(sender, null);
                else
                    indicators.DateOffButton_Click(sender, null);
            }
            else
            {
                IndicatorsSummary_Restart(sender);
            }
        }
        public void Summary_Show_TimeIndicator(object sender)
        {
            if (indicators != null)
            {
                if (Summary_Time == 1)
                    indicators.TimeOnButton_Click(sender, null);
                else
                    indicators.TimeOffButton_Click(sender, null);
            }
            else
            {
                IndicatorsSummary_Restart(sender);
            }
        }

        /// <summary>
        /// The footer methods follow the same pattern. With no Indicators window, they also fall
        /// back to IndicatorsSummary_Restart.
        /// </summary>
        public void Footer_Show_VolumeIndicator(object sender)
        {
            if (indicators != null)
            {
                if (Footer_Volume == 1)
                    indicators.Footer_VolumesOnButton_Click(sender, null);
                else
                    indicators.Footer_VolumesOffButton_Click(sender, null);
            }
            else
            {
                IndicatorsSummary_Restart(sender);
            }
        }
        public void Footer_Show_VolumeHistIndicator(object sender)
        {
            if (indicators != null)
            {
                if (Footer_Volume_Histogram == 1)
                    indicators.Footer_VolumesHistOnButton_Click(sender, null);
                else
                    indicators.Footer_VolumesHistOffButton_Click(sender, null);
            }
            else
            {
                IndicatorsSummary_Restart(sender);
            }
        }
        public void Footer_Show_DeltaIndicator(object sender)
        {
            if (indicators != null)
            {
                if (Footer_Delta == 1)
                    indicators.Footer_DeltaOnButton_Click(sender, null);
                else
                    indicators.Footer_DeltaOffButton_Click(sender, null);
            }
            else
            {
                IndicatorsSummary_Restart(sender);
            }
        }
        public void Footer_Show_DeltaHistIndicator(object sender)
        {
            if (indicators != null)
            {
                if (Footer_Delta_Histogram == 1)
                    indicators.Footer_DeltaHistOnButton_Click(sender, null);
                else
                    indicators.Footer_DeltaHistOffButton_Click(sender, null);
            }
            else
            {
                IndicatorsSummary_Restart(sender);
            }
        }
        public void Footer_Show_CumDeltaIndicator(object sender)
        {
            if (indicators != null)
            {
                if (Footer_CumDelta == 1)
                    indicators.Footer_CumDeltaOnButton_Click(sender, null);
                else
                    indicators.Footer_CumDeltaOffButton_Click(sender, null);
            }
            else
            {
                IndicatorsSummary_Restart(sender);
            }
        }
        public void Footer_Show_CumDeltaHistIndicator(object sender)
        {
            if (indicators != null)
            {
                if (Footer_CumDelta_Histogram == 1)
                    indicators.Footer_CumDeltaHistOnButton_Click(sender, null);
                else
                    indicators.Footer_CumDeltaHistOffButton_Click(sender, null);
            }
            else
            {
                IndicatorsSummary_Restart(sender);
            }
        }
        public void Footer_Show_DeltaMinMaxIndicator(object sender)
        {
            if (indicators != null)
            {
                if (Footer_DeltaMinMax == 1)
                    indicators.Footer_DeltaMinMaxOnButton_Click(sender, null);
                else
                    indicators.Footer_DeltaMinMaxOffButton_Click(sender, null);
            }
            else
            {
                IndicatorsSummary_Restart(sender);
            }
        }
        public void Footer_Show_DateIndicator(object sender)
        {
            if (indicators != null)
            {
                if (Footer_Date == 1)
                    indicators.Footer_DateOnButton_Click(sender, null);
                else
                    indicators.Footer_DateOffButton_Click(sender, null);
            }
            else
            {
                IndicatorsSummary_Restart(sender);
            }
        }
        public void Footer_Show_TimeIndicator(object sender)
        {
            if (indicators != null)
            {
                if (Footer_Time == 1)
                    indicators.Footer_TimeOnButton_Click(sender, null);
                else
                    indicators.Footer_TimeOffButton_Click(sender, null);
            }
            else
            {
                IndicatorsSummary_Restart(sender);
            }
        }

        /// <summary>
        /// The imbalance methods leave the decision to ActivateImbalance / AltActivateImbalance,
        /// which receive only the sender and no flag.
        /// </summary>
        public void Imbalance_Indicator_Show(object sender)
        {
            if (indicators != null)
            {
                indicators.ActivateImbalance(sender);
            }
            else
            {
                IndicatorsImbalance_Restart(sender);
            }
        }

        public void Alternative_Imbalance_Indicator_Show(object sender)
        {
            if (indicators != null)
            {
                indicators.AltActivateImbalance(sender);
            }
            else
            {
                Alternative_IndicatorsImbalance_Restart(sender);
            }
        }

        public void UnfinishedAuction_Indicator_Show(object sender)
        {
            if (indicators != null)
            {
                indicators.UnfinishedAuction_Activate(sender);
            }
            else
            {
                UnfinishedAuction_Restart(sender);
            }
        }

        /// <summary>
        /// Tests a bool flag instead of a 0/1 int. Without the Indicators window it restarts the
        /// market profile and then calls MarketProfilePoint_Tip.
        /// </summary>
        public void VolumeProfile_Indicator_Show(object sender)
        {
            if (indicators != null)
            {
                if (MarketProfile_Show_onTheChart)
                    indicators.VolumeProfileOnButton_Click(sender, null);
                else
                    indicators.VolumeProfileOffButton_Click(sender, null);
            }
            else
            {
                IndicatorsMarketProfile_Restart(sender);
                MarketProfilePoint_Tip();
            }
        }
        public void DeltaProfile_Indicator_Show(object sender)
        {
            if (indicators != null)
            {
                if (DeltaProfile_Show_onTheChart)
                    indicators.DeltaProfileOnButton_Click(sender, null);
                else
                    indicators.DeltaProfileOffButton_Click(sender, null);
            }
            else
            {
                IndicatorsMarketProfile_Restart(sender);
                MarketProfilePoint_Tip();
            }
        }
        /// <summary>
        /// A plain alias for the volume-profile method.
        /// </summary>
        public void MarketProfile_Indicator_Show(object sender)
        {
            VolumeProfile_Indicator_Show(sender);
        }
        /// <summary>
        /// Only ProfilePeriod values 1 to 4 map to buttons. Any other value clicks nothing while
        /// the window is open.
        /// </summary>
        public void MarketProfile_Change_Period(object sender)
        {
            if (indicators != null)
            {
                if (ProfilePeriod == 1)
                    indicators.ProfileDayButton_Click(sender, null);
                if (ProfilePeriod == 2)
                    indicators.ProfileWeekButton_Click(sender, null);
                if (ProfilePeriod == 3)
                    indicators.ProfileChartButton_Click(sender, null);
                if (ProfilePeriod == 4)
                    indicators.ProfileCustomButton_Click(sender, null);

            }
            else
            {
                IndicatorsMarketProfile_Restart(sender);
                MarketProfilePoint_Tip();
            }
        }
        /// <summary>
        /// One source button and one mode button can both be clicked in a single call. Values other
        /// than 0 or 1 skip their pair.
        /// </summary>
        public void Imbalance_Change_Options(object sender)
        {
            if (indicators != null)
            {
                if (Source_Data == 0)
                    indicators.AskBidRatioButton_Click(sender, null);
                if (Source_Data == 1)
                    indicators.ZeroSideButton_Click(sender, null);
                if (Calculatemode == 0)
                    indicators.PriceAskEqualBidButton_Click(sender, null);
                if (Calculatemode == 1)
                    indicators.PriceAskAboveBidButton_Click(sender, null);
            }
            else
            {
                IndicatorsImbalance_Restart(sender);
            }
        }
        public void Alternative_Imbalance_Change_Options(object sender)
        {
            if (indicators != null)
            {
                if (Alternative_Source_Data == 0)
                    indicators.AltAskBidRatioButton_Click(sender, null);
                if (Alternative_Source_Data == 1)
                    indicators.AltZeroSideButton_Click(sender, null);
                if (Alternative_Imbalance_Calculate_Mode == 0)
                    indicators.AltPriceAskEqualBidButton_Click(sender, null);
                if (Alternative_Imbalance_Calculate_Mode == 1)
                    indicators.AltPriceAskAboveBidButton_Click(sender, null);
            }
            else
            {
                Alternative_IndicatorsImbalance_Restart(sender);
            }
        }

        /// <summary>
        /// Always restarts, whether or not the Indicators window exists.
        /// </summary>
        public void UnfinishedAuction_Change_Options(object sender)
        {
            UnfinishedAuction_Restart(sender);
        }

        /// <summary>
        /// OnInit runs before the key handlers are attached, so no key can reach chart state before
        /// initialization.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            OnInit();

            this.KeyUp += Process_KeyBoard;
            this.KeyDown += Window_KeyDown;
        }

        /// <summary>
        /// Runs on KeyDown. Holding LeftShift or LeftCtrl clears the line flag and clicks the
        /// button. Process_KeyBoard, which runs on KeyUp, sets the flag true and clicks again.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift)
            {
                horzline_process = false;
                HorizLine_Button_Click(sender, null);
            }
            if (e.Key == Key.LeftCtrl)
            {
                destroyline_process = false;
                RemoveLine_Button_Click(sender, null);
            }
        }

        /// <summary>
        /// Runs on KeyUp. Every test is a separate if, so a key runs each block that matches it.
        /// </summary>
        private void Process_KeyBoard(object sender, KeyEventArgs e)
        {
            // Backslash clears all three line modes before starting a vertical line, so only one
            // mode is active.
            if (e.Key == Key.OemBackslash || e.Key == Key.OemPipe)
            {
                destroyline_process = false;
                horzline_process = false;
                vertline_process = false;
                VertLine_Button_Click(sender, null);
            }
            // L toggles HelloWindow between Visible and Hidden.
            if (e.Key == Key.L)
            {
                if (HelloWindow.Visibility == System.Windows.Visibility.Visible)
                    HelloWindow.Visibility = System.Windows.Visibility.Hidden;
                else
                    HelloWindow.Visibility = System.Windows.Visibility.Visible;
            }
            if (e.Key == Key.LeftShift)
            {
                horzline_process = true;
                HorizLine_Button_Click(sender, null);
            }
            if (e.Key == Key.LeftCtrl)
            {
                destroyline_process = true;
                RemoveLine_Button_Click(sender, null);
            }
            // Sets the data-loading stop flag only.
            if (e.Key == Key.Cancel)
            {
                STOP_DATA_LOADING = true;
            }
            if (e.Key == Key.I)
            {
                IndicatorsWindowOpen();
            }

            // V, D and M flip their flag first, so the show method sends the new state.
            if (e.Key == Key.V)
            {
                MarketProfile_Show_onTheChart = !MarketProfile_Show_onTheChart;
                VolumeProfile_Indicator_Show(sender);
            }
            if (e.Key == Key.D)
            {
                DeltaProfile_Show_onTheChart = !DeltaProfile_Show_onTheChart;
                DeltaProfile_Indicator_Show(sender);
            }
            if (e.Key == Key.M)
            {
                Imbalance_Show_onTheChart = !Imbalance_Show_onTheChart;
                Imbalance_Indicator_Show(sender);
            }

            // The bracket keys switch the 0/1 flag and then update the indicator.
            if (e.Key == Key.OemOpenBrackets)
            {
                Summary_CumDelta = Summary_CumDelta == 1 ? 0 : 1;
                Summary_Show_CumDeltaIndicator(sender);
            }
            if (e.Key == Key.OemCloseBrackets)
            {
                Summary_DeltaMinMax = Summary_DeltaMinMax == 1 ? 0 : 1;
                Summary_Show_DeltaMinMaxIndicator(sender);
            }

            // Home, Left, Right, Up, Down and the page keys all show AutoMode and clear
            // Online_Interactive; End does neither.
            if (e.Key == Key.Home)
            {
                ToFirstBar();
                AutoMode.Visibility = Visibility.Visible;
                Online_Interactive = false;
            }
            if (e.Key == Key.End)
            {
                ToLastBar();
            }
            // Left moves two bar widths. Example: width 20 and OffsetX 30 give wPos -10, so the
            // offset clamps to 0 and LoadHistory is set. From 100, wPos is 60; it is always below
            // OffsetX, so it is always taken.
            if (e.Key == Key.Left)
            {
                int wPos = TorraVia.Workspace.OffsetX - (TorraVia.Workspace.BAR_CLUSTER_WIDTH * 2);
                if (wPos < 0)
                {
                    LoadHistory = true;
                    TorraVia.Workspace.OffsetX = 0;
                }
                if (wPos >= 0)
                {
                    if (wPos < IDX() * TorraVia.Workspace.BAR_CLUSTER_WIDTH || wPos < TorraVia.Workspace.OffsetX)
                    {
                        TorraVia.Workspace.OffsetX = wPos;
                    }
                }
                ReDrawChart(false);
                AutoMode.Visibility = Visibility.Visible;
                Online_Interactive = false;
                KeyMoving.Focus();
            }
            // Right moves two bar widths. wPos is above OffsetX, so only the IDX() limit applies.
            // Example: IDX() 50 and width 20 give a limit of 1000; from 980, wPos 1020 is rejected
            // and the view stays put.
            if (e.Key == Key.Right)
            {
                int wPos = TorraVia.Workspace.OffsetX + (TorraVia.Workspace.BAR_CLUSTER_WIDTH * 2);

                if (wPos >= 0)
                {
                    if (wPos <= IDX() * TorraVia.Workspace.BAR_CLUSTER_WIDTH || wPos < TorraVia.Workspace.OffsetX)
                    {
                        TorraVia.Workspace.OffsetX = wPos;
                    }
                }
                ReDrawChart(false);
                AutoMode.Visibility = Visibility.Visible;
                Online_Interactive = false;
                KeyMoving.Focus();
            }
            // Up moves four price rows (60 px when PRICE_HEIGHT is 15). It then clamps to
            // PricePanelHeight - Height - PRICE_HEIGHT and finally to a minimum of 2. The lower
            // clamp runs last, so it wins when the panel is shorter than the view.
            if (e.Key == Key.Up)
            {
                TorraVia.Workspace.OffsetY -= (TorraVia.Workspace.PRICE_HEIGHT * 4);
                if (TorraVia.Workspace.OffsetY + TorraVia.Workspace.Height > TorraVia.Workspace.PricePanelHeight + TorraVia.Workspace.PRICE_HEIGHT)
                {
                    TorraVia.Workspace.OffsetY = TorraVia.Workspace.PricePanelHeight - TorraVia.Workspace.Height - TorraVia.Workspace.PRICE_HEIGHT;
                }
                if (TorraVia.Workspace.OffsetY < 2)
                {
                    TorraVia.Workspace.OffsetY = 2;
                }
                ReDrawChart(false);
                AutoMode.Visibility = Visibility.Visible;
                Online_Interactive = false;
                KeyMoving.Focus();
            }
            // Down uses the same step and the same two clamps, in the same order.
            if (e.Key == Key.Down)
            {
                TorraVia.Workspace.OffsetY += (TorraVia.Workspace.PRICE_HEIGHT * 4);
                if (TorraVia.Workspace.OffsetY + TorraVia.Workspace.Height > TorraVia.Workspace.PricePanelHeight + TorraVia.Workspace.PRICE_HEIGHT)
                {
                    TorraVia.Workspace.OffsetY = TorraVia.Workspace.PricePanelHeight - TorraVia.Workspace.Height - TorraVia.Workspace.PRICE_HEIGHT;
                }
                if (TorraVia.Workspace.OffsetY < 2)
                {
                    TorraVia.Workspace.OffsetY = 2;
                }
                ReDrawChart(false);
                AutoMode.Visibility = Visibility.Visible;
                Online_Interactive = false;
                KeyMoving.Focus();
            }
            // PageUp takes no argument; PageDown is called with 0.
            if (e.Key == Key.PageUp)
            {
                Shift_PageUP();
                AutoMode.Visibility = Visibility.Visible;
                Online_Interactive = false;
            }
            if (e.Key == Key.PageDown)
            {
                Shift_PageDown(0);
                AutoMode.Visibility = Visibility.Visible;
                Online_Interactive = false;
            }

            // Minus and plus, from either the main keys or the keypad, zoom horizontally. Keypad
            // divide and multiply call PressUp and PressDown.
            if (e.Key == Key.OemMinus || e.Key == Key.Subtract)
                HZoomDown();
            if (e.Key == Key.OemPlus || e.Key == Key.Add)
                HZoomUp(false);
            if (e.Key == Key.Divide)
                PressUp(false);
            if (e.Key == Key.Multiply)
                PressDown(false);

            if (e.Key == Key.Enter)
                PreDefinedSettings();

            // Digit keys 1 to 9 pick list indices 0 to 8, and 0 picks index 9.
            if (e.Key == Key.D1)
                ChangeTypeList(0);
            if (e.Key == Key.D2)
                ChangeTypeList(1);
            if (e.Key == Key.D3)
                ChangeTypeList(2);
            if (e.Key == Key.D4)
                ChangeTypeList(3);
            if (e.Key == Key.D5)
                ChangeTypeList(4);
            if (e.Key == Key.D6)
                ChangeTypeList(5);
            if (e.Key == Key.D7)
                ChangeTypeList(6);
            if (e.Key == Key.D8)
                ChangeTypeList(7);
            if (e.Key == Key.D9)
                ChangeTypeList(8);
            if (e.Key == Key.D0)
                ChangeTypeList(9);


            if (e.Key == Key.U)
            {
                Unfinished_Auctions_Show = !Unfinished_Auctions_Show;
                UnfinishedAuction_Indicator_Show(sender);
            }

            if (e.Key == Key.N)
            {
                Alternative_Imbalance_Show = !Alternative_Imbalance_Show;
                Alternative_Imbalance_Indicator_Show(sender);
            }

            // Escape clears every line and object-creation mode and removes the preview image.
            if (e.Key == Key.Escape)
            { // reset any vertical/drag line setting
                vertline_process = false;

                horzline_process = false;
                destroyline_process = false;
                object_create = false;

                imgobj.Source = null;
            }
        }
        #endregion
    }
}
