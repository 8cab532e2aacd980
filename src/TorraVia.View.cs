/*
 * Builds the main window's visual tree in code and connects its controls to their handlers.
 * InitializeComponent sets up the window itself, then creates a five-row, two-column grid: the
 * menu bar on top, then the time strip, chart area, footer indicators and navigation bar, with the
 * price scale in the right column. The instrument and crypto lists are filled through NewListItem,
 * whose Tag holds the symbol. The start-up panel then makes one button for each tagged instrument
 * entry, so separators add no buttons.
 */
using System.Windows;
using System.Windows.Media;
using Image = System.Windows.Controls.Image;

namespace SolreRa
{
    // The main window's view, built in code (moved from MainWindow.WindowAndKeys.cs).
    public partial class TorraVia
    {
        // Layout elements
        internal TorraVia EvraLor_Overflow;
        /// <summary>
        /// InitializeComponent assigns each of these fields, and they stay null until it runs, so
        /// any handler that reads them needs that call to have happened first.
        /// </summary>
        internal System.Windows.Controls.Grid TopPanel;
        internal System.Windows.Controls.StackPanel MenuMain;
        internal System.Windows.Controls.Button CDLogo_Button;
        internal System.Windows.Controls.ComboBox InstrumentList;
        internal System.Windows.Controls.ComboBox CryptoList;
        internal System.Windows.Controls.ComboBox TimeFrameList;
        internal System.Windows.Controls.ComboBox ChartTypeList;
        internal System.Windows.Controls.Button ZoomOut_Button;
        internal System.Windows.Controls.Label TickMultiplier_Label;
        internal System.Windows.Controls.Button ZoomIn_Button;
        internal System.Windows.Controls.Button Indicators_Button;
        internal System.Windows.Controls.Button VertLine_Button;
        internal System.Windows.Controls.Button HorizLine_Button;
        internal System.Windows.Controls.Button RemoveLine_Button;
        internal System.Windows.Controls.Button WidthOut_Button;
        internal System.Windows.Controls.Label WidthLevel_Label;
        internal System.Windows.Controls.Button WidthIn_Button;
        internal System.Windows.Controls.Button HeightOut_Button;
        internal System.Windows.Controls.Label HeightLevel_Label;
        internal System.Windows.Controls.Button HeightIn_Button;
        internal System.Windows.Controls.Button FontOut_Button;
        internal System.Windows.Controls.Label FontLevel_Label;
        internal System.Windows.Controls.Button FontIn_Button;
        internal System.Windows.Controls.Button Minimize_Button;
        internal System.Windows.Controls.Button Maximize_Button;
        internal System.Windows.Controls.Button Close_Button;
        internal System.Windows.Controls.Label KeyMoving;
        internal System.Windows.Controls.Canvas TimeBg;
        internal System.Windows.Controls.Grid GridTimePanel;
        internal Image TimeImage;
        internal System.Windows.Controls.Canvas ExpCanvas;
        internal Image ExpImage;
        internal System.Windows.Controls.Grid NavBg;
        internal System.Windows.Controls.Canvas NavBottomLeft;
        internal System.Windows.Controls.Button Calendar;
        internal System.Windows.Controls.Canvas NavArrowLeft;
        internal System.Windows.Controls.Button ArrowLeft_Button;
        internal System.Windows.Controls.Canvas NavPanel;
        internal Image NavImage;
        internal Image NavImageActiveBox;
        internal System.Windows.Controls.Canvas NavArrowRight;
        internal System.Windows.Controls.Button ArrowRight;
        internal System.Windows.Controls.Canvas NavBottomRight;
        internal Image NavBottomRightImage;
        internal System.Windows.Controls.Canvas PriceBg;
        internal Image PricesImage;
        internal System.Windows.Controls.Canvas FooterIndicators;
        internal Image FooterIndicatorImage;
        internal System.Windows.Controls.Canvas Bg;
        internal Image MainImage;
        internal Image imgobj;
        internal System.Windows.Controls.Button AutoMode;
        internal System.Windows.Controls.Canvas HelloWindow;
        internal System.Windows.Controls.ComboBox CryptoListOnStartUp;
        internal System.Windows.Controls.Border CalendarObject;
        internal System.Windows.Controls.Grid CalendarPanel;
        internal System.Windows.Controls.Calendar CalendarObj;
        internal System.Windows.Controls.Button TodayButton;
        internal System.Windows.Controls.Button LoadButton;
        internal System.Windows.Controls.Button Settings_Button;

        /// <summary>
        /// Row 2 is the only star-sized row, so it takes the remaining height. Bg, HelloWindow and
        /// CalendarObject all sit in it, and a grid draws later children on top: the start-up
        /// canvas covers the chart, and the calendar, when made visible, covers both. PriceBg spans
        /// rows 2 and 3 in column 1, beside the chart and the footer.
        /// </summary>
        public void InitializeComponent()
        {
            EvraLor_Overflow = this;
            Name = "EvraLor_Overflow";
            ContentRendered += Window_ContentRendered;
            Loaded += win_Loaded;
            SizeChanged += Window_SizeChanged;
            MouseMove += MouseMove_Event;
            Title = "SolreRa";
            WindowStyle = WindowStyle.None;

            var LayoutRoot = new System.Windows.Controls.Grid();
            foreach (GridLength height in new[] { GridLength.Auto, GridLength.Auto, new GridLength(1, GridUnitType.Star), GridLength.Auto, GridLength.Auto })
                LayoutRoot.RowDefinitions.Add(new System.Windows.Controls.RowDefinition { Height = height });
            LayoutRoot.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition());
            LayoutRoot.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition { Width = GridLength.Auto });

            // Top panel with main menu
            TopPanel = new System.Windows.Controls.Grid { Background = Brushes.Transparent };
            System.Windows.Controls.Grid.SetColumnSpan(TopPanel, 2);
            TopPanel.MouseLeftButtonDown += TopPanel_MouseLeftButtonDown;
            MenuMain = new System.Windows.Controls.StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal };
            CDLogo_Button = new System.Windows.Controls.Button { Content = "SolreRa", ToolTip = "About / help" };
            CDLogo_Button.PreviewMouseUp += CDLogo_PreviewMouseUp;
            InstrumentList = new System.Windows.Controls.ComboBox { Width = 190 };
            foreach (string item in new[] { "6A  Australian Dollar", "6B  British Pound", "6C  Canadian Dollar", "6E  Euro", "6J  Japanese Yen",
                "6M  Mexican Peso", "6N  New Zealand Dollar", "6S  Swiss Franc", "", "ES  S&P 500 E-mini", "MES  S&P 500 Micro", "NQ  Nasdaq-100 E-mini",
                "MNQ  Nasdaq-100 Micro", "YM  Dow Jones E-mini", "FDAX  German DAX", "FESX  EuroStoxx 50", "DXY  US Dollar Index", "RTY  Russell 2000 E-mini",
                "ZB  T-Bond", "", "GC  Gold", "MGC  Micro Gold", "SI  Silver", "CL  Crude Oil", "BRN  Brent Oil", "NG  Natural Gas", "HG  Copper",
                "ZW  Wheat", "", "WIN  Mini Bovespa", "WDO  Brazilian Dollar", "", "BTCUSDT  Bitcoin", "ETHUSDT  Ethereum" })
                InstrumentList.Items.Add(NewListItem(item));
            InstrumentList.SelectionChanged += InstrumentList_SelectionChanged;
            CryptoList = new System.Windows.Controls.ComboBox { Width = 140 };
            CryptoListOnStartUp = new System.Windows.Controls.ComboBox { Width = 140 };
            foreach (string item in new[] { "BTCUSDT", "ETHUSDT", "ADAUSDT", "APEUSDT", "AVAXUSDT", "BNBUSDT", "DOTUSDT", "FTMUSDT", "GMTUSDT", "LINKUSDT",
                "LITUSDT", "LTCUSDT", "NEARUSDT", "PEOPLEUSDT", "SOLUSDT", "TONUSDT", "TRXUSDT", "WAVESUSDT", "XRPUSDT" })
            {
                CryptoList.Items.Add(NewListItem(item));
                CryptoListOnStartUp.Items.Add(NewListItem(item));
            }
            CryptoList.SelectionChanged += InstrumentList_SelectionChanged;
            CryptoListOnStartUp.SelectionChanged += InstrumentList_SelectionChanged;
            TimeFrameList = new System.Windows.Controls.ComboBox { Width = 110 };
            foreach (string item in new[] { "M1 (1 Min)", "M5 (5 Min)", "M15 (15 Min)", "H1 (1 Hour)", "D1 (1 Day)", "", "M2 (2 Min)", "M3 (3 Min)",
                "M4 (4 Min)", "M6 (6 Min)", "M10 (10 Min)", "M12 (12 Min)", "M20 (20 Min)", "M30 (30 Min)", "H2 (2 Hours)", "H3 (3 Hours)", "H4 (4 Hours)",
                "H6 (6 Hours)", "H8 (8 Hours)", "W1 (1 Week)", "", "Custom" })
                TimeFrameList.Items.Add(item == "" ? NewListItem(item) : item);
            TimeFrameList.SelectionChanged += TimeFrameList_SelectionChanged;
            ChartTypeList = new System.Windows.Controls.ComboBox { Width = 150 };
            foreach (string item in new[] { "Volume", "Delta", "Ask x Bid", "Volume x Delta", "Bid x Ask", "Bid x Ask / VP", "Volumes and Profile",
                "Bid x Ask / Delta Pr", "Bid x Ask Profile", "Volume Profile" })
                ChartTypeList.Items.Add(item);
            ChartTypeList.SelectionChanged += ChartTypeList_SelectionChanged;
            ZoomOut_Button = new System.Windows.Controls.Button { Content = "Tick -" };
            ZoomOut_Button.PreviewMouseUp += ZoomOut_Button_PreviewMouseUp;
            TickMultiplier_Label = new System.Windows.Controls.Label();
            TickMultiplier_Label.PreviewMouseDoubleClick += TickMultiplier_Label_PreviewMouseDoubleClick;
            ZoomIn_Button = new System.Windows.Controls.Button { Content = "Tick +" };
            ZoomIn_Button.PreviewMouseUp += ZoomIn_Button_PreviewMouseUp;
            Indicators_Button = new System.Windows.Controls.Button { Content = "Indicators" };
            Indicators_Button.PreviewMouseUp += Indicators_Button_PreviewMouseUp;
            Settings_Button = new System.Windows.Controls.Button { Content = "Settings" };
            Settings_Button.PreviewMouseUp += Settings_Button_PreviewMouseUp;
            VertLine_Button = new System.Windows.Controls.Button { Content = "V-line" };
            VertLine_Button.Click += VertLine_Button_Click;
            HorizLine_Button = new System.Windows.Controls.Button { Content = "H-line" };
            HorizLine_Button.Click += HorizLine_Button_Click;
            RemoveLine_Button = new System.Windows.Controls.Button { Content = "Remove line" };
            RemoveLine_Button.Click += RemoveLine_Button_Click;
            WidthOut_Button = new System.Windows.Controls.Button { Content = "Width -" };
            WidthOut_Button.PreviewMouseUp += WidthOut_Button_PreviewMouseUp;
            WidthLevel_Label = new System.Windows.Controls.Label();
            WidthLevel_Label.PreviewMouseDoubleClick += WidthLevel_Label_PreviewMouseDoubleClick;
            WidthIn_Button = new System.Windows.Controls.Button { Content = "Width +" };
            WidthIn_Button.PreviewMouseUp += WidthIn_Button_PreviewMouseUp;
            HeightOut_Button = new System.Windows.Controls.Button { Content = "Height -" };
            HeightOut_Button.PreviewMouseUp += HeightOut_Button_PreviewMouseUp;
            HeightLevel_Label = new System.Windows.Controls.Label();
            HeightLevel_Label.PreviewMouseDoubleClick += HeightLevel_Label_PreviewMouseDoubleClick;
            HeightIn_Button = new System.Windows.Controls.Button { Content = "Height +" };
            HeightIn_Button.PreviewMouseUp += HeightIn_Button_PreviewMouseUp;
            FontOut_Button = new System.Windows.Controls.Button { Content = "Font -" };
            FontOut_Button.PreviewMouseUp += FontOut_Button_PreviewMouseUp;
            FontLevel_Label = new System.Windows.Controls.Label();
            FontLevel_Label.PreviewMouseDoubleClick += FontLevel_Label_PreviewMouseDoubleClick;
            FontIn_Button = new System.Windows.Controls.Button { Content = "Font +" };
            FontIn_Button.PreviewMouseUp += FontIn_Button_PreviewMouseUp;
            Minimize_Button = new System.Windows.Controls.Button { Content = "_" };
            Minimize_Button.Click += Button_Click_2;
            Maximize_Button = new System.Windows.Controls.Button { Content = "[ ]" };
            Maximize_Button.Click += Button_Click_1;
            Close_Button = new System.Windows.Controls.Button { Content = "X" };
            Close_Button.Click += Button_Click;
            foreach (UIElement element in new UIElement[] {
                CDLogo_Button, InstrumentList, CryptoList, TimeFrameList, ChartTypeList,
                ZoomOut_Button, TickMultiplier_Label, ZoomIn_Button, Indicators_Button, Settings_Button,
                VertLine_Button, HorizLine_Button, RemoveLine_Button,
                WidthOut_Button, WidthLevel_Label, WidthIn_Button,
                HeightOut_Button, HeightLevel_Label, HeightIn_Button,
                FontOut_Button, FontLevel_Label, FontIn_Button,
                Minimize_Button, Maximize_Button, Close_Button })
            {
                MenuMain.Children.Add(element);
            }
            KeyMoving = new System.Windows.Controls.Label { Focusable = true, IsHitTestVisible = false };
            TopPanel.Children.Add(MenuMain);
            TopPanel.Children.Add(KeyMoving);
            LayoutRoot.Children.Add(TopPanel);

            // Time panel
            TimeBg = new System.Windows.Controls.Canvas { ClipToBounds = true };
            System.Windows.Controls.Grid.SetRow(TimeBg, 1);
            GridTimePanel = new System.Windows.Controls.Grid { Background = Brushes.Transparent };
            GridTimePanel.MouseDown += GridTimePanel_MouseEvent;
            TimeImage = new Image();
            GridTimePanel.Children.Add(TimeImage);
            TimeBg.Children.Add(GridTimePanel);
            LayoutRoot.Children.Add(TimeBg);

            ExpCanvas = new System.Windows.Controls.Canvas { ToolTip = "User / subscription" };
            System.Windows.Controls.Grid.SetRow(ExpCanvas, 1);
            System.Windows.Controls.Grid.SetColumn(ExpCanvas, 1);
            ExpCanvas.PreviewMouseUp += Authorizer_PreviewMouseUp;
            ExpImage = new Image { Width = 16, Height = 16, Margin = new Thickness(4) };
            ExpCanvas.Children.Add(ExpImage);
            LayoutRoot.Children.Add(ExpCanvas);

            // Navigation panel
            NavBg = new System.Windows.Controls.Grid { Height = 40 };
            System.Windows.Controls.Grid.SetRow(NavBg, 4);
            System.Windows.Controls.Grid.SetColumnSpan(NavBg, 2);
            foreach (GridLength width in new[] { new GridLength(40), new GridLength(30), new GridLength(1, GridUnitType.Star), new GridLength(30), new GridLength(40) })
                NavBg.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition { Width = width });
            NavBottomLeft = new System.Windows.Controls.Canvas();
            Calendar = new System.Windows.Controls.Button { Content = "Cal", Width = 36, ToolTip = "Calendar" };
            Calendar.PreviewMouseUp += NavBg_PreviewMouseUp;
            NavBottomLeft.Children.Add(Calendar);
            NavArrowLeft = new System.Windows.Controls.Canvas();
            System.Windows.Controls.Grid.SetColumn(NavArrowLeft, 1);
            ArrowLeft_Button = new System.Windows.Controls.Button { Content = "<", Width = 26 };
            ArrowLeft_Button.PreviewMouseUp += ArrowLeft_Button_PreviewMouseUp;
            NavArrowLeft.Children.Add(ArrowLeft_Button);
            NavPanel = new System.Windows.Controls.Canvas { Background = Brushes.Transparent, ClipToBounds = true };
            System.Windows.Controls.Grid.SetColumn(NavPanel, 2);
            NavPanel.MouseDown += NavPanel_MouseDown;
            NavPanel.MouseMove += NavPanel_MouseMove;
            NavPanel.MouseLeave += NavPanel_MouseLeave;
            NavImage = new Image();
            NavImageActiveBox = new Image();
            NavPanel.Children.Add(NavImage);
            NavPanel.Children.Add(NavImageActiveBox);
            NavArrowRight = new System.Windows.Controls.Canvas();
            System.Windows.Controls.Grid.SetColumn(NavArrowRight, 3);
            ArrowRight = new System.Windows.Controls.Button { Content = ">", Width = 26 };
            ArrowRight.PreviewMouseUp += ArrowRight_PreviewMouseUp;
            NavArrowRight.Children.Add(ArrowRight);
            NavBottomRight = new System.Windows.Controls.Canvas();
            System.Windows.Controls.Grid.SetColumn(NavBottomRight, 4);
            NavBottomRightImage = new Image();
            NavBottomRight.Children.Add(NavBottomRightImage);
            NavBg.Children.Add(NavBottomLeft);
            NavBg.Children.Add(NavArrowLeft);
            NavBg.Children.Add(NavPanel);
            NavBg.Children.Add(NavArrowRight);
            NavBg.Children.Add(NavBottomRight);
            LayoutRoot.Children.Add(NavBg);

            // Price panel
            PriceBg = new System.Windows.Controls.Canvas { Background = Brushes.Transparent, ClipToBounds = true };
            System.Windows.Controls.Grid.SetRow(PriceBg, 2);
            System.Windows.Controls.Grid.SetColumn(PriceBg, 1);
            System.Windows.Controls.Grid.SetRowSpan(PriceBg, 2);
            PriceBg.SizeChanged += PriceBg_SizeChanged;
            PriceBg.MouseDown += PricePanel_MouseDown;
            PriceBg.MouseMove += PricePanel_MouseMove;
            PriceBg.MouseLeave += PricePanel_MouseLeave;
            PricesImage = new Image();
            PriceBg.Children.Add(PricesImage);
            LayoutRoot.Children.Add(PriceBg);

            // Footer indicators
            FooterIndicators = new System.Windows.Controls.Canvas { Background = Brushes.Transparent, ClipToBounds = true };
            System.Windows.Controls.Grid.SetRow(FooterIndicators, 3);
            FooterIndicators.MouseDown += Footer_MouseDown;
            FooterIndicators.MouseMove += Footer_MouseMove;
            FooterIndicators.MouseLeave += Footer_MouseLeave;
            FooterIndicatorImage = new Image();
            FooterIndicators.Children.Add(FooterIndicatorImage);
            LayoutRoot.Children.Add(FooterIndicators);

            // Chart area
            Bg = new System.Windows.Controls.Canvas { Background = Brushes.Transparent, ClipToBounds = true };
            System.Windows.Controls.Grid.SetRow(Bg, 2);
            Bg.MouseDown += Bg_MouseDown;
            Bg.MouseMove += Bg_MouseMove;
            Bg.MouseWheel += Bg_MouseWheel;
            MainImage = new Image();
            imgobj = new Image();
            imgobj.PreviewMouseUp += imgobj_PreviewMouseUp;
            AutoMode = new System.Windows.Controls.Button { Content = "Last bar", Visibility = Visibility.Hidden };
            AutoMode.PreviewMouseUp += Icon_ToLastBar;
            Bg.Children.Add(MainImage);
            Bg.Children.Add(imgobj);
            Bg.Children.Add(AutoMode);
            LayoutRoot.Children.Add(Bg);

            // Start-up window
            HelloWindow = new System.Windows.Controls.Canvas { Background = Brushes.WhiteSmoke };
            System.Windows.Controls.Grid.SetRow(HelloWindow, 2);
            var startUp = new System.Windows.Controls.WrapPanel { Width = 640, Margin = new Thickness(20) };
            foreach (object item in InstrumentList.Items)
            {
                if (((System.Windows.Controls.ComboBoxItem)item).Tag == null) continue;
                var text = ((System.Windows.Controls.ComboBoxItem)item).Content.ToString();
                var button = new System.Windows.Controls.Button { Content = text.Replace("USDT", ""), Margin = new Thickness(2) };
                button.Click += SelectedInstrumentFromMainWindow_Click;
                startUp.Children.Add(button);
            }
            startUp.Children.Add(CryptoListOnStartUp);
            var vendorLabel = new System.Windows.Controls.Label { Content = "www.vendor.example/orderflow" };
            vendorLabel.PreviewMouseUp += Label_PreviewMouseUp;
            startUp.Children.Add(vendorLabel);
            HelloWindow.Children.Add(startUp);
            LayoutRoot.Children.Add(HelloWindow);

            // Calendar
            CalendarObject = new System.Windows.Controls.Border { Visibility = Visibility.Collapsed, HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top, Background = Brushes.White };
            System.Windows.Controls.Grid.SetRow(CalendarObject, 2);
            CalendarPanel = new System.Windows.Controls.Grid();
            CalendarPanel.RowDefinitions.Add(new System.Windows.Controls.RowDefinition());
            CalendarPanel.RowDefinitions.Add(new System.Windows.Controls.RowDefinition { Height = GridLength.Auto });
            CalendarObj = new System.Windows.Controls.Calendar();
            CalendarObj.PreviewMouseUp += CalendarObj_PreviewMouseUp;
            TodayButton = new System.Windows.Controls.Button { Content = "Today", HorizontalAlignment = HorizontalAlignment.Left };
            TodayButton.Click += TodayButton_Click;
            System.Windows.Controls.Grid.SetRow(TodayButton, 1);
            LoadButton = new System.Windows.Controls.Button { Content = "Load", HorizontalAlignment = HorizontalAlignment.Right };
            LoadButton.Click += LoadButton_Click;
            LoadButton.PreviewMouseMove += LoadButton_PreviewMouseMove;
            System.Windows.Controls.Grid.SetRow(LoadButton, 1);
            CalendarPanel.Children.Add(CalendarObj);
            CalendarPanel.Children.Add(TodayButton);
            CalendarPanel.Children.Add(LoadButton);
            CalendarObject.Child = CalendarPanel;
            LayoutRoot.Children.Add(CalendarObject);

            Content = LayoutRoot;
        }

        // A list entry that carries its instrument in Tag; an empty text makes a separator that cannot be chosen
        private static System.Windows.Controls.ComboBoxItem NewListItem(string text)
        {
            // A separator is disabled and gets no Tag, and the start-up loop skips entries whose
            // Tag is null, so an empty string adds no button. TimeFrameList calls this only for
            // empty strings and adds its other entries as plain strings.
            if (text == "") return new System.Windows.Controls.ComboBoxItem { Content = new System.Windows.Controls.Separator(), IsEnabled = false };
            // Tag is the text before the first space. For example, "6E  Euro" gives "6E" and
            // "BTCUSDT  Bitcoin" gives "BTCUSDT"; that entry's start-up button reads "BTC
            // Bitcoin" once "USDT" is removed.
            return new System.Windows.Controls.ComboBoxItem { Content = text, Tag = text.Split(' ')[0] };
        }

        public void DrawBG()
        {

        }
    }
}
