using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Interop;

namespace SolreRa
{
    /// <summary>
    /// Interaction logic for About.xaml
    /// </summary>
    public partial class About : Window
    {
        // this function also decides if something changed and update accordingly the Apply button and flag CommonSettings_Changed
        public void CommonSettings()
        {
            // GMT settings selected item
            if (TorraVia.EvraLorApp_GMT == "AUTO")
                Settings_MetaTrader_GMT.SelectedIndex = 0;
            else
            {
                // Convert.ToInt32 throws on text that is not a whole number, and that lands in the
                // catch; a null string converts to 0 and so selects index 13.
                try
                {
                    // Whole hours from -12 to 12 map to index value + 13, so -12 selects 1, 0
                    // selects 13 and 12 selects 25; index 0 is kept for AUTO. A number outside
                    // that range leaves the current selection as it was.
                    if ((Convert.ToInt32(TorraVia.EvraLorApp_GMT) >= -12) &&
                        (Convert.ToInt32(TorraVia.EvraLorApp_GMT) <= 12))
                        Settings_MetaTrader_GMT.SelectedIndex = Convert.ToInt32(TorraVia.EvraLorApp_GMT) + 13;
                }
                catch
                {
                    // Unparsable text clears the selection here, while CommonResetSettings falls
                    // back to index 0 (AUTO) in the same case.
                    Settings_MetaTrader_GMT.SelectedIndex = -1;
                }
            }

            // Chart Type selected item
            switch (TorraVia.ChartType)
            {
                // Chart type 1 to 10 selects index chart type minus 1, so 1 selects 0 and 10
                // selects 9; any other value leaves the selection unchanged.
                case 1:
                    Settings_ChartType.SelectedIndex = 0;
                    break;
                case 2:
                    Settings_ChartType.SelectedIndex = 1;
                    break;
                case 3:
                    Settings_ChartType.SelectedIndex = 2;
                    break;
                case 4:
                    Settings_ChartType.SelectedIndex = 3;
                    break;
                case 5:
                    Settings_ChartType.SelectedIndex = 4;
                    break;
                case 6:
                    Settings_ChartType.SelectedIndex = 5;
                    break;
                case 7:
                    Settings_ChartType.SelectedIndex = 6;
                    break;
                case 8:
                    Settings_ChartType.SelectedIndex = 7;
                    break;
                case 9:
                    Settings_ChartType.SelectedIndex = 8;
                    break;
                case 10:
                    Settings_ChartType.SelectedIndex = 9;
                    break;
            }

            // Max Values Calculation Period settings
            switch (TorraVia.MaxValues_Calculation_Period)
            {
                // A value not listed here leaves the previous selection in place.
                case TorraVia.max_values_calculation.current_session:
                    Settings_MaxValuesCalculationPeriod.SelectedIndex = 0;
                    break;
                case TorraVia.max_values_calculation.previous_session:
                    Settings_MaxValuesCalculationPeriod.SelectedIndex = 1;
                    break;
                case TorraVia.max_values_calculation.loaded_chart:
                    Settings_MaxValuesCalculationPeriod.SelectedIndex = 2;
                    break;
            }


            // Profile Session Global Settings
            Settings_ProfileGlobal.SelectedIndex = TorraVia.Profile_session_global ? 1 : 0;

            // Values To Show Settings
            switch (TorraVia.ValuesToShow)
            {
                // The index follows the order of the cases, 0 to 4; an unlisted value keeps the
                // previous selection.
                case TorraVia.ValueToShow.all_values:
                    Settings_ValuesToShow.SelectedIndex = 0;
                    break;
                case TorraVia.ValueToShow.indicator_only:
                    Settings_ValuesToShow.SelectedIndex = 1;
                    break;
                case TorraVia.ValueToShow.indicator_and_high:
                    Settings_ValuesToShow.SelectedIndex = 2;
                    break;
                case TorraVia.ValueToShow.high_values_only:
                    Settings_ValuesToShow.SelectedIndex = 3;
                    break;
                case TorraVia.ValueToShow.no_values:
                    Settings_ValuesToShow.SelectedIndex = 4;
                    break;
            }

            


            // Text Box With Thresholds and Percentage to Indicators
            Settings_TopPercent.Text = TorraVia.Workspace.TopPercent.ToString();
            // These boxes show the Workspace values, which can differ from the loaded
            // TorraVia.TopPercent and similar fields until a reset copies them back.
            Settings_MajorPercent.Text = TorraVia.Workspace.MajorPercent.ToString();
            Settings_MinorPercent.Text = TorraVia.Workspace.MinorPercent.ToString();
            Settings_TopValue_Koef.Text = TorraVia.Workspace.TopValue_k.ToString();

            // Time frame, tick multiplier, zoom and font size textboxes
            Settings_TimeFrame_in_Minutes.Text = TorraVia.TimeFrame_in_Minutes.ToString();
            // Also Workspace values; CommonRestoreButtonState compares them with
            // ChartTickMultiplier and the ChartCell zoom fields.
            Settings_ChartTickMultiplier.Text = TorraVia.Workspace.TickMultiplier.ToString();
            Settings_ChartCellWidthZoom.Text = TorraVia.Workspace.HorizontZoom.ToString();
            Settings_ChartCellHeightZoom.Text = TorraVia.Workspace.VerticalZoom.ToString();
            Settings_ChartCellFontZoom.Text = TorraVia.Workspace.FontSize.ToString();

            // Mazimize Settings
            Settings_Maximize_Mode.SelectedIndex = TorraVia.Maximize_Mode ? 0 : 1;

            // Online Candle Bar to use settings
            Settings_Online_Bar.Text = TorraVia.Online_Bar.ToString();

            // Reverse CME currency symbols Delta and Candles
            Settings_Reverse_6C_to_USDCAD.SelectedIndex = TorraVia.Reverse_6C_to_USDCAD ? 0 : 1;
            // As with 6C, true selects index 0 and false index 1; Settings_ProfileGlobal above
            // uses the opposite order.
            Settings_Reverse_6J_to_USDJPY.SelectedIndex = TorraVia.Reverse_6J_to_USDJPY ? 0 : 1;
            Settings_Reverse_6M_to_USDMXN.SelectedIndex = TorraVia.Reverse_6M_to_USDMXN ? 0 : 1;
            Settings_Reverse_6S_to_USDCHF.SelectedIndex = TorraVia.Reverse_6S_to_USDCHF ? 0 : 1;

            //Horizontal line to draw until chart line.
            Settings_HorizontalLine_Until_Chart.SelectedIndex = TorraVia.HorizontalLine_Until_Chart ? 0 : 1;

            // Horizontal lines textboxes
            Settings_ChartType1.Text = TorraVia.ChartType_1;
            Settings_ChartType2.Text = TorraVia.ChartType_2;
            Settings_ChartType3.Text = TorraVia.ChartType_3;
            Settings_ChartType4.Text = TorraVia.ChartType_4;
            Settings_ChartType5.Text = TorraVia.ChartType_5;
            Settings_ChartType6.Text = TorraVia.ChartType_6;
            Settings_ChartType7.Text = TorraVia.ChartType_7;
            Settings_ChartType8.Text = TorraVia.ChartType_8;
            Settings_ChartType9.Text = TorraVia.ChartType_9;
            Settings_ChartType10.Text = TorraVia.ChartType_10;

            // Restore Button State
            CommonRestoreButtonState();

        }

        /// <summary>
        /// Enables Restore and sets CommonSettings_Changed when any current common setting differs
        /// from the value loaded from configuration. The Workspace fields are compared with the
        /// un-prefixed TorraVia fields, and the rest with their underscore-prefixed copies.
        /// </summary>
        public void CommonRestoreButtonState()
        {
            bool tmpRestoreButtonState = false;

            // This must run before the next line, which reads the CommonGlobal_Changed flag this
            // call sets, so Restore is enabled whenever Apply is.
            CommonApplyButtonState();
            tmpRestoreButtonState |= CommonGlobal_Changed;

            // META TRADER GMT SETTING
            tmpRestoreButtonState |= TorraVia.EvraLorApp_GMT != TorraVia._EvraLorApp_GMT;


            // Chart Type CHANGED
            tmpRestoreButtonState |= TorraVia.ChartType != TorraVia._ChartType;

            // Max val calc CHANGE
            tmpRestoreButtonState |= TorraVia.MaxValues_Calculation_Period != TorraVia._MaxValues_Calculation_Period;

            // Global cluster
            tmpRestoreButtonState |= TorraVia.Profile_session_global != TorraVia._Profile_session_global;

            // Values to show
            tmpRestoreButtonState |= TorraVia.ValuesToShow != TorraVia._ValuesToShow;

            // Thresholds and percentages changed
            tmpRestoreButtonState |= TorraVia.Workspace.TopPercent != TorraVia.TopPercent;
            tmpRestoreButtonState |= TorraVia.Workspace.MajorPercent != TorraVia.MajorPercent;
            tmpRestoreButtonState |= TorraVia.Workspace.MinorPercent != TorraVia.MinorPercent;
            tmpRestoreButtonState |= TorraVia.Workspace.TopValue_k != TorraVia.TopValue_koef;

            // Tick Multiplier Changed
            tmpRestoreButtonState |= TorraVia.Workspace.TickMultiplier != TorraVia.ChartTickMultiplier;

            // Vertical and horiznotal zoom changed
            tmpRestoreButtonState |= TorraVia.Workspace.HorizontZoom != TorraVia.ChartCellWidthZoom;
            tmpRestoreButtonState |= TorraVia.Workspace.VerticalZoom != TorraVia.ChartCellHeightZoom;

            //Font Size changed
            tmpRestoreButtonState |= TorraVia.Workspace.FontSize != TorraVia.ChartCellFontZoom;

            // Online bar
            tmpRestoreButtonState |= TorraVia.Online_Bar != TorraVia._Online_Bar;
            // Time Frame
            tmpRestoreButtonState |= TorraVia.TimeFrame_in_Minutes != TorraVia._TimeFrame_in_Minutes;

            // Maximize
            tmpRestoreButtonState |= TorraVia.Maximize_Mode != TorraVia._Maximize_Mode;

            // Reverse State 
            tmpRestoreButtonState |= TorraVia.Reverse_6C_to_USDCAD != TorraVia._Reverse_6C_to_USDCAD;
            tmpRestoreButtonState |= TorraVia.Reverse_6J_to_USDJPY != TorraVia._Reverse_6J_to_USDJPY;
            tmpRestoreButtonState |= TorraVia.Reverse_6M_to_USDMXN != TorraVia._Reverse_6M_to_USDMXN;
            tmpRestoreButtonState |= TorraVia.Reverse_6S_to_USDCHF != TorraVia._Reverse_6S_to_USDCHF;
            tmpRestoreButtonState |= TorraVia.HorizontalLine_Until_Chart != TorraVia._HorizontalLine_Until_Chart;


            // The ten ChartType_n texts are compared as strings, so any edit, including added
            // whitespace, counts as a change.
            tmpRestoreButtonState |= TorraVia.ChartType_1 != TorraVia._ChartType_1;
            tmpRestoreButtonState |= TorraVia.ChartType_2 != TorraVia._ChartType_2;
            tmpRestoreButtonState |= TorraVia.ChartType_3 != TorraVia._ChartType_3;
            tmpRestoreButtonState |= TorraVia.ChartType_4 != TorraVia._ChartType_4;
            tmpRestoreButtonState |= TorraVia.ChartType_5 != TorraVia._ChartType_5;
            tmpRestoreButtonState |= TorraVia.ChartType_6 != TorraVia._ChartType_6;
            tmpRestoreButtonState |= TorraVia.ChartType_7 != TorraVia._ChartType_7;
            tmpRestoreButtonState |= TorraVia.ChartType_8 != TorraVia._ChartType_8;
            tmpRestoreButtonState |= TorraVia.ChartType_9 != TorraVia._ChartType_9;
            tmpRestoreButtonState |= TorraVia.ChartType_10 != TorraVia._ChartType_10;

            // The null check lets this run before the button exists; the flag below is still
            // updated in that case.
            if (CommonRestoreButton != null)
                CommonRestoreButton.IsEnabled = tmpRestoreButtonState;

            // Set on every call, even when the button is null.
            CommonSettings_Changed = tmpRestoreButtonState;
        }

        #region Commonsettings restore all button

        // this function will set all Common Settings to the settings that came from configurations files
        public void CommonResetSettings()
        {
            // GMT settings
            if (TorraVia._EvraLorApp_GMT == "AUTO")
                Settings_MetaTrader_GMT.SelectedIndex = 0;
            else
            {
                try
                {
                    // Same -12 to 12 mapping as in CommonSettings, but read from the loaded value.
                    // Only the combo selection is set; the TorraVia field itself is not assigned
                    // in this method.
                    if ((Convert.ToInt32(TorraVia._EvraLorApp_GMT) >= -12) &&
                        (Convert.ToInt32(TorraVia._EvraLorApp_GMT) <= 12))
                        Settings_MetaTrader_GMT.SelectedIndex = Convert.ToInt32(TorraVia._EvraLorApp_GMT) + 13;
                }
                catch
                {
                    // Unparsable loaded text falls back to AUTO at index 0.
                    Settings_MetaTrader_GMT.SelectedIndex = 0;
                }
            }

            // Chart Type Settings
            switch (TorraVia._ChartType)
            {
                // A loaded chart type from 1 to 10 selects the index one lower, and any other
                // value leaves the selection unchanged. As with GMT, only the combo box is set
                // here.
                case 1:
                    Settings_ChartType.SelectedIndex = 0;
                    break;
                case 2:
                    Settings_ChartType.SelectedIndex = 1;
                    break;
                case 3:
                    Settings_ChartType.SelectedIndex = 2;
                    break;
                case 4:
                    Settings_ChartType.SelectedIndex = 3;
                    break;
                case 5:
                    Settings_ChartType.SelectedIndex = 4;
                    break;
                case 6:
                    Settings_ChartType.SelectedIndex = 5;
                    break;
                case 7:
                    Settings_ChartType.SelectedIndex = 6;
                    break;
                case 8:
                    Settings_ChartType.SelectedIndex = 7;
                    break;
                case 9:
                    Settings_ChartType.SelectedIndex = 8;
                    break;
                case 10:
                    Settings_ChartType.SelectedIndex = 9;
                    break;
            }


            // Max Values Calculation Period settings
            switch (TorraVia._MaxValues_Calculation_Period)
            {
                case TorraVia.max_values_calculation.current_session:
                    Settings_MaxValuesCalculationPeriod.SelectedIndex = 0;
                    break;
                case TorraVia.max_values_calculation.previous_session:
                    Settings_MaxValuesCalculationPeriod.SelectedIndex = 1;
                    break;
                case TorraVia.max_values_calculation.loaded_chart:
                    Settings_MaxValuesCalculationPeriod.SelectedIndex = 2;
                    break;
            }

            // Profile Session Global Settings
		    Settings_ProfileGlobal.SelectedIndex = TorraVia._Profile_session_global ? 1 : 0;

            // Values To Show Settings
            switch (TorraVia._ValuesToShow)
            {
                case TorraVia.ValueToShow.all_values:
                    Settings_ValuesToShow.SelectedIndex = 0;
                    break;
                case TorraVia.ValueToShow.indicator_only:
                    Settings_ValuesToShow.SelectedIndex = 1;
                    break;
                case TorraVia.ValueToShow.indicator_and_high:
                    Settings_ValuesToShow.SelectedIndex = 2;
                    break;
                case TorraVia.ValueToShow.high_values_only:
                    Settings_ValuesToShow.SelectedIndex = 3;
                    break;
                case TorraVia.ValueToShow.no_values:
                    Settings_ValuesToShow.SelectedIndex = 4;
                    break;
            }



                    
            /*
                The request value is a mask of bits, each bit means a state, there is a bit to press up, an h bit to
                zoom horizontal, a v bit to zoom vertical etc. So it works as an array of boolean but for just one variable
                and this way several different options can be set. MainWindow_Calls will check which
                bits are 1 to know what it is supposed to do. 
            */



            // Text Box Thresholds and percentages to indicato's Background and Text Settings
            int i = 11;
            // The request in i starts at 11, binary 1011, so bits 1, 2 and 8 are sent on every
            // reset. The thresholds copied here add no bit of their own.
            TorraVia.Workspace.TopPercent = TorraVia.TopPercent;
            TorraVia.Workspace.MajorPercent = TorraVia.MajorPercent;
            TorraVia.Workspace.MinorPercent = TorraVia.MinorPercent;
            TorraVia.Workspace.TopValue_k = TorraVia.TopValue_koef;

            // Tick Multiplier Draw Textbox
            if (TorraVia.Workspace.TickMultiplier != TorraVia.ChartTickMultiplier)
            {
                // Assigned before the bit is added, and only on a difference, so this redraw is
                // requested only when the value really changes.
                TorraVia.Workspace.TickMultiplier = TorraVia.ChartTickMultiplier;
                i |= SET_PRESSUP;
            }

            // Vertical and horizontal zoom TextBoxes to draw
            if (TorraVia.Workspace.HorizontZoom != TorraVia.ChartCellWidthZoom)
            {
                TorraVia.Workspace.HorizontZoom = TorraVia.ChartCellWidthZoom;
                i |= SET_HZOOMUP;
            }

            // Checked separately from the horizontal zoom so each axis adds only its own bit.
            if (TorraVia.Workspace.VerticalZoom != TorraVia.ChartCellHeightZoom)
            {
                TorraVia.Workspace.VerticalZoom = TorraVia.ChartCellHeightZoom;
                i |= SET_VZOOMUP;
            }

            //Font Size
            TorraVia.Workspace.FontSize = TorraVia.ChartCellFontZoom;

            // TIme Frame textbox to draw
            TorraVia.TimeFrame_in_Minutes = TorraVia._TimeFrame_in_Minutes;

            // Maximize configurations
            TorraVia.Maximize_Mode = TorraVia._Maximize_Mode;

            // Time Frame last candle to use
            TorraVia.Online_Bar = TorraVia._Online_Bar;

            // Reverse Configurations
            TorraVia.Reverse_6C_to_USDCAD = TorraVia._Reverse_6C_to_USDCAD;
            TorraVia.Reverse_6J_to_USDJPY = TorraVia._Reverse_6J_to_USDJPY;
            TorraVia.Reverse_6M_to_USDMXN = TorraVia._Reverse_6M_to_USDMXN;
            TorraVia.Reverse_6S_to_USDCHF = TorraVia._Reverse_6S_to_USDCHF;

            //Horizontal line to draw until chart settings
            TorraVia.HorizontalLine_Until_Chart = TorraVia._HorizontalLine_Until_Chart;

            // Horizontal lines with text to draw
            TorraVia.ChartType_1 = TorraVia._ChartType_1;
            TorraVia.ChartType_2 = TorraVia._ChartType_2;
            TorraVia.ChartType_3 = TorraVia._ChartType_3;
            TorraVia.ChartType_4 = TorraVia._ChartType_4;
            TorraVia.ChartType_5 = TorraVia._ChartType_5;
            TorraVia.ChartType_6 = TorraVia._ChartType_6;
            TorraVia.ChartType_7 = TorraVia._ChartType_7;
            TorraVia.ChartType_8 = TorraVia._ChartType_8;
            TorraVia.ChartType_9 = TorraVia._ChartType_9;
            TorraVia.ChartType_10 = TorraVia._ChartType_10;

            ((TorraVia)Application.Current.MainWindow).SetMenuDropDownList();


            //The below call what is necessary to draw
            MainWindow_Calls(i | 1 | 2);

            // Now reset the select Box atter resetting some varibales
            CommonSettings();
        }


        #endregion

        /// <summary>
        /// Covers only chart type, time frame, GMT, the four reverse flags and the ten ChartType_n
        /// texts. Thresholds, zoom, font size, maximize, online bar and the other common settings
        /// can enable Restore but never Apply.
        /// </summary>
        public void CommonApplyButtonState()
        {
            bool tmpApply = false;

            // Did chart type change?
            tmpApply |= TorraVia.ChartType != TorraVia._ChartType;

            // Did Time frame change?
            tmpApply |= TorraVia.TimeFrame_in_Minutes != TorraVia._TimeFrame_in_Minutes;

            // gmt changed?
            tmpApply |= TorraVia.EvraLorApp_GMT != TorraVia._EvraLorApp_GMT;

            // Reverse configruation?
            tmpApply |= TorraVia.Reverse_6C_to_USDCAD != TorraVia._Reverse_6C_to_USDCAD;
            tmpApply |= TorraVia.Reverse_6J_to_USDJPY != TorraVia._Reverse_6J_to_USDJPY;
            tmpApply |= TorraVia.Reverse_6M_to_USDMXN != TorraVia._Reverse_6M_to_USDMXN;
            tmpApply |= TorraVia.Reverse_6S_to_USDCHF != TorraVia._Reverse_6S_to_USDCHF;


            // Horizontal lines with text to draw
            tmpApply |= TorraVia.ChartType_1 != TorraVia._ChartType_1;
            tmpApply |= TorraVia.ChartType_2 != TorraVia._ChartType_2;
            tmpApply |= TorraVia.ChartType_3 != TorraVia._ChartType_3;
            tmpApply |= TorraVia.ChartType_4 != TorraVia._ChartType_4;
            tmpApply |= TorraVia.ChartType_5 != TorraVia._ChartType_5;
            tmpApply |= TorraVia.ChartType_6 != TorraVia._ChartType_6;
            tmpApply |= TorraVia.ChartType_7 != TorraVia._ChartType_7;
            tmpApply |= TorraVia.ChartType_8 != TorraVia._ChartType_8;
            tmpApply |= TorraVia.ChartType_9 != TorraVia._ChartType_9;
            tmpApply |= TorraVia.ChartType_10 != TorraVia._ChartType_10;


            if (CommonApplyButton != null)
                CommonApplyButton.IsEnabled = tmpApply;

            // Read by CommonRestoreButtonState right after this call, so it is set even when the
            // button is null.
            CommonGlobal_Changed = tmpApply;
        }

        //Common function to set the buttons True or False
        private void ButtonAccess_Click(object sender, RoutedEventArgs e)
        {
            // Set all buttons to flase 
            AboutButtonsDefaultFalse();

            // Set the click one to true
            ChartColorsButton.IsDefault = true;

            // Call the function and open just the window to Chart Color Settings
            ChartColorsSettings();
            // The fields are filled before the panel is made visible.
            ChartColorSettings.Visibility = Visibility.Visible;
        }

        private void RestoreChartColorButton_Click(object sender, RoutedEventArgs e)
        {
            ChartColorResetSettings();
        }

        /// <summary>
        /// Same pattern as CommonRestoreButtonState, applied to the color, grid and font style
        /// settings, mostly comparing Workspace values with the loaded TorraVia values.
        /// </summary>
        public void ChartColorsRestoreButtonState()
        {
            bool tmpRestoreButtonState = false;

            #region cell, grid and background color
            // Check if Bull Cell Color changed
            tmpRestoreButtonState |= TorraVia.Cluster_Bull_Color != TorraVia.Workspace.BullColor;

            // Check if Bear Cell Color changed
            tmpRestoreButtonState |= TorraVia.Cluster_Bear_Color != TorraVia.Workspace.BearColor;

            // Configured Border Line color changed?
            tmpRestoreButtonState |= (TorraVia._BorderLineColor != TorraVia.BorderLineColor);

            // Configured Grid Line Color changed?
            tmpRestoreButtonState |= (TorraVia._GridLineColor != TorraVia.GridLineColor);

            // Cell Profile Stroke Color confifured changed?
            tmpRestoreButtonState |= (TorraVia._CellProfileStrokeColor != TorraVia.CellProfileStrokeColor);

            // Background Color changed?
            tmpRestoreButtonState |= TorraVia.Workspace.BackgroundColor != TorraVia.Background_Color;
            #endregion

            #region Cell vertical Background and Font colors
            // V Cluster Letter Background Color changed?
            tmpRestoreButtonState |= TorraVia.Workspace.ClusterBackground != TorraVia.Cluster_LowV_Background;

            // V Cluster Letter Font Color changed?
            tmpRestoreButtonState |= TorraVia.Workspace.ClusterFontColor != TorraVia.Cluster_LowV_FontColor;

            // V Minor Background Color changed?
            tmpRestoreButtonState |= TorraVia.Workspace.BackgroundVColor_Minor != TorraVia.Cluster_MinorV_Background;

            // V Minor and Major FontColor changed
            tmpRestoreButtonState |= TorraVia.Workspace.FontVColor_MinorMajor != TorraVia.Cluster_Minor_Major_FontColor;

            // V Major BackgroundColor changed?
            tmpRestoreButtonState |= TorraVia.Workspace.BackgroundVColor_Major != TorraVia.Cluster_MajorV_Background;

            // V Above Major Backhground Color changed?
            tmpRestoreButtonState |= TorraVia.Workspace.BackgroundVColor_AboveMajor != TorraVia.Cluster_AboveMajorV_Background;

            // V Above Major FontColor changed?
            tmpRestoreButtonState |= TorraVia.Workspace.FontVColor_AboveMajor != TorraVia.Cluster_Above_Major_FontColor;

            // V Top BackgroundColor changed?
            tmpRestoreButtonState |= TorraVia.Workspace.BackgroundVColor_TopMajor != TorraVia.Cluster_TopV_Background;

            // V Top Font Color changed?
            tmpRestoreButtonState |= TorraVia.Workspace.FontVColor_TopMajor != TorraVia.Cluster_Top_Major_FontColor;
            #endregion

            #region Cell Delta Foreground , background and font colors
            // ∆ Negative and Max Negative Background Color changed?
            tmpRestoreButtonState |= TorraVia.Workspace.BackgroundDeltaNMaxColor != TorraVia.EvraLor_NMax_Background;

            // ∆ Negative and Max Negative FontColor changed?
            tmpRestoreButtonState |= TorraVia.Workspace.FontDeltaNMaxColor != TorraVia.EvraLor_NMax_FontColor;

            // ∆ Negative and Max Negative BackgroundColor changed?
            tmpRestoreButtonState |= TorraVia.Workspace.BackgroundDeltaNColor != TorraVia.EvraLor_Negative_Background;

            // ∆ Negative and Max Negative FontColor changed?
            tmpRestoreButtonState |= TorraVia.Workspace.FontDeltaNColor != TorraVia.EvraLor_Negative_FontColor;

            // ∆ Positive and Max Positive BackgroundColor changed?
            tmpRestoreButtonState |= TorraVia.Workspace.BackgroundDeltaPColor != TorraVia.EvraLor_Positive_Background;

            // ∆ Positive and Max Positive FontColor changed?
            tmpRestoreButtonState |= TorraVia.Workspace.FontDeltaPColor != TorraVia.EvraLor_Positive_FontColor;

            // ∆ Positive and Max Positive Background Color changed?
            tmpRestoreButtonState |= TorraVia.Workspace.BackgroundDeltaPMaxColor != TorraVia.EvraLor_PMax_Background;

            // ∆ Positive and Max Positive FontColor changed?
            tmpRestoreButtonState |= TorraVia.Workspace.FontDeltaPMaxColor != TorraVia.EvraLor_PMax_FontColor;
            #endregion

            #region Profile Background,VAH, VAL
            // Check if ChartColors_Volume_BG changed
            tmpRestoreButtonState |= TorraVia.VolumeProfileBGColor != TorraVia._VolumeProfileBGColor;

            //Check if ChartColors_Delta_BG changed
            tmpRestoreButtonState |= (TorraVia.DeltaABProfileBGColor != TorraVia._DeltaABProfileBGColor);

            // Check if VAH and VAL changed
            tmpRestoreButtonState |= (TorraVia.VolumeProfileVAColor != TorraVia._VolumeProfileVAColor);
            #endregion

            #region Cell Grid and Cell Font Styles
            // V Lines for minor and Major Font Bold changed?
            tmpRestoreButtonState |= TorraVia.Workspace.FontVBold_MinorMajor != TorraVia.Cluster_Minor_Major_Font_Bold;

            // V Above for minor and Major Font Bold changed?
            tmpRestoreButtonState |= TorraVia.Workspace.FontVBold_AboveMajor != TorraVia.Cluster_Above_Major_Font_Bold;

            // Top V for minor and Major Font Bold changed?
            tmpRestoreButtonState |= TorraVia.Workspace.FontVBold_TopMajor != TorraVia.Cluster_TopV_Font_Bold;

            // Negative Font Bold for Delta values like ∆ Bear, ∆ Bear Max and Delta calc follows ∆ Bear color rule
            tmpRestoreButtonState |= TorraVia.Workspace.FontDBold_Positive != TorraVia.EvraLor_Negative_FontBold;

            // Positive Font Bold for Delta values like ∆ Ask, ∆ Ask Max and Delta calc follows ∆ Ask color rule
            tmpRestoreButtonState |= TorraVia.Workspace.FontDBold_Negative != TorraVia.EvraLor_Positive_FontBold;

            // Check if the lines between cells or only on text box changed
            tmpRestoreButtonState |= TorraVia.LinesBetweenCells != TorraVia._LinesBetweenCells;

            // Check if the grid/borderline between cells is on all lines or just the lines where there is a value on grid
            tmpRestoreButtonState |= TorraVia.GridOnValuesOnly != TorraVia._GridOnValuesOnly;

            // Candle Body Border Width?
            tmpRestoreButtonState |= TorraVia.CandleBorderWidth != TorraVia._CandleBorderWidth;
            #endregion


            if (RestoreChartColorButton != null)
                RestoreChartColorButton.IsEnabled = tmpRestoreButtonState;

            // Set on every call, even when the button is null.
            ChartColorsSettings_Changed = tmpRestoreButtonState;
        }


    }
}
