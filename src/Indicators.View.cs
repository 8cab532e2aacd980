/*
 * Builds the Indicators window in code. Seven tab buttons run along the top, and seven pages share
 * one grid cell below them, so the pages lie over one another; each page is a canvas holding a
 * wrapping panel of controls. Each control is hooked to this class's handlers as it is created.
 * Its caption comes from its own name through ToCaption, so renaming a field changes its text. The
 * fields stay null until InitializeComponent runs.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SolreRa
{
    public partial class Indicators
    {
        internal Button AboutButton, HeaderIndicatorsButton, ImbalanceButton, MarketProfileButton, AltImbalanceButton, UnfinishedAuctionButton, FooterIndicatorsButton;
        internal Canvas HeaderIndicatorsCanvas, MarketProfileCanvas, ImbalanceCanvas, AltImbalanceCanvas, UnfinishedAuctionCanvas, FooterIndicatorsCanvas, AboutIndicatorsCanvas;
        internal Button VolumesOnButton, VolumesOffButton, DeltaOnButton, DeltaOffButton, CumDeltaOnButton, CumDeltaOffButton;
        internal Button DeltaMinMaxOnButton, DeltaMinMaxOffButton, DateOnButton, DateOffButton, TimeOnButton, TimeOffButton;
        internal Label VolumesColor, DeltaColor, CumDeltaColor, DeltaMaxColor, DeltaMinColor, DateColor, TimeColor;
        internal Button VolumeProfileOnButton, VolumeProfileOffButton, DeltaProfileOnButton, DeltaProfileOffButton;
        internal Button ProfileDayButton, ProfileWeekButton, ProfileChartButton, ProfileCustomButton;
        internal Label WeekProfileWarning1, WeekProfileWarning2, MarketPRofileTip1;
        internal Image MarketProfileTip;
        internal Button AskBidRatioButton, ZeroSideButton, PriceAskEqualBidButton, PriceAskAboveBidButton, ActivateOnChartButton;
        internal Slider MinorSlider, MajorSlider, RatioSlider;
        internal TextBox MinorValue, MajorValue, RatioValue;
        internal Label MinorMaxValue, MinorMinValue, MajorMaxValue, MajorMinValue, ImbalanceMajorWarning;
        internal Button AltAskBidRatioButton, AltZeroSideButton, AltPriceAskEqualBidButton, AltPriceAskAboveBidButton, AltActivateOnChartButton;
        internal Slider AltMinorSlider, AltMajorSlider, AltRatioSlider;
        internal TextBox AltMinorValue, AltMajorValue, AltRatioValue;
        internal Label AltMinorMaxValue, AltMinorMinValue, AltMajorMaxValue, AltMajorMinValue, AltImbalanceMajorWarning;
        internal Slider UnfMinorSlider, UnfMajorSlider;
        internal TextBox UnfMinorValue, UnfMajorValue;
        internal Label UnfMinorMaxValue, UnfMinorMinValue, UnfMajorMaxValue, UnfMajorMinValue, UnfMajorWarning;
        internal Button UnfActivateOnChartButton;
        internal Button Footer_VolumesHistOnButton, Footer_VolumesHistOffButton, Footer_VolumesOnButton, Footer_VolumesOffButton;
        internal Button Footer_DeltaHistOnButton, Footer_DeltaHistOffButton, Footer_DeltaOnButton, Footer_DeltaOffButton;
        internal Button Footer_CumDeltaHistOnButton, Footer_CumDeltaHistOffButton, Footer_CumDeltaOnButton, Footer_CumDeltaOffButton;
        internal Button Footer_DeltaMinMaxOnButton, Footer_DeltaMinMaxOffButton, Footer_DateOnButton, Footer_DateOffButton, Footer_TimeOnButton, Footer_TimeOffButton;

        /**<summary>Builds the named controls of the window and hooks up their handlers</summary>*/
        public void InitializeComponent()
        {
            Title = "Indicators";
            Width = 550;
            Height = 400;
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
            RatioSlider.Minimum = 1.5; RatioSlider.Maximum = 10;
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
            AltRatioSlider.Minimum = 1.5; AltRatioSlider.Maximum = 30;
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
        /// <summary>
        /// Tab captions drop the Button suffix, so "HeaderIndicatorsButton" becomes "Header
        /// Indicators"; only Click is hooked, with no hover handlers.
        /// </summary>
        private static Button NewTabButton(string name, RoutedEventHandler click)
        {
            Button button = new Button { Name = name, Content = name.ToCaption() };
            button.Click += click;
            return button;
        }
        /// <summary>
        /// Captions follow the NewTabButton rule. For example, "Footer_VolumesHistOnButton" becomes
        /// "Footer Volumes Hist On", because Footer_ is not one of the stripped prefixes. MouseMove
        /// and MouseLeave are hooked as well.
        /// </summary>
        private static Button NewButton(string name, RoutedEventHandler click, MouseEventHandler mouseMove, MouseEventHandler mouseLeave)
        {
            Button button = NewTabButton(name, click);
            button.MouseMove += mouseMove;
            button.MouseLeave += mouseLeave;
            return button;
        }
        /// <summary>
        /// Width is fixed at 150. The range stays at the Slider default of 0 to 10 unless the
        /// caller changes it, as it does for the two ratio sliders.
        /// </summary>
        private static Slider NewSlider(string name, RoutedPropertyChangedEventHandler<double> valueChanged, MouseEventHandler mouseLeave)
        {
            Slider slider = new Slider { Name = name, Width = 150 };
            slider.ValueChanged += valueChanged;
            slider.MouseLeave += mouseLeave;
            return slider;
        }
        /// <summary>
        /// Only a keyboard-focus handler is attached, so typed text is acted on when focus enters
        /// or leaves the box, not on each keystroke.
        /// </summary>
        private static TextBox NewValueBox(string name, DependencyPropertyChangedEventHandler keyboardFocusChanged)
        {
            TextBox box = new TextBox { Name = name, Width = 50 };
            box.IsKeyboardFocusedChanged += keyboardFocusChanged;
            return box;
        }
        /// <summary>
        /// Labels get no content here, so they stay blank until other code sets it; NewCanvas gives
        /// them no caption either.
        /// </summary>
        private static Label NewLabel(string name)
        {
            return new Label { Name = name };
        }
        /// <summary>
        /// Children keep the order given. A Canvas sets no size limit on its children, so the
        /// WrapPanel needs its fixed width of 510 to wrap; with a margin of 10 on each side it
        /// spans 530 of the 550-wide window. With no children, as for the About page, the panel
        /// stays empty.
        /// </summary>
        private static Canvas NewCanvas(string name, params UIElement[] children)
        {
            Canvas canvas = new Canvas { Name = name };
            WrapPanel content = new WrapPanel { Width = 510, Margin = new Thickness(10) };
            foreach (UIElement child in children)
            {
                // Sliders, text boxes and the Image get a caption block placed before them; for
                // example, "MinorSlider" is preceded by "Minor Slider". Buttons already show their
                // own name, and labels are left bare.
                if (child is FrameworkElement element && !(child is Button) && !(child is Label))
                {
                    content.Children.Add(new TextBlock { Text = element.Name.ToCaption(), Margin = new Thickness(6, 4, 2, 4) });
                }
                content.Children.Add(child);
            }
            canvas.Children.Add(content);
            return canvas;
        }
    }
}
