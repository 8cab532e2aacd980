/*
 * Drives the footprint chart's lifecycle: it resets and configures the workspace, redraws panels,
 * loads history over HTTP and keeps a live TCP stream running. DefaultWorkspace sets the drawing
 * settings, calls ResetChartData and ends with ResizeWorkspace(1), which forces a full
 * ReDrawChart. SetData pauses getdata_timer, downloads a date range synchronously while the UI
 * keeps pumping, hands it to GetData and then starts GetOnlineStreamAsync if no stream is running.
 * GetUpdatesAsync re-downloads the current week on a pool thread. Timer scrolls the view to follow
 * the last bar. The methods coordinate through shared fields: IDX, ticksize, last_loaded,
 * query_in_progress, the STOP_* flags and FootprintTokenSource.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Net.Http;
using System.Threading.Tasks;
using System.Threading;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace SolreRa
{
    public partial class MainWindow : Window
    {     
        /// <summary>
        /// Periodic refresh. It does nothing until data exists: ResetChartData sets IDX to -1, and
        /// ticksize stays 0 until a load sets it. Each block has an empty catch, so a drawing or
        /// scrolling error only skips that block for this tick.
        /// </summary>
        public async Task Timer()
        {
            if (IDX > 0 && ticksize > 0)
            {
               
               
                // When the last cluster is flagged for regeneration, only the price panel and the
                // time and cluster images for IDX - 1 are redrawn, not the whole chart.
                if (Clusters[IDX].need_regenerate_img == 1)
                {
                    try
                    {
                        PricePanel(1);
                        TimePanel(0, IDX - 1);
                        DrawCluster(IDX - 1);
                    }
                    catch
                    {
                    }
                }

                // Auto-follow mode keeps the last bar's close price and the last bar itself inside
                // the visible area.
                if (Online_Interactive == true)
                {
                    try
                    {
                        // Distance in pixels from the top of the price scale to the last close.
                        // Example: HighestPrice 1.2050, close 1.2040, ticksize 0.0001 and
                        // PRICE_HEIGHT 15 give 10 ticks, so off_price is 150.
                        int off_price = (int)(Workspace.PRICE_HEIGHT * MathRound(NormalizeDouble(Workspace.HighestPrice - Clusters[ClusterINDEX(IDX)].close, DigitsAfterComa) / ticksize));
                        // Vertical following only applies while the last bar's left edge lies
                        // inside the horizontal view.
                        if (Workspace.OffsetX + Workspace.Width > IDX * Workspace.BAR_CLUSTER_WIDTH && Workspace.OffsetX < IDX * Workspace.BAR_CLUSTER_WIDTH)
                        {
                            // Margin kept around the close price: six price rows, or half the
                            // chart height above the footer if that is smaller.
                            int max_off = Workspace.PRICE_HEIGHT * 6;
                            if (Workspace.Height - FooterIndicators.Height < max_off)
                            {
                                max_off = (int)((Workspace.Height - FooterIndicators.Height) / 2);
                            }
                            // The close is within three rows of the bottom edge, so the view
                            // scrolls down until the close sits max_off above that edge.
                            if (Workspace.OffsetY + Workspace.Height - FooterIndicators.Height < off_price + Workspace.PRICE_HEIGHT * 3)
                            {
                                Workspace.OffsetY = off_price + max_off - Workspace.Height + (int)FooterIndicators.Height;
                                ReDrawChart(1);

                            }
                            // The close is less than two rows below the top edge, or above it, so
                            // the view scrolls up until the close sits max_off below the top.
                            if (Workspace.OffsetY > off_price - Workspace.PRICE_HEIGHT * 2)
                            {
                                Workspace.OffsetY = off_price - max_off;
                                // OffsetY is clamped to 2 so scrolling near the highest price
                                // cannot go negative.
                                if (Workspace.OffsetY < 2)
                                {
                                    Workspace.OffsetY = 2;
                                }
                                ReDrawChart(1);
                            }
                        }
                        // Number of empty bar columns kept to the right of the last bar, capped at
                        // half the bars that fit. Example: Width 1000 and BAR_CLUSTER_WIDTH 50 fit
                        // 20 bars, so off_x is at most 10.
                        int off_x = Online_Bar;
                        if (off_x > Workspace.Width / Workspace.BAR_CLUSTER_WIDTH / 2)
                        {
                            off_x = Workspace.Width / Workspace.BAR_CLUSTER_WIDTH / 2;
                        }

                        // The last bar is visible, but the off_x columns after it run past the
                        // right edge, so the view shifts right.
                        if (Workspace.OffsetX + Workspace.Width > IDX * Workspace.BAR_CLUSTER_WIDTH && (IDX + off_x) * Workspace.BAR_CLUSTER_WIDTH > Workspace.OffsetX + Workspace.Width)
                        {

                            // Example: IDX 100, bar width 50, Width 1000 and off_x 3 give OffsetX
                            // = 5000 - 1000 + 150 = 4150. The last bar then starts at 5000, with
                            // three columns free to the right.
                            Workspace.OffsetX = IDX * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width + off_x * Workspace.BAR_CLUSTER_WIDTH;
                            // This clamp stops the view from scrolling past the last bar's left
                            // edge when off_x columns exceed the view width.
                            if (Workspace.OffsetX > IDX * Workspace.BAR_CLUSTER_WIDTH)
                            {
                                Workspace.OffsetX = IDX * Workspace.BAR_CLUSTER_WIDTH;
                            }
                            ReDrawChart(1);
                        }
                        else
                        {
                            // The last bar lies beyond the right edge, which means the user
                            // scrolled back. Following stops, and the AutoMode button is shown so
                            // it can be turned on again.
                            if (Workspace.OffsetX + Workspace.Width < IDX * Workspace.BAR_CLUSTER_WIDTH)
                            {
                                Online_Interactive = false;
                                AutoMode.Visibility = Visibility.Visible;
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                // Pending request to extend history backwards from the earliest loaded time.
                if (LoadHistory && ticksize != 0)
                {
                    // Timeframes above 60 minutes step back four days per request instead of one.
                    int subtract = 1;
                    if (StringToInteger(Workspace.CURRENT_TIMEFRAME) > 60)
                    {
                        subtract = 4;
                    }
                    // The dates are compared as yyyyMMdd strings, so the load for a given target
                    // day is issued once, even if LoadHistory is set again before MinTime changes.
                    if (Workspace.Load_MinTime.ToString("yyyyMMdd") != Workspace.MinTime.AddDays(-subtract).ToString("yyyyMMdd"))
                    {
                        newDateTimeOffset = Workspace.MinTime;
                        Workspace.Load_MinTime = Workspace.MinTime.AddDays(-subtract);
                        Workspace.OffsetY = 0;
                        last_loaded = DateTime.MinValue;
                        // Setting ticksize to 0 makes this method skip its body until the new data
                        // sets ticksize again.
                        ticksize = 0;
                        // A mindays of -1 makes SetData request from Load_MinTime up to the day
                        // after MinTime.
                        SetData(Workspace.Load_MinTime, -1);
                        LoadHistory = false;
                    }
                }
            }   
        }

        /// <summary>
        /// Always returns 0 and has no other effect.
        /// </summary>
        public int start()
        {
            return (0);
        }
       
        /// <summary>
        /// Rebuilds a colour from its red, green and blue parts, with mask as the alpha byte.
        /// </summary>
        public uint Color_ToARGB(uint ChangeColor, byte mask)
        {
            return ARGB(mask, System.Convert.ToByte(Color_GetR(ChangeColor)), System.Convert.ToByte(Color_GetG(ChangeColor)), System.Convert.ToByte(Color_GetB(ChangeColor)));
        }

        /// <summary>
        /// Applies the default and configured settings to Workspace, resets all chart data, and
        /// forces a full layout and redraw.
        /// </summary>
        public void DefaultWorkspace()
        {
            // Array.Resize keeps existing elements, so the cluster and index arrays stay MAXIDX
            // long and their entries are cleared later by ResetChartData.
            Array.Resize(ref Clusters, MAXIDX);
            Array.Resize(ref opentimeIdx, MAXIDX);
            Array.Resize(ref clustersIdx, MAXIDX);
            Workspace.PricePanelWidth = DEFAULT_PRICEPANEL_WIDTH;
            Workspace.X = 0;
            Workspace.Y = 15;
           
            Workspace.BAR_CLUSTER_WIDTH = MainWindow.DEFAULT_BAR_CLUSTER_WIDTH;
            Workspace.PRICE_HEIGHT = MainWindow.DEFAULT_PRICE_HEIGHT;

            Workspace.TimePanelHeight = 61;
            Workspace.FooterPanelHeight = 91;

            Workspace.PanelVolumeColor = VD_Panel_Volume_FontColor;
            Workspace.PanelDeltaPositiveColor = VD_Panel_Delta_Positive_FontColor;
            Workspace.PanelDeltaNegativeColor = VD_Panel_Delta_Negative_FontColor;
            Workspace.PanelVolumeBG = VD_Volume_Background;
            Workspace.PanelDeltaPosBG = VD_DeltaPos_Background;
            Workspace.PanelDeltaNegBG = VD_DeltaNeg_Background;

            Workspace.PanelCumDeltaBG = VD_CumDelta_Background;
            Workspace.PanelMinDeltaBG = VD_MinDelta_Background;
            Workspace.PanelMaxDeltaBG = VD_MaxDelta_Background;

            Workspace.PanelVolumeMaxBG = VD_Volume_MaxBackground;
            Workspace.PanelDeltaNegMaxBG = VD_DeltaNeg_MaxBackground;
            Workspace.PanelDeltaPosMaxBG = VD_DeltaPos_MaxBackground;
            Workspace.PanelCumDeltaMaxBG = VD_CumDelta_MaxBackground;
            Workspace.PanelMinDeltaMaxBG = VD_MinDelta_MaxBackground;
            Workspace.PanelMaxDeltaMaxBG = VD_MaxDelta_MaxBackground;
            Workspace.PanelVDSeparator = VD_Separator;

            Workspace.NavPanelHeight = NavigationPanelHeight;
            Workspace.Y = 0;
            Workspace.X = 0;
            Workspace.chartheight = 0;
            Workspace.chartwidth = 0;
            Workspace.MINIMIZED_MODE = false;

            Workspace.BackgroundColor = Background_Color;
            Workspace.BearColor = Cluster_Bear_Color;
            Workspace.BullColor = Cluster_Bull_Color;
            Workspace.ShadowColor = Cluster_Shadow_Color;

            Workspace.ClusterBackground = Cluster_LowV_Background;
            Workspace.ClusterFontColor = Cluster_LowV_FontColor;
            Workspace.BackgroundVColor_Minor = Cluster_MinorV_Background;
            Workspace.BackgroundVColor_Major = Cluster_MajorV_Background;

            Workspace.BackgroundVColor_AboveMajor = Cluster_AboveMajorV_Background;
            Workspace.BackgroundVColor_TopMajor = Cluster_TopV_Background;

            Workspace.FontVColor_MinorMajor = Cluster_Minor_Major_FontColor;
            Workspace.FontVColor_AboveMajor = Cluster_Above_Major_FontColor;
            Workspace.FontVColor_TopMajor = Cluster_Top_Major_FontColor;

            Workspace.FontVBold_MinorMajor = Cluster_Minor_Major_Font_Bold;
            Workspace.FontVBold_AboveMajor = Cluster_Above_Major_Font_Bold;
            Workspace.FontVBold_TopMajor = Cluster_TopV_Font_Bold;

            Workspace.BackgroundDeltaPColor = EvraLor_Positive_Background;
            Workspace.BackgroundDeltaNColor = EvraLor_Negative_Background;

            Workspace.BackgroundDeltaPMaxColor = EvraLor_PMax_Background;
            Workspace.BackgroundDeltaNMaxColor = EvraLor_NMax_Background;

            Workspace.FontDeltaPColor = EvraLor_Positive_FontColor;
            Workspace.FontDeltaPMaxColor = EvraLor_PMax_FontColor;
            Workspace.FontDeltaNColor = EvraLor_Negative_FontColor;
            Workspace.FontDeltaNMaxColor = EvraLor_NMax_FontColor;

            Workspace.FontDBold_Positive = EvraLor_Positive_FontBold;
            Workspace.FontDBold_Negative = EvraLor_Negative_FontBold;

            Workspace.Background_CurrentPrice = PricePanel_CurrentPrice_Background;
            Workspace.FontColor_CurrentPrice = PricePanel_CurrentPrice_FontColor;

            Workspace.BackgroundColor_PricePanel = PricePanel_Background;
            Workspace.FontColor_PricePanel = PricePanel_FontColor;
            Workspace.Separators_PricePanel = PricePanel_Separators;

            Workspace.BackgroundColor_TimePanel = TimePanel_Background;
            Workspace.FontColor_TimePanel = TimePanel_VolumeColor;
            Workspace.Separators_TimePanel = TimePanel_Separators;

            Workspace.BackgroundColor_NavWindow = NavigationPanel_Window_Background;
            Workspace.ActiveWindowColor_NavWindow = NavigationPanel_Window_ActiveArea;
            Workspace.ActiveWindowRect_NavWindow = NagivationPanel_Window_ActiveRect;
            Workspace.BackgroundColor_NavPanel = NavigationPanel_Background;
            Workspace.ChartColor_NavPanel = NavigationPanel_Chart_Color;

            Workspace.TopValue_k = TopValue_koef;

            Workspace.MinorPercent = MinorPercent;
            Workspace.MajorPercent = MajorPercent;
            Workspace.TopPercent = TopPercent;

            // Each zoom and font setting falls back to a fixed default (20, 7 or 12) when the
            // configured value is outside its allowed range.
            Workspace.HorizontZoom = 20;
            if (ChartCellWidthZoom >= 1 && ChartCellWidthZoom <= 120)
            {
                Workspace.HorizontZoom = ChartCellWidthZoom;
            }
            Workspace.VerticalZoom = 7;
            if (ChartCellHeightZoom >= 1 && ChartCellHeightZoom <= 60)
            {
                Workspace.VerticalZoom = ChartCellHeightZoom;
            }
            Workspace.TickMultiplier = 1;
            if (Workspace.TickMultiplier >= 1 && Workspace.TickMultiplier <= 1000)
            {
                Workspace.TickMultiplier = ChartTickMultiplier;
            }
            Workspace.FontSize = 12;
            if (ChartCellFontZoom > 0 && ChartCellFontZoom <= 80)
            {
                Workspace.FontSize = ChartCellFontZoom;
            }

            Workspace.FontName = "Calibri Light";

            // At least two empty bar columns are kept to the right of the last bar for
            // auto-follow.
            if (Online_Bar < 2)
            {
                Online_Bar = 2;
            }
            // If the value is "AUTO", it is stored as is. The integer conversion below then throws
            // and is ignored, so "AUTO" stays. A numeric value is normalised through int.
            if (_MetaTrader_GMT == "AUTO")
            {
                Workspace.CURRENT_APP_GMT = MainWindow._MetaTrader_GMT;
            }
            try
            {
                Workspace.CURRENT_APP_GMT = System.Convert.ToInt32(MainWindow._MetaTrader_GMT).ToString();
            }
            catch
            {
            }
            Workspace.Reverse_6C_to_USDCAD = _Reverse_6C_to_USDCAD;
            Workspace.Reverse_6J_to_USDJPY = _Reverse_6J_to_USDJPY;
            Workspace.Reverse_6S_to_USDCHF = _Reverse_6S_to_USDCHF;
            Workspace.Reverse_6M_to_USDMXN = _Reverse_6M_to_USDMXN;

            // The instrument is cleared, so SetData returns -1 until a new instrument is chosen.
            Instrument = "";
            ResetChartData();
            // Each zoom step away from the default of 20 changes the bar width by 2 pixels.
            // Example: zoom 18 gives DEFAULT_BAR_CLUSTER_WIDTH - 4. Row height is derived from
            // VerticalZoom against 7 in the same way.
            Workspace.BAR_CLUSTER_WIDTH = MainWindow.DEFAULT_BAR_CLUSTER_WIDTH - (20 - Workspace.HorizontZoom) * 2;
            Workspace.PRICE_HEIGHT = MainWindow.DEFAULT_PRICE_HEIGHT - (7 - Workspace.VerticalZoom) * 2;
            Workspace.CURRENT_TIMEFRAME = IntegerToString(TimeFrame_in_Minutes);

            CreateChartTypeList();

            // ChartType is 1-based. Values from 1 to 10 choose TotalChartTypes[ChartType - 1]; any
            // other value keeps the first chart type.
            CurrentChartType = TotalChartTypes[0];
            if (ChartType >= 1 && ChartType <= 10)
            {
                CurrentChartType = TotalChartTypes[ChartType - 1];
            }
            if (WidthLevel_Label != null)
            {
                WidthLevel_Label.Content = Workspace.HorizontZoom.ToString();
            }
            if (HeightLevel_Label != null)
            {
                HeightLevel_Label.Content = Workspace.VerticalZoom.ToString();
            }
            if (FontLevel_Label != null)
            {
                FontLevel_Label.Content = Workspace.FontSize.ToString();
            }

            // The 40-slot price, ask and bid buffers of LastMinute are allocated and zeroed, and
            // its opentime and totals are cleared.
            LastMinute.opentime = DateTime.MinValue;
            LastMinute.total_ask = 0;
            LastMinute.total_bid = 0;
            ArrayResize(ref LastMinute.prices, 40);
            ArrayFill(ref LastMinute.prices, 0, 40, 0);
            ArrayResize(ref LastMinute.ask, 40);
            ArrayFill(ref LastMinute.ask, 0, 40, 0);
            ArrayResize(ref LastMinute.bid, 40);
            ArrayFill(ref LastMinute.bid, 0, 40, 0);

            // The bar width is scaled by the chart type's cell count. Example: a zoomed width of
            // 36 with two cells gives 72. This runs after the zoom formula, so the order matters.
            Workspace.BAR_CLUSTER_WIDTH = Workspace.BAR_CLUSTER_WIDTH * CurrentChartType.number_of_cells;

            // Indicators are restarted with no argument, and ResizeWorkspace(1) then bypasses its
            // unchanged-size check so the first draw always happens.
            IndicatorsMarketProfile_Restart(null);
            IndicatorsImbalance_Restart(null);
            UnfinishedAuction_Restart(null);
            IndicatorsSummary_Restart(null);
            ResizeWorkspace(1);
        }

        /// <summary>
        /// Returns the chart to an empty state: no bars, no price range, no images. The Clusters
        /// array keeps its length.
        /// </summary>
        public void ResetChartData()
        {
            // An IDX of -1 makes Timer skip all its work until data is loaded.
            MainWindow.IDX = -1;
            Workspace.NavIDX = -1;
            Workspace.OffsetNavIDX = -1;

            // A default DateTime here means no range has been loaded yet. last_loaded is set to
            // DateTime.MinValue for the same purpose, which GetUpdatesAsync checks.
            Workspace.MinTime = new DateTime();
            Workspace.MaxTime = new DateTime();
            Workspace.Load_MaxTime = new DateTime();
            Workspace.Load_MinTime = new DateTime();
            Workspace.StartDate = DateTime.Now;
            Workspace.TopValueVolume = Minimum_TopValue;
            Workspace.TopValueDelta = 1;
            // A ticksize of 0 also disables Timer's scrolling and history-loading branches.
            ticksize = 0;
            Workspace.OffsetX = 0;
            Workspace.OffsetY = 0;
            Workspace.HighestPrice = 0;
            Workspace.LowestPrice = 0;
            last_loaded = DateTime.MinValue;

            FuturesName = "";
            LoadHistory = false;
            DigitsAfterComa = 0;
            Workspace.TickSize = 0;

            ResetIndicatorsData();


            ClusterGeneratedBitmap = null;
            TimeGeneratedBitmap = null;
            FooterIndicatorGeneratedBitmap = null;

            Workspace.TimePanelImg = null;
            Workspace.TimePanelInteractiveImg = null;

            Workspace.FooterPanelImg = null;
            Workspace.FooterPanelInteractiveImg = null;
            Workspace.start_interactive_bar = 0;

            // Each cluster's image and price, ask and bid arrays are dropped, and its regenerate
            // flag is cleared so Timer does not redraw stale entries.
            for (int i = 0; i < ArraySize(Clusters); i++)
            {
                if (Clusters[i].Img != null)
                {
                    Clusters[i].Img = null;
                }
                if (ArraySize(Clusters[i].prices) > 0)
                {
                    Clusters[i].prices = null;
                }
                if (ArraySize(Clusters[i].ask) > 0)
                {
                    Clusters[i].ask = null;
                }
                if (ArraySize(Clusters[i].bid) > 0)
                {
                    Clusters[i].bid = null;
                }
                Clusters[i].need_regenerate_img = 0;
            }
        }

        /// <summary>
        /// Recomputes the workspace size from the Bg element and redraws. With firststart = 0,
        /// nothing happens while the size is unchanged.
        /// </summary>
        public void ResizeWorkspace(int firststart = 0)
        {
            int panel_width = System.Convert.ToInt32(Bg.ActualWidth);
            int panel_height = System.Convert.ToInt32(Bg.ActualHeight) + 1;
            // The comparison uses the same +1 height that is stored below, so an unchanged window
            // returns early.
            if (Workspace.chartheight == panel_height && Workspace.chartwidth == panel_width && firststart == 0)
            {
                return;
            }

            Workspace.chartheight = System.Convert.ToInt32(Bg.ActualHeight) + 1;
            Workspace.chartwidth = System.Convert.ToInt32(Bg.ActualWidth);
            Workspace.Width = System.Convert.ToInt32(Bg.ActualWidth);
            // The drawing height covers Bg plus the footer indicator area. Timer subtracts
            // FooterIndicators.Height from this when it places the close price.
            Workspace.Height = System.Convert.ToInt32(Bg.ActualHeight) + 1 + System.Convert.ToInt32(FooterIndicators.ActualHeight);

            if (Workspace.Height < 1)
            {
                Workspace.Height = 1;
            }
            if (Workspace.Width < 1)
            {
                Workspace.Width = 1;
            }

            // The AutoMode button is kept 42 pixels in from the right edge of the chart.
            AutoMode.Margin = new Thickness(Workspace.Width - 42, 10, 0, 0);

            DrawBG();
            ReDrawChart(firststart);
        }

        /// <summary>
        /// Full redraw order: price panel; time panel for the whole range and then for the last
        /// bar; clusters; navigation panel and its window; other chart objects. priority_redraw is
        /// passed only to the price, time and navigation panels.
        /// </summary>
        public void ReDrawChart(int priority_redraw = 0)
        {

            PricePanel(priority_redraw);
            TimePanel(priority_redraw, 0);
            TimePanel(0, IDX - 1);

            DrawCluster(0);
            NavigatePanel(priority_redraw);
            NavigatePanelMove();
            NewObjectMove();

        }

        public void OnDeinit()
        {

        }
        
        /// <summary>
        /// Downloads history for the current instrument and timeframe, parses it and restarts
        /// background updates. It returns -1 with no instrument and 0 otherwise; download and parse
        /// errors are swallowed.
        /// </summary>
        public int SetData( DateTime startDate,  int mindays = 0)
        {
            // With no instrument, it returns before pausing getdata_timer, so the timer keeps
            // running.
            if (Instrument == "")
            {
                return -1;
            }
            DateTime CustomStart = startDate;
            // The timer is paused for the whole load and restarted at the end of this method.
            getdata_timer.Stop();
            // The start is truncated to midnight, and a weekend date moves back to Friday.
            // Example: Sunday 14:30 becomes Friday 00:00.
            CustomStart = CustomStart.AddHours(0 - CustomStart.Hour);
            CustomStart = CustomStart.AddMinutes(0 - CustomStart.Minute);
            CustomStart = CustomStart.AddSeconds(0 - CustomStart.Second);
            CustomStart = CustomStart.AddDays(CustomStart.DayOfWeek == DayOfWeek.Sunday ? -2 : (CustomStart.DayOfWeek == DayOfWeek.Saturday ? -1 : 0));

            DateTime CustomStop = CustomStart;
            // A mindays of 0 or more requests a forward window. A negative value requests
            // backwards from the earliest loaded day.
            if (mindays >= 0)
            {
                // Both branches add the same amount, so the stop is 7 + mindays days after the
                // start.
                CustomStop = CustomStop.AddDays(CustomStop.DayOfWeek == DayOfWeek.Sunday || CustomStop.DayOfWeek == DayOfWeek.Saturday ? 7 + mindays : 7 + mindays);
                // Timeframes above one hour get an extra week of earlier data.
                if (StringToInteger(Workspace.CURRENT_TIMEFRAME) > 60)
                {
                    CustomStart = CustomStart.AddDays(-7);
                }
                // The weekly timeframe (10080 minutes) goes back another 28 days plus the weekday
                // number, landing on a Sunday. Example: Friday (5) minus 33 days.
                if (StringToInteger(Workspace.CURRENT_TIMEFRAME) == 10080)
                {
                    CustomStart = CustomStart.AddDays(-28 - (int)CustomStart.DayOfWeek);
                }
            }
            else
            {
                // The backward window ends at midnight after the earliest loaded day, so the new
                // range overlaps what is already loaded.
                CustomStop = Workspace.MinTime;
                DateTime dt = CustomStop;
                dt = dt.AddHours(-dt.Hour);
                dt = dt.AddMinutes(-dt.Minute);
                dt = dt.AddSeconds(-dt.Second);

                CustomStop = dt.AddDays(1);

            }
            // The Authorizer is created once and placed relative to the main window's centre.
            // Later calls run Authorisation again. In both cases its expiration date drives the
            // icon.
            if (authorizer == null)
            {
                authorizer = new Authorizer();
                Window win = System.Windows.Application.Current.MainWindow;
                authorizer.Top = win.ActualHeight / 2 - 200 + win.Top;
                authorizer.Left = win.ActualWidth / 2 - 275 + win.Left;
            }
            else
            {
                authorizer.Authorisation();
            }
            ExpirationIcon(authorizer.ExpirationDate);
           
            try
            {
                DateTime dnow = DateTime.Now;
                DateTime dlast = last_loaded;
                DateTime cstart = CustomStart;
                DateTime cstop = CustomStop;
                // This flag makes GetUpdatesAsync return at once while this download runs.
                query_in_progress = true;
                string history_request =
                "https://footprint-data.example/mt4/premiumfootprint.php?" +
                "symbol=" + Instrument +
                "&timeframe=" + Workspace.CURRENT_TIMEFRAME +
                "&instrument=" + Instrument +
                "&usertime=" + dnow.ToString("yyyy.MM.dd HH:mm") +
                "&lastloaded=" + dlast.ToString("yyyy.MM.dd HH:mm") +
                "&mtgmt=" + Workspace.CURRENT_APP_GMT +
                "&premium=5.0" +
                "&ver=5.4" +
                "&days=0" +
                "&customstart=" + cstart.ToString("yyyy.MM.dd HH:mm") +
                "&customend=" + cstop.ToString("yyyy.MM.dd HH:mm") +
                "&company=WinApp_Footprint&account=0";
                string responce = "";
                try
                {
                    // Any in-flight request on the shared client is cancelled, including a
                    // GetUpdatesAsync poll, so older data cannot arrive after this load.
                    SolreRa.MainWindow.Client.CancelPendingRequests();
                    // The request runs on the thread pool, and a nested DispatcherFrame keeps the
                    // UI thread processing messages while this method waits on it.
                    Task<HttpResponseMessage> requestTask = Task.Run(() => SolreRa.MainWindow.Client.GetAsync(history_request));
                    // The continuation ends the nested frame when the request finishes, whether it
                    // succeeded or failed.
                    DispatcherFrame requestFrame = new DispatcherFrame();
                    requestTask.ContinueWith(t => requestFrame.Continue = false);
                    Dispatcher.PushFrame(requestFrame);
                    // The task is already complete here. A failed request throws from Result and
                    // is caught below, leaving responce empty.
                    HttpResponseMessage response = requestTask.Result;
                    if (response.IsSuccessStatusCode)
                    {
                        responce = response.Content.ReadAsStringAsync().Result;
                    }
                }
                catch
                {
                }

                // Data loading is re-enabled before GetData parses the response. The async and
                // stream flags are cleared only after parsing, so live updates resume on top of
                // the new history.
                SolreRa.MainWindow.STOP_DATA_LOADING = false;
                GetData( responce);
                TickMultiplier_LabelValue();
                SolreRa.MainWindow.STOP_ASYNC_LOADING = false;
                SolreRa.MainWindow.STOP_STREAM_LOADING = false;
                // Calling the size handler with null arguments forces a relayout and redraw for
                // the new data.
                Window_SizeChanged(null, null);
              
            }
            catch
            {
            }
            // The flag is cleared after the outer catch, so a failed load does not block
            // GetUpdatesAsync permanently.
            query_in_progress = false;
            
            // Resetting the subscription time makes the stream loop send a fresh TICKER
            // subscription on its next pass, which matters when the instrument changed.
            LastSubsrcription_Time = DateTime.MinValue;
            getdata_timer.Start();

            // The stream is started only when no loop is running. GetOnlineStreamAsync sets
            // FootprintTokenSource back to null when it exits, so the next SetData starts a new
            // one. It is not awaited.
            if (FootprintTokenSource == null)
            {
                FootprintTokenSource = new CancellationTokenSource();
                Footprinttoken = FootprintTokenSource.Token;
                GetOnlineStreamAsync();
            }

            return 0;

        }
        /// <summary>
        /// Re-downloads the week containing last_loaded on a pool thread and passes the result to
        /// GetData.
        /// </summary>
        async Task GetUpdatesAsync()
        {
            // A poll is skipped while SetData or another poll is loading, or while async loading
            // is stopped.
            if (query_in_progress || SolreRa.MainWindow.STOP_ASYNC_LOADING)
            {
                return;
            }
            await Task.Run(() =>
            {
                try
                {
                    query_in_progress = true;
                    string responce = "";
                    DateTime startdate = last_loaded;
                    DateTime cur_time = DateTime.MinValue;
                    cur_time = DateTime.Now;
                    DateTime stopdate = DateTime.Now;
                    // A refresh happens only when the last load is under four days old or nothing
                    // has been loaded yet.
                    if ((cur_time - last_loaded).Days < 4 || last_loaded == DateTime.MinValue)
                    {
                        // The start is truncated to midnight, and a weekend moves back to Friday,
                        // as in SetData.
                        startdate = startdate.AddHours(0 - startdate.Hour);
                        startdate = startdate.AddMinutes(0 - startdate.Minute);
                        startdate = startdate.AddSeconds(0 - startdate.Second);
                        startdate = startdate.AddDays(startdate.DayOfWeek == DayOfWeek.Sunday ? -2 : (startdate.DayOfWeek == DayOfWeek.Saturday ? -1 : 0));

                        // The start is never a weekend at this point, so the stop is the following
                        // Sunday at midnight. Example: Wednesday (3) plus 4 days, or Friday (5)
                        // plus 2 days.
                        stopdate = startdate;
                        stopdate = stopdate.AddDays(stopdate.DayOfWeek == DayOfWeek.Sunday ? 7 : (stopdate.DayOfWeek == DayOfWeek.Saturday ? 7 : 7 - (int)stopdate.DayOfWeek));


                        if (Instrument != "")
                        {
                            string history_request =
                            "https://footprint-data.example/mt4/premiumfootprint.php?" +
                            "symbol=" + Instrument +
                            "&timeframe=" + Workspace.CURRENT_TIMEFRAME +
                            "&instrument=" + Instrument +
                            "&usertime=" + cur_time.ToString("yyyy.MM.dd HH:mm") +
                            "&lastloaded=" + last_loaded.ToString("yyyy.MM.dd HH:mm") +
                            "&mtgmt=" + Workspace.CURRENT_APP_GMT +
                            "&premium=5.0" +
                            "&ver=5.4" +
                            "&days=0" +
                            "&customstart=" + startdate.ToString("yyyy.MM.dd HH:mm") +
                            "&customend=" + stopdate.ToString("yyyy.MM.dd HH:mm") +
                            "&company=WinApp_Footprint&account=0";
                            try
                            {
                                HttpResponseMessage response = SolreRa.MainWindow.Client.GetAsync(history_request).Result;

                                if (response.IsSuccessStatusCode)
                                {
                                    responce = response.Content.ReadAsStringAsync().Result;
                                }
                            }
                            catch
                            {
                            }
                            // The result is dropped if the response is empty or if SetData stopped
                            // async loading while the request ran.
                            if (responce.Length > 0 && !STOP_ASYNC_LOADING)
                            {
                                GetData(responce);
                            }
                        }
                    }
                    query_in_progress = false;
                    
                }
                catch
                {
                }
            });
            // The flag is cleared again after the await, so an exception inside the task does not
            // leave polling blocked.
            query_in_progress = false;
        }
        
       

        /// <summary>
        /// Keeps a TCP connection to the footprint server open, subscribes to the current
        /// instrument and passes each received chunk to GetFootprint until Footprinttoken is
        /// cancelled.
        /// </summary>
        async Task GetOnlineStreamAsync()
        {
           
            string stream = "";
            // Receive reads at most 65000 bytes into this buffer, and each read is decoded as
            // ASCII separately.
            Byte[] bytes = new Byte[65535];
            try
            {
                await Task.Run(() =>
                {
                    // Footprint_Server must be a literal IP address. A parse or first-connect
                    // failure escapes Task.Run, is caught by the outer catch, and clears
                    // FootprintTokenSource.
                    IPAddress ip = IPAddress.Parse(SolreRa.MainWindow.Footprint_Server);
                    IPEndPoint en = new IPEndPoint(ip, SolreRa.MainWindow.Footprint_Port);
                    Socket socketobj = new Socket(ip.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                    socketobj.Connect(en);

                    // Cancellation is checked only between iterations, so the loop cannot exit
                    // while Receive is blocked.
                    while (!Footprinttoken.IsCancellationRequested)
                    {
                        try
                        {
                            // Each pass waits 100 ms. While STOP_STREAM_LOADING is set, the loop
                            // only keeps waiting and reads nothing.
                            Task.Delay(TimeSpan.FromMilliseconds(100)).Wait();
                            
                            if (STOP_STREAM_LOADING)
                            {
                                continue;
                            }
                            
                            // The subscription line "TICKER:<Instrument>:1:<evralor_client>" is
                            // re-sent at most once a minute.
                            if (DateTime.Now > LastSubsrcription_Time.AddMinutes(1))
                            {
                                Byte[] senddata = System.Text.Encoding.ASCII.GetBytes("TICKER:" + SolreRa.MainWindow.Instrument + ":1:" + evralor_client + "\n");
                                socketobj.Send(senddata);
                                LastSubsrcription_Time = DateTime.Now;
                            }
                            // Receive blocks until data arrives. A read of 0 bytes gives an empty
                            // string, which is not passed on.
                            Int32 bytesRead = socketobj.Receive(bytes, 65000, SocketFlags.None);
                            stream = System.Text.Encoding.ASCII.GetString(bytes, 0, bytesRead);
                            if (stream.Length > 0 && !STOP_STREAM_LOADING)
                            {
                                GetFootprint( stream);
                            }
                        }
                        catch (ArgumentNullException)
                        {

                        }
                        catch (SocketException)
                        {

                            // On a socket error, the old socket is closed and a new connection is
                            // attempted. The subscription is sent again once the one-minute
                            // interval since the last send has passed.
                            try
                            {
                                socketobj.Shutdown(SocketShutdown.Both);
                                socketobj.Close();
                            }
                            catch
                            {

                            }
                            try
                            {


                                socketobj = new Socket(ip.AddressFamily,
                                SocketType.Stream, ProtocolType.Tcp);
                                socketobj.Connect(en);

                            }
                            catch
                            {

                                // A failed reconnect waits 5 ms. The next socket error in the loop
                                // then triggers another attempt.
                                Task.Delay(5).Wait();
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }

                    // Shutdown and end connection
                    socketobj.Shutdown(SocketShutdown.Both);
                    socketobj.Close();


                });
                
            }
            catch
            {
            }

            // A null source allows the next SetData call to start a new stream loop.
            FootprintTokenSource = null;
        }





    }
}
