using System.Windows;
using Image = System.Windows.Controls.Image;

namespace SolreRa
{
    // The main window's view, built in code (moved from SolreRa/EvraLor_Overflow.cs).
    public partial class TorraVia
    {
        // Layout elements
        internal TorraVia EvraLor_Overflow;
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

        public void InitializeComponent()
        {
            EvraLor_Overflow = this;
            Name = "EvraLor_Overflow";
            ContentRendered += Window_ContentRendered;

            var LayoutRoot = new System.Windows.Controls.Grid();

            // Top panel with main menu
            TopPanel = new System.Windows.Controls.Grid();
            TopPanel.MouseLeftButtonDown += TopPanel_MouseLeftButtonDown;
            MenuMain = new System.Windows.Controls.StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal };
            CDLogo_Button = new System.Windows.Controls.Button();
            InstrumentList = new System.Windows.Controls.ComboBox();
            CryptoList = new System.Windows.Controls.ComboBox();
            TimeFrameList = new System.Windows.Controls.ComboBox();
            ChartTypeList = new System.Windows.Controls.ComboBox();
            ZoomOut_Button = new System.Windows.Controls.Button();
            TickMultiplier_Label = new System.Windows.Controls.Label();
            ZoomIn_Button = new System.Windows.Controls.Button();
            Indicators_Button = new System.Windows.Controls.Button();
            VertLine_Button = new System.Windows.Controls.Button();
            VertLine_Button.Click += VertLine_Button_Click;
            HorizLine_Button = new System.Windows.Controls.Button();
            HorizLine_Button.Click += HorizLine_Button_Click;
            RemoveLine_Button = new System.Windows.Controls.Button();
            RemoveLine_Button.Click += RemoveLine_Button_Click;
            WidthOut_Button = new System.Windows.Controls.Button();
            WidthLevel_Label = new System.Windows.Controls.Label();
            WidthIn_Button = new System.Windows.Controls.Button();
            HeightOut_Button = new System.Windows.Controls.Button();
            HeightLevel_Label = new System.Windows.Controls.Label();
            HeightIn_Button = new System.Windows.Controls.Button();
            FontOut_Button = new System.Windows.Controls.Button();
            FontLevel_Label = new System.Windows.Controls.Label();
            FontIn_Button = new System.Windows.Controls.Button();
            Minimize_Button = new System.Windows.Controls.Button();
            Minimize_Button.Click += Button_Click_2;
            Maximize_Button = new System.Windows.Controls.Button();
            Maximize_Button.Click += Button_Click_1;
            Close_Button = new System.Windows.Controls.Button();
            Close_Button.Click += Button_Click;
            foreach (UIElement element in new UIElement[] {
                CDLogo_Button, InstrumentList, CryptoList, TimeFrameList, ChartTypeList,
                ZoomOut_Button, TickMultiplier_Label, ZoomIn_Button, Indicators_Button,
                VertLine_Button, HorizLine_Button, RemoveLine_Button,
                WidthOut_Button, WidthLevel_Label, WidthIn_Button,
                HeightOut_Button, HeightLevel_Label, HeightIn_Button,
                FontOut_Button, FontLevel_Label, FontIn_Button,
                Minimize_Button, Maximize_Button, Close_Button })
            {
                MenuMain.Children.Add(element);
            }
            KeyMoving = new System.Windows.Controls.Label { Focusable = true };
            TopPanel.Children.Add(MenuMain);
            TopPanel.Children.Add(KeyMoving);
            LayoutRoot.Children.Add(TopPanel);

            // Time panel
            TimeBg = new System.Windows.Controls.Canvas();
            GridTimePanel = new System.Windows.Controls.Grid();
            TimeImage = new Image();
            GridTimePanel.Children.Add(TimeImage);
            TimeBg.Children.Add(GridTimePanel);
            LayoutRoot.Children.Add(TimeBg);

            ExpCanvas = new System.Windows.Controls.Canvas();
            ExpImage = new Image();
            ExpCanvas.Children.Add(ExpImage);
            LayoutRoot.Children.Add(ExpCanvas);

            // Navigation panel
            NavBg = new System.Windows.Controls.Grid();
            NavBottomLeft = new System.Windows.Controls.Canvas();
            Calendar = new System.Windows.Controls.Button();
            NavBottomLeft.Children.Add(Calendar);
            NavArrowLeft = new System.Windows.Controls.Canvas();
            ArrowLeft_Button = new System.Windows.Controls.Button();
            NavArrowLeft.Children.Add(ArrowLeft_Button);
            NavPanel = new System.Windows.Controls.Canvas();
            NavImage = new Image();
            NavImageActiveBox = new Image();
            NavPanel.Children.Add(NavImage);
            NavPanel.Children.Add(NavImageActiveBox);
            NavArrowRight = new System.Windows.Controls.Canvas();
            ArrowRight = new System.Windows.Controls.Button();
            NavArrowRight.Children.Add(ArrowRight);
            NavBottomRight = new System.Windows.Controls.Canvas();
            NavBottomRightImage = new Image();
            NavBottomRight.Children.Add(NavBottomRightImage);
            NavBg.Children.Add(NavBottomLeft);
            NavBg.Children.Add(NavArrowLeft);
            NavBg.Children.Add(NavPanel);
            NavBg.Children.Add(NavArrowRight);
            NavBg.Children.Add(NavBottomRight);
            LayoutRoot.Children.Add(NavBg);

            // Price panel
            PriceBg = new System.Windows.Controls.Canvas();
            PricesImage = new Image();
            PriceBg.Children.Add(PricesImage);
            LayoutRoot.Children.Add(PriceBg);

            // Footer indicators
            FooterIndicators = new System.Windows.Controls.Canvas();
            FooterIndicatorImage = new Image();
            FooterIndicators.Children.Add(FooterIndicatorImage);
            LayoutRoot.Children.Add(FooterIndicators);

            // Chart area
            Bg = new System.Windows.Controls.Canvas();
            MainImage = new Image();
            imgobj = new Image();
            AutoMode = new System.Windows.Controls.Button();
            Bg.Children.Add(MainImage);
            Bg.Children.Add(imgobj);
            Bg.Children.Add(AutoMode);
            LayoutRoot.Children.Add(Bg);

            // Start-up window
            HelloWindow = new System.Windows.Controls.Canvas();
            CryptoListOnStartUp = new System.Windows.Controls.ComboBox();
            HelloWindow.Children.Add(CryptoListOnStartUp);
            LayoutRoot.Children.Add(HelloWindow);

            // Calendar
            CalendarObject = new System.Windows.Controls.Border();
            CalendarPanel = new System.Windows.Controls.Grid();
            CalendarObj = new System.Windows.Controls.Calendar();
            TodayButton = new System.Windows.Controls.Button();
            LoadButton = new System.Windows.Controls.Button();
            CalendarPanel.Children.Add(CalendarObj);
            CalendarPanel.Children.Add(TodayButton);
            CalendarPanel.Children.Add(LoadButton);
            CalendarObject.Child = CalendarPanel;
            LayoutRoot.Children.Add(CalendarObject);

            Content = LayoutRoot;
        }

        public void DrawBG()
        {

        }
    }
}
