using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SolreRa
{
    /**<summary>Indicators is a WPF Window that holds the main functions that are used in this software</summary>*/
    public partial class Indicators : Window
    {
        private Button AboutButton, HeaderIndicatorsButton, ImbalanceButton, MarketProfileButton, AltImbalanceButton, UnfinishedAuctionButton, FooterIndicatorsButton;
        private Canvas HeaderIndicatorsCanvas, MarketProfileCanvas, ImbalanceCanvas, AltImbalanceCanvas, UnfinishedAuctionCanvas, FooterIndicatorsCanvas, AboutIndicatorsCanvas;
        private Button VolumesOnButton, VolumesOffButton, DeltaOnButton, DeltaOffButton, CumDeltaOnButton, CumDeltaOffButton;
        private Button DeltaMinMaxOnButton, DeltaMinMaxOffButton, DateOnButton, DateOffButton, TimeOnButton, TimeOffButton;
        private Label VolumesColor, DeltaColor, CumDeltaColor, DeltaMaxColor, DeltaMinColor, DateColor, TimeColor;
        private Button VolumeProfileOnButton, VolumeProfileOffButton, DeltaProfileOnButton, DeltaProfileOffButton;
        private Button ProfileDayButton, ProfileWeekButton, ProfileChartButton, ProfileCustomButton;
        private Label WeekProfileWarning1, WeekProfileWarning2, MarketPRofileTip1;
        private Image MarketProfileTip;
        private Button AskBidRatioButton, ZeroSideButton, PriceAskEqualBidButton, PriceAskAboveBidButton, ActivateOnChartButton;
        private Slider MinorSlider, MajorSlider, RatioSlider;
        private TextBox MinorValue, MajorValue, RatioValue;
        private Label MinorMaxValue, MinorMinValue, MajorMaxValue, MajorMinValue, ImbalanceMajorWarning;
        private Button AltAskBidRatioButton, AltZeroSideButton, AltPriceAskEqualBidButton, AltPriceAskAboveBidButton, AltActivateOnChartButton;
        private Slider AltMinorSlider, AltMajorSlider, AltRatioSlider;
        private TextBox AltMinorValue, AltMajorValue, AltRatioValue;
        private Label AltMinorMaxValue, AltMinorMinValue, AltMajorMaxValue, AltMajorMinValue, AltImbalanceMajorWarning;
        private Slider UnfMinorSlider, UnfMajorSlider;
        private TextBox UnfMinorValue, UnfMajorValue;
        private Label UnfMinorMaxValue, UnfMinorMinValue, UnfMajorMaxValue, UnfMajorMinValue, UnfMajorWarning;
        private Button UnfActivateOnChartButton;
        private Button Footer_VolumesHistOnButton, Footer_VolumesHistOffButton, Footer_VolumesOnButton, Footer_VolumesOffButton;
        private Button Footer_DeltaHistOnButton, Footer_DeltaHistOffButton, Footer_DeltaOnButton, Footer_DeltaOffButton;
        private Button Footer_CumDeltaHistOnButton, Footer_CumDeltaHistOffButton, Footer_CumDeltaOnButton, Footer_CumDeltaOffButton;
        private Button Footer_DeltaMinMaxOnButton, Footer_DeltaMinMaxOffButton, Footer_DateOnButton, Footer_DateOffButton, Footer_TimeOnButton, Footer_TimeOffButton;

        /**<summary>Builds the named controls of the window and hooks up their handlers</summary>*/
        public void InitializeComponent()
        {
            AboutButton = NewTabButton(nameof(AboutButton), AboutButton_Click);
            HeaderIndicatorsButton = NewTabButton(nameof(HeaderIndicatorsButton), HeaderIndicatorsButton_Click);
            ImbalanceButton = NewTabButton(nameof(ImbalanceButton), ImbalanceButton_Click);
            MarketProfileButton = NewTabButton(nameof(MarketProfileButton), MarketProfileButton_Click);
            AltImbalanceButton = NewTabButton(nameof(AltImbalanceButton), AltImbalanceButton_Click);
            UnfinishedAuctionButton = NewTabButton(nameof(UnfinishedAuctionButton), UnfinishedAuctionButton_Click);
            FooterIndicatorsButton = NewTabButton(nameof(FooterIndicatorsButton), FooterIndicatorsButton_Click);

            VolumesOnButton = NewButton(nameof(VolumesOnButton), VolumesOnButton_Click, VolumesOnButton_MouseMove, VolumesOnButton_MouseLeave);
            VolumesOffButton = NewButton(nameof(VolumesOffButton), VolumesOffButton_Click, VolumesOffButton_MouseMove, VolumesOffButton_MouseLeave);
            DeltaOnButton = NewButton(nameof(DeltaOnButton), DeltaOnButton_Click, DeltaOnButton_MouseMove, DeltaOnButton_MouseLeave);
            DeltaOffButton = NewButton(nameof(DeltaOffButton), DeltaOffButton_Click, DeltaOffButton_MouseMove, DeltaOffButton_MouseLeave);
            CumDeltaOnButton = NewButton(nameof(CumDeltaOnButton), CumDeltaOnButton_Click, CumDeltaOnButton_MouseMove, CumDeltaOnButton_MouseLeave);
            CumDeltaOffButton = NewButton(nameof(CumDeltaOffButton), CumDeltaOffButton_Click, CumDeltaOffButton_MouseMove, CumDeltaOffButton_MouseLeave);
            DeltaMinMaxOnButton = NewButton(nameof(DeltaMinMaxOnButton), DeltaMinMaxOnButton_Click, DeltaMinMaxOnButton_MouseMove, DeltaMinMaxOnButton_MouseLeave);
            DeltaMinMaxOffButton = NewButton(nameof(DeltaMinMaxOffButton), DeltaMinMaxOffButton_Click, DeltaMinMaxOffButton_MouseMove, DeltaMinMaxOffButton_MouseLeave);
            DateOnButton = NewButton(nameof(DateOnButton), DateOnButton_Click, DateOnButton_MouseMove, DateOnButton_MouseLeave);
            DateOffButton = NewButton(nameof(DateOffButton), DateOffButton_Click, DateOffButton_MouseMove, DateOffButton_MouseLeave);
            TimeOnButton = NewButton(nameof(TimeOnButton), TimeOnButton_Click, TimeOnButton_MouseMove, TimeOnButton_MouseLeave);
            TimeOffButton = NewButton(nameof(TimeOffButton), TimeOffButton_Click, TimeOffButton_MouseMove, TimeOffButton_MouseLeave);
            VolumesColor = NewLabel(nameof(VolumesColor));
            DeltaColor = NewLabel(nameof(DeltaColor));
            CumDeltaColor = NewLabel(nameof(CumDeltaColor));
            DeltaMaxColor = NewLabel(nameof(DeltaMaxColor));
            DeltaMinColor = NewLabel(nameof(DeltaMinColor));
            DateColor = NewLabel(nameof(DateColor));
            TimeColor = NewLabel(nameof(TimeColor));
            HeaderIndicatorsCanvas = NewCanvas(nameof(HeaderIndicatorsCanvas),
                VolumesOnButton, VolumesOffButton, DeltaOnButton, DeltaOffButton, CumDeltaOnButton, CumDeltaOffButton,
                DeltaMinMaxOnButton, DeltaMinMaxOffButton, DateOnButton, DateOffButton, TimeOnButton, TimeOffButton,
                VolumesColor, DeltaColor, CumDeltaColor, DeltaMaxColor, DeltaMinColor, DateColor, TimeColor);

            VolumeProfileOnButton = NewButton(nameof(VolumeProfileOnButton), VolumeProfileOnButton_Click, VolumeProfileOnButton_MouseMove, VolumeProfileOnButton_MouseLeave);
            VolumeProfileOffButton = NewButton(nameof(VolumeProfileOffButton), VolumeProfileOffButton_Click, VolumeProfileOffButton_MouseMove, VolumeProfileOffButton_MouseLeave);
            DeltaProfileOnButton = NewButton(nameof(DeltaProfileOnButton), DeltaProfileOnButton_Click, DeltaProfileOnButton_MouseMove, DeltaProfileOnButton_MouseLeave);
            DeltaProfileOffButton = NewButton(nameof(DeltaProfileOffButton), DeltaProfileOffButton_Click, DeltaProfileOffButton_MouseMove, DeltaProfileOffButton_MouseLeave);
            ProfileDayButton = NewButton(nameof(ProfileDayButton), ProfileDayButton_Click, ProfileDayButton_MouseMove, ProfileDayButton_MouseLeave);
            ProfileWeekButton = NewButton(nameof(ProfileWeekButton), ProfileWeekButton_Click, ProfileWeekButton_MouseMove, ProfileWeekButton_MouseLeave);
            ProfileChartButton = NewButton(nameof(ProfileChartButton), ProfileChartButton_Click, ProfileChartButton_MouseMove, ProfileChartButton_MouseLeave);
            ProfileCustomButton = NewButton(nameof(ProfileCustomButton), ProfileCustomButton_Click, ProfileCustomButton_MouseMove, ProfileCustomButton_MouseLeave);
            WeekProfileWarning1 = NewLabel(nameof(WeekProfileWarning1));
            WeekProfileWarning2 = NewLabel(nameof(WeekProfileWarning2));
            MarketProfileTip = new Image { Name = nameof(MarketProfileTip) };
            MarketPRofileTip1 = NewLabel(nameof(MarketPRofileTip1));
            MarketProfileCanvas = NewCanvas(nameof(MarketProfileCanvas),
                VolumeProfileOnButton, VolumeProfileOffButton, DeltaProfileOnButton, DeltaProfileOffButton,
                ProfileDayButton, ProfileWeekButton, ProfileChartButton, ProfileCustomButton,
                WeekProfileWarning1, WeekProfileWarning2, MarketProfileTip, MarketPRofileTip1);

            AskBidRatioButton = NewButton(nameof(AskBidRatioButton), AskBidRatioButton_Click, AskBidRatioButton_MouseMove, AskBidRatioButton_MouseLeave);
            ZeroSideButton = NewButton(nameof(ZeroSideButton), ZeroSideButton_Click, ZeroSideButton_MouseMove, ZeroSideButton_MouseLeave);
            PriceAskEqualBidButton = NewButton(nameof(PriceAskEqualBidButton), PriceAskEqualBidButton_Click, PriceAskEqualBidButton_MouseMove, PriceAskEqualBidButton_MouseLeave);
            PriceAskAboveBidButton = NewButton(nameof(PriceAskAboveBidButton), PriceAskAboveBidButton_Click, PriceAskAboveBidButton_MouseMove, PriceAskAboveBidButton_MouseLeave);
            MinorSlider = NewSlider(nameof(MinorSlider), MinorSlider_ValueChanged, MinorSlider_MouseLeave);
            MinorValue = NewValueBox(nameof(MinorValue), MinorValue_IsKeyboardFocusedChanged);
            MinorMaxValue = NewLabel(nameof(MinorMaxValue));
            MinorMinValue = NewLabel(nameof(MinorMinValue));
            MajorSlider = NewSlider(nameof(MajorSlider), MajorSlider_ValueChanged, MajorSlider_MouseLeave);
            MajorValue = NewValueBox(nameof(MajorValue), MajorValue_IsKeyboardFocusedChanged);
            MajorMaxValue = NewLabel(nameof(MajorMaxValue));
            MajorMinValue = NewLabel(nameof(MajorMinValue));
            RatioSlider = NewSlider(nameof(RatioSlider), RatioSlider_ValueChanged, RatioSlider_MouseLeave);
            RatioValue = NewValueBox(nameof(RatioValue), RatioValue_IsKeyboardFocusedChanged);
            ImbalanceMajorWarning = NewLabel(nameof(ImbalanceMajorWarning));
            ActivateOnChartButton = NewButton(nameof(ActivateOnChartButton), ActivateOnChartButton_Click, ActivateOnChartButton_MouseMove, ActivateOnChartButton_MouseLeave);
            ImbalanceCanvas = NewCanvas(nameof(ImbalanceCanvas),
                AskBidRatioButton, ZeroSideButton, PriceAskEqualBidButton, PriceAskAboveBidButton,
                MinorSlider, MinorValue, MinorMaxValue, MinorMinValue,
                MajorSlider, MajorValue, MajorMaxValue, MajorMinValue,
                RatioSlider, RatioValue, ImbalanceMajorWarning, ActivateOnChartButton);

            AltAskBidRatioButton = NewButton(nameof(AltAskBidRatioButton), AltAskBidRatioButton_Click, AltAskBidRatioButton_MouseMove, AltAskBidRatioButton_MouseLeave);
            AltZeroSideButton = NewButton(nameof(AltZeroSideButton), AltZeroSideButton_Click, AltZeroSideButton_MouseMove, AltZeroSideButton_MouseLeave);
            AltPriceAskEqualBidButton = NewButton(nameof(AltPriceAskEqualBidButton), AltPriceAskEqualBidButton_Click, AltPriceAskEqualBidButton_MouseMove, AltPriceAskEqualBidButton_MouseLeave);
            AltPriceAskAboveBidButton = NewButton(nameof(AltPriceAskAboveBidButton), AltPriceAskAboveBidButton_Click, AltPriceAskAboveBidButton_MouseMove, AltPriceAskAboveBidButton_MouseLeave);
            AltMinorSlider = NewSlider(nameof(AltMinorSlider), AltMinorSlider_ValueChanged, AltMinorSlider_MouseLeave);
            AltMinorValue = NewValueBox(nameof(AltMinorValue), AltMinorValue_IsKeyboardFocusedChanged);
            AltMinorMaxValue = NewLabel(nameof(AltMinorMaxValue));
            AltMinorMinValue = NewLabel(nameof(AltMinorMinValue));
            AltMajorSlider = NewSlider(nameof(AltMajorSlider), AltMajorSlider_ValueChanged, AltMajorSlider_MouseLeave);
            AltMajorValue = NewValueBox(nameof(AltMajorValue), AltMajorValue_IsKeyboardFocusedChanged);
            AltMajorMaxValue = NewLabel(nameof(AltMajorMaxValue));
            AltMajorMinValue = NewLabel(nameof(AltMajorMinValue));
            AltRatioSlider = NewSlider(nameof(AltRatioSlider), AltRatioSlider_ValueChanged, AltRatioSlider_MouseLeave);
            AltRatioValue = NewValueBox(nameof(AltRatioValue), AltRatioValue_IsKeyboardFocusedChanged);
            AltImbalanceMajorWarning = NewLabel(nameof(AltImbalanceMajorWarning));
            AltActivateOnChartButton = NewButton(nameof(AltActivateOnChartButton), AltActivateOnChartButton_Click, AltActivateOnChartButton_MouseMove, AltActivateOnChartButton_MouseLeave);
            AltImbalanceCanvas = NewCanvas(nameof(AltImbalanceCanvas),
                AltAskBidRatioButton, AltZeroSideButton, AltPriceAskEqualBidButton, AltPriceAskAboveBidButton,
                AltMinorSlider, AltMinorValue, AltMinorMaxValue, AltMinorMinValue,
                AltMajorSlider, AltMajorValue, AltMajorMaxValue, AltMajorMinValue,
                AltRatioSlider, AltRatioValue, AltImbalanceMajorWarning, AltActivateOnChartButton);

            UnfMinorSlider = NewSlider(nameof(UnfMinorSlider), UnfMinorSlider_ValueChanged, UnfMinorSlider_MouseLeave);
            UnfMinorValue = NewValueBox(nameof(UnfMinorValue), UnfMinorValue_IsKeyboardFocusedChanged);
            UnfMinorMaxValue = NewLabel(nameof(UnfMinorMaxValue));
            UnfMinorMinValue = NewLabel(nameof(UnfMinorMinValue));
            UnfMajorSlider = NewSlider(nameof(UnfMajorSlider), UnfMajorSlider_ValueChanged, UnfMajorSlider_MouseLeave);
            UnfMajorValue = NewValueBox(nameof(UnfMajorValue), UnfMajorValue_IsKeyboardFocusedChanged);
            UnfMajorMaxValue = NewLabel(nameof(UnfMajorMaxValue));
            UnfMajorMinValue = NewLabel(nameof(UnfMajorMinValue));
            UnfMajorWarning = NewLabel(nameof(UnfMajorWarning));
            UnfActivateOnChartButton = NewButton(nameof(UnfActivateOnChartButton), UnfActivateOnChartButton_Click, UnfActivateOnChartButton_MouseMove, UnfActivateOnChartButton_MouseLeave);
            UnfinishedAuctionCanvas = NewCanvas(nameof(UnfinishedAuctionCanvas),
                UnfMinorSlider, UnfMinorValue, UnfMinorMaxValue, UnfMinorMinValue,
                UnfMajorSlider, UnfMajorValue, UnfMajorMaxValue, UnfMajorMinValue,
                UnfMajorWarning, UnfActivateOnChartButton);

            Footer_VolumesHistOnButton = NewButton(nameof(Footer_VolumesHistOnButton), Footer_VolumesHistOnButton_Click, Footer_VolumesHistOnButton_MouseMove, Footer_VolumesHistOnButton_MouseLeave);
            Footer_VolumesHistOffButton = NewButton(nameof(Footer_VolumesHistOffButton), Footer_VolumesHistOffButton_Click, Footer_VolumesHistOffButton_MouseMove, Footer_VolumesHistOffButton_MouseLeave);
            Footer_VolumesOnButton = NewButton(nameof(Footer_VolumesOnButton), Footer_VolumesOnButton_Click, Footer_VolumesOnButton_MouseMove, Footer_VolumesOnButton_MouseLeave);
            Footer_VolumesOffButton = NewButton(nameof(Footer_VolumesOffButton), Footer_VolumesOffButton_Click, Footer_VolumesOffButton_MouseMove, Footer_VolumesOffButton_MouseLeave);
            Footer_DeltaHistOnButton = NewButton(nameof(Footer_DeltaHistOnButton), Footer_DeltaHistOnButton_Click, Footer_DeltaHistOnButton_MouseMove, Footer_DeltaHistOnButton_MouseLeave);
            Footer_DeltaHistOffButton = NewButton(nameof(Footer_DeltaHistOffButton), Footer_DeltaHistOffButton_Click, Footer_DeltaHistOffButton_MouseMove, Footer_DeltaHistOffButton_MouseLeave);
            Footer_DeltaOnButton = NewButton(nameof(Footer_DeltaOnButton), Footer_DeltaOnButton_Click, Footer_DeltaOnButton_MouseMove, Footer_DeltaOnButton_MouseLeave);
            Footer_DeltaOffButton = NewButton(nameof(Footer_DeltaOffButton), Footer_DeltaOffButton_Click, Footer_DeltaOffButton_MouseMove, Footer_DeltaOffButton_MouseLeave);
            Footer_CumDeltaHistOnButton = NewButton(nameof(Footer_CumDeltaHistOnButton), Footer_CumDeltaHistOnButton_Click, Footer_CumDeltaHistOnButton_MouseMove, Footer_CumDeltaHistOnButton_MouseLeave);
            Footer_CumDeltaHistOffButton = NewButton(nameof(Footer_CumDeltaHistOffButton), Footer_CumDeltaHistOffButton_Click, Footer_CumDeltaHistOffButton_MouseMove, Footer_CumDeltaHistOffButton_MouseLeave);
            Footer_CumDeltaOnButton = NewButton(nameof(Footer_CumDeltaOnButton), Footer_CumDeltaOnButton_Click, Footer_CumDeltaOnButton_MouseMove, Footer_CumDeltaOnButton_MouseLeave);
            Footer_CumDeltaOffButton = NewButton(nameof(Footer_CumDeltaOffButton), Footer_CumDeltaOffButton_Click, Footer_CumDeltaOffButton_MouseMove, Footer_CumDeltaOffButton_MouseLeave);
            Footer_DeltaMinMaxOnButton = NewButton(nameof(Footer_DeltaMinMaxOnButton), Footer_DeltaMinMaxOnButton_Click, Footer_DeltaMinMaxOnButton_MouseMove, Footer_DeltaMinMaxOnButton_MouseLeave);
            Footer_DeltaMinMaxOffButton = NewButton(nameof(Footer_DeltaMinMaxOffButton), Footer_DeltaMinMaxOffButton_Click, Footer_DeltaMinMaxOffButton_MouseMove, Footer_DeltaMinMaxOffButton_MouseLeave);
            Footer_DateOnButton = NewButton(nameof(Footer_DateOnButton), Footer_DateOnButton_Click, Footer_DateOnButton_MouseMove, Footer_DateOnButton_MouseLeave);
            Footer_DateOffButton = NewButton(nameof(Footer_DateOffButton), Footer_DateOffButton_Click, Footer_DateOffButton_MouseMove, Footer_DateOffButton_MouseLeave);
            Footer_TimeOnButton = NewButton(nameof(Footer_TimeOnButton), Footer_TimeOnButton_Click, Footer_TimeOnButton_MouseMove, Footer_TimeOnButton_MouseLeave);
            Footer_TimeOffButton = NewButton(nameof(Footer_TimeOffButton), Footer_TimeOffButton_Click, Footer_TimeOffButton_MouseMove, Footer_TimeOffButton_MouseLeave);
            FooterIndicatorsCanvas = NewCanvas(nameof(FooterIndicatorsCanvas),
                Footer_VolumesHistOnButton, Footer_VolumesHistOffButton, Footer_VolumesOnButton, Footer_VolumesOffButton,
                Footer_DeltaHistOnButton, Footer_DeltaHistOffButton, Footer_DeltaOnButton, Footer_DeltaOffButton,
                Footer_CumDeltaHistOnButton, Footer_CumDeltaHistOffButton, Footer_CumDeltaOnButton, Footer_CumDeltaOffButton,
                Footer_DeltaMinMaxOnButton, Footer_DeltaMinMaxOffButton, Footer_DateOnButton, Footer_DateOffButton,
                Footer_TimeOnButton, Footer_TimeOffButton);

            AboutIndicatorsCanvas = NewCanvas(nameof(AboutIndicatorsCanvas));

            StackPanel tabs = new StackPanel { Orientation = Orientation.Horizontal };
            tabs.Children.Add(AboutButton);
            tabs.Children.Add(HeaderIndicatorsButton);
            tabs.Children.Add(ImbalanceButton);
            tabs.Children.Add(MarketProfileButton);
            tabs.Children.Add(AltImbalanceButton);
            tabs.Children.Add(UnfinishedAuctionButton);
            tabs.Children.Add(FooterIndicatorsButton);

            Grid pages = new Grid();
            pages.Children.Add(HeaderIndicatorsCanvas);
            pages.Children.Add(MarketProfileCanvas);
            pages.Children.Add(ImbalanceCanvas);
            pages.Children.Add(AltImbalanceCanvas);
            pages.Children.Add(UnfinishedAuctionCanvas);
            pages.Children.Add(FooterIndicatorsCanvas);
            pages.Children.Add(AboutIndicatorsCanvas);

            DockPanel root = new DockPanel();
            DockPanel.SetDock(tabs, Dock.Top);
            root.Children.Add(tabs);
            root.Children.Add(pages);
            Content = root;
        }
        private static Button NewTabButton(string name, RoutedEventHandler click)
        {
            Button button = new Button { Name = name };
            button.Click += click;
            return button;
        }
        private static Button NewButton(string name, RoutedEventHandler click, MouseEventHandler mouseMove, MouseEventHandler mouseLeave)
        {
            Button button = NewTabButton(name, click);
            button.MouseMove += mouseMove;
            button.MouseLeave += mouseLeave;
            return button;
        }
        private static Slider NewSlider(string name, RoutedPropertyChangedEventHandler<double> valueChanged, MouseEventHandler mouseLeave)
        {
            Slider slider = new Slider { Name = name };
            slider.ValueChanged += valueChanged;
            slider.MouseLeave += mouseLeave;
            return slider;
        }
        private static TextBox NewValueBox(string name, DependencyPropertyChangedEventHandler keyboardFocusChanged)
        {
            TextBox box = new TextBox { Name = name };
            box.IsKeyboardFocusedChanged += keyboardFocusChanged;
            return box;
        }
        private static Label NewLabel(string name)
        {
            return new Label { Name = name };
        }
        private static Canvas NewCanvas(string name, params UIElement[] children)
        {
            Canvas canvas = new Canvas { Name = name };
            foreach (UIElement child in children)
            {
                canvas.Children.Add(child);
            }
            return canvas;
        }
        private void AboutButton_Click(object sender, RoutedEventArgs e)
        {
            AboutIndicatorsCanvas.Visibility = Visibility.Visible;
            HeaderIndicatorsCanvas.Visibility = Visibility.Collapsed;
            ImbalanceCanvas.Visibility = Visibility.Collapsed;
            AltImbalanceCanvas.Visibility = Visibility.Collapsed;
            MarketProfileCanvas.Visibility = Visibility.Collapsed;
            UnfinishedAuctionCanvas.Visibility = Visibility.Collapsed;
            FooterIndicatorsCanvas.Visibility = Visibility.Collapsed;
        }
        private void HeaderIndicatorsButton_Click(object sender, RoutedEventArgs e)
        {
            HeaderIndicatorsCanvas.Visibility = Visibility.Visible;
            ImbalanceCanvas.Visibility = Visibility.Collapsed;
            AltImbalanceCanvas.Visibility = Visibility.Collapsed;
            MarketProfileCanvas.Visibility = Visibility.Collapsed;
            UnfinishedAuctionCanvas.Visibility = Visibility.Collapsed;
            FooterIndicatorsCanvas.Visibility = Visibility.Collapsed;
            AboutIndicatorsCanvas.Visibility = Visibility.Collapsed;
        }
        private void ImbalanceButton_Click(object sender, RoutedEventArgs e)
        {
            ImbalanceCanvas.Visibility = Visibility.Visible;
            HeaderIndicatorsCanvas.Visibility = Visibility.Collapsed;
            AltImbalanceCanvas.Visibility = Visibility.Collapsed;
            MarketProfileCanvas.Visibility = Visibility.Collapsed;
            UnfinishedAuctionCanvas.Visibility = Visibility.Collapsed;
            FooterIndicatorsCanvas.Visibility = Visibility.Collapsed;
            AboutIndicatorsCanvas.Visibility = Visibility.Collapsed;
        }
        private void AltImbalanceButton_Click(object sender, RoutedEventArgs e)
        {
            AltImbalanceCanvas.Visibility = Visibility.Visible;
            HeaderIndicatorsCanvas.Visibility = Visibility.Collapsed;
            ImbalanceCanvas.Visibility = Visibility.Collapsed;
            MarketProfileCanvas.Visibility = Visibility.Collapsed;
            UnfinishedAuctionCanvas.Visibility = Visibility.Collapsed;
            FooterIndicatorsCanvas.Visibility = Visibility.Collapsed;
            AboutIndicatorsCanvas.Visibility = Visibility.Collapsed;
        }
        private void MarketProfileButton_Click(object sender, RoutedEventArgs e)
        {
            MarketProfileCanvas.Visibility = Visibility.Visible;
            HeaderIndicatorsCanvas.Visibility = Visibility.Collapsed;
            ImbalanceCanvas.Visibility = Visibility.Collapsed;
            AltImbalanceCanvas.Visibility = Visibility.Collapsed;
            UnfinishedAuctionCanvas.Visibility = Visibility.Collapsed;
            FooterIndicatorsCanvas.Visibility = Visibility.Collapsed;
            AboutIndicatorsCanvas.Visibility = Visibility.Collapsed;
        }
        private void UnfinishedAuctionButton_Click(object sender, RoutedEventArgs e)
        {
            UnfinishedAuctionCanvas.Visibility = Visibility.Visible;
            HeaderIndicatorsCanvas.Visibility = Visibility.Collapsed;
            ImbalanceCanvas.Visibility = Visibility.Collapsed;
            AltImbalanceCanvas.Visibility = Visibility.Collapsed;
            MarketProfileCanvas.Visibility = Visibility.Collapsed;
            FooterIndicatorsCanvas.Visibility = Visibility.Collapsed;
            AboutIndicatorsCanvas.Visibility = Visibility.Collapsed;
        }
        private void FooterIndicatorsButton_Click(object sender, RoutedEventArgs e)
        {
            FooterIndicatorsCanvas.Visibility = Visibility.Visible;
            HeaderIndicatorsCanvas.Visibility = Visibility.Collapsed;
            ImbalanceCanvas.Visibility = Visibility.Collapsed;
            AltImbalanceCanvas.Visibility = Visibility.Collapsed;
            MarketProfileCanvas.Visibility = Visibility.Collapsed;
            UnfinishedAuctionCanvas.Visibility = Visibility.Collapsed;
            AboutIndicatorsCanvas.Visibility = Visibility.Collapsed;
        }
        /**<summary>Toggle the header volumes indicator on and off</summary>*/
        public void VolumesOnOff()
        {
            if (p.Vol_XVisibility == Visibility.Hidden)
            {
                VolumesOnButton.Visibility = Visibility.Visible;
                VolumesOffButton.Visibility = Visibility.Hidden;
            }
            else
            {
                VolumesOnButton.Visibility = Visibility.Hidden;
                VolumesOffButton.Visibility = Visibility.Visible;
            }
        }
        /**<summary>Toggle the header volumes indicator on and off</summary>*/
        private void VolumesOnButton_Click(object sender, RoutedEventArgs e)
        {
            p.Vol_XVisibility = Visibility.Visible;
            VolumesOnOff();
        }
        /**<summary>Toggle the header volumes indicator on and off</summary>*/
        private void VolumesOffButton_Click(object sender, RoutedEventArgs e)
        {
            p.Vol_XVisibility = Visibility.Hidden;
            VolumesOnOff();
        }
        /**<summary>Select the header volumes color</summary>*/
        private void VolumesOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            VolumesColor.Visibility = Visibility.Visible;
        }
        /**<summary>Select the header volumes color</summary>*/
        private void VolumesOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            VolumesColor.Visibility = Visibility.Visible;
        }
        /**<summary>Deselect the header volumes color</summary>*/
        private void VolumesOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            VolumesColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Deselect the header volumes color</summary>*/
        private void VolumesOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            VolumesColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Toggle the header delta indicator on and off</summary>*/
        public void DeltaOnOff()
        {
            if (p.Delta_XVisibility == Visibility.Hidden)
            {
                DeltaOnButton.Visibility = Visibility.Visible;
                DeltaOffButton.Visibility = Visibility.Hidden;
            }
            else
            {
                DeltaOnButton.Visibility = Visibility.Hidden;
                DeltaOffButton.Visibility = Visibility.Visible;
            }
        }
        /**<summary>Toggle the header delta indicator on and off</summary>*/
        private void DeltaOnButton_Click(object sender, RoutedEventArgs e)
        {
            p.Delta_XVisibility = Visibility.Visible;
            DeltaOnOff();
        }
        /**<summary>Toggle the header delta indicator on and off</summary>*/
        private void DeltaOffButton_Click(object sender, RoutedEventArgs e)
        {
            p.Delta_XVisibility = Visibility.Hidden;
            DeltaOnOff();
        }
        /**<summary>Select the header delta color</summary>*/
        private void DeltaOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            DeltaColor.Visibility = Visibility.Visible;
        }
        /**<summary>Select the header delta color</summary>*/
        private void DeltaOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            DeltaColor.Visibility = Visibility.Visible;
        }
        /**<summary>Deselect the header delta color</summary>*/
        private void DeltaOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            DeltaColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Deselect the header delta color</summary>*/
        private void DeltaOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            DeltaColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Toggle the header cumulative delta indicator on and off</summary>*/
        public void CumDeltaOnOff()
        {
            if (p.CumDelta_XVisibility == Visibility.Hidden)
            {
                CumDeltaOnButton.Visibility = Visibility.Visible;
                CumDeltaOffButton.Visibility = Visibility.Hidden;
            }
            else
            {
                CumDeltaOnButton.Visibility = Visibility.Hidden;
                CumDeltaOffButton.Visibility = Visibility.Visible;
            }
        }
        /**<summary>Toggle the header cumulative delta indicator on and off</summary>*/
        private void CumDeltaOnButton_Click(object sender, RoutedEventArgs e)
        {
            p.CumDelta_XVisibility = Visibility.Visible;
            CumDeltaOnOff();
        }
        /**<summary>Toggle the header cumulative delta indicator on and off</summary>*/
        private void CumDeltaOffButton_Click(object sender, RoutedEventArgs e)
        {
            p.CumDelta_XVisibility = Visibility.Hidden;
            CumDeltaOnOff();
        }
        /**<summary>Select the header cumulative delta color</summary>*/
        private void CumDeltaOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            CumDeltaColor.Visibility = Visibility.Visible;
        }
        /**<summary>Select the header cumulative delta color</summary>*/
        private void CumDeltaOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            CumDeltaColor.Visibility = Visibility.Visible;
        }
        /**<summary>Deselect the header cumulative delta color</summary>*/
        private void CumDeltaOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            CumDeltaColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Deselect the header cumulative delta color</summary>*/
        private void CumDeltaOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            CumDeltaColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Toggle the header max-min delta indicator on and off</summary>*/
        public void DeltaMinMaxOnOff()
        {
            if (p.DeltaMinMax_XVisibility == Visibility.Hidden)
            {
                DeltaMinMaxOnButton.Visibility = Visibility.Visible;
                DeltaMinMaxOffButton.Visibility = Visibility.Hidden;
            }
            else
            {
                DeltaMinMaxOnButton.Visibility = Visibility.Hidden;
                DeltaMinMaxOffButton.Visibility = Visibility.Visible;
            }
        }
        /**<summary>Toggle the header max-min delta indicator on and off</summary>*/
        private void DeltaMinMaxOnButton_Click(object sender, RoutedEventArgs e)
        {
            p.DeltaMinMax_XVisibility = Visibility.Visible;
            p.DeltaMax_XVisibility = Visibility.Visible;
            p.DeltaMin_XVisibility = Visibility.Visible;
            DeltaMinMaxOnOff();
        }
        /**<summary>Toggle the header max-min delta indicator on and off</summary>*/
        private void DeltaMinMaxOffButton_Click(object sender, RoutedEventArgs e)
        {
            p.DeltaMinMax_XVisibility = Visibility.Hidden;
            p.DeltaMax_XVisibility = Visibility.Hidden;
            p.DeltaMin_XVisibility = Visibility.Hidden;
            DeltaMinMaxOnOff();
        }
        /**<summary>Select the header max-min delta colors</summary>*/
        private void DeltaMinMaxOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            DeltaMaxColor.Visibility = Visibility.Visible;
            DeltaMinColor.Visibility = Visibility.Visible;
        }
        /**<summary>Select the header max-min delta colors</summary>*/
        private void DeltaMinMaxOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            DeltaMaxColor.Visibility = Visibility.Visible;
            DeltaMinColor.Visibility = Visibility.Visible;
        }
        /**<summary>Deselect the header max-min delta colors</summary>*/
        private void DeltaMinMaxOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            DeltaMaxColor.Visibility = Visibility.Hidden;
            DeltaMinColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Deselect the header max-min delta colors</summary>*/
        private void DeltaMinMaxOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            DeltaMaxColor.Visibility = Visibility.Hidden;
            DeltaMinColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Toggle the header date indicator on and off</summary>*/
        public void DateOnOff()
        {
            if (p.Date_XVisibility == Visibility.Hidden)
            {
                DateOnButton.Visibility = Visibility.Visible;
                DateOffButton.Visibility = Visibility.Hidden;
            }
            else
            {
                DateOnButton.Visibility = Visibility.Hidden;
                DateOffButton.Visibility = Visibility.Visible;
            }
        }
        /**<summary>Toggle the header date indicator on and off</summary>*/
        private void DateOnButton_Click(object sender, RoutedEventArgs e)
        {
            p.Date_XVisibility = Visibility.Visible;
            DateOnOff();
        }
        /**<summary>Toggle the header date indicator on and off</summary>*/
        private void DateOffButton_Click(object sender, RoutedEventArgs e)
        {
            p.Date_XVisibility = Visibility.Hidden;
            DateOnOff();
        }
        /**<summary>Select the header date color</summary>*/
        private void DateOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            DateColor.Visibility = Visibility.Visible;
        }
        /**<summary>Select the header date color</summary>*/
        private void DateOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            DateColor.Visibility = Visibility.Visible;
        }
        /**<summary>Deselect the header date color</summary>*/
        private void DateOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            DateColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Deselect the header date color</summary>*/
        private void DateOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            DateColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Toggle the header time indicator on and off</summary>*/
        public void TimeOnOff()
        {
            if (p.Time_XVisibility == Visibility.Hidden)
            {
                TimeOnButton.Visibility = Visibility.Visible;
                TimeOffButton.Visibility = Visibility.Hidden;
            }
            else
            {
                TimeOnButton.Visibility = Visibility.Hidden;
                TimeOffButton.Visibility = Visibility.Visible;
            }
        }
        /**<summary>Toggle the header time indicator on and off</summary>*/
        private void TimeOnButton_Click(object sender, RoutedEventArgs e)
        {
            p.Time_XVisibility = Visibility.Visible;
            TimeOnOff();
        }
        /**<summary>Toggle the header time indicator on and off</summary>*/
        private void TimeOffButton_Click(object sender, RoutedEventArgs e)
        {
            p.Time_XVisibility = Visibility.Hidden;
            TimeOnOff();
        }
        /**<summary>Select the header time color</summary>*/
        private void TimeOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            TimeColor.Visibility = Visibility.Visible;
        }
        /**<summary>Select the header time color</summary>*/
        private void TimeOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            TimeColor.Visibility = Visibility.Visible;
        }
        /**<summary>Deselect the header time color</summary>*/
        private void TimeOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            TimeColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Deselect the header time color</summary>*/
        private void TimeOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            TimeColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Toggle the market profile volume profile indicator on and off</summary>*/
        public void VolumesProfileOnOff()
        {
            if (p.VP_XVisibility == Visibility.Hidden)
            {
                VolumeProfileOnButton.Visibility = Visibility.Visible;
                VolumeProfileOffButton.Visibility = Visibility.Hidden;
            }
            else
            {
                VolumeProfileOnButton.Visibility = Visibility.Hidden;
                VolumeProfileOffButton.Visibility = Visibility.Visible;
            }
        }
        /**<summary>Toggle the market profile volume profile indicator on and off</summary>*/
        private void VolumeProfileOnButton_Click(object sender, RoutedEventArgs e)
        {
            p.VP_XVisibility = Visibility.Visible;
            VolumesProfileOnOff();
        }
        /**<summary>Toggle the market profile volume profile indicator on and off</summary>*/
        private void VolumeProfileOffButton_Click(object sender, RoutedEventArgs e)
        {
            p.VP_XVisibility = Visibility.Hidden;
            VolumesProfileOnOff();
        }
        /**<summary>Toggle the market profile delta profile indicator on and off</summary>*/
        public void DeltaProfileOnOff()
        {
            if (p.DP_XVisibility == Visibility.Hidden)
            {
                DeltaProfileOnButton.Visibility = Visibility.Visible;
                DeltaProfileOffButton.Visibility = Visibility.Hidden;
            }
            else
            {
                DeltaProfileOnButton.Visibility = Visibility.Hidden;
                DeltaProfileOffButton.Visibility = Visibility.Visible;
            }
        }
        /**<summary>Toggle the market profile delta profile indicator on and off</summary>*/
        private void DeltaProfileOnButton_Click(object sender, RoutedEventArgs e)
        {
            p.DP_XVisibility = Visibility.Visible;
            DeltaProfileOnOff();
        }
        /**<summary>Toggle the market profile delta profile indicator on and off</summary>*/
        private void DeltaProfileOffButton_Click(object sender, RoutedEventArgs e)
        {
            p.DP_XVisibility = Visibility.Hidden;
            DeltaProfileOnOff();
        }
        /**<summary>Select date profile</summary>*/
        private void ProfileDayButton_Click(object sender, RoutedEventArgs e)
        {
            p.Day_XVisibility = Visibility.Visible;
            p.Week_XVisibility = Visibility.Hidden;
            p.CustomStartSelected = false;
            p.CustomProfile = false;
            ProfileChartButton.Visibility = Visibility.Hidden;
            ProfileDayButton.Visibility = Visibility.Visible;
            ProfileWeekButton.Visibility = Visibility.Hidden;
            ProfileCustomButton.Visibility = Visibility.Hidden;
            WeekProfileWarning1.Visibility = Visibility.Hidden;
            WeekProfileWarning2.Visibility = Visibility.Hidden;
        }
        /**<summary>Select week profile</summary>*/
        private void ProfileWeekButton_Click(object sender, RoutedEventArgs e)
        {
            p.Week_XVisibility = Visibility.Visible;
            p.Day_XVisibility = Visibility.Hidden;
            p.CustomStartSelected = false;
            p.CustomProfile = false;
            ProfileChartButton.Visibility = Visibility.Hidden;
            ProfileDayButton.Visibility = Visibility.Hidden;
            ProfileWeekButton.Visibility = Visibility.Visible;
            ProfileCustomButton.Visibility = Visibility.Hidden;
            WeekProfileWarning1.Visibility = Visibility.Visible;
            WeekProfileWarning2.Visibility = Visibility.Visible;
        }
        /**<summary>Select custom period profile</summary>*/
        private void ProfileChartButton_Click(object sender, RoutedEventArgs e)
        {
            p.Week_XVisibility = Visibility.Hidden;
            p.Day_XVisibility = Visibility.Hidden;
            p.CustomStartSelected = false;
            p.CustomProfile = false;
            ProfileDayButton.Visibility = Visibility.Hidden;
            ProfileWeekButton.Visibility = Visibility.Hidden;
            ProfileChartButton.Visibility = Visibility.Hidden;
            ProfileCustomButton.Visibility = Visibility.Hidden;
            WeekProfileWarning1.Visibility = Visibility.Hidden;
            WeekProfileWarning2.Visibility = Visibility.Hidden;
        }
        /**<summary>Select market profile</summary>*/
        private void ProfileCustomButton_Click(object sender, RoutedEventArgs e)
        {
            p.CustomStartSelected = false;
            p.CustomProfile = true;
            ProfileChartButton.Visibility = Visibility.Hidden;
            ProfileDayButton.Visibility = Visibility.Visible;
            ProfileWeekButton.Visibility = Visibility.Visible;
            ProfileCustomButton.Visibility = Visibility.Visible;
            WeekProfileWarning1.Visibility = Visibility.Hidden;
            WeekProfileWarning2.Visibility = Visibility.Hidden;
        }
        /**<summary>Toggle the imbalance ask/bid ratio indicator on and off</summary>*/
        public void AskBidRatioOnOff()
        {
            if (p.AskBidRatio_XVisibility == Visibility.Hidden)
            {
                AskBidRatioButton.Visibility = Visibility.Visible;
            }
            else
            {
                AskBidRatioButton.Visibility = Visibility.Hidden;
            }
        }
        /**<summary>Toggle the imbalance ask/bid ratio indicator on and off</summary>*/
        private void AskBidRatioButton_Click(object sender, RoutedEventArgs e)
        {
            p.AskBidRatio_XVisibility = Visibility.Hidden;
            AskBidRatioOnOff();
        }
        /**<summary>Toggle the imbalance zero side indicator on and off</summary>*/
        public void ZeroSideOnOff()
        {
            if (p.ZeroSide_XVisibility == Visibility.Hidden)
            {
                ZeroSideButton.Visibility = Visibility.Visible;
            }
            else
            {
                ZeroSideButton.Visibility = Visibility.Hidden;
            }
        }
        /**<summary>Toggle the imbalance zero side indicator on and off</summary>*/
        private void ZeroSideButton_Click(object sender, RoutedEventArgs e)
        {
            p.ZeroSide_XVisibility = Visibility.Visible;
            ZeroSideOnOff();
        }
        /**<summary>Toggle the imbalance ask bars above bid indicator on and off</summary>*/
        public void PriceAskEqualBidOnOff()
        {
            if (p.PriceAskEqualBid_XVisibility == Visibility.Hidden)
            {
                PriceAskEqualBidButton.Visibility = Visibility.Visible;
            }
            else
            {
                PriceAskEqualBidButton.Visibility = Visibility.Hidden;
            }
        }
        /**<summary>Toggle the imbalance ask bars above bid indicator on and off</summary>*/
        private void PriceAskEqualBidButton_Click(object sender, RoutedEventArgs e)
        {
            p.PriceAskEqualBid_XVisibility = Visibility.Hidden;
            PriceAskEqualBidOnOff();
        }
        /**<summary>Toggle the imbalance ask bars above bid indicator on and off</summary>*/
        public void PriceAskAboveBidOnOff()
        {
            if (p.PriceAskAboveBid_XVisibility == Visibility.Hidden)
            {
                PriceAskAboveBidButton.Visibility = Visibility.Visible;
            }
            else
            {
                PriceAskAboveBidButton.Visibility = Visibility.Hidden;
            }
        }
        /**<summary>Toggle the imbalance ask bars above bid indicator on and off</summary>*/
        private void PriceAskAboveBidButton_Click(object sender, RoutedEventArgs e)
        {
            p.PriceAskAboveBid_XVisibility = Visibility.Hidden;
            PriceAskAboveBidOnOff();
        }
        /**<summary>Update the value shown when sliding the minors slider</summary>*/
        private void MinorSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            MinorValue.Text = Convert.ToString(Math.Round(MinorSlider.Value, 0));
        }
        /**<summary>Check the imbalance textbox value and correct outside bounds input</summary>*/
        private void MinorValue_IsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool checkIsOkey = true;
            bool hasChanged = false;
            int MinorMinVal = 1;
            int MinorMaxVal = 20;
            try
            {
                int numMinor = Convert.ToInt32(MinorValue.Text);
                if (numMinor < MinorMinVal)
                {
                    MinorValue.Text = Convert.ToString(MinorMinVal);
                    checkIsOkey = false;
                    hasChanged = true;
                }
                else if (numMinor > MinorMaxVal)
                {
                    MinorValue.Text = Convert.ToString(MinorMaxVal);
                    checkIsOkey = false;
                    hasChanged = true;
                }
            }
            catch
            {
                MinorValue.Text = Convert.ToString(p.MinorVal);
                checkIsOkey = false;
                hasChanged = true;
            }
            if (checkIsOkey)
            {
                p.MinorVal = Convert.ToInt32(MinorValue.Text);
                MinorSlider.Value = p.MinorVal;
            }
            if (hasChanged)
            {
                MessageBoxResult resultMessage;
                resultMessage = MessageBox.Show("Value outside allowed range. \n" +
                                                "Imbalance minors indicator not updated. \n" +
                                                "Accepted minors values will restart application. '\n" +
                                                "( " + MinorMinVal + " to " + MinorMaxVal + " )", "Alert", MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);
            }
        }
        /**<summary>Update the value shown when sliding the minors slider</summary>*/
        private void MajorSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            MajorValue.Text = Convert.ToString(Math.Round(MajorSlider.Value, 0));
        }
        /**<summary>Check the imbalance textbox value and correct outside bounds input</summary>*/
        private void MajorValue_IsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool checkIsOkey = true;
            bool hasChanged = false;
            int MajorMinVal = 5;
            int MajorMaxVal = 40;
            try
            {
                int numMajor = Convert.ToInt32(MajorValue.Text);
                numMajor = Convert.ToInt32(MajorValue.Text);
                if (numMajor < MajorMinVal)
                {
                    MajorValue.Text = Convert.ToString(MajorMinVal);
                    checkIsOkey = false;
                    hasChanged = true;
                }
                else if (numMajor > MajorMaxVal)
                {
                    MajorValue.Text = Convert.ToString(MajorMaxVal);
                    checkIsOkey = false;
                    hasChanged = true;
                }
            }
            catch
            {
                MajorValue.Text = Convert.ToString(p.MajorVal);
                checkIsOkey = false;
                hasChanged = true;
            }
            if (checkIsOkey)
            {
                p.MajorVal = Convert.ToInt32(MajorValue.Text);
                MajorSlider.Value = p.MajorVal;
            }
            if (hasChanged)
            {
                MessageBoxResult resultMessage;
                resultMessage = MessageBox.Show("Value outside allowed range. \n" +
                                                "Imbalance majors indicator not updated.\n" +
                                                "Accepted majors value will restart application. '\n" +
                                                "( " + MajorMinVal + " to " + MajorMaxVal + " )", "Alert", MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);
            }
        }
        /**<summary>Update the value shown when sliding the ratio slider</summary>*/
        private void RatioSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            RatioValue.Text = Convert.ToString(Math.Round(RatioSlider.Value, 1));
        }
        /**<summary>Check the imbalance textbox value and correct outside bounds input</summary>*/
        private void RatioValue_IsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool checkIsOkey = true;
            bool hasChanged = false;
            double numRatio;
            double RatioMinVal = 1.2;
            double RatioMaxVal = 10.0;
            try
            {
                numRatio = Convert.ToDouble(RatioValue.Text);
                if (numRatio < RatioMinVal)
                {
                    RatioValue.Text = Convert.ToString(RatioMinVal);
                    checkIsOkey = false;
                    hasChanged = true;
                }
                else if (numRatio > RatioMaxVal)
                {
                    RatioValue.Text = Convert.ToString(RatioMaxVal);
                    checkIsOkey = false;
                    hasChanged = true;
                }
            }
            catch
            {
                RatioValue.Text = Convert.ToString(p.BidAskRatio);
                checkIsOkey = false;
                hasChanged = true;
            }
            if (checkIsOkey)
            {
                p.BidAskRatio = Convert.ToDouble(RatioValue.Text);
                RatioSlider.Value = p.BidAskRatio;
            }
            if (hasChanged)
            {
                MessageBoxResult resultMessage;
                resultMessage = MessageBox.Show("Value outside allowed range. \n" +
                                                "Imbalance ratio indicator not updated. \n" +
                                                "Accepted ratio values will restart application. '\n" +
                                                "( " + RatioMinVal + " to " + RatioMaxVal + " )", "Alert", MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);
            }
        }
        /**<summary>Toggle the imbalance indicator on and off</summary>*/
        public void ActivateOnChartOnOff()
        {
            if (p.Imbalance_ChartVisibility == Visibility.Hidden)
            {
                ActivateOnChartButton.Visibility = Visibility.Visible;
            }
            else
            {
                ActivateOnChartButton.Visibility = Visibility.Hidden;
            }
        }
        /**<summary>Toggle the imbalance indicator on and off</summary>*/
        private void ActivateOnChartButton_Click(object sender, RoutedEventArgs e)
        {
            p.Imbalance_ChartVisibility = Visibility.Visible;
            ActivateOnChartOnOff();
        }
        /**<summary>Toggle the unfinished auction ask/bid ratio indicator on and off</summary>*/
        public void UnfAskBidRatioOnOff()
        {
            if (p.AskBidRatio_XVisibility == Visibility.Hidden)
            {
                AltAskBidRatioButton.Visibility = Visibility.Visible;
            }
            else
            {
                AltAskBidRatioButton.Visibility = Visibility.Hidden;
            }
        }
        /**<summary>Toggle the unfinished auction ask/bid ratio indicator on and off</summary>*/
        private void AltAskBidRatioButton_Click(object sender, RoutedEventArgs e)
        {
            p.AskBidRatio_XVisibility = Visibility.Hidden;
            UnfAskBidRatioOnOff();
        }
        /**<summary>Toggle the unfinished auction zero side indicator on and off</summary>*/
        public void UnfZeroSideOnOff()
        {
            if (p.ZeroSide_XVisibility == Visibility.Hidden)
            {
                AltZeroSideButton.Visibility = Visibility.Visible;
            }
            else
            {
                AltZeroSideButton.Visibility = Visibility.Hidden;
            }
        }
        /**<summary>Toggle the unfinished auction zero side indicator on and off</summary>*/
        private void AltZeroSideButton_Click(object sender, RoutedEventArgs e)
        {
            p.ZeroSide_XVisibility = Visibility.Visible;
            UnfZeroSideOnOff();
        }
        /**<summary>Toggle the unfinished auction ask bars above bid indicator on and off</summary>*/
        public void UnfPriceAskEqualBidOnOff()
        {
            if (p.PriceAskEqualBid_XVisibility == Visibility.Hidden)
            {
                AltPriceAskEqualBidButton.Visibility = Visibility.Visible;
            }
            else
            {
                AltPriceAskEqualBidButton.Visibility = Visibility.Hidden;
            }
        }
        /**<summary>Toggle the unfinished auction ask bars above bid indicator on and off</summary>*/
        private void AltPriceAskEqualBidButton_Click(object sender, RoutedEventArgs e)
        {
            p.PriceAskEqualBid_XVisibility = Visibility.Hidden;
            UnfPriceAskEqualBidOnOff();
        }
        /**<summary>Toggle the unfinished auction ask bars above bid indicator on and off</summary>*/
        public void UnfPriceAskAboveBidOnOff()
        {
            if (p.PriceAskAboveBid_XVisibility == Visibility.Hidden)
            {
                AltPriceAskAboveBidButton.Visibility = Visibility.Visible;
            }
            else
            {
                AltPriceAskAboveBidButton.Visibility = Visibility.Hidden;
            }
        }
        /**<summary>Toggle the unfinished auction ask bars above bid indicator on and off</summary>*/
        private void AltPriceAskAboveBidButton_Click(object sender, RoutedEventArgs e)
        {
            p.PriceAskAboveBid_XVisibility = Visibility.Hidden;
            UnfPriceAskAboveBidOnOff();
        }
        /**<summary>Update the value shown when sliding the minors slider</summary>*/
        private void AltMinorSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            AltMinorValue.Text = Convert.ToString(Math.Round(AltMinorSlider.Value, 0));
        }
        /**<summary>Check the unfinished auction textbox value and correct outside bounds input</summary>*/
        private void AltMinorValue_IsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool checkIsOkey = true;
            bool hasChanged = false;
            int MinorMinVal = 1;
            int MinorMaxVal = 20;
            try
            {
                int numMinor = Convert.ToInt32(AltMinorValue.Text);
                if (numMinor < MinorMinVal)
                {
                    AltMinorValue.Text = Convert.ToString(MinorMinVal);
                    checkIsOkey = false;
                    hasChanged = true;
                }
                else if (numMinor > MinorMaxVal)
                {
                    AltMinorValue.Text = Convert.ToString(MinorMaxVal);
                    checkIsOkey = false;
                    hasChanged = true;
                }
            }
            catch
            {
                AltMinorValue.Text = Convert.ToString(p.UnfMinorVal);
                checkIsOkey = false;
                hasChanged = true;
            }
            if (checkIsOkey)
            {
                p.UnfMinorVal = Convert.ToInt32(AltMinorValue.Text);
                AltMinorSlider.Value = p.UnfMinorVal;
                UnfMinorSlider.Value = p.UnfMinorVal;
                UnfMinorValue.Text = Convert.ToString(p.UnfMinorVal);
                p.WriteBackSettings();
            }
            if (hasChanged)
            {
                MessageBoxResult resultMessage;
                resultMessage = MessageBox.Show("Value outside allowed range. \n" +
                                                "Imbalance minors indicator not updated. \n" +
                                                "Accepted minors values will restart application. '\n" +
                                                "( " + MinorMinVal + " to " + MinorMaxVal + " )", "Alert", MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);
            }
        }
        /**<summary>Update the value shown when sliding the minors slider</summary>*/
        private void AltMajorSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            AltMajorValue.Text = Convert.ToString(Math.Round(AltMajorSlider.Value, 0));
        }
        /**<summary>Check the unfinished auction textbox value and correct outside bounds input</summary>*/
        private void AltMajorValue_IsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool checkIsOkey = true;
            bool hasChanged = false;
            int MajorMinVal = 5;
            int MajorMaxVal = 40;
            try
            {
                int numMajor = Convert.ToInt32(AltMajorValue.Text);
                if (numMajor < MajorMinVal)
                {
                    AltMajorValue.Text = Convert.ToString(MajorMinVal);
                    checkIsOkey = false;
                    hasChanged = true;
                }
                else if (numMajor > MajorMaxVal)
                {
                    AltMajorValue.Text = Convert.ToString(MajorMaxVal);
                    checkIsOkey = false;
                    hasChanged = true;
                }
            }
            catch
            {
                AltMajorValue.Text = Convert.ToString(p.UnfMajorVal);
                checkIsOkey = false;
                hasChanged = true;
            }
            if (checkIsOkey)
            {
                p.UnfMajorVal = Convert.ToInt32(AltMajorValue.Text);
                AltMajorSlider.Value = p.UnfMajorVal;
                UnfMajorSlider.Value = p.UnfMajorVal;
                UnfMajorValue.Text = Convert.ToString(p.UnfMajorVal);
                p.WriteBackSettings();
            }
            if (hasChanged)
            {
                MessageBoxResult resultMessage;
                resultMessage = MessageBox.Show("Value outside allowed range. \n" +
                                                "Imbalance majors indicator not updated.\n" +
                                                "Accepted majors value will restart application. '\n" +
                                                "( " + MajorMinVal + " to " + MajorMaxVal + " )", "Alert", MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);
            }
        }
        /**<summary>Update the value shown when sliding the ratio slider</summary>*/
        private void AltRatioSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            AltRatioValue.Text = Convert.ToString(Math.Round(AltRatioSlider.Value, 1));
        }
        /**<summary>Check the unfinished auction textbox value and correct outside bounds input</summary>*/
        private void AltRatioValue_IsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool checkIsOkey = true;
            bool hasChanged = false;
            double numRatio;
            double RatioMinVal = 1.2;
            double RatioMaxVal = 10.0;
            try
            {
                numRatio = Convert.ToDouble(AltRatioValue.Text);
                if (numRatio < RatioMinVal)
                {
                    AltRatioValue.Text = Convert.ToString(RatioMinVal);
                    checkIsOkey = false;
                    hasChanged = true;
                }
                else if (numRatio > RatioMaxVal)
                {
                    AltRatioValue.Text = Convert.ToString(RatioMaxVal);
                    checkIsOkey = false;
                    hasChanged = true;
                }
            }
            catch
            {
                AltRatioValue.Text = Convert.ToString(p.UnfBidAskRatio);
                checkIsOkey = false;
                hasChanged = true;
            }
            if (checkIsOkey)
            {
                p.UnfBidAskRatio = Convert.ToDouble(AltRatioValue.Text);
                AltRatioSlider.Value = p.UnfBidAskRatio;
                RatioSlider.Value = p.UnfBidAskRatio;
                RatioValue.Text = Convert.ToString(p.UnfBidAskRatio);
                p.WriteBackSettings();
            }
            if (hasChanged)
            {
                MessageBoxResult resultMessage;
                resultMessage = MessageBox.Show("Value outside allowed range. \n" +
                                                "Imbalance ratio indicator not updated. \n" +
                                                "Accepted ratio values will restart application. '\n" +
                                                "( " + RatioMinVal + " to " + RatioMaxVal + " )", "Alert", MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);
            }
        }
        /**<summary>Toggle the unfinished auction imbalance indicator on and off</summary>*/
        public void UnfActivateOnChartOnOff()
        {
            if (p.Imbalance_ChartVisibility == Visibility.Hidden)
            {
                AltActivateOnChartButton.Visibility = Visibility.Visible;
                UnfActivateOnChartButton.Visibility = Visibility.Visible;
            }
            else
            {
                AltActivateOnChartButton.Visibility = Visibility.Hidden;
                UnfActivateOnChartButton.Visibility = Visibility.Hidden;
            }
        }
        /**<summary>Toggle the unfinished auction imbalance indicator on and off</summary>*/
        private void AltActivateOnChartButton_Click(object sender, RoutedEventArgs e)
        {
            p.Imbalance_ChartVisibility = Visibility.Visible;
            UnfActivateOnChartOnOff();
        }
        /**<summary>Update the value shown when sliding the minors slider</summary>*/
        private void UnfMinorSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            UnfMinorValue.Text = Convert.ToString(Math.Round(UnfMinorSlider.Value, 0));
        }
        /**<summary>Check the unfinished auction textbox value and correct outside bounds input</summary>*/
        private void UnfMinorValue_IsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool checkIsOkey = true;
            bool hasChanged = false;
            int MinorMinVal = 1;
            int MinorMaxVal = 20;
            try
            {
                int numMinor = Convert.ToInt32(UnfMinorValue.Text);
                if (numMinor < MinorMinVal)
                {
                    UnfMinorValue.Text = Convert.ToString(MinorMinVal);
                    checkIsOkey = false;
                    hasChanged = true;
                }
                else if (numMinor > MinorMaxVal)
                {
                    UnfMinorValue.Text = Convert.ToString(MinorMaxVal);
                    checkIsOkey = false;
                    hasChanged = true;
                }
            }
            catch
            {
                UnfMinorValue.Text = Convert.ToString(p.UnfMinorVal);
                checkIsOkey = false;
                hasChanged = true;
            }
            if (checkIsOkey)
            {
                p.UnfMinorVal = Convert.ToInt32(UnfMinorValue.Text);
                UnfMinorSlider.Value = p.UnfMinorVal;
                AltMinorValue.Text = Convert.ToString(p.UnfMinorVal);
                AltMinorSlider.Value = p.UnfMinorVal;
                p.WriteBackSettings();
            }
            if (hasChanged)
            {
                MessageBoxResult resultMessage;
                resultMessage = MessageBox.Show("Value outside allowed range. \n" +
                                                "Imbalance minors indicator not updated. \n" +
                                                "Accepted minors values will restart application. '\n" +
                                                "( " + MinorMinVal + " to " + MinorMaxVal + " )", "Alert", MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);
            }
        }
        /**<summary>Update the value shown when sliding the minors slider</summary>*/
        private void UnfMajorSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            UnfMajorValue.Text = Convert.ToString(Math.Round(UnfMajorSlider.Value, 0));
        }
        /**<summary>Check the unfinished auction textbox value and correct outside bounds input</summary>*/
        private void UnfMajorValue_IsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool checkIsOkey = true;
            bool hasChanged = false;
            int MajorMinVal = 5;
            int MajorMaxVal = 40;
            try
            {
                int numMajor = Convert.ToInt32(UnfMajorValue.Text);
                if (numMajor < MajorMinVal)
                {
                    UnfMajorValue.Text = Convert.ToString(MajorMinVal);
                    checkIsOkey = false;
                    hasChanged = true;
                }
                else if (numMajor > MajorMaxVal)
                {
                    UnfMajorValue.Text = Convert.ToString(MajorMaxVal);
                    checkIsOkey = false;
                    hasChanged = true;
                }
            }
            catch
            {
                UnfMajorValue.Text = Convert.ToString(p.UnfMajorVal);
                checkIsOkey = false;
                hasChanged = true;
            }
            if (checkIsOkey)
            {
                p.UnfMajorVal = Convert.ToInt32(UnfMajorValue.Text);
                UnfMajorSlider.Value = p.UnfMajorVal;
                AltMajorValue.Text = Convert.ToString(p.UnfMajorVal);
                AltMajorSlider.Value = p.UnfMajorVal;
                p.WriteBackSettings();
            }
            if (hasChanged)
            {
                MessageBoxResult resultMessage;
                resultMessage = MessageBox.Show("Value outside allowed range. \n" +
                                                "Imbalance majors indicator not updated.\n" +
                                                "Accepted majors value will restart application. '\n" +
                                                "( " + MajorMinVal + " to " + MajorMaxVal + " )", "Alert", MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);
            }
        }
        /**<summary>Toggle the unfinished auction indicator on and off</summary>*/
        public void UnfMajorWarningOnOff()
        {
            if (p.UnfMajorWarning_XVisibility == Visibility.Hidden)
            {
                UnfMajorWarning.BorderBrush = Brushes.LightGray;
                UnfMajorWarning.BorderThickness = new Thickness(1);
                UnfMajorWarning.Padding = new Thickness(9, 5, 9, 5);
                UnfMajorWarning.FontWeight = FontWeights.Normal;
                UnfMajorWarning.FontSize = 11;
                UnfMajorWarning.Width = 320;
                UnfMajorWarning.Height = 40;
                UnfMajorWarning.Background = Brushes.WhiteSmoke;
                UnfMajorWarning.Foreground = Brushes.DarkGray;
                UnfMajorWarning.HorizontalContentAlignment = HorizontalAlignment.Center;
                UnfMajorWarning.Content = "Click to toggle low auctions indicator on - recomended to Unfinished Aution minor = 1";
                UnfActivateOnChartButton.Visibility = Visibility.Visible;
            }
            else
            {
                UnfMajorWarning.BorderBrush = Brushes.LightGray;
                UnfMajorWarning.BorderThickness = new Thickness(1);
                UnfMajorWarning.Padding = new Thickness(10, 10, 10, 10);
                UnfMajorWarning.FontWeight = FontWeights.Bold;
                UnfMajorWarning.FontSize = 15;
                UnfMajorWarning.Width = 450;
                UnfMajorWarning.Height = 50;
                UnfMajorWarning.Background = Brushes.WhiteSmoke;
                UnfMajorWarning.Foreground = Brushes.DarkGray;
                UnfMajorWarning.HorizontalContentAlignment = HorizontalAlignment.Center;
                UnfMajorWarning.Content = "Consider setting Unfinished Auction minor to 1 and its major to reduce\r\noutside imbalances. Then set market to 'Low Auction'";
                UnfActivateOnChartButton.Visibility = Visibility.Hidden;
            }
        }
        /**<summary>Toggle the unfinished auction indicator on and off</summary>*/
        private void UnfActivateOnChartButton_Click(object sender, RoutedEventArgs e)
        {
            p.UnfMajorWarning_XVisibility = Visibility.Visible;
            UnfMajorWarningOnOff();
        }
        /**<summary>Toggle the low imbalances indicator on and off</summary>*/
        public void Footer_VolumesHistOnOff()
        {
            if (p.Volumes_YVisibility == Visibility.Hidden)
            {
                Footer_VolumesHistOnButton.Visibility = Visibility.Visible;
                Footer_VolumesHistOffButton.Visibility = Visibility.Hidden;
            }
            else
            {
                Footer_VolumesHistOnButton.Visibility = Visibility.Hidden;
                Footer_VolumesHistOffButton.Visibility = Visibility.Visible;
            }
        }
        /**<summary>Toggle the low imbalances indicator on and off</summary>*/
        private void Footer_VolumesHistOnButton_Click(object sender, RoutedEventArgs e)
        {
            p.Volumes_YVisibility = Visibility.Visible;
            Footer_VolumesHistOnOff();
        }
        /**<summary>Toggle the low imbalances indicator on and off</summary>*/
        private void Footer_VolumesHistOffButton_Click(object sender, RoutedEventArgs e)
        {
            p.Volumes_YVisibility = Visibility.Hidden;
            Footer_VolumesHistOnOff();
        }
        /**<summary>Select the low imbalances  color</summary>*/
        private void Footer_VolumesHistOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            VolumesColor.Visibility = Visibility.Visible;
        }
        /**<summary>Select the low imbalances  color</summary>*/
        private void Footer_VolumesHistOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            VolumesColor.Visibility = Visibility.Visible;
        }
        /**<summary>Deselect the low imbalances  color</summary>*/
        private void Footer_VolumesHistOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            VolumesColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Deselect the low imbalances  color</summary>*/
        private void Footer_VolumesHistOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            VolumesColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Toggle the low imbalances volume indicator on and off</summary>*/
        public void Footer_VolumesOnOff()
        {
            if (p.Volumes_YHVisibility == Visibility.Hidden)
            {
                Footer_VolumesOnButton.Visibility = Visibility.Visible;
                Footer_VolumesOffButton.Visibility = Visibility.Hidden;
            }
            else
            {
                Footer_VolumesOnButton.Visibility = Visibility.Hidden;
                Footer_VolumesOffButton.Visibility = Visibility.Visible;
            }
        }
        /**<summary>Toggle the low imbalances volume indicator on and off</summary>*/
        private void Footer_VolumesOnButton_Click(object sender, RoutedEventArgs e)
        {
            p.Volumes_YHVisibility = Visibility.Visible;
            Footer_VolumesOnOff();
        }
        /**<summary>Toggle the low imbalances volume indicator on and off</summary>*/
        private void Footer_VolumesOffButton_Click(object sender, RoutedEventArgs e)
        {
            p.Volumes_YHVisibility = Visibility.Hidden;
            Footer_VolumesOnOff();
        }
        /**<summary>Select the low imbalances  color</summary>*/
        private void Footer_VolumesOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            VolumesColor.Visibility = Visibility.Visible;
        }
        /**<summary>Select the low imbalances  color</summary>*/
        private void Footer_VolumesOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            VolumesColor.Visibility = Visibility.Visible;
        }
        /**<summary>Deselect the low imbalances  color</summary>*/
        private void Footer_VolumesOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            VolumesColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Deselect the low imbalances  color</summary>*/
        private void Footer_VolumesOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            VolumesColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Toggle the low imbalances delta indicator on and off</summary>*/
        public void Footer_DeltaHistOnOff()
        {
            if (p.Delta_YVisibility == Visibility.Hidden)
            {
                Footer_DeltaHistOnButton.Visibility = Visibility.Visible;
                Footer_DeltaHistOffButton.Visibility = Visibility.Hidden;
            }
            else
            {
                Footer_DeltaHistOnButton.Visibility = Visibility.Hidden;
                Footer_DeltaHistOffButton.Visibility = Visibility.Visible;
            }
        }
        /**<summary>Toggle the low imbalances delta indicator on and off</summary>*/
        private void Footer_DeltaHistOnButton_Click(object sender, RoutedEventArgs e)
        {
            p.Delta_YVisibility = Visibility.Visible;
            Footer_DeltaHistOnOff();
        }
        /**<summary>Toggle the low imbalances delta indicator on and off</summary>*/
        private void Footer_DeltaHistOffButton_Click(object sender, RoutedEventArgs e)
        {
            p.Delta_YVisibility = Visibility.Hidden;
            Footer_DeltaHistOnOff();
        }
        /**<summary>Select the low imbalances  color</summary>*/
        private void Footer_DeltaHistOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            DeltaColor.Visibility = Visibility.Visible;
        }
        /**<summary>Select the low imbalances  color</summary>*/
        private void Footer_DeltaHistOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            DeltaColor.Visibility = Visibility.Visible;
        }
        /**<summary>Deselect the low imbalances  color</summary>*/
        private void Footer_DeltaHistOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            DeltaColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Deselect the low imbalances  color</summary>*/
        private void Footer_DeltaHistOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            DeltaColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Toggle the low imbalances delta indicator on and off</summary>*/
        public void Footer_DeltaOnOff()
        {
            if (p.Delta_YHVisibility == Visibility.Hidden)
            {
                Footer_DeltaOnButton.Visibility = Visibility.Visible;
                Footer_DeltaOffButton.Visibility = Visibility.Hidden;
            }
            else
            {
                Footer_DeltaOnButton.Visibility = Visibility.Hidden;
                Footer_DeltaOffButton.Visibility = Visibility.Visible;
            }
        }
        /**<summary>Toggle the low imbalances delta indicator on and off</summary>*/
        private void Footer_DeltaOnButton_Click(object sender, RoutedEventArgs e)
        {
            p.Delta_YHVisibility = Visibility.Visible;
            Footer_DeltaOnOff();
        }
        /**<summary>Toggle the low imbalances delta indicator on and off</summary>*/
        private void Footer_DeltaOffButton_Click(object sender, RoutedEventArgs e)
        {
            p.Delta_YHVisibility = Visibility.Hidden;
            Footer_DeltaOnOff();
        }
        /**<summary>Select the low imbalances  color</summary>*/
        private void Footer_DeltaOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            DeltaColor.Visibility = Visibility.Visible;
        }
        /**<summary>Select the low imbalances  color</summary>*/
        private void Footer_DeltaOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            DeltaColor.Visibility = Visibility.Visible;
        }
        /**<summary>Deselect the low imbalances  color</summary>*/
        private void Footer_DeltaOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            DeltaColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Deselect the low imbalances  color</summary>*/
        private void Footer_DeltaOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            DeltaColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Toggle the low imbalances cumulative delta indicator on and off</summary>*/
        public void Footer_CumDeltaHistOnOff()
        {
            if (p.CumDelta_YVisibility == Visibility.Hidden)
            {
                Footer_CumDeltaHistOnButton.Visibility = Visibility.Visible;
                Footer_CumDeltaHistOffButton.Visibility = Visibility.Hidden;
            }
            else
            {
                Footer_CumDeltaHistOnButton.Visibility = Visibility.Hidden;
                Footer_CumDeltaHistOffButton.Visibility = Visibility.Visible;
            }
        }
        /**<summary>Toggle the low imbalances cumulative delta indicator on and off</summary>*/
        private void Footer_CumDeltaHistOnButton_Click(object sender, RoutedEventArgs e)
        {
            p.CumDelta_YVisibility = Visibility.Visible;
            Footer_CumDeltaHistOnOff();
        }
        /**<summary>Toggle the low imbalances cumulative delta indicator on and off</summary>*/
        private void Footer_CumDeltaHistOffButton_Click(object sender, RoutedEventArgs e)
        {
            p.CumDelta_YVisibility = Visibility.Hidden;
            Footer_CumDeltaHistOnOff();
        }
        /**<summary>Select the low imbalances  color</summary>*/
        private void Footer_CumDeltaHistOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            CumDeltaColor.Visibility = Visibility.Visible;
        }
        /**<summary>Select the low imbalances  color</summary>*/
        private void Footer_CumDeltaHistOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            CumDeltaColor.Visibility = Visibility.Visible;
        }
        /**<summary>Deselect the low imbalances  color</summary>*/
        private void Footer_CumDeltaHistOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            CumDeltaColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Deselect the low imbalances  color</summary>*/
        private void Footer_CumDeltaHistOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            CumDeltaColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Toggle the low imbalances cumulative delta indicator on and off</summary>*/
        public void Footer_CumDeltaOnOff()
        {
            if (p.CumDelta_YHVisibility == Visibility.Hidden)
            {
                Footer_CumDeltaOnButton.Visibility = Visibility.Visible;
                Footer_CumDeltaOffButton.Visibility = Visibility.Hidden;
            }
            else
            {
                Footer_CumDeltaOnButton.Visibility = Visibility.Hidden;
                Footer_CumDeltaOffButton.Visibility = Visibility.Visible;
            }
        }
        /**<summary>Toggle the low imbalances cumulative delta indicator on and off</summary>*/
        private void Footer_CumDeltaOnButton_Click(object sender, RoutedEventArgs e)
        {
            p.CumDelta_YHVisibility = Visibility.Visible;
            Footer_CumDeltaOnOff();
        }
        /**<summary>Toggle the low imbalances cumulative delta indicator on and off</summary>*/
        private void Footer_CumDeltaOffButton_Click(object sender, RoutedEventArgs e)
        {
            p.CumDelta_YHVisibility = Visibility.Hidden;
            Footer_CumDeltaOnOff();
        }
        /**<summary>Select the low imbalances  color</summary>*/
        private void Footer_CumDeltaOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            CumDeltaColor.Visibility = Visibility.Visible;
        }
        /**<summary>Select the low imbalances  color</summary>*/
        private void Footer_CumDeltaOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            CumDeltaColor.Visibility = Visibility.Visible;
        }
        /**<summary>Deselect the low imbalances  color</summary>*/
        private void Footer_CumDeltaOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            CumDeltaColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Deselect the low imbalances  color</summary>*/
        private void Footer_CumDeltaOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            CumDeltaColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Toggle the low imbalances max-min delta indicator on and off</summary>*/
        public void Footer_DeltaMinMaxOnOff()
        {
            if (p.DeltaMinMax_YVisibility == Visibility.Hidden)
            {
                Footer_DeltaMinMaxOnButton.Visibility = Visibility.Visible;
                Footer_DeltaMinMaxOffButton.Visibility = Visibility.Hidden;
            }
            else
            {
                Footer_DeltaMinMaxOnButton.Visibility = Visibility.Hidden;
                Footer_DeltaMinMaxOffButton.Visibility = Visibility.Visible;
            }
        }
        /**<summary>Toggle the low imbalances max-min delta indicator on and off</summary>*/
        private void Footer_DeltaMinMaxOnButton_Click(object sender, RoutedEventArgs e)
        {
            p.DeltaMinMax_YVisibility = Visibility.Visible;
            p.DeltaMax_YVisibility = Visibility.Visible;
            p.DeltaMin_YVisibility = Visibility.Visible;
            Footer_DeltaMinMaxOnOff();
        }
        /**<summary>Toggle the low imbalances max-min delta indicator on and off</summary>*/
        private void Footer_DeltaMinMaxOffButton_Click(object sender, RoutedEventArgs e)
        {
            p.DeltaMinMax_YVisibility = Visibility.Hidden;
            p.DeltaMax_YVisibility = Visibility.Hidden;
            p.DeltaMin_YVisibility = Visibility.Hidden;
            Footer_DeltaMinMaxOnOff();
        }
        /**<summary>Select the low imbalances max-min delta colors</summary>*/
        private void Footer_DeltaMinMaxOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            DeltaMaxColor.Visibility = Visibility.Visible;
            DeltaMinColor.Visibility = Visibility.Visible;
        }
        /**<summary>Select the low imbalances max-min delta colors</summary>*/
        private void Footer_DeltaMinMaxOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            DeltaMaxColor.Visibility = Visibility.Visible;
            DeltaMinColor.Visibility = Visibility.Visible;
        }
        /**<summary>Deselect the low imbalances max-min delta colors</summary>*/
        private void Footer_DeltaMinMaxOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            DeltaMaxColor.Visibility = Visibility.Hidden;
            DeltaMinColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Deselect the low imbalances max-min delta colors</summary>*/
        private void Footer_DeltaMinMaxOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            DeltaMaxColor.Visibility = Visibility.Hidden;
            DeltaMinColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Toggle the low imbalances date indicator on and off</summary>*/
        public void Footer_DateOnOff()
        {
            if (p.Date_YVisibility == Visibility.Hidden)
            {
                Footer_DateOnButton.Visibility = Visibility.Visible;
                Footer_DateOffButton.Visibility = Visibility.Hidden;
            }
            else
            {
                Footer_DateOnButton.Visibility = Visibility.Hidden;
                Footer_DateOffButton.Visibility = Visibility.Visible;
            }
        }
        /**<summary>Toggle the low imbalances date indicator on and off</summary>*/
        private void Footer_DateOnButton_Click(object sender, RoutedEventArgs e)
        {
            p.Date_YVisibility = Visibility.Visible;
            Footer_DateOnOff();
        }
        /**<summary>Toggle the low imbalances date indicator on and off</summary>*/
        private void Footer_DateOffButton_Click(object sender, RoutedEventArgs e)
        {
            p.Date_YVisibility = Visibility.Hidden;
            Footer_DateOnOff();
        }
        /**<summary>Select the low imbalances  color</summary>*/
        private void Footer_DateOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            DateColor.Visibility = Visibility.Visible;
        }
        /**<summary>Select the low imbalances  color</summary>*/
        private void Footer_DateOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            DateColor.Visibility = Visibility.Visible;
        }
        /**<summary>Deselect the low imbalances  color</summary>*/
        private void Footer_DateOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            DateColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Deselect the low imbalances  color</summary>*/
        private void Footer_DateOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            DateColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Toggle the low imbalances time indicator on and off</summary>*/
        public void Footer_TimeOnOff()
        {
            if (p.Time_YVisibility == Visibility.Hidden)
            {
                Footer_TimeOnButton.Visibility = Visibility.Visible;
                Footer_TimeOffButton.Visibility = Visibility.Hidden;
            }
            else
            {
                Footer_TimeOnButton.Visibility = Visibility.Hidden;
                Footer_TimeOffButton.Visibility = Visibility.Visible;
            }
        }
        /**<summary>Toggle the low imbalances time indicator on and off</summary>*/
        private void Footer_TimeOnButton_Click(object sender, RoutedEventArgs e)
        {
            p.Time_YVisibility = Visibility.Visible;
            Footer_TimeOnOff();
        }
        /**<summary>Toggle the low imbalances time indicator on and off</summary>*/
        private void Footer_TimeOffButton_Click(object sender, RoutedEventArgs e)
        {
            p.Time_YVisibility = Visibility.Hidden;
            Footer_TimeOnOff();
        }
    }
}
