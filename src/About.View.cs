/*
 * Builds the whole settings window in code: a two-column grid with a column of menu buttons on the
 * left and, on the right, a grid of pages that all sit in the same cell and start hidden.
 * InitializeComponent creates each control through small Add helpers that append it to a page and
 * attach a handler: combo boxes, text boxes and color pickers made by the one-argument helpers
 * share common handlers, while the chart builder's controls get their own. After every field is
 * assigned and parented, NameControls uses reflection to name each control after its field and
 * give it a caption. FillComboBoxes then loads the option lists whose positions give each
 * SelectedIndex its meaning.
 */
using System.Windows;
using System.Windows.Controls;
using ColorPicker = Xceed.Wpf.Toolkit.ColorPicker;

namespace SolreRa
{
    // The settings window's view, built in code (moved from About.ApplicationSettings.cs).
    public partial class About
    {
	// Window layout

	internal Button KeyboardMap, CommonSetingsButton, ChartColorsButton, InterfaceButton, SummaryIndicatorsButton,
	    ImbalanceSettingsButton, MarketProfileButton, LoadSaveButton, ChartBuilderButton,
	    CommonApplyButton, CommonRestoreButton, RestoreChartColorButton, RestoreInterfaceSettingsButtons,
	    SummaryIndicatorsSettingsButton, ImbalanceRestoreButton, MarketProfileRestoreButton,
	    SaveCurrentSettings, ResetCurrentSettings, ChartBuilder_ResetComboBox;

	/// <summary>
	/// Each page is the Canvas returned by AddPage, created with Visibility.Hidden, so none shows
	/// until something changes its visibility.
	/// </summary>
	internal Canvas CommongSettings, ChartColorSettings, InterfaceSettings, SummaryIndicatorsSettings,
	    ImbalaceIndicatorSettings, MarketProfileSettings, LoadSave, ChartBuilder, KeyboardSettings;

	/// <summary>
	/// Those created by AddComboBox(Panel) all raise Settings_ComboBox_SelectionChanged; the
	/// ChartBuilder_ ones each have their own handler. A value's meaning is its index in the list
	/// FillComboBoxes gives that box.
	/// </summary>
	internal ComboBox Settings_MetaTrader_GMT, Settings_ChartType, Settings_MaxValuesCalculationPeriod, Settings_ProfileGlobal,
	    Settings_ValuesToShow, Settings_Maximize_Mode, Settings_Reverse_6C_to_USDCAD, Settings_Reverse_6J_to_USDJPY,
	    Settings_Reverse_6M_to_USDMXN, Settings_Reverse_6S_to_USDCHF, Settings_HorizontalLine_Until_Chart,
	    Settings_Cluster_Minor_Major_Font_Bold, Settings_Cluster_Above_Major_Font_Bold, Settings_TopV_Font_Bold,
	    Settings_EvraLor_Negative_FontBold, Settings_EvraLor_Positive_FontBold, Settings_LinesBetweenCells,
	    Settings_GridValuesOnly, Settings_VolumesIndicator, Settings_DeltaIndicator, Settings_CumDeltaIndicator,
	    Settings_DeltaMinMaxIndicator, Settings_DateIndicator, Settings_TimeIndicator, Settings_CumDeltaResetNewDay,
	    Settings_CumDeltaResetNewWeek, Settings_FooterVolumesHistIndicator, Settings_FooterVolumesIndicator,
	    Settings_FooterDeltaHistIndicator, Settings_FooterDeltaIndicator, Settings_FooterCumDeltaHistIndicator,
	    Settings_FooterCumDeltaIndicator, Settings_FooterDeltaMinMaxIndicator, Settings_FooterDateIndicator,
	    Settings_FooterTimeIndicator, Settings_Imbalance_Show_OnTheChart, Settings_Imbalance_TypeData,
	    Settings_Imbalance_CalculateMode, Settings_Imbalance_Line, Settings_Keep_Imbalance_Lines, Settings_Imbalance_OnPeaks,
	    Settings_Imbalance_Highlight_OnPOC, Settings_Imbalance_OuterBorder, Settings_Imbalance_InnerBorder,
	    Settings_Imbalance_Mark, Settings_Imbalance_Show_EmptyCell, Settings_Alternative_Imbalance_Show,
	    Settings_Alternative_Imbalance_Type_Data, Settings_Alternative_Imbalance_Calculate_Mode,
	    Settings_Alternative_Imbalance_Line, Settings_Alternative_Keep_Imbalance_Lines, Settings_Alternative_Imbalance_OnPeaks,
	    Settings_Alternative_Imbalance_Highlight_OnPOC, Settings_Unfinished_Auctions_Show, Settings_COT, Settings_Show_VAH_VAL,
	    Settings_Show_VAH_VAL_in_Profiles, Settings_VolumeProfile_Show, Settings_DeltaProfile_Show, Settings_Profile_Data,
	    Settings_VolumeProfile_HistogramMode, Settings_DeltaProfile_HistogramMode, Settings_MarketProfile_ValueArea,
	    ChartBuilder_SelectComboBox, ChartBuilder_Cell1ValueComboBox, ChartBuilder_Cell1BgComboBox,
	    ChartBuilder_Cell2ValueComboBox, ChartBuilder_Cell2BgComboBox, ChartBuilder_Cell3ValueComboBox,
	    ChartBuilder_Cell3BgComboBox, ChartBuilder_CellSpacingComboBox, ChartBuilder_CellStyleComboBox,
	    ChartBuilder_ActualAreaComboBox;

	/// <summary>
	/// All but ChartBuilder_ChartTypeNameTextBox come from AddTextBox. That one is built inline and
	/// raises NewChartTypeName on every TextChanged, not on LostFocus or key presses.
	/// </summary>
	internal TextBox Settings_TopPercent, Settings_MajorPercent, Settings_MinorPercent, Settings_TopValue_Koef,
	    Settings_TimeFrame_in_Minutes, Settings_ChartTickMultiplier, Settings_ChartCellWidthZoom, Settings_ChartCellHeightZoom,
	    Settings_ChartCellFontZoom, Settings_Online_Bar, Settings_ChartType1, Settings_ChartType2, Settings_ChartType3,
	    Settings_ChartType4, Settings_ChartType5, Settings_ChartType6, Settings_ChartType7, Settings_ChartType8,
	    Settings_ChartType9, Settings_ChartType10, Settings_CandleBorderWidth, Settings_NavigationPanelHeight,
	    Settings_Footer_VolumeHistogram_Height, Settings_Footer_DeltaHistogram_Height, Settings_Footer_CumDeltaHistogram_Height,
	    Settings_SummaryCellHeight, Settings_SummaryMinFontSize, Settings_SummaryMaxFontSize,
	    Settings_Imbalance_CustomMinorStrike, Settings_Imbalance_Major_Lowest, Settings_Imbalance_CustomMinStrike,
	    Settings_Imbalance_RatioK, Settings_Alternative_Imbalance_CustomMinorStrike, Settings_Alternative_Imbalance_Major_Lowest,
	    Settings_Alternative_Imbalance_CustomMinStrike, Settings_Alternative_Imbalance_RatioK,
	    Settings_Unfinished_Auction_CustomMinor_Value, Settings_Unfinished_Auction_CustomMajor_Value, Settings_ValueAreaPercent,
	    Settings_Custom_StartHour, Settings_Custom_StartMin, Settings_MarketProfile_ValueAreaPercent,
	    Settings_VolumeProfile_Width, Settings_DeltaProfile_Width, ChartBuilder_ChartTypeNameTextBox;

	/// <summary>
	/// Every picker comes from AddColorPicker, so all of them raise the same
	/// Settings_ColorPicker_SelectedColorChanged handler.
	/// </summary>
	internal ColorPicker Settings_Background_Color, Settings_Cluster_Bull_Color, Settings_Cluster_Bear_Color,
	    Settings_Cluster_Border_Color, Settings_Cluster_Grid_Color, Settings_LowV_Background, Settings_LowV_Font,
	    Settings_MinorV_Background, Settings_MinorV_Font, Settings_MajorV_Background, Settings_AboveMajorV_Background,
	    Settings_AboveMajorV_Font, Settings_TopV_Background, Settings_TopV_Font, Settings_EvraLor_NMax_Background,
	    Settings_EvraLor_NMax_Font, Settings_EvraLor_Negative_Background, Settings_EvraLor_Negative_Font,
	    Settings_EvraLor_Positive_Background, Settings_EvraLor_Positive_Font, Settings_EvraLor_PMax_Background,
	    Settings_EvraLor_PMax_Font, Settings_VolumeProfileBGColor, Settings_VolumeProfileVAColor,
	    Settings_DeltaABProfileBGColor, Settings_StrokeProfileColor, Settings_TimePanel_Background,
	    Settings_TimePanel_VolumeColor, Settings_TimePanel_Separators, Settings_PricePanel_Background,
	    Settings_PricePanel_FontColor, Settings_PricePanel_CurrentPrice_Background, Settings_PricePanel_CurrentPrice_FontColor,
	    Settings_PricePanel_Separators, Settings_NavigationPanel_Background, Settings_NavigationPanel_Chart_Color,
	    Settings_NavigationPanel_Window_Background, Settings_NavigationPanel_Window_ActiveArea,
	    Settings_NavigationPanel_Window_ActiveRect, Settings_Horizontal_Line_Color1, Settings_Horizontal_Line_Color2,
	    Settings_Horizontal_Line_Color3, Settings_Horizontal_Border_Color, Settings_Vertical_Line_Color1,
	    Settings_Vertical_Line_Color2, Settings_Vertical_Line_Color3, Settings_Vertical_Border_Color,
	    Settings_VolumesIndicator_Background, Settings_VolumesIndicator_MaxBackground, Settings_DeltaPosIndicator_Background,
	    Settings_DeltaNegIndicator_Background, Settings_DeltaPosIndicator_MaxBackground, Settings_DeltaNegIndicator_MaxBackground,
	    Settings_CumDeltaIndicator_Background, Settings_CumDeltaIndicator_MaxBackground, Settings_MinDeltaIndicator_Background,
	    Settings_MinDeltaIndicator_MaxBackground, Settings_MaxDeltaIndicator_Background, Settings_MaxDeltaIndicator_MaxBackground,
	    Settings_Volumes_FontColor, Settings_DeltaNegative_FontColor, Settings_DeltaPositive_FontColor,
	    Settings_Indicators_Separators, Settings_VolumeHist_Background, Settings_VolumeHist_MaxBackground,
	    Settings_VolumeHist_BgColor, Settings_DeltaPosHist_Background, Settings_DeltaPosHist_MaxBackground,
	    Settings_DeltaNegHist_Background, Settings_DeltaNegHist_MaxBackground, Settings_DeltaHist_BgColor,
	    Settings_CumDeltaBullHist_Background, Settings_CumDeltaBearHist_Background, Settings_CumDeltaHist_BgColor,
	    Settings_Imbalance_Color_Ask, Settings_Imbalance_Color_Bid, Settings_Imbalance_Highlight_OnPOC_Color,
	    Settings_Alternative_Imbalance_Color_Ask, Settings_Alternative_Imbalance_Color_Bid,
	    Settings_Alternative_Imbalance_Highlight_OnPOC_Color, Settings_UnfinishedAuction_Color_Ask,
	    Settings_UnfinishedAuction_Color_Bid, Settings_COT_Color, Settings_COT_Border, Settings_ValueArea_Color,
	    Settings_VolumeProfile_Background, Settings_VolumeProfile_FontColor, Settings_DeltaProfile_Background,
	    Settings_Profile_PointerColor, Settings_MarketProfileVABackground;

	/// <summary>
	/// Each check box runs its single handler for both Checked and Unchecked.
	/// </summary>
	internal CheckBox ChartBuilder_BorderLines, ChartBuilder_GridLinesCheckBox, ChartBuilder_ProfileBg;

	/// <summary>
	/// Control order inside each page is the order of the Add calls below. NameControls must come
	/// after all of them, because it only names controls that are already assigned and parented.
	/// Menu and page buttons are created without Content and get their caption there.
	/// </summary>
	private void InitializeComponent()
	{
	    Closing += Window_Closing;
	    ContentRendered += Window_ContentRendered;
	    Title = "Settings";
	    Width = 550;
	    Height = 400;

	    Grid root = new Grid();
	    root.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
	    root.ColumnDefinitions.Add(new ColumnDefinition());

	    StackPanel menu = new StackPanel();
	    root.Children.Add(menu);

	    KeyboardMap = AddButton(menu, KeyboardButton_Click);
	    CommonSetingsButton = AddButton(menu, AboutButton_Click);
	    ChartColorsButton = AddButton(menu, ButtonAccess_Click);
	    InterfaceButton = AddButton(menu, InterfaceButton_Click);
	    SummaryIndicatorsButton = AddButton(menu, SummaryIndicatorsButton_Click);
	    ImbalanceSettingsButton = AddButton(menu, ImbalanceIndicatorsButton_Click);
	    MarketProfileButton = AddButton(menu, MarketProfileButton_Click);
	    LoadSaveButton = AddButton(menu, LoadSaveButton_Click);
	    ChartBuilderButton = AddButton(menu, ChartBuilderButton_Click);

	    Grid pages = new Grid();
	    Grid.SetColumn(pages, 1);
	    root.Children.Add(pages);

	    // Common settings
	    CommongSettings = AddPage(pages, out StackPanel common);
	    Settings_MetaTrader_GMT = AddComboBox(common);
	    Settings_ChartType = AddComboBox(common);
	    Settings_MaxValuesCalculationPeriod = AddComboBox(common);
	    Settings_ProfileGlobal = AddComboBox(common);
	    Settings_ValuesToShow = AddComboBox(common);
	    Settings_TopPercent = AddTextBox(common);
	    Settings_MajorPercent = AddTextBox(common);
	    Settings_MinorPercent = AddTextBox(common);
	    Settings_TopValue_Koef = AddTextBox(common);
	    Settings_TimeFrame_in_Minutes = AddTextBox(common);
	    Settings_ChartTickMultiplier = AddTextBox(common);
	    Settings_ChartCellWidthZoom = AddTextBox(common);
	    Settings_ChartCellHeightZoom = AddTextBox(common);
	    Settings_ChartCellFontZoom = AddTextBox(common);
	    Settings_Maximize_Mode = AddComboBox(common);
	    Settings_Online_Bar = AddTextBox(common);
	    Settings_Reverse_6C_to_USDCAD = AddComboBox(common);
	    Settings_Reverse_6J_to_USDJPY = AddComboBox(common);
	    Settings_Reverse_6M_to_USDMXN = AddComboBox(common);
	    Settings_Reverse_6S_to_USDCHF = AddComboBox(common);
	    Settings_HorizontalLine_Until_Chart = AddComboBox(common);
	    Settings_ChartType1 = AddTextBox(common);
	    Settings_ChartType2 = AddTextBox(common);
	    Settings_ChartType3 = AddTextBox(common);
	    Settings_ChartType4 = AddTextBox(common);
	    Settings_ChartType5 = AddTextBox(common);
	    Settings_ChartType6 = AddTextBox(common);
	    Settings_ChartType7 = AddTextBox(common);
	    Settings_ChartType8 = AddTextBox(common);
	    Settings_ChartType9 = AddTextBox(common);
	    Settings_ChartType10 = AddTextBox(common);
	    CommonApplyButton = AddButton(common, CommonApplyButton_Click);
	    CommonRestoreButton = AddButton(common, CommonRestoreButton_Click);

	    // Chart colors
	    ChartColorSettings = AddPage(pages, out StackPanel chartColors);
	    Settings_Background_Color = AddColorPicker(chartColors);
	    Settings_Cluster_Bull_Color = AddColorPicker(chartColors);
	    Settings_Cluster_Bear_Color = AddColorPicker(chartColors);
	    Settings_Cluster_Border_Color = AddColorPicker(chartColors);
	    Settings_Cluster_Grid_Color = AddColorPicker(chartColors);
	    Settings_LowV_Background = AddColorPicker(chartColors);
	    Settings_LowV_Font = AddColorPicker(chartColors);
	    Settings_MinorV_Background = AddColorPicker(chartColors);
	    Settings_MinorV_Font = AddColorPicker(chartColors);
	    Settings_Cluster_Minor_Major_Font_Bold = AddComboBox(chartColors);
	    Settings_MajorV_Background = AddColorPicker(chartColors);
	    Settings_AboveMajorV_Background = AddColorPicker(chartColors);
	    Settings_AboveMajorV_Font = AddColorPicker(chartColors);
	    Settings_Cluster_Above_Major_Font_Bold = AddComboBox(chartColors);
	    Settings_TopV_Background = AddColorPicker(chartColors);
	    Settings_TopV_Font = AddColorPicker(chartColors);
	    Settings_TopV_Font_Bold = AddComboBox(chartColors);
	    Settings_EvraLor_NMax_Background = AddColorPicker(chartColors);
	    Settings_EvraLor_NMax_Font = AddColorPicker(chartColors);
	    Settings_EvraLor_Negative_FontBold = AddComboBox(chartColors);
	    Settings_EvraLor_Negative_Background = AddColorPicker(chartColors);
	    Settings_EvraLor_Negative_Font = AddColorPicker(chartColors);
	    Settings_EvraLor_Positive_Background = AddColorPicker(chartColors);
	    Settings_EvraLor_Positive_Font = AddColorPicker(chartColors);
	    Settings_EvraLor_PMax_Background = AddColorPicker(chartColors);
	    Settings_EvraLor_PMax_Font = AddColorPicker(chartColors);
	    Settings_EvraLor_Positive_FontBold = AddComboBox(chartColors);
	    Settings_VolumeProfileBGColor = AddColorPicker(chartColors);
	    Settings_VolumeProfileVAColor = AddColorPicker(chartColors);
	    Settings_DeltaABProfileBGColor = AddColorPicker(chartColors);
	    Settings_LinesBetweenCells = AddComboBox(chartColors);
	    Settings_GridValuesOnly = AddComboBox(chartColors);
	    Settings_CandleBorderWidth = AddTextBox(chartColors);
	    Settings_StrokeProfileColor = AddColorPicker(chartColors);
	    RestoreChartColorButton = AddButton(chartColors, RestoreChartColorButton_Click);

	    // Interface
	    InterfaceSettings = AddPage(pages, out StackPanel interfacePanel);
	    Settings_TimePanel_Background = AddColorPicker(interfacePanel);
	    Settings_TimePanel_VolumeColor = AddColorPicker(interfacePanel);
	    Settings_TimePanel_Separators = AddColorPicker(interfacePanel);
	    Settings_PricePanel_Background = AddColorPicker(interfacePanel);
	    Settings_PricePanel_FontColor = AddColorPicker(interfacePanel);
	    Settings_PricePanel_CurrentPrice_Background = AddColorPicker(interfacePanel);
	    Settings_PricePanel_CurrentPrice_FontColor = AddColorPicker(interfacePanel);
	    Settings_PricePanel_Separators = AddColorPicker(interfacePanel);
	    Settings_NavigationPanel_Background = AddColorPicker(interfacePanel);
	    Settings_NavigationPanel_Chart_Color = AddColorPicker(interfacePanel);
	    Settings_NavigationPanel_Window_Background = AddColorPicker(interfacePanel);
	    Settings_NavigationPanel_Window_ActiveArea = AddColorPicker(interfacePanel);
	    Settings_NavigationPanel_Window_ActiveRect = AddColorPicker(interfacePanel);
	    Settings_NavigationPanelHeight = AddTextBox(interfacePanel);
	    Settings_Horizontal_Line_Color1 = AddColorPicker(interfacePanel);
	    Settings_Horizontal_Line_Color2 = AddColorPicker(interfacePanel);
	    Settings_Horizontal_Line_Color3 = AddColorPicker(interfacePanel);
	    Settings_Horizontal_Border_Color = AddColorPicker(interfacePanel);
	    Settings_Vertical_Line_Color1 = AddColorPicker(interfacePanel);
	    Settings_Vertical_Line_Color2 = AddColorPicker(interfacePanel);
	    Settings_Vertical_Line_Color3 = AddColorPicker(interfacePanel);
	    Settings_Vertical_Border_Color = AddColorPicker(interfacePanel);
	    RestoreInterfaceSettingsButtons = AddButton(interfacePanel, InterfaceSettingsButtons_Click);

	    // Summary indicators
	    SummaryIndicatorsSettings = AddPage(pages, out StackPanel summary);
	    Settings_VolumesIndicator = AddComboBox(summary);
	    Settings_DeltaIndicator = AddComboBox(summary);
	    Settings_CumDeltaIndicator = AddComboBox(summary);
	    Settings_DeltaMinMaxIndicator = AddComboBox(summary);
	    Settings_DateIndicator = AddComboBox(summary);
	    Settings_TimeIndicator = AddComboBox(summary);
	    Settings_VolumesIndicator_Background = AddColorPicker(summary);
	    Settings_VolumesIndicator_MaxBackground = AddColorPicker(summary);
	    Settings_DeltaPosIndicator_Background = AddColorPicker(summary);
	    Settings_DeltaNegIndicator_Background = AddColorPicker(summary);
	    Settings_DeltaPosIndicator_MaxBackground = AddColorPicker(summary);
	    Settings_DeltaNegIndicator_MaxBackground = AddColorPicker(summary);
	    Settings_CumDeltaIndicator_Background = AddColorPicker(summary);
	    Settings_CumDeltaIndicator_MaxBackground = AddColorPicker(summary);
	    Settings_MinDeltaIndicator_Background = AddColorPicker(summary);
	    Settings_MinDeltaIndicator_MaxBackground = AddColorPicker(summary);
	    Settings_MaxDeltaIndicator_Background = AddColorPicker(summary);
	    Settings_MaxDeltaIndicator_MaxBackground = AddColorPicker(summary);
	    Settings_Volumes_FontColor = AddColorPicker(summary);
	    Settings_DeltaNegative_FontColor = AddColorPicker(summary);
	    Settings_DeltaPositive_FontColor = AddColorPicker(summary);
	    Settings_Indicators_Separators = AddColorPicker(summary);
	    Settings_CumDeltaResetNewDay = AddComboBox(summary);
	    Settings_CumDeltaResetNewWeek = AddComboBox(summary);
	    Settings_FooterVolumesHistIndicator = AddComboBox(summary);
	    Settings_FooterVolumesIndicator = AddComboBox(summary);
	    Settings_FooterDeltaHistIndicator = AddComboBox(summary);
	    Settings_FooterDeltaIndicator = AddComboBox(summary);
	    Settings_FooterCumDeltaHistIndicator = AddComboBox(summary);
	    Settings_FooterCumDeltaIndicator = AddComboBox(summary);
	    Settings_FooterDeltaMinMaxIndicator = AddComboBox(summary);
	    Settings_FooterDateIndicator = AddComboBox(summary);
	    Settings_FooterTimeIndicator = AddComboBox(summary);
	    Settings_VolumeHist_Background = AddColorPicker(summary);
	    Settings_VolumeHist_MaxBackground = AddColorPicker(summary);
	    Settings_VolumeHist_BgColor = AddColorPicker(summary);
	    Settings_DeltaPosHist_Background = AddColorPicker(summary);
	    Settings_DeltaPosHist_MaxBackground = AddColorPicker(summary);
	    Settings_DeltaNegHist_Background = AddColorPicker(summary);
	    Settings_DeltaNegHist_MaxBackground = AddColorPicker(summary);
	    Settings_DeltaHist_BgColor = AddColorPicker(summary);
	    Settings_CumDeltaBullHist_Background = AddColorPicker(summary);
	    Settings_CumDeltaBearHist_Background = AddColorPicker(summary);
	    Settings_CumDeltaHist_BgColor = AddColorPicker(summary);
	    Settings_Footer_VolumeHistogram_Height = AddTextBox(summary);
	    Settings_Footer_DeltaHistogram_Height = AddTextBox(summary);
	    Settings_Footer_CumDeltaHistogram_Height = AddTextBox(summary);
	    Settings_SummaryCellHeight = AddTextBox(summary);
	    Settings_SummaryMinFontSize = AddTextBox(summary);
	    Settings_SummaryMaxFontSize = AddTextBox(summary);
	    SummaryIndicatorsSettingsButton = AddButton(summary, SummaryIndicatorsSettingsButton_Click);

	    // Imbalances
	    ImbalaceIndicatorSettings = AddPage(pages, out StackPanel imbalance);
	    Settings_Imbalance_Show_OnTheChart = AddComboBox(imbalance);
	    Settings_Imbalance_TypeData = AddComboBox(imbalance);
	    Settings_Imbalance_CalculateMode = AddComboBox(imbalance);
	    Settings_Imbalance_CustomMinorStrike = AddTextBox(imbalance);
	    Settings_Imbalance_Major_Lowest = AddTextBox(imbalance);
	    Settings_Imbalance_CustomMinStrike = AddTextBox(imbalance);
	    Settings_Imbalance_RatioK = AddTextBox(imbalance);
	    Settings_Imbalance_Color_Ask = AddColorPicker(imbalance);
	    Settings_Imbalance_Color_Bid = AddColorPicker(imbalance);
	    Settings_Imbalance_Line = AddComboBox(imbalance);
	    Settings_Keep_Imbalance_Lines = AddComboBox(imbalance);
	    Settings_Imbalance_OnPeaks = AddComboBox(imbalance);
	    Settings_Imbalance_Highlight_OnPOC = AddComboBox(imbalance);
	    Settings_Imbalance_Highlight_OnPOC_Color = AddColorPicker(imbalance);
	    Settings_Imbalance_OuterBorder = AddComboBox(imbalance);
	    Settings_Imbalance_InnerBorder = AddComboBox(imbalance);
	    Settings_Imbalance_Mark = AddComboBox(imbalance);
	    Settings_Imbalance_Show_EmptyCell = AddComboBox(imbalance);
	    Settings_Alternative_Imbalance_Show = AddComboBox(imbalance);
	    Settings_Alternative_Imbalance_Type_Data = AddComboBox(imbalance);
	    Settings_Alternative_Imbalance_Calculate_Mode = AddComboBox(imbalance);
	    Settings_Alternative_Imbalance_CustomMinorStrike = AddTextBox(imbalance);
	    Settings_Alternative_Imbalance_Major_Lowest = AddTextBox(imbalance);
	    Settings_Alternative_Imbalance_CustomMinStrike = AddTextBox(imbalance);
	    Settings_Alternative_Imbalance_RatioK = AddTextBox(imbalance);
	    Settings_Alternative_Imbalance_Color_Ask = AddColorPicker(imbalance);
	    Settings_Alternative_Imbalance_Color_Bid = AddColorPicker(imbalance);
	    Settings_Alternative_Imbalance_Line = AddComboBox(imbalance);
	    Settings_Alternative_Keep_Imbalance_Lines = AddComboBox(imbalance);
	    Settings_Alternative_Imbalance_OnPeaks = AddComboBox(imbalance);
	    Settings_Alternative_Imbalance_Highlight_OnPOC = AddComboBox(imbalance);
	    Settings_Alternative_Imbalance_Highlight_OnPOC_Color = AddColorPicker(imbalance);
	    Settings_Unfinished_Auctions_Show = AddComboBox(imbalance);
	    Settings_Unfinished_Auction_CustomMinor_Value = AddTextBox(imbalance);
	    Settings_Unfinished_Auction_CustomMajor_Value = AddTextBox(imbalance);
	    Settings_UnfinishedAuction_Color_Ask = AddColorPicker(imbalance);
	    Settings_UnfinishedAuction_Color_Bid = AddColorPicker(imbalance);
	    Settings_COT = AddComboBox(imbalance);
	    Settings_COT_Color = AddColorPicker(imbalance);
	    Settings_COT_Border = AddColorPicker(imbalance);
	    Settings_Show_VAH_VAL = AddComboBox(imbalance);
	    Settings_Show_VAH_VAL_in_Profiles = AddComboBox(imbalance);
	    Settings_ValueAreaPercent = AddTextBox(imbalance);
	    Settings_ValueArea_Color = AddColorPicker(imbalance);
	    ImbalanceRestoreButton = AddButton(imbalance, ImbalanceRestoreButton_Click);

	    // Market profile
	    MarketProfileSettings = AddPage(pages, out StackPanel marketProfile);
	    Settings_VolumeProfile_Show = AddComboBox(marketProfile);
	    Settings_DeltaProfile_Show = AddComboBox(marketProfile);
	    Settings_Profile_Data = AddComboBox(marketProfile);
	    Settings_Custom_StartHour = AddTextBox(marketProfile);
	    Settings_Custom_StartMin = AddTextBox(marketProfile);
	    Settings_VolumeProfile_HistogramMode = AddComboBox(marketProfile);
	    Settings_DeltaProfile_HistogramMode = AddComboBox(marketProfile);
	    Settings_VolumeProfile_Background = AddColorPicker(marketProfile);
	    Settings_VolumeProfile_FontColor = AddColorPicker(marketProfile);
	    Settings_DeltaProfile_Background = AddColorPicker(marketProfile);
	    Settings_Profile_PointerColor = AddColorPicker(marketProfile);
	    Settings_MarketProfile_ValueArea = AddComboBox(marketProfile);
	    Settings_MarketProfile_ValueAreaPercent = AddTextBox(marketProfile);
	    Settings_MarketProfileVABackground = AddColorPicker(marketProfile);
	    Settings_VolumeProfile_Width = AddTextBox(marketProfile);
	    Settings_DeltaProfile_Width = AddTextBox(marketProfile);
	    MarketProfileRestoreButton = AddButton(marketProfile, MarketProfileRestoreButton_Click);

	    // Load / save
	    LoadSave = AddPage(pages, out StackPanel loadSave);
	    SaveCurrentSettings = AddButton(loadSave, SaveCurrentSettings_Click);
	    ResetCurrentSettings = AddButton(loadSave, ResetCurrentSettings_Click);
	    AddButton(loadSave, DefaultProfileButton_Click).Content = "Default profile";
	    AddButton(loadSave, SaveToFile_Click).Content = "Save to file";
	    AddButton(loadSave, LoadFromFile_Click).Content = "Load from file";

	    // Chart builder
	    ChartBuilder = AddPage(pages, out StackPanel chartBuilder);
	    ChartBuilder_SelectComboBox = AddComboBox(chartBuilder, ChartBuilder_SelectComboBox_SelectionChanged);
	    ChartBuilder_ChartTypeNameTextBox = new TextBox();
	    ChartBuilder_ChartTypeNameTextBox.TextChanged += NewChartTypeName;
	    chartBuilder.Children.Add(ChartBuilder_ChartTypeNameTextBox);
	    ChartBuilder_ResetComboBox = AddButton(chartBuilder, ResetChartType);
	    ChartBuilder_Cell1ValueComboBox = AddComboBox(chartBuilder, Cell1Value_Changed);
	    ChartBuilder_Cell1BgComboBox = AddComboBox(chartBuilder, Cell1BG_Changed);
	    ChartBuilder_Cell2ValueComboBox = AddComboBox(chartBuilder, Cell2Value_Changed);
	    ChartBuilder_Cell2BgComboBox = AddComboBox(chartBuilder, Cell2BG_Changed);
	    ChartBuilder_Cell3ValueComboBox = AddComboBox(chartBuilder, Cell3Value_Changed);
	    ChartBuilder_Cell3BgComboBox = AddComboBox(chartBuilder, Cell3BG_Changed);
	    ChartBuilder_CellSpacingComboBox = AddComboBox(chartBuilder, ChartTypeCellSpacing_Changed);
	    ChartBuilder_CellStyleComboBox = AddComboBox(chartBuilder, ChartTypeCellStyle_Changed);
	    ChartBuilder_ActualAreaComboBox = AddComboBox(chartBuilder, ChartTypeIndicatorsArea_Changed);
	    ChartBuilder_BorderLines = AddCheckBox(chartBuilder, ChangeBorderLinesValue);
	    ChartBuilder_GridLinesCheckBox = AddCheckBox(chartBuilder, ChangeGridLinesValue);
	    ChartBuilder_ProfileBg = AddCheckBox(chartBuilder, ChangeProfileBgEnabledValue);

	    // Keyboard map
	    KeyboardSettings = AddPage(pages, out StackPanel keyboard);
	    keyboard.Children.Add(new TextBlock { Margin = new Thickness(10), Text =
		"Left / Right: scroll 2 bars    Up / Down: scroll prices    Page Up / Page Down: scroll a page\n" +
		"Home / End: first / last bar    - / +: narrower / wider bars    / and *: tick multiplier\n" +
		"1 ... 9, 0: chart type 1 ... 10    Enter: predefined settings    L: start-up panel\n" +
		"I: indicators window    V: volume profile    D: delta profile    M: imbalance    N: alternative imbalance    U: unfinished auctions\n" +
		"[ : cumulative delta    ] : delta min/max    Shift: horizontal line    \\ : vertical line    Ctrl: remove line\n" +
		"Cancel: stop loading    Esc: end line drawing" });

	    NameControls();
	    FillComboBoxes();
	    Content = root;
	}

	// CommonValueChange switches on the sender's Name: each control is named after its field, and gets a caption
	private void NameControls()
	{
	    // Instance | NonPublic returns the internal fields declared above as well as private ones,
	    // so every control field of this partial class is visited.
	    foreach (System.Reflection.FieldInfo field in GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
	    {
		// Skips values that are not a Control, such as the Canvas pages, which are panels, and
		// controls never added to a parent. This keeps unused or null fields from getting names or
		// labels.
		if (!(field.GetValue(this) is Control control) || control.Parent == null) continue;
		// Field names are valid identifiers, so they are always acceptable as WPF Names.
		control.Name = field.Name;
		// Content controls such as buttons and check boxes show the caption inside themselves.
		// Text boxes, combo boxes and other non-content controls get a separate label instead.
		if (control is ContentControl content && !(control is ComboBox))
		{
		    // Only an empty Content is filled, so a caption already set in code is kept.
		    if (content.Content == null) content.Content = field.Name.ToCaption();
		}
		else if (control.Parent is Panel panel)
		{
		    // The index is read before inserting, so the label goes in at the control's old
		    // position and the control moves down one. For example, a text box at index 4 ends up
		    // at 5 with its label at 4, directly above it in the StackPanel.
		    panel.Children.Insert(panel.Children.IndexOf(control), new TextBlock { Text = field.Name.ToCaption() });
		}
	    }
	}

	// The items each combo box's SelectedIndex stands for (see CommonValueChange and the chart builder)
	private void FillComboBoxes()
	{
	    // The order sets the index meaning. For yes_no, index 0 is "Yes"; for no_yes, index 0 is
	    // "No". The same SelectedIndex therefore means opposite answers in the two groups.
	    string[] yes_no = { "Yes", "No" }, no_yes = { "No", "Yes" }, show_hide = { "Show", "Hide" };
	    // There are 26 entries: "AUTO" followed by 25 offsets.
	    string[] gmt = new string[26];
	    gmt[0] = "AUTO";
	    // Index i shows offset i - 13: i = 1 gives "GMT -12", i = 13 gives "GMT 0" (the third
	    // format section handles zero), and i = 25 gives "GMT +12".
	    for (int i = 1; i <= 25; i++) gmt[i] = "GMT " + (i - 13).ToString("+0;-0;0");
	    // There are 18 cell-value choices, with "Not used" at index 0.
	    string[] values = { "Not used", "Volume left", "Volume right", "Delta left", "Delta right", "Negative delta left", "Negative delta right",
		"Positive delta left", "Positive delta right", "Ask x Bid", "Bid x Ask", "Ask left", "Ask right", "Bid left", "Bid right",
		"Ask or bid left", "Ask or bid right", "No value" };
	    // There are 20 background choices, shared with the same indices by all three cells.
	    string[] backgrounds = { "Not used", "Volumes full cell", "Delta full cell", "Ask full cell", "Bid full cell", "Volume profile left",
		"Volume profile right", "Delta profile left", "Delta profile right", "Negative delta left", "Negative delta right",
		"Positive delta left", "Positive delta right", "Ask profile left", "Ask profile right", "Bid profile left", "Bid profile right",
		"Ask or bid left", "Ask or bid right", "Ask or bid full cell" };

	    SetItems(gmt, Settings_MetaTrader_GMT);
	    SetItems(new[] { "Volume", "Delta", "Ask x Bid", "Volume x Delta", "Bid x Ask", "Bid x Ask / VP", "Volumes and Profile",
		"Bid x Ask / Delta Pr", "Bid x Ask Profile", "Volume Profile" }, Settings_ChartType);
	    SetItems(new[] { "Current session", "Previous session", "Loaded chart" }, Settings_MaxValuesCalculationPeriod);
	    SetItems(new[] { "All values", "Indicator only", "Indicator and high values", "High values only", "No values" }, Settings_ValuesToShow);
	    SetItems(new[] { "Day", "Week", "Chart", "Custom" }, Settings_Profile_Data);
	    // Each call can fill several boxes, and the boxes passed together share one index meaning.
	    SetItems(new[] { "Ask / bid ratio", "Zero side" }, Settings_Imbalance_TypeData, Settings_Alternative_Imbalance_Type_Data);
	    SetItems(new[] { "Same price (ask = bid)", "Diagonal (ask above bid)" }, Settings_Imbalance_CalculateMode, Settings_Alternative_Imbalance_Calculate_Mode);
	    SetItems(no_yes, Settings_ProfileGlobal, Settings_Cluster_Minor_Major_Font_Bold, Settings_Cluster_Above_Major_Font_Bold,
		Settings_TopV_Font_Bold, Settings_EvraLor_Negative_FontBold, Settings_EvraLor_Positive_FontBold);
	    SetItems(show_hide, Settings_VolumesIndicator, Settings_DeltaIndicator, Settings_CumDeltaIndicator, Settings_DeltaMinMaxIndicator,
		Settings_DateIndicator, Settings_TimeIndicator, Settings_FooterVolumesHistIndicator, Settings_FooterVolumesIndicator,
		Settings_FooterDeltaHistIndicator, Settings_FooterDeltaIndicator, Settings_FooterCumDeltaHistIndicator, Settings_FooterCumDeltaIndicator,
		Settings_FooterDeltaMinMaxIndicator, Settings_FooterDateIndicator, Settings_FooterTimeIndicator);
	    SetItems(yes_no, Settings_Maximize_Mode, Settings_Reverse_6C_to_USDCAD, Settings_Reverse_6J_to_USDJPY, Settings_Reverse_6M_to_USDMXN,
		Settings_Reverse_6S_to_USDCHF, Settings_HorizontalLine_Until_Chart, Settings_LinesBetweenCells, Settings_GridValuesOnly,
		Settings_CumDeltaResetNewDay, Settings_CumDeltaResetNewWeek, Settings_Imbalance_Show_OnTheChart, Settings_Imbalance_Line,
		Settings_Keep_Imbalance_Lines, Settings_Imbalance_OnPeaks, Settings_Imbalance_Highlight_OnPOC, Settings_Imbalance_OuterBorder,
		Settings_Imbalance_InnerBorder, Settings_Imbalance_Mark, Settings_Imbalance_Show_EmptyCell, Settings_Alternative_Imbalance_Show,
		Settings_Alternative_Imbalance_Line, Settings_Alternative_Keep_Imbalance_Lines, Settings_Alternative_Imbalance_OnPeaks,
		Settings_Alternative_Imbalance_Highlight_OnPOC, Settings_Unfinished_Auctions_Show, Settings_COT, Settings_Show_VAH_VAL,
		Settings_Show_VAH_VAL_in_Profiles, Settings_VolumeProfile_Show, Settings_DeltaProfile_Show, Settings_VolumeProfile_HistogramMode,
		Settings_DeltaProfile_HistogramMode, Settings_MarketProfile_ValueArea);
	    // values[1..] drops "Not used", so cell 1 cannot be empty and its indices are one lower
	    // than cells 2 and 3. "Volume left" is index 0 here but index 1 in cells 2 and 3.
	    SetItems(values[1..], ChartBuilder_Cell1ValueComboBox);
	    SetItems(values, ChartBuilder_Cell2ValueComboBox, ChartBuilder_Cell3ValueComboBox);
	    SetItems(backgrounds, ChartBuilder_Cell1BgComboBox, ChartBuilder_Cell2BgComboBox, ChartBuilder_Cell3BgComboBox);
	    // Index 0 means no spacing; indices 1 to 3 are 10%, 20% and 30%.
	    SetItems(new[] { "None", "Space 10%", "Space 20%", "Space 30%" }, ChartBuilder_CellSpacingComboBox);
	    SetItems(new[] { "None", "Boxes on left", "Boxes on right", "Lines around", "Candle on left", "Candle on right" }, ChartBuilder_CellStyleComboBox);
	    // Index 0 covers all three cells; indices 4 and 5 cover pairs of cells.
	    SetItems(new[] { "All cells", "Cell 1", "Cell 2", "Cell 3", "Cells 1 and 2", "Cells 2 and 3" }, ChartBuilder_ActualAreaComboBox);
	}

	/// <summary>
	/// Items are appended, not replaced, so calling this twice on one box would duplicate its list.
	/// Each box gets its own entries even when several share one array.
	/// </summary>
	private static void SetItems(string[] items, params ComboBox[] comboBoxes)
	{
	    foreach (ComboBox comboBox in comboBoxes)
		foreach (string item in items) comboBox.Items.Add(item);
	}

	/// <summary>
	/// Returns the hidden page and, through content, the StackPanel that controls are added to; the
	/// panel sits inside a ScrollViewer inside the page.
	/// </summary>
	private static Canvas AddPage(Panel host, out StackPanel content)
	{
	    content = new StackPanel { Margin = new Thickness(10) };
	    Canvas page = new Canvas { Visibility = Visibility.Hidden };
	    ScrollViewer scroll = new ScrollViewer { Content = content };
	    // A Canvas does not size its children, so without this handler the ScrollViewer would grow
	    // to fit all its content and never scroll. Matching it to the page's new size bounds it to
	    // the visible area.
	    page.SizeChanged += (sender, e) => { scroll.Width = e.NewSize.Width; scroll.Height = e.NewSize.Height; };
	    page.Children.Add(scroll);
	    // All pages go into the same cell of host, so they overlap, and which one is seen depends
	    // only on Visibility.
	    host.Children.Add(page);
	    return page;
	}

	/// <summary>
	/// The button gets no Content here; NameControls supplies a caption later if the button is
	/// stored in a field.
	/// </summary>
	private static Button AddButton(Panel parent, RoutedEventHandler click)
	{
	    Button button = new Button();
	    button.Click += click;
	    parent.Children.Add(button);
	    return button;
	}

	/// <summary>
	/// This instance overload exists because the default handler is an instance method; the static
	/// overload below takes the handler explicitly.
	/// </summary>
	private ComboBox AddComboBox(Panel parent)
	{
	    return AddComboBox(parent, Settings_ComboBox_SelectionChanged);
	}

	private static ComboBox AddComboBox(Panel parent, SelectionChangedEventHandler selectionChanged)
	{
	    ComboBox comboBox = new ComboBox();
	    comboBox.SelectionChanged += selectionChanged;
	    parent.Children.Add(comboBox);
	    return comboBox;
	}

	/// <summary>
	/// The shared handler runs on LostFocus, so an edit is picked up only when focus leaves the
	/// box.
	/// </summary>
	private TextBox AddTextBox(Panel parent)
	{
	    TextBox textBox = new TextBox();
	    textBox.LostFocus += Settings_TextBox_LostFocus;
	    // PreviewKeyDown tunnels, so the handler sees each key before the text box itself
	    // processes it.
	    textBox.PreviewKeyDown += Settings_PreviewKeyUp;
	    parent.Children.Add(textBox);
	    return textBox;
	}

	private ColorPicker AddColorPicker(Panel parent)
	{
	    ColorPicker colorPicker = new ColorPicker();
	    // Every picker reports through one handler, which has to tell pickers apart by sender.
	    colorPicker.SelectedColorChanged += Settings_ColorPicker_SelectedColorChanged;
	    parent.Children.Add(colorPicker);
	    return colorPicker;
	}

	/// <summary>
	/// The Indeterminate state is not wired, so only the two checked states call changed, and the
	/// handler must read IsChecked to tell them apart.
	/// </summary>
	private static CheckBox AddCheckBox(Panel parent, RoutedEventHandler changed)
	{
	    CheckBox checkBox = new CheckBox();
	    checkBox.Checked += changed;
	    checkBox.Unchecked += changed;
	    parent.Children.Add(checkBox);
	    return checkBox;
	}
    }
}
