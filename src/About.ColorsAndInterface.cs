/*
 * Keeps the chart-colour and interface settings on TorraVia and its Workspace in step with the
 * About window's pickers, combo boxes and text boxes. Each group has a load method that copies
 * current values into the controls. Each also has a reset method that overwrites the current
 * values with TorraVia's stored defaults, calls MainWindow_Calls and then reloads the controls.
 * The button handlers clear the default button, mark their own, fill the panel's controls and only
 * then make the panel visible. The interface load ends with a check that compares each value the
 * interface reset touches against its default, which sets the restore button and
 * InterfaceSettings_Changed.
 */
#region Using declarations

using System;
using System.Windows;
using System.Windows.Controls;


using Rectangle = System.Windows.Shapes.Rectangle;
using ComboBox = System.Windows.Controls.ComboBox;
using TextBox = System.Windows.Controls.TextBox;
using CheckBox = System.Windows.Controls.CheckBox;
#endregion

namespace SolreRa
{
	public partial class About
	{
		//ChartColorsSettings
		public void ChartColorsSettings()
		{
			// Cluster Colors
			Settings_Cluster_Bull_Color.SelectedColor = TorraVia.Workspace.BullColor.ToColor();
			// Each stored colour passes through ToColor before it reaches a picker's
			// SelectedColor. Bull and bear are read from Workspace, while the border, grid and
			// cell-profile stroke colours on the next lines are members of TorraVia itself; the
			// reset method restores them with the same split.
			Settings_Cluster_Bear_Color.SelectedColor = TorraVia.Workspace.BearColor.ToColor();
			Settings_Cluster_Border_Color.SelectedColor = TorraVia.BorderLineColor.ToColor();
			Settings_Cluster_Grid_Color.SelectedColor = TorraVia.GridLineColor.ToColor();
			Settings_StrokeProfileColor.SelectedColor = TorraVia.CellProfileStrokeColor.ToColor();

			//Main Window Background
			Settings_Background_Color.SelectedColor = TorraVia.Workspace.BackgroundColor.ToColor();

			//Low V Colors
			Settings_LowV_Background.SelectedColor = TorraVia.Workspace.ClusterBackground.ToColor();
			// The low-V background is read from Workspace.ClusterBackground and its font from
			// ClusterFontColor, the plain-named members, unlike the suffixed names used for the V
			// groups below.
			Settings_LowV_Font.SelectedColor = TorraVia.Workspace.ClusterFontColor.ToColor();

			//Minor & Major V Colors
			Settings_MinorV_Background.SelectedColor = TorraVia.Workspace.BackgroundVColor_Minor.ToColor();
			// One font colour serves both minor and major V, so the major group below only sets a
			// background picker.
			Settings_MinorV_Font.SelectedColor = TorraVia.Workspace.FontVColor_MinorMajor.ToColor();

			//Major V Colors
			Settings_MajorV_Background.SelectedColor = TorraVia.Workspace.BackgroundVColor_Major.ToColor();

			//Above Major V Colors
			Settings_AboveMajorV_Background.SelectedColor = TorraVia.Workspace.BackgroundVColor_AboveMajor.ToColor();
			Settings_AboveMajorV_Font.SelectedColor = TorraVia.Workspace.FontVColor_AboveMajor.ToColor();

			//Top Major V Colors
			Settings_TopV_Background.SelectedColor = TorraVia.Workspace.BackgroundVColor_TopMajor.ToColor();
			Settings_TopV_Font.SelectedColor = TorraVia.Workspace.FontVColor_TopMajor.ToColor();

			//Delta NMax Colors
			Settings_EvraLor_NMax_Background.SelectedColor = TorraVia.Workspace.BackgroundDeltaNMaxColor.ToColor();
			Settings_EvraLor_NMax_Font.SelectedColor = TorraVia.Workspace.FontDeltaNMaxColor.ToColor();

			// Delta Negative Colors
			Settings_EvraLor_Negative_Background.SelectedColor = TorraVia.Workspace.BackgroundDeltaNColor.ToColor();
			Settings_EvraLor_Negative_Font.SelectedColor = TorraVia.Workspace.FontDeltaNColor.ToColor();

			//Delta Positive Colors
			Settings_EvraLor_Positive_Background.SelectedColor = TorraVia.Workspace.BackgroundDeltaPColor.ToColor();
			Settings_EvraLor_Positive_Font.SelectedColor = TorraVia.Workspace.FontDeltaPColor.ToColor();

			//Delta PMax Colors
			Settings_EvraLor_PMax_Background.SelectedColor = TorraVia.Workspace.BackgroundDeltaPMaxColor.ToColor();
			Settings_EvraLor_PMax_Font.SelectedColor = TorraVia.Workspace.FontDeltaPMaxColor.ToColor();

			//Volume Profile Colors
			Settings_VolumeProfileBGColor.SelectedColor = TorraVia.VolumeProfileBGColor.ToColor();
			// The profile colours are TorraVia members, not Workspace members, matching how
			// ChartColorResetSettings restores them.
			Settings_DeltaABProfileBGColor.SelectedColor = TorraVia.DeltaABProfileBGColor.ToColor();
			Settings_VolumeProfileVAColor.SelectedColor = TorraVia.VolumeProfileVAColor.ToColor();

			//Font Weight Settings
			Settings_Cluster_Minor_Major_Font_Bold.SelectedIndex = TorraVia.Workspace.FontVBold_MinorMajor ? 1 : 0;
			Settings_Cluster_Above_Major_Font_Bold.SelectedIndex = TorraVia.Workspace.FontVBold_AboveMajor ? 1 : 0;
			Settings_TopV_Font_Bold.SelectedIndex = TorraVia.Workspace.FontVBold_TopMajor ? 1 : 0;
			Settings_EvraLor_Negative_FontBold.SelectedIndex = TorraVia.Workspace.FontDBold_Positive ? 1 : 0;
			Settings_EvraLor_Positive_FontBold.SelectedIndex = TorraVia.Workspace.FontDBold_Negative ? 1 : 0;

			// These two combo boxes use the opposite order from the bold ones. True selects index
			// 0 and false selects index 1, so LinesBetweenCells = false shows the item at index 1.
			// Code that reads either index back has to use the same inverted mapping.
			Settings_LinesBetweenCells.SelectedIndex = TorraVia.LinesBetweenCells ? 0 : 1;
			Settings_GridValuesOnly.SelectedIndex = TorraVia.GridOnValuesOnly ? 0 : 1;
			// The candle border width goes into a text box as its ToString text rather than into a
			// picker.
			Settings_CandleBorderWidth.Text = TorraVia.CandleBorderWidth.ToString();

			// Runs last, once every control above has been refreshed from the current values.
			ChartColorsRestoreButtonState();
		}
		/// <summary>
		/// Restores chart colours, profile colours, cell lines, grid mode, candle border width and
		/// bold flags to TorraVia's defaults, then refreshes the main window and reloads the chart
		/// controls from the reset values.
		/// </summary>
		public void ChartColorResetSettings()
		{
			//Cluster Colors
			TorraVia.Workspace.BullColor = TorraVia.Cluster_Bull_Color;
			// Each live setting takes its matching default. Defaults are either plain-named
			// TorraVia members such as Cluster_Bull_Color or underscore-prefixed twins of the live
			// member, such as _BorderLineColor for BorderLineColor.
			TorraVia.Workspace.BearColor = TorraVia.Cluster_Bear_Color;
			TorraVia.BorderLineColor = TorraVia._BorderLineColor;
			TorraVia.GridLineColor = TorraVia._GridLineColor;
			TorraVia.CellProfileStrokeColor = TorraVia._CellProfileStrokeColor;

			//MainWindow Background
			TorraVia.Workspace.BackgroundColor = TorraVia.Background_Color;

			//Lower V Colors
			TorraVia.Workspace.ClusterBackground = TorraVia.Cluster_LowV_Background;
			TorraVia.Workspace.ClusterFontColor = TorraVia.Cluster_LowV_FontColor;

			//Minor Major V Colors
			TorraVia.Workspace.BackgroundVColor_Minor = TorraVia.Cluster_MinorV_Background;
			TorraVia.Workspace.FontVColor_MinorMajor = TorraVia.Cluster_Minor_Major_FontColor;

			//Major V Colors 
			TorraVia.Workspace.BackgroundVColor_Major = TorraVia.Cluster_MajorV_Background;

			//Above Major V Colors
			TorraVia.Workspace.BackgroundVColor_AboveMajor = TorraVia.Cluster_AboveMajorV_Background;
			TorraVia.Workspace.FontVColor_AboveMajor = TorraVia.Cluster_Above_Major_FontColor;

			//Top Major V Colors
			TorraVia.Workspace.BackgroundVColor_TopMajor = TorraVia.Cluster_TopV_Background;
			TorraVia.Workspace.FontVColor_TopMajor = TorraVia.Cluster_Top_Major_FontColor;

			//Delta NMax Colors
			TorraVia.Workspace.BackgroundDeltaNMaxColor = TorraVia.EvraLor_NMax_Background;
			TorraVia.Workspace.FontDeltaNMaxColor = TorraVia.EvraLor_NMax_FontColor;

			//Delta Negative Colors
			TorraVia.Workspace.BackgroundDeltaNColor = TorraVia.EvraLor_Negative_Background;
			TorraVia.Workspace.FontDeltaNColor = TorraVia.EvraLor_Negative_FontColor;

			//Delta Positive Colors
			TorraVia.Workspace.BackgroundDeltaPColor = TorraVia.EvraLor_Positive_Background;
			TorraVia.Workspace.FontDeltaPColor = TorraVia.EvraLor_Positive_FontColor;

			//Delta PMax Colors
			TorraVia.Workspace.BackgroundDeltaPMaxColor = TorraVia.EvraLor_PMax_Background;
			TorraVia.Workspace.FontDeltaPMaxColor = TorraVia.EvraLor_PMax_FontColor;

			//Profile Colors
			TorraVia.VolumeProfileBGColor = TorraVia._VolumeProfileBGColor;
			TorraVia.DeltaABProfileBGColor = TorraVia._DeltaABProfileBGColor;
			TorraVia.VolumeProfileVAColor = TorraVia._VolumeProfileVAColor;

			//Misc Settings
			TorraVia.LinesBetweenCells = TorraVia._LinesBetweenCells;
			TorraVia.GridOnValuesOnly = TorraVia._GridOnValuesOnly;
			// The non-colour settings are reset here too, so after the reload both inverted-index
			// combo boxes and the width text box show their defaults.
			TorraVia.CandleBorderWidth = TorraVia._CandleBorderWidth;

			//Font Weight Settings
			TorraVia.Workspace.FontVBold_MinorMajor = TorraVia.Cluster_Minor_Major_Font_Bold;
			TorraVia.Workspace.FontVBold_AboveMajor = TorraVia.Cluster_Above_Major_Font_Bold;
			TorraVia.Workspace.FontVBold_TopMajor = TorraVia.Cluster_TopV_Font_Bold;
			TorraVia.Workspace.FontDBold_Positive = TorraVia.EvraLor_Negative_FontBold;
			TorraVia.Workspace.FontDBold_Negative = TorraVia.EvraLor_Positive_FontBold;

			// Called only after every setting above has been overwritten, so it acts on the
			// complete set of defaults rather than a partly reset one.
			MainWindow_Calls(3);
			ChartColorsSettings(); //Must be called AFTER MainWindow_Calls to reflect changes correctly.
		}
		//Events - Interface Settings
		private void InterfaceButton_Click(Object sender, RoutedEventArgs e)
		{
			// AboutButtonsDefaultFalse runs before this button's IsDefault is set, so the clear
			// cannot undo this button's flag.
			AboutButtonsDefaultFalse();
			InterfaceButton.IsDefault = true;
			// The controls are filled before the panel becomes visible, so the panel appears with
			// current values rather than those from its previous showing.
			InterfaceColorsSettings();
			InterfaceSettings.Visibility = Visibility.Visible;
		}
		private void InterfaceSettingsButtons_Click(Object sender, RoutedEventArgs e)
		{
			// The reset writes the defaults, refreshes the main window and reloads these controls,
			// and that reload re-runs the restore-button check.
			InterfaceColorsResetSettings();
		}
		//InterfaceColorsRestoreButtonState
		public void InterfaceColorsRestoreButtonState()
		{
			// Starts false and is OR-ed with the inequality of each current value and its default,
			// so once any pair differs it stays true. For example, if only NavPanelHeight differs
			// from NavigationPanelHeight, the flag turns true at that comparison and the eight
			// line checks after it cannot clear it. The 22 comparisons cover exactly the member
			// pairs that InterfaceColorsResetSettings copies.
			bool Settings_Changed = false;
			Settings_Changed |= !(TorraVia.Workspace.BackgroundColor_TimePanel == TorraVia.TimePanel_Background);
			Settings_Changed |= !(TorraVia.Workspace.FontColor_TimePanel == TorraVia.TimePanel_VolumeColor);
			Settings_Changed |= !(TorraVia.Workspace.Separators_TimePanel == TorraVia.TimePanel_Separators);

			Settings_Changed |= !(TorraVia.Workspace.BackgroundColor_PricePanel == TorraVia.PricePanel_Background);
			Settings_Changed |= !(TorraVia.Workspace.FontColor_PricePanel == TorraVia.PricePanel_FontColor);

			// The current-price colours belong to the price panel group, although their Workspace
			// names do not say so.
			Settings_Changed |= !(TorraVia.Workspace.Background_CurrentPrice == TorraVia.PricePanel_CurrentPrice_Background);
			Settings_Changed |= !(TorraVia.Workspace.FontColor_CurrentPrice == TorraVia.PricePanel_CurrentPrice_FontColor);
			Settings_Changed |= !(TorraVia.Workspace.Separators_PricePanel == TorraVia.PricePanel_Separators);

			Settings_Changed |= !(TorraVia.Workspace.BackgroundColor_NavPanel == TorraVia.NavigationPanel_Background);
			Settings_Changed |= !(TorraVia.Workspace.ChartColor_NavPanel == TorraVia.NavigationPanel_Chart_Color);

			Settings_Changed |= !(TorraVia.Workspace.BackgroundColor_NavWindow == TorraVia.NavigationPanel_Window_Background);
			Settings_Changed |= !(TorraVia.Workspace.ActiveWindowColor_NavWindow == TorraVia.NavigationPanel_Window_ActiveArea);
			// NavPanelHeight is compared the same way as the colours, so a changed height alone is
			// enough to enable the restore button.
			Settings_Changed |= !(TorraVia.Workspace.ActiveWindowRect_NavWindow == TorraVia.NagivationPanel_Window_ActiveRect);
			Settings_Changed |= !(TorraVia.Workspace.NavPanelHeight == TorraVia.NavigationPanelHeight);

			// Line colours and line border colours are TorraVia members, not Workspace members,
			// and their defaults are the underscore-prefixed twins.
			Settings_Changed |= !(TorraVia.Horizontal_Line_Color1 == TorraVia._Horizontal_Line_Color1);
			Settings_Changed |= !(TorraVia.Horizontal_Line_Color2 == TorraVia._Horizontal_Line_Color2);
			Settings_Changed |= !(TorraVia.Horizontal_Line_Color3 == TorraVia._Horizontal_Line_Color3);
			Settings_Changed |= !(TorraVia.Vertical_Line_Color1 == TorraVia._Vertical_Line_Color1);
			Settings_Changed |= !(TorraVia.Vertical_Line_Color2 == TorraVia._Vertical_Line_Color2);
			Settings_Changed |= !(TorraVia.Vertical_Line_Color3 == TorraVia._Vertical_Line_Color3);
			Settings_Changed |= !(TorraVia.BorderColor_HorizontalLine == TorraVia._BorderColor_HorizontalLine);
			Settings_Changed |= !(TorraVia.BorderColor_VerticalLine == TorraVia._BorderColor_VerticalLine);

			// The button is updated only when the field is non-null; the flag below is stored
			// either way.
			if (RestoreInterfaceSettingsButtons != null)
				RestoreInterfaceSettingsButtons.IsEnabled = Settings_Changed;

			// Stores the result in the class field as well, so other code can read whether
			// interface settings differ from the defaults without recomputing.
			InterfaceSettings_Changed = Settings_Changed;
		}
		//InterfaceColorsSettings
		public void InterfaceColorsSettings()
		{
			//TimePanel
			Settings_TimePanel_Background.SelectedColor = TorraVia.Workspace.BackgroundColor_TimePanel.ToColor();
			Settings_TimePanel_VolumeColor.SelectedColor = TorraVia.Workspace.FontColor_TimePanel.ToColor();
			Settings_TimePanel_Separators.SelectedColor = TorraVia.Workspace.Separators_TimePanel.ToColor();

			//PricePanel
			Settings_PricePanel_Background.SelectedColor = TorraVia.Workspace.BackgroundColor_PricePanel.ToColor();
			Settings_PricePanel_FontColor.SelectedColor = TorraVia.Workspace.FontColor_PricePanel.ToColor();
			Settings_PricePanel_CurrentPrice_Background.SelectedColor = TorraVia.Workspace.Background_CurrentPrice.ToColor();
			Settings_PricePanel_CurrentPrice_FontColor.SelectedColor = TorraVia.Workspace.FontColor_CurrentPrice.ToColor();
			Settings_PricePanel_Separators.SelectedColor = TorraVia.Workspace.Separators_PricePanel.ToColor();

			//NavPanel
			Settings_NavigationPanel_Background.SelectedColor = TorraVia.Workspace.BackgroundColor_NavPanel.ToColor();
			Settings_NavigationPanel_Chart_Color.SelectedColor = TorraVia.Workspace.ChartColor_NavPanel.ToColor();
			Settings_NavigationPanel_Window_Background.SelectedColor = TorraVia.Workspace.BackgroundColor_NavWindow.ToColor();
			Settings_NavigationPanel_Window_ActiveArea.SelectedColor = TorraVia.Workspace.ActiveWindowColor_NavWindow.ToColor();
			Settings_NavigationPanel_Window_ActiveRect.SelectedColor = TorraVia.Workspace.ActiveWindowRect_NavWindow.ToColor();
			// The navigation panel height is the one non-colour value here and goes into a text
			// box as its ToString text.
			Settings_NavigationPanelHeight.Text = TorraVia.Workspace.NavPanelHeight.ToString();

			//Lines
			Settings_Horizontal_Line_Color1.SelectedColor = TorraVia.Horizontal_Line_Color1.ToColor();
			Settings_Horizontal_Line_Color2.SelectedColor = TorraVia.Horizontal_Line_Color2.ToColor();
			Settings_Horizontal_Line_Color3.SelectedColor = TorraVia.Horizontal_Line_Color3.ToColor();
			Settings_Vertical_Line_Color1.SelectedColor = TorraVia.Vertical_Line_Color1.ToColor();
			Settings_Vertical_Line_Color2.SelectedColor = TorraVia.Vertical_Line_Color2.ToColor();
			Settings_Vertical_Line_Color3.SelectedColor = TorraVia.Vertical_Line_Color3.ToColor();
			Settings_Horizontal_Border_Color.SelectedColor = TorraVia.BorderColor_HorizontalLine.ToColor();
			Settings_Vertical_Border_Color.SelectedColor = TorraVia.BorderColor_VerticalLine.ToColor();

			//RestoreCancelButton States
			InterfaceColorsRestoreButtonState();
		}
		/// <summary>
		/// Interface counterpart of ChartColorResetSettings. It copies each time panel, price
		/// panel, navigation panel and line default into the live member, then refreshes through
		/// MainWindow_Calls. It then reloads the controls, and that reload's final step
		/// re-evaluates the restore button against the same defaults.
		/// </summary>
		public void InterfaceColorsResetSettings()
		{
			//TimePanel
			TorraVia.Workspace.BackgroundColor_TimePanel = TorraVia.TimePanel_Background;
			TorraVia.Workspace.FontColor_TimePanel = TorraVia.TimePanel_VolumeColor;
			TorraVia.Workspace.Separators_TimePanel = TorraVia.TimePanel_Separators;

			//PricePanel
			TorraVia.Workspace.BackgroundColor_PricePanel = TorraVia.PricePanel_Background;
			TorraVia.Workspace.FontColor_PricePanel = TorraVia.PricePanel_FontColor;

			// The current-price colours are reset with the price panel group, matching their
			// placement in the restore-button check.
			TorraVia.Workspace.Background_CurrentPrice = TorraVia.PricePanel_CurrentPrice_Background;
			TorraVia.Workspace.FontColor_CurrentPrice = TorraVia.PricePanel_CurrentPrice_FontColor;
			TorraVia.Workspace.Separators_PricePanel = TorraVia.PricePanel_Separators;

			//NavPanel
			TorraVia.Workspace.BackgroundColor_NavPanel = TorraVia.NavigationPanel_Background;
			TorraVia.Workspace.ChartColor_NavPanel = TorraVia.NavigationPanel_Chart_Color;

			TorraVia.Workspace.BackgroundColor_NavWindow = TorraVia.NavigationPanel_Window_Background;
			TorraVia.Workspace.ActiveWindowColor_NavWindow = TorraVia.NavigationPanel_Window_ActiveArea;
			TorraVia.Workspace.ActiveWindowRect_NavWindow = TorraVia.NagivationPanel_Window_ActiveRect;
			// The height is restored along with the colours, so the height text box also returns
			// to the default on reload.
			TorraVia.Workspace.NavPanelHeight = TorraVia.NavigationPanelHeight;

			//Line Colors
			TorraVia.Horizontal_Line_Color1 = TorraVia._Horizontal_Line_Color1;
			TorraVia.Horizontal_Line_Color2 = TorraVia._Horizontal_Line_Color2;
			TorraVia.Horizontal_Line_Color3 = TorraVia._Horizontal_Line_Color3;
			TorraVia.Vertical_Line_Color1 = TorraVia._Vertical_Line_Color1;
			TorraVia.Vertical_Line_Color2 = TorraVia._Vertical_Line_Color2;
			TorraVia.Vertical_Line_Color3 = TorraVia._Vertical_Line_Color3;
			TorraVia.BorderColor_HorizontalLine = TorraVia._BorderColor_HorizontalLine;
			TorraVia.BorderColor_VerticalLine = TorraVia._BorderColor_VerticalLine;

			// Called once, after all 22 members hold their defaults.
			MainWindow_Calls(2);
			InterfaceColorsSettings();  //Must be called AFTER MainWindow_Calls to reflect changes correctly.
		}
		//Summary Indicators Settings
		private void SummaryIndicatorsButton_Click(Object sender, RoutedEventArgs e)
		{
			// Same sequence as InterfaceButton_Click: clear the default buttons, mark this one,
			// fill the summary-indicator controls, then show the panel.
			AboutButtonsDefaultFalse();
			SummaryIndicatorsButton.IsDefault = true;
			SummaryIndicatorsColorSettings();
			SummaryIndicatorsSettings.Visibility = Visibility.Visible;
		}
		private void SummaryIndicatorsSettingsButton_Click(Object sender, RoutedEventArgs e)
		{
			// The restore work is handed entirely to SummaryIndicatorsResetSettings.
			SummaryIndicatorsResetSettings();
		}
	}
}
