/*
 * A settings window that copies edits from color pickers, combo boxes and text boxes into the
 * shared Settings object. Each handler picks the setting by the control's Name string, so a
 * renamed control stops updating its setting without any error. ShowSettingsTag swaps the visible
 * settings page and resizes the window, and it keeps the current page in Menu. The change handlers
 * normally end by assigning NoCommonButtonLock to CommonButtonLock, and the Apply button does
 * nothing while those two values are equal. Profile files are loaded and saved by editing
 * configuration XML as text, and closing the window only hides it, so one instance is reused.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Configuration;
using static SolreRa.Functions;
using static SolreRa.Variables;
using ColorPicker = Xceed.Wpf.Toolkit.ColorPicker;

namespace SolreRa
{
    public partial class About : Window
    {
	/// <summary>
	/// Text box tied to the page being opened; it is assigned when the Imbalance page or the Common
	/// page is opened, and the other page buttons leave it as it is.
	/// </summary>
	TextBox TextBoxActive;
	/// <summary>
	/// Byte-backed page identifiers. None is the zero value, so Menu starts at None and the first
	/// ShowSettingsTag call hides nothing. None and FloatingPanel have no panel in ShowSettingsTag,
	/// so choosing either hides the previous page without showing another or changing Height.
	/// </summary>
	enum SettingsVisible : byte { None, Common, Chart, Interface, SummaryIndicators, Imbalance, MarketProfile, Save, KeyboardMap, FloatingPanel }
	/// <summary>
	/// Page currently shown. ShowSettingsTag reads it as the previous page before overwriting it,
	/// and WindowKeyDown uses it to decide which preview controls the V key reveals.
	/// </summary>
	SettingsVisible Menu;

	public About()
	{
	    InitializeComponent();
	    this.Title = "Cluster Tools v" + LastVersion;

	    // WindowKeyDown receives every key press that reaches the window, including presses whose
	    // original source is a child control.
	    KeyDown += new KeyEventHandler(WindowKeyDown);

            // The positions 0 to 2 of these three entries are what
            // Settings_ComboBox_SelectionChanged stores, through ToByte, into
            // Settings.Imbalances.Show_VAH_VAL, so reordering them changes what a saved value
            // means.
            Settings_Show_VAH_VAL.ItemsSource = new string[]
	    {
		"No",
		"Cells Border Only",
		"Cells",
	    };
        }

	/// <summary>
	/// Reveals preview controls on the Chart or Market Profile page when V is pressed, then
	/// repaints both profile previews.
	/// </summary>
	private void WindowKeyDown(object sender, KeyEventArgs e)
	{
	    // Keys typed into any text box are ignored, so typing a V as text does not toggle
	    // controls.
	    if (e.OriginalSource is System.Windows.Controls.TextBox)
		return;

	    // The whole modifier set is compared with Control alone. Plain V, Shift+V and Ctrl+Shift+V
	    // all pass, and only Ctrl+V with no other modifier is skipped.
	    if(e.KeyboardDevice.Modifiers != ModifierKeys.Control)
		if (e.Key == Key.V)
		{
		    // On the Chart page, V shows the volume profile color pickers, its preview and
		    // VAH_VAL. It hides the delta profile color picker and the lines-between-cells
		    // control.
		    if (Menu == SettingsVisible.Chart)
		    {
			Settings_VolumeProfileBGColor.Visibility = Visibility.Visible;
			Settings_VolumeProfileVAColor.Visibility = Visibility.Visible;
			Volume_Profile_ColorTest.Visibility = Visibility.Visible;
			VAH_VAL.Visibility = Visibility.Visible;

			Settings_DeltaABProfileBGColor.Visibility = Visibility.Hidden;

			LinesBetweenCells.Visibility = Visibility.Hidden;
		    }
		    else if (Menu == SettingsVisible.MarketProfile)
		    {
			VP_All.Visibility = Visibility.Visible;
			VP_Value.Visibility = Visibility.Hidden;

			DP_All.Visibility = Visibility.Visible;
			DP_Value.Visibility = Visibility.Hidden;
                    }

		    // Both previews are invalidated on every V press, even on pages where neither branch
		    // ran.
		    TestVolumeProfileIndicator.Invalidate();
		    TestDeltaABProfileIndicator.Invalidate();
		}
	}    

	/// <summary>
	/// Cancelling the close and hiding the window keeps this window object and its control state
	/// alive, so it can be shown again.
	/// </summary>
	private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
	{
	    e.Cancel = true;
	    Hide();
	}

	/// <summary>
	/// Binds VAH_VAL and the volume profile preview to Statistic after the content renders; each
	/// time this event fires, the binding is set again.
	/// </summary>
	public void Window_ContentRendered(object sender, EventArgs e)
	{
	    VAH_VAL.DataContext = Statistic;
	    TestVolumeProfileIndicator.DataContext = Statistic;
	}

	/// <summary>
	/// Switches pages by hiding the previous page's panel, showing the requested one and setting
	/// Height for it. For example, going from Chart to Save hides ChartColorSettings, shows
	/// LoadSave and sets Height to 230.
	/// </summary>
	private void ShowSettingsTag(SettingsVisible Set)
	{
	    // Menu has to be read before it is overwritten, because the local SetMenu captures
	    // PrevMenu to find the panel to hide.
	    SettingsVisible PrevMenu = Menu;

	    Menu = Set;

	    // Shows or hides the panel of the previous page. None and FloatingPanel fall to default
	    // and change nothing.
	    void SetMenu(bool visible)
	    {
		switch (PrevMenu)
		{
		    case SettingsVisible.Common: CommongSettings.Visibility = visible ?  Visibility.Visible : Visibility.Hidden; break;
		    case SettingsVisible.Chart: ChartColorSettings.Visibility = visible ? Visibility.Visible : Visibility.Hidden; break;
		    case SettingsVisible.Interface: InterfaceSettings.Visibility = visible ?  Visibility.Visible : Visibility.Hidden; break;
		    case SettingsVisible.Imbalance: ImbalaceIndicatorSettings.Visibility = visible ?  Visibility.Visible : Visibility.Hidden; break;
		    case SettingsVisible.SummaryIndicators: SummaryIndicatorsSettings.Visibility = visible ? Visibility.Visible : Visibility.Hidden; break;
		    case SettingsVisible.MarketProfile: MarketProfileSettings.Visibility = visible ?  Visibility.Visible : Visibility.Hidden; break;
		    case SettingsVisible.Save: LoadSave.Visibility = visible ? Visibility.Visible : Visibility.Hidden; break;
		    case SettingsVisible.KeyboardMap: KeyboardSettings.Visibility = visible ? Visibility.Visible : Visibility.Hidden; break;

		    default: return;
		}
	    }

	    // Hiding runs before showing, so choosing the page that is already open hides its panel
	    // and then shows it again.
	    SetMenu(false);

	    switch(Set)
	    {
		case SettingsVisible.Common:
		    CommongSettings.Visibility = Visibility.Visible;
		    Height = 350;
		break;

		case SettingsVisible.Chart:
		    ChartColorSettings.Visibility = Visibility.Visible;
		    Height = 650;
		break;

		case SettingsVisible.Interface:
		    InterfaceSettings.Visibility = Visibility.Visible;
		    Height = 620;
		break;

		case SettingsVisible.Imbalance:
		    ImbalaceIndicatorSettings.Visibility = Visibility.Visible;
		    Height = 600;
		break;

		case SettingsVisible.SummaryIndicators:
		    SummaryIndicatorsSettings.Visibility = Visibility.Visible;
		    Height = 680;
		break;

		case SettingsVisible.MarketProfile:
		    MarketProfileSettings.Visibility = Visibility.Visible;
		    Height = 450;
		break;

		case SettingsVisible.Save:
		    LoadSave.Visibility = Visibility.Visible;
		    Height = 230;
		break;

		case SettingsVisible.KeyboardMap:
		    KeyboardSettings.Visibility = Visibility.Visible;
		    Height = 700;
		break;
	    }
	}

	/// <summary>
	/// Packs the chosen color into one number as A&lt;&lt;24 | R&lt;&lt;16 | G&lt;&lt;8 | B and
	/// stores it in the setting matched by the picker's Name. The bytes are shifted as int, so an
	/// opaque color gives a negative value: A=255, R=255, G=0, B=0 gives 0xFFFF0000, which is
	/// -65536 as an int and is stored as -65536.0.
	/// </summary>
	private void Settings_ColorPicker_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<Nullable<Color>> e)
	{
	    // The as-cast gives null for a sender that is not a ColorPicker, and SelectedColor.Value
	    // throws InvalidOperationException when no color is selected. The handler therefore has to
	    // be attached only to pickers that hold a color.
	    ColorPicker ColorPickerControl = (sender as ColorPicker);

	    double Value = (double)(ColorPickerControl.SelectedColor.Value.A << 24 | ColorPickerControl.SelectedColor.Value.R << 16 | ColorPickerControl.SelectedColor.Value.G << 8 | ColorPickerControl.SelectedColor.Value.B);

	    // A Name with no matching case writes nothing, but the lock and chart builder steps after
	    // the switch still run.
	    switch(ColorPickerControl.Name)
	    {
		case "Settings_Background_Color": Settings.Background = Value; break;
		case "Settings_Curentday_Border_Color": Settings.Curentday_Border = Value; break;
		case "Settings_Curentprice_Border_Color": Settings.Curentprice_Border = Value; break;

		case "Settings_Cluster_Bull_Color": Settings.Cluster.Bull = Value; break;
		case "Settings_Cluster_Bear_Color": Settings.Cluster.Bear = Value; break;
		case "Settings_Cluster_Border_Color": Settings.Cluster.Border = Value; break;
		case "Settings_Cluster_Grid_Color": Settings.Cluster.Cell_Border_Color = Value; break;

		case "Settings_LowV_Background": Settings.Cluster.LowVolume.Background = Value; break;
		case "Settings_LowV_Font": Settings.Cluster.LowVolume.FontColor = Value; break;

		// Changes to the minor volume colors also repaint the MajorIndicator preview; the other
		// cluster colors repaint nothing here.
		case "Settings_MinorV_Background": Settings.Cluster.MinorVolume.Background = Value; MajorIndicator.Invalidate(); break;
		case "Settings_MinorV_Font": Settings.Cluster.MinorVolume.FontColor = Value; MajorIndicator.Invalidate(); break;

		case "Settings_MajorV_Background": Settings.Cluster.MajorVolume.Background = Value; break;

		case "Settings_AboveMajorV_Background": Settings.Cluster.AboveMajorVolume.Background = Value; break;
		case "Settings_AboveMajorV_Font": Settings.Cluster.AboveMajorVolume.FontColor = Value; break;

		case "Settings_TopV_Background": Settings.Cluster.TopVolume.Background = Value; break;
		case "Settings_TopV_Font": Settings.Cluster.TopVolume.FontColor = Value; break;

		case "Settings_EvraLor_Positive_Background": Settings.Cluster.DeltaPositive.Background = Value; break;
		case "Settings_EvraLor_Positive_Font": Settings.Cluster.DeltaPositive.FontColor = Value; break;

		case "Settings_EvraLor_Negative_Background": Settings.Cluster.DeltaNegative.Background = Value; break;
		case "Settings_EvraLor_Negative_Font": Settings.Cluster.DeltaNegative.FontColor = Value; break;

		case "Settings_EvraLor_PMax_Background": Settings.Cluster.DeltaPositive.MaxBgColor = Value; break;
		case "Settings_EvraLor_PMax_Font": Settings.Cluster.DeltaPositive.MaxFontColor = Value; break;

		case "Settings_EvraLor_NMax_Background": Settings.Cluster.DeltaNegative.MaxBgColor = Value; break;
		case "Settings_EvraLor_NMax_Font": Settings.Cluster.DeltaNegative.MaxFontColor = Value; break;

		// The volume profile colors repaint the volume profile preview, so the change shows at
		// once.
		case "Settings_VolumeProfileBGColor":
		    Settings.Cluster.VolumeProfile.ProfileBGColor = Value;
		    TestVolumeProfileIndicator.Invalidate();
		break;

		case "Settings_VolumeProfileVAColor":
		    Settings.Cluster.VolumeProfile.ProfileVAColor = Value;
		    TestVolumeProfileIndicator.Invalidate();
		break;

 		// This picker writes the same Cluster.VolumeProfile.ProfileBGColor field as
 		// Settings_VolumeProfileBGColor, so both pickers set one stored value. Only the delta
 		// profile preview is repainted here.
 		case "Settings_DeltaABProfileBGColor":
		    Settings.Cluster.VolumeProfile.ProfileBGColor = Value;
		    TestDeltaABProfileIndicator.Invalidate();
		break;

		case "Settings_StrokeProfileColor":  Settings.Cluster.VolumeProfile.Stroke_Color = Value; break;


		case "Settings_TimePanel_VolumeColor": Settings.TimePanel.Volume.Font = Value; break;
		case "Settings_TimePanel_Background": Settings.TimePanel.Background = Value; break;
		case "Settings_TimePanel_Separators": Settings.TimePanel.Bar.Separators = Value; break;

		case "Settings_PricePanel_CurrentPrice_Background": Settings.PricePanel.StickPrice.Background = Value; break;
		case "Settings_PricePanel_CurrentPrice_FontColor": Settings.PricePanel.CurrentPriceFont = Value; break;
		case "Settings_PricePanel_Background": Settings.PricePanel.Background = Value; break;
		case "Settings_PricePanel_FontColor": Settings.PricePanel.PriceAreaFont = Value; break;
		case "Settings_PricePanel_Separators": Settings.PricePanel.GridLinesColor = Value; break;

		case "Settings_NavigationPanel_Background": Settings.NavigationPanel.Background = Value; break;
		case "Settings_NavigationPanel_Chart_Color": Settings.NavigationPanel.NavigationChart.Fill = Value; break;
		case "Settings_NavigationPanel_Window_Background": Settings.NavigationPanel.WindowBackground = Value; break;
		case "Settings_NavigationPanel_Window_ActiveArea": Settings.NavigationPanel.ActiveArea = Value; break;
		case "Settings_NavigationPanel_Window_ActiveRect": Settings.NavigationPanel.ActiveRectColor = Value; break;

		case "Settings_Horizontal_Line_Color1": Settings.NavigationPanel.Horizontal_LineColor1 = Value; break;
		case "Settings_Horizontal_Line_Color2": Settings.NavigationPanel.Horizontal_LineColor2 = Value; break;
		case "Settings_Horizontal_Line_Color3": Settings.NavigationPanel.Horizontal_LineColor3 = Value; break;
		case "Settings_Horizontal_Border_Color": Settings.NavigationPanel.Horizontal_Border = Value; break;

		case "Settings_Vertical_Line_Color1": Settings.NavigationPanel.Vertical_LineColor1 = Value; break;
		case "Settings_Vertical_Line_Color2": Settings.NavigationPanel.Vertical_LineColor2 = Value; break;
		case "Settings_Vertical_Line_Color3": Settings.NavigationPanel.Vertical_LineColor3 = Value; break;
		case "Settings_Vertical_Border_Color": Settings.NavigationPanel.Vertical_Border = Value; break;

		case "Settings_VolumesIndicator_Background": Settings.SummaryIndicators.VolumesIndicator.DefaultBackground = Value; break;
		case "Settings_VolumesIndicator_MaxBackground": Settings.SummaryIndicators.VolumesIndicator.MaxBackground = Value; break;

		case "Settings_DeltaPosIndicator_Background": Settings.SummaryIndicators.DeltaIndicator.DefaultBackground = Value; break;
		case "Settings_DeltaNegIndicator_Background": Settings.SummaryIndicators.DeltaIndicator.MinusBackground = Value; break;

		case "Settings_DeltaPosIndicator_MaxBackground": Settings.SummaryIndicators.DeltaIndicator.MaxBackground = Value; break;
		case "Settings_DeltaNegIndicator_MaxBackground": Settings.SummaryIndicators.DeltaIndicator.MaxMinusBackground = Value; break;

		case "Settings_CumDeltaIndicator_Background": Settings.SummaryIndicators.CumDeltaIndicator.DefaultBackground = Value; break;
		case "Settings_CumDeltaIndicator_MaxBackground": Settings.SummaryIndicators.CumDeltaIndicator.MaxBackground = Value; break;

		case "Settings_MinDeltaIndicator_Background": Settings.SummaryIndicators.MinDeltaIndicator.DefaultBackground = Value; break;
		case "Settings_MinDeltaIndicator_MaxBackground": Settings.SummaryIndicators.MinDeltaIndicator.MaxBackground = Value; break;

		case "Settings_MaxDeltaIndicator_Background": Settings.SummaryIndicators.MaxDeltaIndicator.DefaultBackground = Value; break;
		case "Settings_MaxDeltaIndicator_MaxBackground": Settings.SummaryIndicators.MaxDeltaIndicator.MaxBackground = Value; break;

		case "Settings_Volumes_FontColor": Settings.SummaryIndicators.VolumesIndicator.FontColor = Value; break;
		case "Settings_DeltaNegative_FontColor": Settings.SummaryIndicators.DeltaIndicator.MinusFontColor = Value; break;
		case "Settings_DeltaPositive_FontColor": Settings.SummaryIndicators.DeltaIndicator.DefaultFontColor = Value; break;

		// The separator color is the only summary indicator color here that repaints
		// SummaryIndicators at once.
		case "Settings_Indicators_Separators": Settings.SummaryIndicators.Separators = Value; SummaryIndicators.Invalidate(); break;

		case "Settings_VolumeHist_Background": Settings.Footer.VolumeHistogram.DefaultBGColor = Value; break;
		case "Settings_VolumeHist_MaxBackground": Settings.Footer.VolumeHistogram.MaxBGColor = Value; break;
		case "Settings_VolumeHist_BgColor": Settings.Footer.VolumeHistogram.BGColor = Value; break;

		case "Settings_DeltaPosHist_Background": Settings.Footer.DeltaHistogram.DefaultBGColor = Value; break;
		case "Settings_DeltaNegHist_Background": Settings.Footer.DeltaHistogram.MinusBGColor = Value; break;

		case "Settings_DeltaPosHist_MaxBackground": Settings.Footer.DeltaHistogram.MaxBGColor = Value; break;
		case "Settings_DeltaNegHist_MaxBackground": Settings.Footer.DeltaHistogram.MaxMinusBGColor = Value; break;

		case "Settings_CumDeltaBullHist_Background": Settings.Footer.CumDeltaHistogram.DefaultBGColor = Value; break;
		case "Settings_CumDeltaBearHist_Background": Settings.Footer.CumDeltaHistogram.MinusBGColor = Value; break;

		case "Settings_DeltaHist_BgColor": Settings.Footer.DeltaHistogram.BGColor = Value; break;
		case "Settings_CumDeltaHist_BgColor": Settings.Footer.CumDeltaHistogram.BGColor = Value; break;

		case "Settings_Imbalance_Color_Ask": Settings.Imbalances.Color_Ask = Value; break;
		case "Settings_Imbalance_Color_Bid": Settings.Imbalances.Color_Bid = Value; break;

		case "Settings_Imbalance_Highlight_OnPOC_Color": Settings.Imbalances.High_PocColor = Value; break;
		case "Settings_COT_Color": Settings.Imbalances.COT_Color = Value; break;
		case "Settings_COT_Border": Settings.Imbalances.COT_Border = Value; break;

		case "Settings_UnfinishedAuction_Color_Ask": Settings.Imbalances.Unfinished_Ask = Value; break;
		case "Settings_UnfinishedAuction_Color_Bid": Settings.Imbalances.Unfinished_Bid = Value; break;

		case "Settings_ValueArea_Color": Settings.Imbalances.ValueArea_Color = Value; break;

		
		case "Settings_Alternative_Imbalance_Color_Ask": Settings.Imbalances.Alternative_Color_Ask = Value; break;
		case "Settings_Alternative_Imbalance_Color_Bid": Settings.Imbalances.Alternative_Color_Bid = Value; break;
		case "Settings_Alternative_Imbalance_Highlight_OnPOC_Color": Settings.Imbalances.Alternative_PocColor = Value; break;

		// The market profile value area color repaints both previews.
		case "Settings_MarketProfileVABackground": 
		    Settings.MarketProfile.VolumeProfile.ColorValueArea = Value;
		    TestVolumeProfileIndicator.Invalidate();
		    TestDeltaABProfileIndicator.Invalidate();
		    break;

		case "Settings_Profile_PointerColor":
		    Settings.MarketProfile.VolumeProfile.Pointer_Color = Value;
		    TestVolumeProfileIndicator.Invalidate();
		    break;
	    }

	    // Assigns the lock value that CommonApplyButton_Click compares against; Apply returns
	    // early while CommonButtonLock equals NoCommonButtonLock.
	    CommonButtonLock = NoCommonButtonLock;

	    // When the chart builder's previous selection is Custom, personalization is checked again
	    // with Custom after each color change.
	    if (ChartBuilder_PrevSelect == SelectType.Custom) CheckChartPosounalization(SelectType.Custom);
	}

	/// <summary>
	/// Pressing Enter in a text box clears keyboard focus, which raises LostFocus and so commits
	/// the value through Settings_TextBox_LostFocus. Other keys do nothing here.
	/// </summary>
	private void Settings_PreviewKeyUp(object sender, KeyEventArgs e)
	{
	    if(e.Key == Key.Return && sender != null)
	    {
		// The as-cast gives null for a sender that is not a TextBox, so this handler has to be
		// attached only to text boxes. For the navigation panel height box, visibility is toggled
		// to Hidden and back to Visible before focus is cleared.
		if((sender as System.Windows.Controls.TextBox).Name == Settings_NavigationPanelHeight.Name)
		{
		    Settings_NavigationPanelHeight.Visibility = Visibility.Hidden;
		    Settings_NavigationPanelHeight.Visibility = Visibility.Visible;
		}

		Keyboard.ClearFocus();
	    }
	}
	
	/// <summary>
	/// Maps each combo box's selection to its setting by the control's Name. Indices are stored
	/// directly or converted with the offsets and scales shown in the cases.
	/// </summary>
	void Settings_ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
	    // Selections made while this window is not the active window, such as ones set by code
	    // while it is hidden, are not written to Settings, and the lock assignment at the end is
	    // skipped too.
	    if (!IsActive)
		return;

	    ComboBox ComboBoxControl = sender as ComboBox;

	    switch(ComboBoxControl.Name)
	    {
		// The list starts at -12, so index 0 stores -12, index 12 stores 0 and index 17 stores 5.
		case "Settings_MetaTrader_GMT": Settings.MetaTrader.GMT = ComboBoxControl.SelectedIndex - 12; break;

		case "Settings_ChartType":
		    // The selected value's text is converted with ToByte rather than using the index, so
		    // the list values, not their order, decide the stored chart type.
		    Settings.ChartType = ComboBoxControl.SelectedValue.ToString().ToByte();

		    CommonButtonLock = NoCommonButtonLock;

		    if (ChartBuilder_PrevSelect == SelectType.Custom) CheckChartPosounalization(SelectType.Custom);

		    ChartNumbersButtonToolTip();

		    // Uses ChartType as it is in scope here, not the value just stored. When it is 3 the
		    // time frame is at least 2, otherwise at least 1; for example, with ChartType 3 and
		    // text "1", the box shows "2" and Settings.TimeFrame_in_Minutes becomes 2.
		    int MinTimeFrame = ChartType == 3 ? 2 : 1;					
		    Settings_TimeFrame_in_Minutes.Text = Math.Max(MinTimeFrame, Settings_TimeFrame_in_Minutes.Text.ToInt()).ToString();
		    Settings.TimeFrame_in_Minutes = Settings_TimeFrame_in_Minutes.Text.ToInt();

		    // ApplyCommonSettings runs only after the clamped time frame has been stored.
		    ApplyCommonSettings(this);
		break;

		case "Settings_MaxValuesCalculationPeriod": Settings.MaxValuesCalculationPeriod = ComboBoxControl.SelectedValue.ToString().ToInt(); break;
		case "Settings_ProfileGlobal": Settings.ProfileGlobal = ComboBoxControl.SelectedValue.ToString().ToInt(); break;
		case "Settings_ValuesToShow": Settings.ValuesToShow = ComboBoxControl.SelectedIndex.ToByte(); break;

		case "Settings_Cluster_Minor_Major_Font_Bold": Settings.Cluster.MinorVolume.FontBold = ComboBoxControl.SelectedIndex == 1; break;
		case "Settings_Cluster_Above_Major_Font_Bold": Settings.Cluster.AboveMajorVolume.FontBold = ComboBoxControl.SelectedIndex == 1; break;
		case "Settings_TopV_Font_Bold": Settings.Cluster.TopVolume.FontBold = ComboBoxControl.SelectedIndex == 1; break;
		case "Settings_EvraLor_Positive_FontBold": Settings.Cluster.DeltaPositive.FontBold = ComboBoxControl.SelectedIndex == 1; break;
		case "Settings_EvraLor_Negative_FontBold": Settings.Cluster.DeltaNegative.FontBold = ComboBoxControl.SelectedIndex == 1; break;

		case "Settings_GridValuesOnly": Settings.GridValuesOnly = ComboBoxControl.SelectedIndex.ToByte(); break;

		case "Settings_Reverse_6C_to_USDCAD": Settings.Reverse_6C_to_USDCAD = ComboBoxControl.SelectedIndex == 1; break;
		case "Settings_Reverse_6J_to_USDJPY": Settings.Reverse_6J_to_USDJPY = ComboBoxControl.SelectedIndex == 1; break;
		case "Settings_Reverse_6M_to_USDMXN": Settings.Reverse_6M_to_USDMXN = ComboBoxControl.SelectedIndex == 1; break;
		case "Settings_Reverse_6S_to_USDCHF": Settings.Reverse_6S_to_USDCHF = ComboBoxControl.SelectedIndex == 1; break;

		case "Settings_CandleBorderWidth":
		    // Only the labels Fine, Middle and Bolder map to the widths 1.0, 1.5 and 2.0. Any
		    // other value leaves CandleBorderWidth unchanged.
		    if (ComboBoxControl.SelectedValue.ToString() == "Fine") Settings.CandleBorderWidth = 1.0; else if (ComboBoxControl.SelectedValue.ToString() == "Middle") Settings.CandleBorderWidth = 1.5; else if (ComboBoxControl.SelectedValue.ToString() == "Bolder") Settings.CandleBorderWidth = 2.0;
		break;

		// Reads the Settings_Online_Bar text box rather than the combo selection, and clamps
		// negative numbers to 0.
		case "Settings_Online_Bar": Settings.Online_Bar = Math.Max(0, Settings_Online_Bar.Text.ToInt()); break;

		// The multiplier parsed from the text box is kept at 0.1 or more.
		case "Settings_ChartTickMultiplier": Settings.ChartTickMultiplier = Math.Max(Settings_ChartTickMultiplier.Text.ChartTickMultiplierToDouble(), 0.1); break;
		// Width zoom is one more than the index, so index 0 stores 1.
		case "Settings_ChartCellWidthZoom": Settings.ChartCellWidthZoom = ComboBoxControl.SelectedIndex + 1; break;
		// Height and font zoom step by 10 from 10, so index 0 stores 10 and index 4 stores 50.
		// This matches the rounding done for the same names in Settings_TextBox_LostFocus.
		case "Settings_ChartCellHeightZoom": Settings.ChartCellHeightZoom = 10 * ComboBoxControl.SelectedIndex + 10; break;
		case "Settings_ChartCellFontZoom": Settings.ChartCellFontZoom = 10 * ComboBoxControl.SelectedIndex + 10; break;

		case "Settings_LinesBetweenCells":
		    Settings.Cluster.Cell_LineBetweenCell = ComboBoxControl.SelectedIndex == 1;  
		    TestDeltaABProfileIndicator.Invalidate();
		break;

		// Stored one-based, so index 0 gives height 1, inside the 1 to 9 range enforced for the
		// text box of the same name.
		case "Settings_NavigationPanelHeight": Settings.NavigationPanel.ChartHeight = ComboBoxControl.SelectedIndex + 1; break;

		case "Settings_HorizontalLine_Until_Chart": Settings.IndicatorsPanel.Rectangle_Delimiter_Until_Chart = ComboBoxControl.SelectedIndex == 1; break;
		case "Settings_Maximize_Mode": Settings.Maximize_Mode = ComboBoxControl.SelectedIndex; break;

		//Индикаторы Footprint
		case "Settings_VolumesIndicator": Settings.SummaryIndicators.VolumesIndicator.SelectedIndex = ComboBoxControl.SelectedIndex; break;
		case "Settings_DeltaIndicator": Settings.SummaryIndicators.DeltaIndicator.SelectedIndex = ComboBoxControl.SelectedIndex; break;
		case "Settings_CumDeltaIndicator": Settings.SummaryIndicators.CumDeltaIndicator.SelectedIndex = ComboBoxControl.SelectedIndex; break;
		case "Settings_DeltaMinMaxIndicator": Settings.SummaryIndicators.DeltaMinMaxIndicator.SelectedIndex = ComboBoxControl.SelectedIndex; break;
		case "Settings_DateIndicator": Settings.SummaryIndicators.DateIndicator.SelectedIndex = ComboBoxControl.SelectedIndex; break;
		case "Settings_TimeIndicator": Settings.SummaryIndicators.TimeIndicator.SelectedIndex = ComboBoxControl.SelectedIndex; break;

		case "Settings_Footer_VolumeHistogram_Mode": Settings.Footer.VolumeHistogram.Selected_Mode = ComboBoxControl.SelectedIndex; break;
		case "Settings_Footer_DeltaHistogram_Mode": Settings.Footer.DeltaHistogram.Selected_Mode = ComboBoxControl.SelectedIndex; break;
		case "Settings_Footer_CumDeltaHistogram_Mode": Settings.Footer.CumDeltaHistogram.Selected_Mode = ComboBoxControl.SelectedIndex; break;

		case "Settings_CumDeltaResetNewDay": Settings.CumDeltaResetNewDay = ComboBoxControl.SelectedIndex; break;
		case "Settings_CumDeltaResetNewWeek": Settings.CumDeltaResetNewWeek = ComboBoxControl.SelectedIndex; break;

		// The histogram index is inverted: list index 0 stores 1 and any other index stores 0. The
		// delta and cumulative delta histogram cases below do the same.
		case "Settings_FooterVolumesHistIndicator": Settings.Footer.VolumeHistogram.SelectedIndex = (ComboBoxControl.SelectedIndex == 0)? 1 : 0; break;
		case "Settings_FooterVolumesIndicator": Settings.SummaryIndicators.VolumesIndicator.Footer_SelectedIndex = ComboBoxControl.SelectedIndex; break;
		case "Settings_FooterDeltaHistIndicator": Settings.Footer.DeltaHistogram.SelectedIndex = (ComboBoxControl.SelectedIndex == 0)? 1 : 0; break;
		case "Settings_FooterDeltaIndicator": Settings.SummaryIndicators.DeltaIndicator.Footer_SelectedIndex = ComboBoxControl.SelectedIndex; break;
		case "Settings_FooterCumDeltaHistIndicator": Settings.Footer.CumDeltaHistogram.SelectedIndex = (ComboBoxControl.SelectedIndex == 0)? 1 : 0; break;
		case "Settings_FooterCumDeltaIndicator": Settings.SummaryIndicators.CumDeltaIndicator.Footer_SelectedIndex = ComboBoxControl.SelectedIndex; break;
		// One selection sets the footer index of both the minimum and the maximum delta indicator.
		case "Settings_FooterDeltaMinMaxIndicator": Settings.SummaryIndicators.MinDeltaIndicator.Footer_SelectedIndex = ComboBoxControl.SelectedIndex; Settings.SummaryIndicators.MaxDeltaIndicator.Footer_SelectedIndex = ComboBoxControl.SelectedIndex; break;
		case "Settings_FooterDateIndicator": Settings.SummaryIndicators.DateIndicator.Footer_SelectedIndex = ComboBoxControl.SelectedIndex; break;
		case "Settings_FooterTimeIndicator": Settings.SummaryIndicators.TimeIndicator.Footer_SelectedIndex = ComboBoxControl.SelectedIndex; break;

		//Дисбалансы
		case "Settings_Imbalance_Show_OnTheChart": Settings.Imbalances.Show_OnTheChart = ComboBoxControl.SelectedIndex; break;
		case "Settings_Imbalance_Line": Settings.Imbalances.Line = ComboBoxControl.SelectedIndex; break;
		case "Settings_Keep_Imbalance_Lines": Settings.Imbalances.KeepImbalanceLinesTillPriceMoveOutside = ComboBoxControl.SelectedIndex; break;

		// When the data type switches directly between 1 and 2, the calculate-mode combo is reset
		// to index 0 for new type 1 and to index 1 for new type 2; any other change only stores
		// the index. Assigning SelectedIndex raises SelectionChanged, so while the window is
		// active this handler runs again for Settings_Imbalance_CalculateMode.
		case "Settings_Imbalance_TypeData":
		    if ((ComboBoxControl.SelectedIndex == 2 && Settings.Imbalances.Type_Data == 1) || ((ComboBoxControl.SelectedIndex == 1 && Settings.Imbalances.Type_Data == 2)))
		    {
			Settings.Imbalances.Type_Data = ComboBoxControl.SelectedIndex;
			Settings_Imbalance_CalculateMode.SelectedIndex = ComboBoxControl.SelectedIndex == 1 ? 0 : 1;
		    }
		    else Settings.Imbalances.Type_Data = ComboBoxControl.SelectedIndex;
		break;

		// Mirror of the data type rule: switching mode directly between 1 and 2 sets the data type
		// combo to 0 for new mode 1 and to 2 for new mode 2, which can in turn re-enter the data
		// type case.
		case "Settings_Imbalance_CalculateMode":
		    if ((ComboBoxControl.SelectedIndex == 1 && Settings.Imbalances.CalculateMode == 2) || (ComboBoxControl.SelectedIndex == 2 && Settings.Imbalances.CalculateMode == 1))
		    {
			Settings.Imbalances.CalculateMode = ComboBoxControl.SelectedIndex;
			Settings_Imbalance_TypeData.SelectedIndex = ComboBoxControl.SelectedIndex == 1 ? 0 : 2;
		    }
		    else Settings.Imbalances.CalculateMode = ComboBoxControl.SelectedIndex;
		    
		break;
	
		case "Settings_Imbalance_Highlight_OnPOC": Settings.Imbalances.OnPOC = ComboBoxControl.SelectedIndex == 1; break;
		case "Settings_Imbalance_OnPeaks": Settings.Imbalances.OnPeaks = ComboBoxControl.SelectedIndex.ToByte(); break;

		case "Settings_Imbalance_Show_EmptyCell": Settings.Imbalances.Show_EC = ComboBoxControl.SelectedIndex == 1; break;
		case "Settings_Imbalance_OuterBorder": Settings.Imbalances.OuterBorder = ComboBoxControl.SelectedIndex.ToByte(); break;
		case "Settings_Imbalance_InnerBorder": Settings.Imbalances.InnerBorder = ComboBoxControl.SelectedIndex.ToByte(); break;

		case "Settings_Imbalance_Mark": Settings.Imbalances.Mark = ComboBoxControl.SelectedIndex == 1; break;

		//Альтернативные дисбалансы
		case "Settings_Alternative_Imbalance_Show": Settings.Imbalances.Alternative_ImbalShow = ComboBoxControl.SelectedIndex; break;
		case "Settings_Alternative_Imbalance_Line": Settings.Imbalances.Alternative_Line = ComboBoxControl.SelectedIndex; break;
		case "Settings_Alternative_Keep_Imbalance_Lines": Settings.Imbalances.Alternative_KeepUntilPriceMoveOutside = ComboBoxControl.SelectedIndex; break;
		case "Settings_Alternative_Imbalance_OnPeaks": Settings.Imbalances.Alternative_OnPeaks = ComboBoxControl.SelectedIndex.ToByte(); break;

		// Same coupling as the main imbalance data type, applied to the alternative settings and
		// their own combo boxes.
		case "Settings_Alternative_Imbalance_Type_Data":
		    if ((ComboBoxControl.SelectedIndex == 2 && Settings.Imbalances.Alternative_Type_Data == 1) || ((ComboBoxControl.SelectedIndex == 1 && Settings.Imbalances.Alternative_Type_Data == 2)))
		    {
			Settings.Imbalances.Alternative_Type_Data = ComboBoxControl.SelectedIndex;
			Settings_Alternative_Imbalance_Calculate_Mode.SelectedIndex = ComboBoxControl.SelectedIndex == 1 ? 0 : 1;
		    }
		    else Settings.Imbalances.Alternative_Type_Data = ComboBoxControl.SelectedIndex;
		break;

		// Same coupling as the main calculate mode, setting the alternative data type combo to 0
		// for mode 1 and to 2 for mode 2.
		case "Settings_Alternative_Imbalance_Calculate_Mode":
		    if ((ComboBoxControl.SelectedIndex == 1 && Settings.Imbalances.Alternative_CalculateMode == 2) || (ComboBoxControl.SelectedIndex == 2 && Settings.Imbalances.Alternative_CalculateMode == 1))
		    {
			Settings.Imbalances.Alternative_CalculateMode = ComboBoxControl.SelectedIndex;
			Settings_Alternative_Imbalance_Type_Data.SelectedIndex = ComboBoxControl.SelectedIndex == 1 ? 0 : 2;
		    }
		    else Settings.Imbalances.Alternative_CalculateMode = ComboBoxControl.SelectedIndex;
		break;

		case "Settings_Alternative_Imbalance_Highlight_OnPOC": Settings.Imbalances.Alternative_High_PoC = ComboBoxControl.SelectedIndex == 1; break;

		//Незаконченные аукционы
		case "Settings_Unfinished_Auctions_Show":
		    // The custom major and minor inputs are visible only for index 4 and hidden for every
		    // other index.
		    Settings.Imbalances.Unfinished_Auction = ComboBoxControl.SelectedIndex;
		    Unfinished_Auction_CustomMajor.Visibility = Settings.Imbalances.Unfinished_Auction == 4 ? Visibility.Visible : Visibility.Hidden;
		    Unfinished_Auction_CustomMinor.Visibility = Settings.Imbalances.Unfinished_Auction == 4 ? Visibility.Visible : Visibility.Hidden;
		break;

		//Дополнительные индикаторы
		case "Settings_COT": Settings.Imbalances.COT = ComboBoxControl.SelectedIndex.ToByte(); break;
		case "Settings_Show_VAH_VAL": Settings.Imbalances.Show_VAH_VAL = ComboBoxControl.SelectedIndex.ToByte(); break;
		case "Settings_Show_VAH_VAL_in_Profiles": Settings.Imbalances.Show_VAH_VAL_Profile = ComboBoxControl.SelectedIndex == 1; break;

		//Рыночный профиль
		case "Settings_VolumeProfile_Show": Settings.MarketProfile.VolumeProfile.Show = ComboBoxControl.SelectedIndex.ToByte(); break;
		case "Settings_DeltaProfile_Show": Settings.MarketProfile.DeltaProfile.Show = ComboBoxControl.SelectedIndex.ToByte(); break;

		// Indices 1, 2 and 3 each set one profile source flag to true without clearing the others.
		// Choosing 1 and then 2 leaves both Current_Trading_Day_As_Profile and
		// Visible_Chart_Data_As_Profile true; only index 0 clears all three.
		case "Settings_Profile_Data":
		    if (ComboBoxControl.SelectedIndex == 1) Settings.IndicatorsPanel.Current_Trading_Day_As_Profile = true;
		    if (ComboBoxControl.SelectedIndex == 2) Settings.IndicatorsPanel.Visible_Chart_Data_As_Profile = true;
		    if (ComboBoxControl.SelectedIndex == 3) Settings.MarketProfile.CustomProfile.Show = true;
		    if (ComboBoxControl.SelectedIndex == 0)
		    {
			Settings.IndicatorsPanel.Visible_Chart_Data_As_Profile = false;
			Settings.IndicatorsPanel.Current_Trading_Day_As_Profile = false;
			Settings.MarketProfile.CustomProfile.Show = false;
		    }

		    // Chart width is recalculated before the footprint and profile update handlers run.
		    // Either handler is skipped when nothing is subscribed to it.
		    SetChartWidth();
		    UpdateIndicatorsFootprintHandler?.Invoke(); 
		    UpdateProfileHandler?.Invoke();
		break;

		case "Settings_VolumeProfile_HistogramMode":
		    Settings.MarketProfile.VolumeProfile.Histogram_Mode = ComboBoxControl.SelectedIndex;
		    // The painter's map is updated before the preview is invalidated, so the repaint uses
		    // the new histogram mode.
		    PainterVolumeProfileIndicator.UpdateMap();
		    TestVolumeProfileIndicator.Invalidate();
		break;

		case "Settings_DeltaProfile_HistogramMode":
		    Settings.MarketProfile.DeltaProfile.Histogram_Mode = ComboBoxControl.SelectedIndex;
		    PainterDeltaProfileIndicator.UpdateMap();
		    TestDeltaABProfileIndicator.Invalidate();
		break;

		case "Settings_MarketProfile_ValueArea":
		    Settings.MarketProfile.VolumeProfile.Show_POC_VA = ComboBoxControl.SelectedIndex.ToByte();

		    // Index 0 shows the All previews and index 1 the Value previews, and any index above 0
		    // shows VAH_VAL. Index 2 hides both the All and the Value previews.
		    VP_All.Visibility = ComboBoxControl.SelectedIndex == 0 ? Visibility.Visible : Visibility.Hidden;
		    VP_Value.Visibility = ComboBoxControl.SelectedIndex == 1 ? Visibility.Visible : Visibility.Hidden;
		    VAH_VAL.Visibility = ComboBoxControl.SelectedIndex > 0 ? Visibility.Visible : Visibility.Hidden;
		    TestVolumeProfileIndicator.Invalidate();

		    DP_All.Visibility = ComboBoxControl.SelectedIndex == 0 ? Visibility.Visible : Visibility.Hidden;
		    DP_Value.Visibility = ComboBoxControl.SelectedIndex == 1 ? Visibility.Visible : Visibility.Hidden;
		    TestDeltaABProfileIndicator.Invalidate();
		break;

		case "Settings_Cluster_MinMax_Extended_Profile":
		    Settings.Cluster.MinMax_Extended_Profile = ComboBoxControl.SelectedIndex;
		    TestVolumeProfileIndicator.Invalidate();
		    TestDeltaABProfileIndicator.Invalidate();
		break;
	    }

	    // Same lock assignment as in the color handler; it is reached only when the window is
	    // active.
	    CommonButtonLock = NoCommonButtonLock;
	}

	/// <summary>
	/// Of the page buttons below, only the Imbalance and Common buttons set TextBoxActive before
	/// switching pages.
	/// </summary>
	private void ImbalanceIndicatorsButton_Click(object sender, RoutedEventArgs e)
        {
	    TextBoxActive = Settings_Imbalance_CustomMinorStrike;
	    ShowSettingsTag(SettingsVisible.Imbalance);
        }

	void MarketProfileButton_Click(object sender, RoutedEventArgs e)
        {
	    ShowSettingsTag(SettingsVisible.MarketProfile);
        }

	private void LoadSaveButton_Click(object sender, RoutedEventArgs e)
	{
	    ShowSettingsTag(SettingsVisible.Save);
	}

	void InterfaceButton_Click(object sender, RoutedEventArgs e)
        {
	    ShowSettingsTag(SettingsVisible.Interface);
        }

	void SummaryIndicatorsButton_Click(object sender, RoutedEventArgs e)
        {
	    ShowSettingsTag(SettingsVisible.SummaryIndicators);
        }

	private void ButtonAccess_Click(object sender, RoutedEventArgs e)
        {
	    ShowSettingsTag(SettingsVisible.Chart);
        }

	private void KeyboardButton_Click(object sender, RoutedEventArgs e)
	{
	    ShowSettingsTag(SettingsVisible.KeyboardMap);
	}

	private void AboutButton_Click(object sender, RoutedEventArgs e)
	{ 
	    TextBoxActive = Settings_ChartType1;
	    ShowSettingsTag(SettingsVisible.Common);
	}

	/// <summary>
	/// Prepares the chart builder, then hides the current settings page through None, which leaves
	/// Height unchanged. It then shows the builder and maximizes the window.
	/// </summary>
	private void ChartBuilderButton_Click(object sender, RoutedEventArgs e)
	{
	    ChartBuilder_Init(sender, e);
	    ShowSettingsTag(SettingsVisible.None);
	    ChartBuilder.Visibility = Visibility.Visible;
	    WindowState = WindowState.Maximized;
	}
	
	/// <summary>
	/// Validates and stores a text box's value when the box loses focus, choosing the setting by
	/// the box's Name. Invalid input is flagged through ErrorInputValue and leaves the setting
	/// unchanged, except where a case resets it to -1.
	/// </summary>
	private void Settings_TextBox_LostFocus(object sender, RoutedEventArgs e)
	{
	    System.Windows.Controls.TextBox TextBoxControl = sender as System.Windows.Controls.TextBox;
	    bool IsEmpty, IsDigit;
	    int TemporaryValue;

	    // Empty text is handled first: the four custom start and auction value settings become -1,
	    // the tooltip is reset, and the method returns. The lock and chart builder steps at the
	    // end therefore do not run.
	    switch (TextBoxControl.Text)
	    {
		case "":
		{
		    switch (TextBoxControl.Name)
		    {
			case "Settings_Custom_StartHour": Settings.MarketProfile.CustomProfile.StartHour = -1; break;
			case "Settings_Custom_StartMin": Settings.MarketProfile.CustomProfile.StartMin = -1; break;

			case "Settings_Unfinished_Auction_CustomMinor_Value": Settings.Imbalances.CustomMinor_Value = -1; break;
			case "Settings_Unfinished_Auction_CustomMajor_Value": Settings.Imbalances.CustomMajor_Value = -1; break;
		    }
		
		    ToolTipCommon(sender, null, ToolTipString.RangeFrom, null);
		    return;
		}
	    }

	    IsEmpty = string.IsNullOrEmpty(TextBoxControl.Text);		
	    IsDigit = double.TryParse(TextBoxControl.Text, out double Value);

	    switch (TextBoxControl.Name)
	    {
		// Accepts 0 to 100 inclusive; anything else is flagged and not stored.
		case "Settings_TopPercent":
		    if (IsEmpty || (IsDigit == false || Value < 0 || Value > 100))
				ErrorInputValue(TextBoxControl, ToolTipString.Range0_100);
		    else { Settings.Cluster.TopVolume.Top_Percent = TextBoxControl.Text.ToDouble(); ToolTipCommon(sender); }
		break;

		// The tooltip is reset before validation, so an error set by ErrorInputValue is the one
		// left showing.
		case "Settings_MajorPercent":
			ToolTipCommon(sender);

			if (IsEmpty || !IsDigit || Value < 0 || Value > 100)
				ErrorInputValue(TextBoxControl, ToolTipString.Range0_100);
			else
			{
				// The entered value is stored as its distance above Top_Percent before
				// ChangePercentValue(90) runs: with Top_Percent 10 and 70 entered, Minor_Percent
				// becomes 60.
				Settings.Cluster.MinorVolume.Minor_Percent = TextBoxControl.Text.ToDouble() - Settings.Cluster.TopVolume.Top_Percent;
				ChangePercentValue(90);
			}
		break;

		case "Settings_MinorPercent":
			ToolTipCommon(sender);

			if (IsEmpty || !IsDigit || Value < 0 || Value > 100)
				ErrorInputValue(TextBoxControl, ToolTipString.Range0_100);
			else
			{
				Settings.Cluster.MinorVolume.Minor_Percent = TextBoxControl.Text.ToDouble();
				ChangePercentValue(100); 
			}
		break;

		// Takes a value from 0 to 1, sets Minor_Percent to it and sets Top_Percent to 100 minus
		// it, so 0.3 gives Minor_Percent 0.3 and Top_Percent 99.7.
		case "Settings_TopValue_Koef":
		    if (IsEmpty || (IsDigit == false || Value < 0 || Value > 1)) ErrorInputValue(TextBoxControl, ToolTipString.Range0_100);
		    else
		    {
				Settings.Cluster.TopVolume.Top_Percent = 100.0 - (Settings.Cluster.MinorVolume.Minor_Percent = TextBoxControl.Text.ToDouble());
				ToolTipCommon(sender);
				ChangePercentValue(100);
			}
		break;

		case "Settings_TimeFrame_in_Minutes":
		    // With more than one screen and AllScreen equal to 1, SoundAlert_NewVar is toggled
		    // instead of applying common settings.
		    bool AllScreenTest = (Settings.AllScreenNumber > 1) && (Settings.AllScreen == 1);

		    if (AllScreenTest) Settings.SoundAlert_NewVar = !Settings.SoundAlert_NewVar;
		    else ApplyCommonSettings(this);

		    ChartNumbersButtonToolTip();

		    // The clamp runs after ApplyCommonSettings or the toggle. The time frame is at least 2
		    // when ChartType is 3 and at least 1 otherwise, so "0" becomes "1" and is stored as 1.
		    int MinTimeFrame = ChartType == 3 ? 2 : 1;
		    TextBoxControl.Text = (Settings.TimeFrame_in_Minutes = Math.Max(MinTimeFrame, TextBoxControl.Text.ToInt())).ToString();
		break;

		case "Settings_ChartTickMultiplier":
		    // The text is normalized first, and settings are applied only when it differs from the
		    // stored multiplier by more than 0.1; stored 1.0 and entered 1.05 change nothing.
		    // ApplyCommonSettings runs before the new value is stored.
		    TextBoxControl.Text = TextBoxControl.Text.ChartTickMultiplierToStr();
		    if (Math.Abs(TextBoxControl.Text.ChartTickMultiplierToDouble() - Settings.ChartTickMultiplier) > 0.1)
		    {
			ApplyCommonSettings(this);
			ChartNumbersButtonToolTip();
			Settings.ChartTickMultiplier = Math.Max(TextBoxControl.Text.ChartTickMultiplierToDouble(), 0.1);		    
		    }
		break;

		case "Settings_ChartCellWidthZoom":
		    // Width zoom is at least 1, and settings are applied and stored only when it differs
		    // from the stored value.
		    TextBoxControl.Text = Math.Max(1, TextBoxControl.Text.ToInt()).ToString();
		    if (TextBoxControl.Text.ToInt() != Settings.ChartCellWidthZoom)
		    {
			ApplyCommonSettings(this);
			ChartNumbersButtonToolTip();
			Settings.ChartCellWidthZoom = TextBoxControl.Text.ToInt();
		    }
		break;

		case "Settings_ChartCellHeightZoom":
		    // Rounds to the nearest multiple of 10, with halves going up, and keeps at least 10.
		    // So 44 becomes 40, 45 becomes 50, and 3 becomes 0 and then 10.
		    TextBoxControl.Text = Math.Max(10, (int)Math.Floor(TextBoxControl.Text.ToInt() / 10.0 + 0.5) * 10).ToString();
		    if (TextBoxControl.Text.ToInt() != Settings.ChartCellHeightZoom)
		    {
			ApplyCommonSettings(this);
			ChartNumbersButtonToolTip();
			Settings.ChartCellHeightZoom = TextBoxControl.Text.ToInt();
		    }
		break;

		case "Settings_ChartCellFontZoom":
		    TextBoxControl.Text = Math.Max(10, (int)Math.Floor(TextBoxControl.Text.ToInt() / 10.0 + 0.5) * 10).ToString();
		    if (TextBoxControl.Text.ToInt() != Settings.ChartCellFontZoom)
		    {
			ApplyCommonSettings(this);
			ChartNumbersButtonToolTip();
			Settings.ChartCellFontZoom = TextBoxControl.Text.ToInt();
		    }
		break;

		case "Settings_NavigationPanelHeight":
		    // Needs a whole number from 1 to 9. Valid input also rebuilds the navigation pointers
		    // through NavigationPanelHeightAction.
		    IsDigit = int.TryParse(TextBoxControl.Text, out TemporaryValue);

		    if (IsEmpty || IsDigit == false || TemporaryValue <= 0 || TemporaryValue > 9) ErrorInputValue(TextBoxControl, ToolTipString.Range1_9);
		    else { Settings.NavigationPanel.ChartHeight = TemporaryValue; NavigationPanelHeightAction(TemporaryValue); ToolTipCommon(sender); }
		break;

		case "Settings_Online_Bar":
		    // Only the text is normalized here, with negative numbers set to 0. The combo box case
		    // of the same name writes Settings.Online_Bar.
		    TextBoxControl.Text = Math.Max(0, TextBoxControl.Text.ToInt()).ToString();
		break;

		case "Settings_Imbalance_CustomMinorStrike":
		    if (IsEmpty || (IsDigit == false || Value < 0)) ErrorInputValue(TextBoxControl, ToolTipString.RangeFrom0);
		    else { Settings.Imbalances.CustomMinorStrike = TextBoxControl.Text.ToDouble(); ToolTipCommon(sender); }
		break;

		case "Settings_Imbalance_CustomMinStrike":
		    if (IsEmpty || (IsDigit == false || Value < 0)) ErrorInputValue(TextBoxControl, ToolTipString.RangeFrom0);
		    else { Settings.Imbalances.CustomMinStrike = TextBoxControl.Text.ToDouble(); ToolTipCommon(sender); }
		break;
	
		case "Settings_Imbalance_Major_Lowest":
		    if (IsEmpty || (IsDigit == false || Value < 0)) ErrorInputValue(TextBoxControl, ToolTipString.RangeFrom0);
		    else { Settings.Imbalances.Major_Lowest = TextBoxControl.Text.ToInt(); ToolTipCommon(sender); }
		break;

		// The ratio has to be at least 1.
		case "Settings_Imbalance_RatioK":
		    if (IsEmpty || (IsDigit == false || Value < 1)) ErrorInputValue(TextBoxControl, ToolTipString.RangeFrom100);
		    else { Settings.Imbalances.RatioK = TextBoxControl.Text.ToDouble(); ToolTipCommon(sender); }
		break;


		case "Settings_Alternative_Imbalance_CustomMinorStrike":
		    if (IsEmpty || (IsDigit == false || Value < 0)) ErrorInputValue(TextBoxControl, ToolTipString.RangeFrom0);
		    else { Settings.Imbalances.Alternative_MinorStrike = TextBoxControl.Text.ToDouble(); ToolTipCommon(sender); }
		break;

		case "Settings_Alternative_Imbalance_CustomMinStrike":
		    if (IsEmpty || (IsDigit == false || Value < 0)) ErrorInputValue(TextBoxControl, ToolTipString.RangeFrom0);
		    else { Settings.Imbalances.Alternative_MinStrike = TextBoxControl.Text.ToDouble(); ToolTipCommon(sender); }
		break;
	
		case "Settings_Alternative_Imbalance_Major_Lowest":
		    if (IsEmpty || (IsDigit == false || Value < 0)) ErrorInputValue(TextBoxControl, ToolTipString.RangeFrom0);
		    else { Settings.Imbalances.Alternative_Major_Lowest = TextBoxControl.Text.ToInt(); ToolTipCommon(sender); }
		break;

		case "Settings_Alternative_Imbalance_RatioK":
		    if (IsEmpty || (IsDigit == false || Value < 1)) ErrorInputValue(TextBoxControl, ToolTipString.RangeFrom100);
		    else { Settings.Imbalances.Alternative_RatioK = TextBoxControl.Text.ToDouble(); ToolTipCommon(sender); }
		break;

		case "Settings_Unfinished_Auction_CustomMinor_Value":
		    if (IsEmpty || (IsDigit == false || Value < 0)) ErrorInputValue(TextBoxControl, ToolTipString.RangeFrom0);
		    else { Settings.Imbalances.CustomMinor_Value = TextBoxControl.Text.ToDouble(); ToolTipCommon(sender); }
		break;

		case "Settings_Unfinished_Auction_CustomMajor_Value":
		    if (IsEmpty || (IsDigit == false || Value < 0)) ErrorInputValue(TextBoxControl, ToolTipString.RangeFrom0);
		    else { Settings.Imbalances.CustomMajor_Value = TextBoxControl.Text.ToDouble(); ToolTipCommon(sender); }
		break;

		// Parsed as a short, so fractional text fails, and 0 to 100 inclusive is accepted. The
		// break on error leaves the switch, but the steps after the switch still run.
		case "Settings_ValueAreaPercent":
		    if (IsEmpty || short.TryParse(TextBoxControl.Text, out short ValuePercent) == false || ValuePercent < 0 || ValuePercent > 100)
		    {
			ErrorInputValue(TextBoxControl, ToolTipString.Range0_100);
			break;
		    }
		          
		    ToolTipCommon(sender);
		    Settings.Imbalances.ValueArea_Percent = ValuePercent;
		break;

		// string.Compare with ignoreCase false is case-sensitive, so only the exact text Bold sets
		// FontBold, while bold or BOLD clear it.
		case "Settings_Cluster_Minor_Major_Font_Bold": Settings.Cluster.MinorVolume.FontBold = string.Compare(TextBoxControl.Text, "Bold", false) == 0; break;
		case "Settings_Cluster_Above_Major_Font_Bold": Settings.Cluster.AboveMajorVolume.FontBold = string.Compare(TextBoxControl.Text, "Bold", false) == 0; break;
		case "Settings_TopV_Font_Bold": Settings.Cluster.TopVolume.FontBold = string.Compare(TextBoxControl.Text, "Bold", false) == 0; break;
		case "Settings_EvraLor_Positive_FontBold": Settings.Cluster.DeltaPositive.FontBold = string.Compare(TextBoxControl.Text, "Bold", false) == 0; break;
		case "Settings_EvraLor_Negative_FontBold": Settings.Cluster.DeltaNegative.FontBold = string.Compare(TextBoxControl.Text, "Bold", false) == 0; break;

		// Accepts any non-negative float, including 0.
		case "Settings_VolumeProfile_Width":
		    if (IsEmpty || float.TryParse(TextBoxControl.Text, out float ProfileWidth) == false || ProfileWidth < 0)
		    {
			ErrorInputValue(TextBoxControl, ToolTipString.RangeFrom0_1_Float);
			break;
		    }

		    ToolTipCommon(sender);
		    Settings.MarketProfile.VolumeProfile.Width = ProfileWidth;
		    TestVolumeProfileIndicator.Invalidate();
		break;

		case "Settings_DeltaProfile_Width":
		    if (IsEmpty || float.TryParse(TextBoxControl.Text, out ProfileWidth) == false || ProfileWidth < 0)
		    {
			ErrorInputValue(TextBoxControl, ToolTipString.RangeFrom0_1_Float);
			break;
		    }

		    ToolTipCommon(sender);
		    Settings.MarketProfile.DeltaProfile.Profile_Width = ProfileWidth;
		    TestDeltaABProfileIndicator.Invalidate();
		break;

		// Hours 0 to 23 are accepted. Invalid input also resets StartHour to -1, the same value
		// empty text gives, and chart width and the profile handler are updated in both cases.
		case "Settings_Custom_StartHour":
		    IsDigit = int.TryParse(TextBoxControl.Text, out TemporaryValue);

		    if (IsEmpty || IsDigit == false || TemporaryValue < 0 || TemporaryValue > 23)
		    {
			ErrorInputValue(TextBoxControl);
			Settings.MarketProfile.CustomProfile.StartHour = -1;
		    }
		    else
		    {
			ToolTipCommon(sender);
			Settings.MarketProfile.CustomProfile.StartHour = TemporaryValue;
		    }

		    SetChartWidth();
		    UpdateProfileHandler?.Invoke();
		break;

		// Minutes 0 to 59, with the same -1 reset and the same updates as the hour.
		case "Settings_Custom_StartMin":
		    IsDigit = int.TryParse(TextBoxControl.Text, out TemporaryValue);

		    if (IsEmpty || IsDigit == false || TemporaryValue < 0 || TemporaryValue > 59)
		    {
			ErrorInputValue(TextBoxControl);
			Settings.MarketProfile.CustomProfile.StartMin = -1;
		    }
		    else
		    {
			ToolTipCommon(sender);
			Settings.MarketProfile.CustomProfile.StartMin = TemporaryValue;
		    }

		    SetChartWidth();
		    UpdateProfileHandler?.Invoke();
		break;

		// Same short parse and 0 to 100 check as Settings_ValueAreaPercent, stored in the market
		// profile's value area instead.
		case "Settings_MarketProfile_ValueAreaPercent":
		    if (IsEmpty || short.TryParse(TextBoxControl.Text, out ValuePercent) == false || ValuePercent < 0 || ValuePercent > 100)
		    {
			ErrorInputValue(TextBoxControl, ToolTipString.Range0_100);
			break;
		    }

		    ToolTipCommon(sender);
		    Settings.MarketProfile.VolumeProfile.ValueArea_Percent = ValuePercent;
		break;

		// Heights are whole numbers of 0 or more, and the histogram is updated only when the value
		// is accepted.
		case "Settings_Footer_VolumeHistogram_Height":
		    IsDigit = int.TryParse(TextBoxControl.Text, out TemporaryValue);

		    if (IsEmpty || IsDigit == false || TemporaryValue < 0)
			ErrorInputValue(TextBoxControl, ToolTipString.RangeFrom0);
		    else
		    {
			ToolTipCommon(sender);
			Settings.Footer.VolumeHistogram.Height = TextBoxControl.Text.ToInt();
			VolumeHistogram.UpdateIndicator();
		    }
		break;

		case "Settings_Footer_DeltaHistogram_Height":
		    IsDigit = int.TryParse(TextBoxControl.Text, out TemporaryValue);

		    if (IsEmpty || IsDigit == false || TemporaryValue < 0)
			ErrorInputValue(TextBoxControl, ToolTipString.RangeFrom0);
		    else
		    {
			ToolTipCommon(sender);
			Settings.Footer.DeltaHistogram.Height = TextBoxControl.Text.ToInt();
			DeltaHistogram.UpdateIndicator();
		    }
		break;

		case "Settings_Footer_CumDeltaHistogram_Height":
		    IsDigit = int.TryParse(TextBoxControl.Text, out TemporaryValue);

		    if (IsEmpty || IsDigit == false || TemporaryValue < 0)
			ErrorInputValue(TextBoxControl, ToolTipString.RangeFrom0);
		    else
		    {
			ToolTipCommon(sender);
			Settings.Footer.CumDeltaHistogram.Height = TextBoxControl.Text.ToInt();
			CumDeltaHistogram.UpdateIndicator();
		    }
		break;
		
		case "Settings_SummaryCellHeight":
		    IsDigit = int.TryParse(TextBoxControl.Text, out TemporaryValue);

		    if (IsEmpty || IsDigit == false || TemporaryValue < 0)
			ErrorInputValue(TextBoxControl, ToolTipString.RangeFrom0);
		    else
		    {			
			ToolTipCommon(sender);
			Settings.SummaryIndicators.CellHeight = TextBoxControl.Text.ToInt();
			SummaryIndicators.Invalidate();
		    }
		break;

		// Font sizes accept any non-negative number and repaint SummaryIndicators on success.
		case "Settings_SummaryMinFontSize":
		    if (IsEmpty || IsDigit == false || Value < 0)
			ErrorInputValue(TextBoxControl, ToolTipString.RangeFrom0);
		    else
		    {
			ToolTipCommon(sender);
			Settings.SummaryIndicators.MinFontSize = TextBoxControl.Text.ToDouble();
			SummaryIndicators.Invalidate();
		    }
		break;

		case "Settings_SummaryMaxFontSize":
		    if (IsEmpty || IsDigit == false || Value < 0)
			ErrorInputValue(TextBoxControl, ToolTipString.RangeFrom0);
		    else
		    {
			ToolTipCommon(sender);
			Settings.SummaryIndicators.MaxFontSize = TextBoxControl.Text.ToDouble(); SummaryIndicators.Invalidate();
		    }
		break;
	    }

	    // Runs after every case, including rejected input, but not after the empty-text return.
	    CommonButtonLock = NoCommonButtonLock;

	    if (ChartBuilder_PrevSelect == SelectType.Custom) CheckChartPosounalization(SelectType.Custom);

	    // Shared steps for a new navigation panel height: ClosingWindowsKeyDown runs first, then
	    // pointers are created for value + 1 (height 3 creates them for 4), then
	    // UpdatePritingArea.
	    void NavigationPanelHeightAction(int value)
	    {
		ClosingWindowsKeyDown();
		CreateMasOfPointersNavigation(value + 1);
		UpdatePritingArea();
	    }
	}

	/// <summary>
	/// Does nothing while CommonButtonLock equals NoCommonButtonLock. Otherwise it saves, runs
	/// ClosingWindowsKeyDown and reinitializes the panels with Reinitialize.CommonReset, in that
	/// order.
	/// </summary>
	private void CommonApplyButton_Click(object sender, RoutedEventArgs e)
	{
	    if (CommonButtonLock == NoCommonButtonLock) return;

	    Functions.Save();
	    ClosingWindowsKeyDown(); 
	    SeparatePanelManager(Reinitialize.CommonReset);
	}

	/// <summary>
	/// Each restore button calls one Default function for its page; this one and
	/// ResetCurrentSettings_Click reset everything through DefaultAll.
	/// </summary>
	private void CommonRestoreButton_Click(object sender, RoutedEventArgs e)
	{
	    DefaultAll();
	}

	void InterfaceSettingsButtons_Click(object sender, RoutedEventArgs e)
        {
	    DefaultInterfaceSettings();
        }

	private void ImbalanceRestoreButton_Click(object sender, RoutedEventArgs e)
        {
	    DefaultImbalances();
        }

        private void MarketProfileRestoreButton_Click(object sender, RoutedEventArgs e)
        {
	    DefaultMarketProfile();
        }

	private void SummaryIndicatorsSettingsButton_Click(object sender, RoutedEventArgs e)
	{
	    DefaultSummaryIndicators();
	}

        private void RestoreChartColorButton_Click(object sender, RoutedEventArgs e)
        {
	    DefaultChartColor();
        }

	/// <summary>
	/// Imports a profile file into the application's configuration, saving the current settings
	/// first.
	/// </summary>
	private void LoadFromFile_Click(object sender, RoutedEventArgs e)
	{
	    Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog()
	    {
		Title = "Открыть файл для загрузки профилей приложения TorraVia",
		Filter = "Текстовые файлы|*.cltp",
		InitialDirectory = Directory.GetCurrentDirectory()
	    };

	    // ShowDialog returns a nullable bool, and false means the dialog was cancelled.
	    if (dialog.ShowDialog() == false) return;

	    Functions.Save();

	    var configMap = new ExeConfigurationFileMap { ExeConfigFilename = dialog.FileName };
	    // The chosen file is opened as an executable configuration so its userSettings section can
	    // be read.
	    var configFile = ConfigurationManager.OpenMappedExeConfiguration(configMap, ConfigurationUserLevel.None);
	    var section = configFile.GetSection("userSettings/SolreRa.Properties.Settings");
	    string currentDataStrings;
		
	    // A missing section, or one whose raw XML does not contain ChartType, is rejected with an
	    // error message before anything is written.
	    if (section == null || ((currentDataStrings = section.SectionInformation.GetRawXml()).IndexOf("ChartType") == -1))
	    {
		System.Windows.MessageBox.Show("Файл поврежден или имеет неверный формат", ProgramName, MessageBoxButton.OK, MessageBoxImage.Error);
		return;
	    }

	    string currentConfigFileName = configFile.FilePath;

	    // The loaded configuration is saved to App.ConfigFilePath while that still names the
	    // previous path. The path is switched to the loaded file only at the end.
	    configFile.SaveAs(App.ConfigFilePath);

	    // The XML declaration is removed so the section text can be embedded inside another
	    // document.
	    currentDataStrings = currentDataStrings.Replace("<?xml version=\"1.0\" encoding=\"utf-8\" ?>", "");

	    // Everything from the last MarketProfile0 entry up to the closing settings tag is cut out,
	    // so those entries are not imported. Without a MarketProfile0 entry the text is kept
	    // whole.
	    if (currentDataStrings.LastIndexOf("<add name=\"MarketProfile0\"") >= 0)
		currentDataStrings = currentDataStrings.Replace(currentDataStrings.Substring(currentDataStrings.LastIndexOf("<add name=\"MarketProfile0\""), currentDataStrings.LastIndexOf("</SolreRa.Properties.Settings>") - currentDataStrings.LastIndexOf("<add name=\"MarketProfile0\"")), "");

	    // The configuration beside the executable in the current directory receives the imported
	    // section. If that file does not exist, this step is skipped and loading continues.
	    string FilePath = Path.Combine(Directory.GetCurrentDirectory(), ProgramName + ".exe.config");

	    if (File.Exists(FilePath))
	    {
		// Read and write errors are caught and ignored, and loading then continues with the path
		// switch and profile reload.
		try
		{
		    string text = File.ReadAllText(FilePath);

		    int pos1 = text.IndexOf("<userSettings>");
		    int pos2 = text.IndexOf("</userSettings>");

		    // 15 is the length of "</userSettings>", so the replaced span runs from the opening
		    // tag through the closing one. If either tag is missing, the method returns without
		    // changing App.ConfigFilePath or reloading profiles.
		    if (pos1 >= 0 && pos2 > pos1) text = text.Replace(text.Substring(pos1, pos2 + 15 - pos1), "<userSettings>" + currentDataStrings + "</userSettings>");
		    else return;

		    File.WriteAllText(FilePath, text);
		}
		catch { }
	    }

	    // App.ConfigFilePath now points to the loaded file, and DownloadSettingsProfiles reloads
	    // from there.
	    App.ConfigFilePath = currentConfigFileName;
	    DownloadSettingsProfiles();
	}

	/// <summary>
	/// Exports the current user configuration file to a chosen file, after saving current settings.
	/// </summary>
	private void SaveToFile_Click(object sender, RoutedEventArgs e)
	{
	    Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog
	    {
		Title = "Сохранить профили приложения TorraVia в файл",
		Filter = "Текстовые файлы|*.cltp",
		InitialDirectory = Directory.GetCurrentDirectory()
	    };

	    if (dialog.ShowDialog() == false) return;

	    Functions.Save();

	    string str = File.ReadAllText(App.NetConfigUserFilePath);
		
	    // Entries from the last MarketProfile0 to the closing settings tag are removed before
	    // writing. If either marker is missing, LastIndexOf returns -1 and Substring throws.
	    str = str.Replace(str.Substring(str.LastIndexOf("<add name=\"MarketProfile0\""), str.LastIndexOf("</SolreRa.Properties.Settings>") - str.LastIndexOf("<add name=\"MarketProfile0\"")), "");

	    string FilePath = dialog.FileName;
		
	    // An existing file at the chosen path is overwritten.
	    File.WriteAllText(FilePath, str);

	    System.Windows.MessageBox.Show("Создан profile файл текущего положения настроек окружения в файле: " + FilePath, ProgramName, MessageBoxButton.OK, MessageBoxImage.Information);
	}

	/// <summary>
	/// Restores defaults by removing the whole userSettings block from the configuration beside the
	/// executable, then resetting values and reloading profiles.
	/// </summary>
	private void DefaultProfileButton_Click(object sender, RoutedEventArgs e)
	{
	    string FilePath = Path.Combine(Directory.GetCurrentDirectory(), ProgramName + ".exe.config");
	
	    if (File.Exists(FilePath))
	    {
		try
		{
		    string text = File.ReadAllText(FilePath);
					
		    int pos1 = text.IndexOf("<userSettings>");
		    int pos2 = text.IndexOf("</userSettings>");

		    // If the block is not found, or reading or writing fails, the method returns before
		    // DefaultAll and nothing is reset. When the file does not exist, defaults are still
		    // applied.
		    if(pos1 >= 0 && pos2 > pos1) text = text.Replace(text.Substring(pos1, pos2 + 15 - pos1), "");
		    else return;

		    File.WriteAllText(FilePath, text);
		}
		catch { return; }
	    }

	    DefaultAll();

	    DownloadSettingsProfiles();
	}

	/// <summary>
	/// Runs Settings.Upgrade, then Functions.Save, then Settings.Save, in that order.
	/// </summary>
	private void SaveCurrentSettings_Click(object sender, RoutedEventArgs e)
	{
	    Settings.Upgrade();
	    Functions.Save();
	    Settings.Save();
	}

	private void ResetCurrentSettings_Click(object sender, RoutedEventArgs e)
	{
	    DefaultAll();
	}

	/// <summary>
	/// Copies the colors of five VolumeRange entries into the numbered profile color fields, so
	/// VolumeRange needs at least five entries. Index 0 goes to the unnumbered pair and indices 1
	/// to 4 to pairs 2 to 5. It then sets the pointer and stroke colors, widths of 2.0 and pointer
	/// type 3, turns High_VolumePOC on and repaints the preview.
	/// </summary>
	void SetHighVolumePOC(object sender = null)
	{
	    Settings.Cluster.VolumeProfile.ProfileBGColor = VolumeRange[0].ProfileBGColor;
	    Settings.Cluster.VolumeProfile.ProfileVAColor = VolumeRange[0].ProfileVAColor;

	    Settings.Cluster.VolumeProfile.ProfileBGColor2 = VolumeRange[1].ProfileBGColor;
	    Settings.Cluster.VolumeProfile.ProfileVAColor2 = VolumeRange[1].ProfileVAColor;

	    Settings.Cluster.VolumeProfile.ProfileBGColor3 = VolumeRange[2].ProfileBGColor;
	    Settings.Cluster.VolumeProfile.ProfileVAColor3 = VolumeRange[2].ProfileVAColor;

	    Settings.Cluster.VolumeProfile.ProfileBGColor4 = VolumeRange[3].ProfileBGColor;
	    Settings.Cluster.VolumeProfile.ProfileVAColor4 = VolumeRange[3].ProfileVAColor;

	    Settings.Cluster.VolumeProfile.ProfileBGColor5 = VolumeRange[4].ProfileBGColor;
	    Settings.Cluster.VolumeProfile.ProfileVAColor5 = VolumeRange[4].ProfileVAColor;


	    Settings.Cluster.VolumeProfile.Pointer_Color = volume_poc_color;
	    Settings.Cluster.VolumeProfile.Stroke_Color = stroke_poc_color;
	    Settings.Cluster.VolumeProfile.Pointer_Dot_wide = 2.0;
	    Settings.Cluster.VolumeProfile.Pointer_Type = 3;
	    Settings.Cluster.VolumeProfile.Stroke_Wide = 2.0;

	    Settings.Cluster.VolumeProfile.High_VolumePOC = true;

	    TestVolumeProfileIndicator.Invalidate();
	}

    }
}
