/*
 * Starts the chart window, keeps it updated on a timer, resets its workspace and redraws it.
 * OnInit loads settings, builds the Calibri typefaces and checks authorization, then starts a 200
 * ms timer whose handler, cdTimer, polls for data and redraws the newest candle. In interactive
 * online mode the handler also scrolls the view so the last close stays visible, and it asks for
 * one more slice of history when LoadHistory is set. DefaultWorkspace and ResetChartData clear the
 * shared CLUSTERS and CANDLES collections under the Receive_Object lock and put geometry, colours
 * and zoom back into the static TorraVia.Workspace. ResizeWorkspace reads the size from Bg and
 * hands off to ReDrawChart, which repaints every panel in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Net.Http;
using System.Security.RightsManagement;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using System.Security;
using System.Net.Http.Json;
using Microsoft.Win32;

using SolreRa;
using System.Windows.Markup;

namespace SolreRa
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class TorraVia : Window
    {

        /// <summary>
        /// Shows the Navigation window with only its access-denied canvas visible, reusing one
        /// instance kept in the navigation field.
        /// </summary>
        public void AccessDenied()
        {
            // The window is created and positioned only once. Its top-left corner sits 250 pixels
            // above and 300 pixels left of the main window's centre. For example, a main window
            // 800 high at Top 100 gives 400 - 250 + 100 = 250.
            if (navigation == null)
            {
                navigation = new Navigation();
                var mainWindow = Application.Current.MainWindow;
                navigation.Top = (mainWindow.ActualHeight / 2) - 250 + mainWindow.Top;
                navigation.Left = (mainWindow.ActualWidth / 2) - 300 + mainWindow.Left;
            }

            // In WPF a window that has been closed cannot be shown again, so Show can throw here.
            // The catch then discards the old instance and builds a new one.
            try {
                navigation.Owner = this;
                navigation.AccessDeniedCanvas.Visibility = Visibility.Visible;
                navigation.BasicAbout.Visibility = Visibility.Collapsed;
                navigation.HowToUseTorraVia.Visibility = Visibility.Collapsed;
                navigation.Show();
                navigation.Focus();
            }
            catch
            {
                try
                {
                    // Close may itself fail on a window that is already closed or broken, so its
                    // exception is ignored before rebuilding.
                    navigation.Close();
                }
                catch
                {
                }
                // Rebuilds and shows a fresh window with the same layout and position. Any failure
                // here is swallowed, so in that case no access-denied window appears.
                try
                {
                    navigation = null;
                    navigation = new Navigation();
                    var mainWindow = Application.Current.MainWindow;
                    navigation.Top = (mainWindow.ActualHeight / 2) - 250 + mainWindow.Top;
                    navigation.Left = (mainWindow.ActualWidth / 2) - 300 + mainWindow.Left;

                    navigation.AccessDeniedCanvas.Visibility = Visibility.Visible;
                    navigation.BasicAbout.Visibility = Visibility.Collapsed;
                    navigation.HowToUseTorraVia.Visibility = Visibility.Collapsed;
                    navigation.Owner = this;
                    navigation.Show();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Re-checks the subscription and shows or hides the access-denied window to match. The
        /// first call creates the Authorizer and centres it on the main window. Later calls ask the
        /// existing instance to authorise again.
        /// </summary>
        public void RefreshAuthorization()
        {
            if (authorizer == null)
            {
                authorizer = new Authorizer();
                var mainWindow = Application.Current.MainWindow;
                authorizer.Top = (mainWindow.ActualHeight / 2) - 200 + mainWindow.Top;
                authorizer.Left = (mainWindow.ActualWidth / 2) - 275 + mainWindow.Left;
            }
            else
            {
                authorizer.Authorisation();
            }

            // The expiration indicator is refreshed before the subscription check, so it updates
            // even when access is then denied.
            ExpirationIcon(authorizer.ExpirationDate);
            // Only auth_subscription values 2 and 4 grant access. Any other value opens the denial
            // window and sets got_access_denied.
            if (authorizer.auth_subscription != 2 && authorizer.auth_subscription != 4)
            {
                AccessDenied();
                got_access_denied = true;
                return;
            }
            else
            {
                got_access_denied = false;
                // On success any denial window still open is closed. Only ArgumentNullException is
                // caught, so other exceptions from Close reach the caller.
                try
                {
                    if (navigation != null)
                    {
                        navigation.Close();
                    }
                }
                catch (ArgumentNullException) { }
            }
        }

        /// <summary>
        /// One-time start-up. The timer is stopped first so no tick can run while settings and data
        /// are being reset.
        /// </summary>
        public void OnInit()
        {
            timer.Stop();
            // Settings go through a fixed order: reset to defaults, load the saved ones, store
            // that result as the default profile, then apply DefaultValues and build the menu.
            ResetSettingsToDefault();
            LoadSettings();
            SaveWorkspaceAsDefaultSettingsProfile();
            DefaultValues();
            SetMenuDropDownList();
        
            CalibriBold = new Typeface(new FontFamily("Calibri"),
                                                    FontStyles.Normal,
                                                    FontWeights.Bold,
                                                    FontStretches.Condensed);
            CalibriNormal = new Typeface(new FontFamily("Calibri"),
                                            FontStyles.Normal,
                                            FontWeights.Normal,
                                            FontStretches.ExtraCondensed);

            CalibriLightNormal = new Typeface(new FontFamily("Calibri Light"),
                                                    FontStyles.Normal,
                                                    FontWeights.Normal,
                                                    FontStretches.ExtraCondensed);
            CalibriLightBold = new Typeface(new FontFamily("Calibri Light"),
                                                    FontStyles.Normal,
                                                    FontWeights.Bold,
                                                    FontStretches.Condensed);
                                                
            // The time image is 59 pixels narrower than Bg, using Bg's width at the moment OnInit
            // runs.
            TimeImage.Width = (int)Bg.ActualWidth - 59;
            ExpCanvas.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#cccccc"));

            // Authorization runs before the timer starts, and getdata_timer is set now so the
            // first GetUpdatesAsync call waits about 19 seconds.
            RefreshAuthorization();
            getdata_timer = DateTime.Now;
            timer.Interval = TimeSpan.FromMilliseconds(200);

            timer.Tick += new EventHandler(cdTimer);
            timer.Start();
        }
        /// <summary>
        /// Timer handler, run every 200 ms once OnInit has started the timer.
        /// </summary>
        public void cdTimer(object sender, EventArgs e)
        {
            GetOnline();
            // GetUpdatesAsync is called on each tick once more than 19 seconds have passed since
            // getdata_timer was last set.
            if (DateTime.Now > getdata_timer.AddSeconds(19))
            {
                GetUpdatesAsync();
            }
            // Drawing needs at least one bar from IDX() and a known tick size. ResetChartData and
            // the history request below both set ticksize to 0, which pauses this whole block.
            if (IDX() > 0 && ticksize > 0)
            {
                Candle local_last;
                // The last candle is read under the same lock that DefaultWorkspace and
                // ResetChartData hold while clearing CANDLES, so it is never read mid-clear.
                lock (Receive_Object)
                {
                    local_last = CANDLES.Last().Value;
                }
                //Last idx
                if (local_last.need_redraw)
                {
                    // Only the newest bar is repainted, at index IDX() - 1, together with the
                    // price panel. Drawing errors are swallowed so one bad frame does not stop the
                    // timer.
                    try
                    {
                        PricePanel(true);
                        TimePanel(false, IDX() - 1);
                        DrawCluster(IDX() - 1);
                    }
                    catch
                    {
                    }
                }
                if (Online_Interactive)
                {
                    try
                    {
                        // TempY is the pixel row of the last close, counted down from HighestPrice
                        // in ticks. For example, HighestPrice 100.50, close 100.25, ticksize 0.25
                        // and PRICE_HEIGHT 14 give 1 tick, so TempY is 14.
                        int TempY = (int)(TorraVia.Workspace.PRICE_HEIGHT * Math.Round((Math.Round(TorraVia.Workspace.HighestPrice - local_last.close, DigitsAfterComa) / ticksize)));
                        // Vertical following only happens while the last bar's x position, IDX() *
                        // BAR_CLUSTER_WIDTH, lies inside the visible range from OffsetX to OffsetX
                        // + Width.
                        if (TorraVia.Workspace.OffsetX + TorraVia.Workspace.Width > IDX() * TorraVia.Workspace.BAR_CLUSTER_WIDTH && TorraVia.Workspace.OffsetX < IDX() * TorraVia.Workspace.BAR_CLUSTER_WIDTH)
                        {
                            // The scroll step is six price rows, capped at half of the chart
                            // height above the footer. For example, PRICE_HEIGHT 14 gives 84, but
                            // a visible height of 120 caps it to 60.
                            int MOVE_INTERVAL = TorraVia.Workspace.PRICE_HEIGHT * 6;
                            if ((TorraVia.Workspace.Height - FooterIndicators.Height) < MOVE_INTERVAL)
                            {
                                MOVE_INTERVAL = (int)((TorraVia.Workspace.Height - FooterIndicators.Height) / 2);
                            }
                            // When the close comes within three rows of the bottom edge, OffsetY
                            // moves so that edge ends up MOVE_INTERVAL below the close.
                            if (TorraVia.Workspace.OffsetY + TorraVia.Workspace.Height - FooterIndicators.Height < TempY + TorraVia.Workspace.PRICE_HEIGHT * 3)
                            {
                                TorraVia.Workspace.OffsetY = TempY + MOVE_INTERVAL - TorraVia.Workspace.Height + (int)(FooterIndicators.Height);
                                ReDrawChart(true);
                            }

                            // When the close comes within two rows of the top edge, OffsetY moves
                            // so it sits MOVE_INTERVAL below the top. It is then clamped to at
                            // least 2. This runs after the bottom check and sees the OffsetY that
                            // check may already have changed.
                            if (TorraVia.Workspace.OffsetY > TempY - TorraVia.Workspace.PRICE_HEIGHT * 2)
                            {
                                TorraVia.Workspace.OffsetY = TempY - MOVE_INTERVAL;
                                if (TorraVia.Workspace.OffsetY < 2)
                                {
                                    TorraVia.Workspace.OffsetY = 2;
                                }
                                ReDrawChart(true);
                            }
                        }

                        //Resize if last idx out of range
                        int MAX_BAR = Online_Bar;
                        // MAX_BAR is the number of empty bar slots to keep right of the last bar:
                        // Online_Bar, capped at half the bars that fit. For example, Width 1000
                        // and bar width 50 give the integer result 1000 / 50 / 2 = 10.
                        if (MAX_BAR > TorraVia.Workspace.Width / TorraVia.Workspace.BAR_CLUSTER_WIDTH / 2)
                        {
                            MAX_BAR = TorraVia.Workspace.Width / TorraVia.Workspace.BAR_CLUSTER_WIDTH / 2;
                        }
                        // If the last bar is visible but fewer than MAX_BAR slots remain after it,
                        // the view scrolls so its right edge lands MAX_BAR bars past the last bar.
                        // For example, IDX 100, bar width 50, Width 1000 and MAX_BAR 10 give
                        // OffsetX = 5000 - 1000 + 500 = 4500.
                        if (TorraVia.Workspace.OffsetX + TorraVia.Workspace.Width > IDX() * TorraVia.Workspace.BAR_CLUSTER_WIDTH && (IDX() + MAX_BAR) * TorraVia.Workspace.BAR_CLUSTER_WIDTH > TorraVia.Workspace.OffsetX + TorraVia.Workspace.Width)
                        {
                            TorraVia.Workspace.OffsetX = IDX() * TorraVia.Workspace.BAR_CLUSTER_WIDTH - TorraVia.Workspace.Width + MAX_BAR * TorraVia.Workspace.BAR_CLUSTER_WIDTH;
                            // Keeps OffsetX from going past the last bar's left edge.
                            if (TorraVia.Workspace.OffsetX > IDX() * TorraVia.Workspace.BAR_CLUSTER_WIDTH)
                            {
                                TorraVia.Workspace.OffsetX = IDX() * TorraVia.Workspace.BAR_CLUSTER_WIDTH;
                            }
                            ReDrawChart(true);
                        }
                        else if (TorraVia.Workspace.OffsetX + TorraVia.Workspace.Width < IDX() * TorraVia.Workspace.BAR_CLUSTER_WIDTH)
                        {
                            // Once the last bar lies beyond the right edge, auto-following turns
                            // off and the AutoMode control appears, so later ticks leave the
                            // scroll position alone.
                            Online_Interactive = false;
                            AutoMode.Visibility = Visibility.Visible;
                        }
                    }
                    catch
                    {
                    }
                }

                // Requests one more slice of history before the earliest loaded time. The slice is
                // 1 day, or 4 days when the timeframe is over 60 minutes.
                if (LoadHistory && ticksize != 0)
                {
                    int Load_period = 1;
                    if (StringToInteger(TorraVia.Workspace.CURRENT_TIMEFRAME) > 60)
                    {
                        Load_period = 4;
                    }
                    // Dates are compared as yyyyMMdd strings, so only the calendar day counts. The
                    // same earlier day is never requested twice in a row.
                    if (TorraVia.Workspace.Load_MinTime.ToString("yyyyMMdd") != TorraVia.Workspace.MinTime.AddDays(-1 * Load_period).ToString("yyyyMMdd"))
                    {
                        // The old MinTime is kept in newDateTimeOffset, and Load_MinTime moves
                        // back by the load period. For example, 240-minute bars move it 4 days
                        // before MinTime.
                        newDateTimeOffset = TorraVia.Workspace.MinTime;
                        TorraVia.Workspace.Load_MinTime = TorraVia.Workspace.MinTime.AddDays(-1 * Load_period);
                        TorraVia.Workspace.OffsetY = 0;
                        last_loaded = DateTime.MinValue;
                        // Setting ticksize to 0 before SetData keeps the drawing block above from
                        // running until ticksize is set again. LoadHistory is cleared so the
                        // request fires once.
                        ticksize = 0;
                        SetData(TorraVia.Workspace.Load_MinTime, -1);
                        LoadHistory = false;
                    }
                }
            }
        }
        /// <summary>
        /// Returns the same colour with its alpha replaced by mask. R, G and B are pulled out with
        /// the Color_Get helpers and passed to ARGB, so mask 0x80 gives a half-transparent copy.
        /// </summary>
        public uint Color_ToARGB(uint ChangeColor, byte mask)
        {
            return (ARGB(mask,
                                    Convert.ToByte(Color_GetR(ChangeColor)),
                                    Convert.ToByte(Color_GetG(ChangeColor)),
                                    Convert.ToByte(Color_GetB(ChangeColor))));
        }
        /// <summary>
        /// Puts the whole workspace back to its starting state. It clears data and counters, copies
        /// the configured colours, clamps the zoom settings, rebuilds the cell sizes and chart
        /// type, restarts the indicators and forces a resize and redraw.
        /// </summary>
        public void DefaultWorkspace()
        {
            myUpdateTime = DateTime.Now;
            query_in_progress = false;
            FuturesName = "";
            EvraLor_TickSize = 0;
            ForceRoundIncomingPrice = 0;
            try
            {
                // Each inner price dictionary is cleared before the outer CLUSTERS. Clearing an
                // inner one does not change CLUSTERS itself, so the foreach stays valid. All of
                // this runs under Receive_Object, alongside the timer's read of CANDLES.
                lock (Receive_Object)
                {
                    if (CLUSTERS != null)
                    {
                        foreach (KeyValuePair<DateTime, Dictionary<decimal, Cluster>> S in CLUSTERS)
                        {
                            try
                            {
                                var time = S.Key;
                                CLUSTERS[time].Clear();
                            }
                            catch
                            {
                            }
                        }
                        CLUSTERS.Clear();
                        CANDLES.Clear();
                    }
                    MaxValues.Clear();
                    PrevDatas.Clear();
                    ClearControlValues();
                }
            }
            catch
            {
            }

            TorraVia.Workspace.PricePanelWidth = DEFAULT_PRICEPANEL_WIDTH;
            TorraVia.Workspace.X = 0;
            TorraVia.Workspace.Y = 15;


            TorraVia.Workspace.BAR_CLUSTER_WIDTH = DEFAULT_BAR_CLUSTER_WIDTH;
            TorraVia.Workspace.PRICE_HEIGHT = DEFAULT_PRICE_HEIGHT;
            
            TorraVia.Workspace.TimePanelHeight = 61;
            TorraVia.Workspace.FooterPanelHeight = 91;

            //Volume and delta
            TorraVia.Workspace.PanelVolumeColor = VD_Panel_Volume_FontColor; //Колонка объема справа
            TorraVia.Workspace.PanelDeltaPositiveColor = VD_Panel_Delta_Positive_FontColor;  //Столбец дельта общая позитивная
            TorraVia.Workspace.PanelDeltaNegativeColor = VD_Panel_Delta_Negative_FontColor;   //Столбец дельта общая негативная
            TorraVia.Workspace.PanelVolumeBG = VD_Volume_Background; //Цвет фона столбца объема справа от основной области.
            TorraVia.Workspace.PanelDeltaPosBG = VD_DeltaPos_Background;   //Цвет фона столбца дельта позитивной общей
            TorraVia.Workspace.PanelDeltaNegBG = VD_DeltaNeg_Background;    //Цвет фона столбца общей дельта негативной
            TorraVia.Workspace.PanelCumDeltaBG = VD_CumDelta_Background;      //Цвет фона столбца кумулятивной дельта
            TorraVia.Workspace.PanelMinDeltaBG = VD_MinDelta_Background;  //Цвет фона ячейки дельта минимальной бара
            TorraVia.Workspace.PanelMaxDeltaBG = VD_MaxDelta_Background;    //Цвет фона ячейки  дельта максимальной бара

            TorraVia.Workspace.PanelVolumeMaxBG = VD_Volume_MaxBackground;  //Цвет фона колонки объема, если значение максимально в серии
            TorraVia.Workspace.PanelDeltaNegMaxBG = VD_DeltaNeg_MaxBackground; //Цвет фона колонки дельты общей, если значение негативное серии
            TorraVia.Workspace.PanelDeltaPosMaxBG = VD_DeltaPos_MaxBackground; //Цвет фона колонки дельты общей, если значение позитивное серии
            TorraVia.Workspace.PanelCumDeltaMaxBG = VD_CumDelta_MaxBackground;     //Цвет фона колонки  кумулятива дельты, если значение максимально в серии
            TorraVia.Workspace.PanelMinDeltaMaxBG = VD_MinDelta_MaxBackground; //Цвет фона колонки дельта минимальной в баре, если значение максимально в серии
            TorraVia.Workspace.PanelMaxDeltaMaxBG = VD_MaxDelta_MaxBackground;  //Цвет фона колонки дельта максимальной в баре, если значение максимально в серии
            TorraVia.Workspace.PanelVDSeparator = VD_Separator;        //Цвет фона сепараторов столбцов справо (боковые)

            TorraVia.Workspace.NavPanelHeight = NavigationPanelHeight;
            TorraVia.Workspace.Y = 0;
            TorraVia.Workspace.X = 0;
            TorraVia.Workspace.chartheight = 0;
            TorraVia.Workspace.chartwidth = 0;
            TorraVia.Workspace.MINIMIZED_MODE = false;
            TorraVia.Workspace.BackgroundColor = Background_Color;
            TorraVia.Workspace.BearColor = Cluster_Bear_Color;
            TorraVia.Workspace.BullColor = Cluster_Bull_Color;
            TorraVia.Workspace.ClusterBackground = Cluster_LowV_Background;
            TorraVia.Workspace.ClusterFontColor = Cluster_LowV_FontColor;

            TorraVia.Workspace.BackgroundVColor_Minor = Cluster_MinorV_Background;
            TorraVia.Workspace.BackgroundVColor_Major = Cluster_MajorV_Background;
            TorraVia.Workspace.BackgroundVColor_AboveMajor = Cluster_AboveMajorV_Background;
            TorraVia.Workspace.BackgroundVColor_TopMajor = Cluster_TopV_Background;
            TorraVia.Workspace.FontVColor_MinorMajor = Cluster_Minor_Major_FontColor;
            TorraVia.Workspace.FontVColor_AboveMajor = Cluster_Above_Major_FontColor;
            TorraVia.Workspace.FontVColor_TopMajor = Cluster_Top_Major_FontColor;
            TorraVia.Workspace.FontVBold_MinorMajor = Cluster_Minor_Major_Font_Bold;
            TorraVia.Workspace.FontVBold_AboveMajor = Cluster_Above_Major_Font_Bold;
            TorraVia.Workspace.FontVBold_TopMajor = Cluster_TopV_Font_Bold;
            TorraVia.Workspace.BackgroundDeltaPColor = EvraLor_Positive_Background;
            TorraVia.Workspace.BackgroundDeltaNColor = EvraLor_Negative_Background;
            TorraVia.Workspace.BackgroundDeltaPMaxColor = EvraLor_PMax_Background;
            TorraVia.Workspace.BackgroundDeltaNMaxColor = EvraLor_NMax_Background;
            TorraVia.Workspace.FontDeltaPColor = EvraLor_Positive_FontColor;
            TorraVia.Workspace.FontDeltaPMaxColor = EvraLor_PMax_FontColor;
            TorraVia.Workspace.FontDeltaNColor = EvraLor_Negative_FontColor;
            TorraVia.Workspace.FontDeltaNMaxColor = EvraLor_NMax_FontColor;
            TorraVia.Workspace.FontDBold_Positive = EvraLor_Positive_FontBold;
            TorraVia.Workspace.FontDBold_Negative = EvraLor_Negative_FontBold;



            TorraVia.Workspace.Background_CurrentPrice = PricePanel_CurrentPrice_Background;
            TorraVia.Workspace.FontColor_CurrentPrice = PricePanel_CurrentPrice_FontColor;
            TorraVia.Workspace.BackgroundColor_PricePanel = PricePanel_Background;
            TorraVia.Workspace.FontColor_PricePanel = PricePanel_FontColor;
            TorraVia.Workspace.Separators_PricePanel = PricePanel_Separators;

            TorraVia.Workspace.BackgroundColor_TimePanel = TimePanel_Background;
            TorraVia.Workspace.FontColor_TimePanel = TimePanel_VolumeColor;
            TorraVia.Workspace.Separators_TimePanel = TimePanel_Separators;

            //Nav
            TorraVia.Workspace.BackgroundColor_NavWindow = NavigationPanel_Window_Background;
            TorraVia.Workspace.ActiveWindowColor_NavWindow = NavigationPanel_Window_ActiveArea;
            TorraVia.Workspace.ActiveWindowRect_NavWindow = NagivationPanel_Window_ActiveRect;

            TorraVia.Workspace.BackgroundColor_NavPanel = NavigationPanel_Background;
            TorraVia.Workspace.ChartColor_NavPanel = NavigationPanel_Chart_Color;

            TorraVia.Workspace.TopValue_k = TopValue_koef;
            TorraVia.Workspace.MinorPercent = MinorPercent;
            TorraVia.Workspace.MajorPercent = MajorPercent;
            TorraVia.Workspace.TopPercent = TopPercent;
            //Зум окна

            TorraVia.Workspace.HorizontZoom = 20;
            // Each zoom setting is used only inside its range; otherwise a default applies.
            // Horizontal is 1–120 (default 20), vertical 1–60 (default 7), tick multiplier 1–1000
            // (default 1) and font size above 0 up to 80 (default 12).
            if (ChartCellWidthZoom >= 1 && ChartCellWidthZoom <= 120)
            {
                TorraVia.Workspace.HorizontZoom = ChartCellWidthZoom;
            }
            TorraVia.Workspace.VerticalZoom = 7;
            if (ChartCellHeightZoom >= 1 && ChartCellHeightZoom <= 60)
            {
                TorraVia.Workspace.VerticalZoom = ChartCellHeightZoom;
            }
            TorraVia.Workspace.TickMultiplier = 1;
            if (ChartTickMultiplier >= 1 && ChartTickMultiplier <= 1000)
            {
                TorraVia.Workspace.TickMultiplier = ChartTickMultiplier;
            }
            TorraVia.Workspace.FontSize = 12;
            if (ChartCellFontZoom > 0 && ChartCellFontZoom <= 80)
            {
                TorraVia.Workspace.FontSize = ChartCellFontZoom;
            }

            TorraVia.Workspace.FontName = @"Calibri Light";

            // cdTimer uses Online_Bar as the empty margin right of the last bar, and it is kept at
            // 2 or more.
            if (Online_Bar < 2)
            {
                Online_Bar = 2;
            }

            // "AUTO" is stored first. Convert.ToInt32 then throws a FormatException on it, the
            // catch runs, and "AUTO" stays. A numeric string is stored in normalised form, so "+3"
            // becomes "3". Any other text leaves the previous value.
            if (_EvraLorApp_GMT == "AUTO")
            {
                TorraVia.Workspace.CURRENT_APP_GMT = _EvraLorApp_GMT;
            }
            try
            {
                TorraVia.Workspace.CURRENT_APP_GMT = Convert.ToInt32(_EvraLorApp_GMT).ToString();
            }
            catch
            {
            }
            TorraVia.Workspace.Reverse_6C_to_USDCAD = _Reverse_6C_to_USDCAD;
            TorraVia.Workspace.Reverse_6J_to_USDJPY = _Reverse_6J_to_USDJPY;
            TorraVia.Workspace.Reverse_6S_to_USDCHF = _Reverse_6S_to_USDCHF;
            TorraVia.Workspace.Reverse_6M_to_USDMXN = _Reverse_6M_to_USDMXN;

            Instrument = "";

            // Clears view offsets, price range, tick size, cached bitmaps and data before the
            // geometry below is rebuilt.
            ResetChartData();

            // Each zoom step away from the default changes the size by 2 pixels. Horizontal zoom
            // 25 gives DEFAULT_BAR_CLUSTER_WIDTH + 10, and vertical zoom 1 gives
            // DEFAULT_PRICE_HEIGHT - 12.
            TorraVia.Workspace.BAR_CLUSTER_WIDTH = DEFAULT_BAR_CLUSTER_WIDTH - ((20 - TorraVia.Workspace.HorizontZoom) * 2);
            TorraVia.Workspace.PRICE_HEIGHT = DEFAULT_PRICE_HEIGHT - ((7 - TorraVia.Workspace.VerticalZoom) * 2);

            TorraVia.Workspace.CURRENT_TIMEFRAME = Convert.ToString(TimeFrame_in_Minutes);

            // ChartType is 1-based. A value in range picks item ChartType - 1, a value above the
            // count picks the last type, and 0 or below keeps the first. For example, with 3
            // types, ChartType 5 selects the third.
            CreateNewChartTypeList();
            CurrentChartType = TotalNewChartTypes[0];
            if (ChartType >= 1 && ChartType <= TotalNewChartTypes.Count())
            {
                CurrentChartType = TotalNewChartTypes[ChartType - 1];
            }
            else if (ChartType > 0)
            {
                CurrentChartType = TotalNewChartTypes[TotalNewChartTypes.Count() - 1];
            }

            // Zoom labels are updated only when they exist.
            if (WidthLevel_Label != null)
            {
                WidthLevel_Label.Content = TorraVia.Workspace.HorizontZoom.ToString();
            }
            if (HeightLevel_Label != null)
            {
                HeightLevel_Label.Content = TorraVia.Workspace.VerticalZoom.ToString();
            }
            if (FontLevel_Label != null)
            {
                FontLevel_Label.Content = TorraVia.Workspace.FontSize.ToString();
            }
            last_loaded = DateTime.MinValue;
            LastClusterTime = DateTime.MinValue;
            LastCluster.Clear();
            LastClusterAskData.Clear();
            LastClusterBidData.Clear();
            // Bar width is multiplied by the chart type's cell count. This must come after
            // CurrentChartType is chosen and after the zoom-based width, or the factor would be
            // applied to the wrong base.
            TorraVia.Workspace.BAR_CLUSTER_WIDTH *= CurrentChartType.number_of_cells;

            IndicatorsMarketProfile_Restart(null);
            IndicatorsImbalance_Restart(null);
            UnfinishedAuction_Restart(null);
            IndicatorsSummary_Restart(null);
            // Passing true skips the unchanged-size early return in ResizeWorkspace, so the chart
            // is always rebuilt and redrawn here.
            ResizeWorkspace(true);
        }
        /// <summary>
        /// Clears everything tied to the loaded instrument while keeping colours and zoom. Setting
        /// ticksize to 0 pauses the timer's drawing until it is set again.
        /// </summary>
        public void ResetChartData()
        {
            TorraVia.Workspace.NavIDX = -1;
            TorraVia.Workspace.OffsetNavIDX = -1;
            TorraVia.Workspace.MinTime = new DateTime();
            TorraVia.Workspace.MaxTime = new DateTime();
            TorraVia.Workspace.Load_MaxTime = new DateTime();
            TorraVia.Workspace.Load_MinTime = new DateTime();
            // A StartDate before 2012, including the default DateTime, is replaced with the
            // current time.
            if (TorraVia.Workspace.StartDate.Year < 2012)
            {
                TorraVia.Workspace.StartDate = DateTime.Now;
            }

            TorraVia.Workspace.TopValueVolume = Minimum_TopValue;
            TorraVia.Workspace.TopValueDelta = 1;
            ticksize = 0;
            TorraVia.Workspace.OffsetX = 0;
            TorraVia.Workspace.OffsetY = 0;
            TorraVia.Workspace.HighestPrice = 0;
            TorraVia.Workspace.LowestPrice = 0;
            last_loaded = DateTime.MinValue;
            FuturesName = "";
            LoadHistory = false;
            DigitsAfterComa = 0;
            EvraLor_TickSize = 0;

            ResetIndicatorsData();

            ClusterGeneratedBitmap = null;
            TimeGeneratedBitmap = null;
            FooterIndicatorGeneratedBitmap = null;
            TorraVia.Workspace.TimePanelImg = null;
            TorraVia.Workspace.TimePanelInteractiveImg = null;
            TorraVia.Workspace.FooterPanelImg = null;
            TorraVia.Workspace.FooterPanelInteractiveImg = null;
            TorraVia.Workspace.start_interactive_bar = 0;
            // Restarting getdata_timer puts the next GetUpdatesAsync call about 19 seconds away.
            getdata_timer = DateTime.Now;
            try
            {
                lock (Receive_Object)
                {
                    if (CLUSTERS != null)
                    {
                        foreach (KeyValuePair<DateTime, Dictionary<decimal, Cluster>> S in CLUSTERS)
                        {
                            try
                            {
                                var time = S.Key;
                                CLUSTERS[time].Clear();
                            }
                            catch
                            {
                            }
                        }
                        CLUSTERS.Clear();
                        CANDLES.Clear();
                    }
                    MaxValues.Clear();
                    PrevDatas.Clear();
                    ClearControlValues();
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Zeroes the running totals and maxima in ControlValues. Both callers hold Receive_Object
        /// while doing so.
        /// </summary>
        void ClearControlValues()
        {
            ControlValues.avetopvolume = 0;
            ControlValues.avetopdelta = 0;
            ControlValues.max_ask = 0;
            ControlValues.max_bid = 0;
            ControlValues.max_delta = 0;
            ControlValues.max_delta_size = 0;
            ControlValues.max_volume_size = 0;
            ControlValues.min_delta = 0;
            ControlValues.total_cumdelta = 0;
            ControlValues.total_delta = 0;
            ControlValues.total_volume = 0;
        }
        /// <summary>
        /// Recalculates the workspace size from Bg and redraws. When the size is unchanged it
        /// returns early, unless firststart is set.
        /// </summary>
        public void ResizeWorkspace(bool firststart = false)
        {
            var rWidth = Convert.ToInt32(Bg.ActualWidth);
            // The stored chartheight is ActualHeight + 1, so the +1 here makes the comparison
            // match. Convert.ToInt32 rounds fractional sizes to the nearest integer, with halves
            // going to the even number.
            var rHeight = Convert.ToInt32(Bg.ActualHeight) + 1;

            if (TorraVia.Workspace.chartheight == rHeight && TorraVia.Workspace.chartwidth == rWidth && !firststart)
            {
                return;
            }
            rWidth = Convert.ToInt32(Bg.ActualWidth);
            rHeight = Convert.ToInt32(Bg.ActualHeight);
            TorraVia.Workspace.chartheight = rHeight + 1;
            TorraVia.Workspace.chartwidth = rWidth;
            TorraVia.Workspace.Width = rWidth;
            // Workspace.Height covers the chart plus the footer indicator area. cdTimer subtracts
            // FooterIndicators.Height back out when it works out the visible price rows.
            TorraVia.Workspace.Height = rHeight + 1 + Convert.ToInt32(FooterIndicators.ActualHeight);
            // Width and height are kept at 1 pixel or more, even when Bg has not been laid out
            // yet.
            if (TorraVia.Workspace.Height < 1)
            {
                TorraVia.Workspace.Height = 1;
            }
            if (TorraVia.Workspace.Width < 1)
            {
                TorraVia.Workspace.Width = 1;
            }

            // The AutoMode control is placed 42 pixels in from the right edge of the workspace.
            AutoMode.Margin = new Thickness(TorraVia.Workspace.Width - 42, 10, 0, 0);

            ReDrawChart(firststart);
        }
        /// <summary>
        /// Repaints the chart in a fixed order: price panel, the whole time panel, the newest bar's
        /// time cell, clusters from bar 0, the navigation panel and its view marker, then drawn
        /// objects. The priority flag goes to the price, time and navigation panels.
        /// </summary>
        public void ReDrawChart(bool priority_redraw = false)
        {

            PricePanel(priority_redraw);
            TimePanel(priority_redraw);
            TimePanel(false, IDX() - 1);
            DrawCluster(0);
            NavigatePanel(priority_redraw);
            NavigatePanelMove();
           
            NewObjectMove();
        }
        public void OnDeinit()
        {
            
        }
    }
}
