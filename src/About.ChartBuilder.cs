/*
 * Backs the chart-builder page of the About window, which edits the chart type entry in the static
 * TorraVia.TotalNewChartTypes array chosen by the ChartType_Edit_Index field. Picking an entry in
 * the selector tells the main window, sets the edit index and runs FillChartTypeValues.
 * FillChartTypeValues turns each stored enum into a combo box position through the
 * GetChartType*Index lookups. Each change handler maps a position back to its enum through a
 * Get*ByIndex lookup, stores it on the shared entry and asks the main window to run
 * ChartTypeToString for that index. The main window is always reached by casting
 * Application.Current.MainWindow to TorraVia. The class also shows the keyboard settings panel and
 * asks about unsaved settings when the window closes.
 */
#pragma warning disable CS8600, CS8601, CS8618, CS8625, CS8603, CS8604, CS0168, CS0414, CS0219, CS0169, CS0649, CS0108, CS0162, CS8629

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace SolreRa
{
    /// <summary>
    /// Interaction logic for About.xaml
    /// </summary>
    public partial class About : Window
    {
        /// <summary>
        /// Reads the current chart type index from the main window and moves the selector to it.
        /// Assigning SelectedIndex raises the selection handler only when the position actually
        /// changes.
        /// </summary>
        private void ChartBuilder_Style()
        {
            // The cast needs the application's main window to be a TorraVia; any other window type
            // would throw InvalidCastException here.
            ChartType_Edit_Index = ((TorraVia)System.Windows.Application.Current.MainWindow).GetCurrentChartTypeListIndex();

            ChartBuilder_SelectComboBox.SelectedIndex = ChartType_Edit_Index;
        }

        private void ChartBuilder_SelectComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int newselection = ChartBuilder_SelectComboBox.SelectedIndex;
            // -1 means the selector has no selection, so no entry is loaded and the main window is
            // not told anything.
            if (newselection == -1) return;
            ((TorraVia)System.Windows.Application.Current.MainWindow).ChangeTypeList(newselection);
            // ChartBuilder_Style reads the index back from the main window after ChangeTypeList.
            // The next line then sets the edit index to the user's choice, whatever was read back.
            ChartBuilder_Style();

            ChartType_Edit_Index = newselection;
            // The button label counts from 1, so selector position 0 gives "Reset #1".
            ChartBuilder_ResetComboBox.Content = "Reset #" + (newselection + 1).ToString();
            FillChartTypeValues();
        }

        private void FillChartTypeValues()
        {
            // A negative index means no entry is being edited, and indexing the array with it
            // would throw.
            if (ChartType_Edit_Index == -1) return;
            ChartBuilder_ChartTypeNameTextBox.Text =
                TorraVia.TotalNewChartTypes[ChartType_Edit_Index].name;


            // Cell 1 passes false because its list has no not_used entry, so each position is one
            // lower. Cells 2 and 3 pass true and keep position 0 for not_used. Example: delta_left
            // maps to 3, so cell 1 shows position 2 and cell 2 would show 3.
            ChartBuilder_Cell1ValueComboBox.SelectedIndex = GetChartTypeValueIndex(
                TorraVia.TotalNewChartTypes[ChartType_Edit_Index].cell1_value, false);
            ChartBuilder_Cell2ValueComboBox.SelectedIndex = GetChartTypeValueIndex(
                TorraVia.TotalNewChartTypes[ChartType_Edit_Index].cell2_value, true);
            ChartBuilder_Cell3ValueComboBox.SelectedIndex = GetChartTypeValueIndex(
                TorraVia.TotalNewChartTypes[ChartType_Edit_Index].cell3_value, true);


          
            // A background with no matching case gives -1, which leaves the combo box unselected.
            // The Cell*BG_Changed handlers return early on -1, so loading cannot overwrite the
            // stored value that way.
            ChartBuilder_Cell1BgComboBox.SelectedIndex =
                GetChartTypeBgIndex(
                    TorraVia.TotalNewChartTypes[ChartType_Edit_Index].cell1_background);
            ChartBuilder_Cell2BgComboBox.SelectedIndex =
                GetChartTypeBgIndex(
                    TorraVia.TotalNewChartTypes[ChartType_Edit_Index].cell2_background);
            ChartBuilder_Cell3BgComboBox.SelectedIndex =
                GetChartTypeBgIndex(
                    TorraVia.TotalNewChartTypes[ChartType_Edit_Index].cell3_background);

            // Spacing, style and indicator area follow the same rule: an unmatched value gives -1
            // and an empty combo box.
            ChartBuilder_CellSpacingComboBox.SelectedIndex =
                GetChartTypeCandleSpacingIndex(
                    TorraVia.TotalNewChartTypes[ChartType_Edit_Index].candle_spacing);

            ChartBuilder_CellStyleComboBox.SelectedIndex =
                GetChartTypeCandleStyleIndex(
                    TorraVia.TotalNewChartTypes[ChartType_Edit_Index].candle_style);

            ChartBuilder_ActualAreaComboBox.SelectedIndex =
                GetChartTypeIndicatorAreaIndex(
                    TorraVia.TotalNewChartTypes[ChartType_Edit_Index].indicator_area);

            // Assigning IsChecked can fire the check box handlers, and those write the same value
            // back to the entry.
            ChartBuilder_ProfileBg.IsChecked =
                TorraVia.TotalNewChartTypes[ChartType_Edit_Index].profile_bg;

            ChartBuilder_BorderLines.IsChecked =
                TorraVia.TotalNewChartTypes[ChartType_Edit_Index].border_lines;

            ChartBuilder_GridLinesCheckBox.IsChecked =
                TorraVia.TotalNewChartTypes[ChartType_Edit_Index].grid_lines;
        }

        /// <summary>
        /// Maps a background combo position to its enum. Position 0, and any position outside 1 to
        /// 19, falls to not_used through the default case.
        /// </summary>
        private TorraVia.cell_background GetCellBgByIndex(int index)
        {
            switch (index)
            {
                case 1: return TorraVia.cell_background.volumes_full_cell;
                case 2: return TorraVia.cell_background.delta_full_cell;
                
                case 3: return TorraVia.cell_background.ask_full_cell;
                case 4: return TorraVia.cell_background.bid_full_cell;


                case 5: return TorraVia.cell_background.volume_profile_left;
                case 6: return TorraVia.cell_background.volume_profile_right;
                case 7: return TorraVia.cell_background.delta_profile_left;
                case 8: return TorraVia.cell_background.delta_profile_right;
                case 9: return TorraVia.cell_background.delta_negative_left;
                case 10: return TorraVia.cell_background.delta_negative_right;
                case 11: return TorraVia.cell_background.delta_positive_left;
                case 12: return TorraVia.cell_background.delta_positive_right;
                case 13: return TorraVia.cell_background.ask_profile_left;
                case 14: return TorraVia.cell_background.ask_profile_right;
                case 15: return TorraVia.cell_background.bid_profile_left;
                case 16: return TorraVia.cell_background.bid_profile_right;
                case 17: return TorraVia.cell_background.ask_or_bid_left;
                case 18: return TorraVia.cell_background.ask_or_bid_right;
                case 19: return TorraVia.cell_background.ask_or_bid_full_cell;

                default: return TorraVia.cell_background.not_used;
            }
        }

        /// <summary>
        /// Position 0, and any unmatched position, returns all_cells. This matches
        /// GetChartTypeIndicatorAreaIndex, which places all_cells at 0.
        /// </summary>
        private TorraVia.cell_candle GetIndicatorAreaByIndex(int index)
        {
            switch (index)
            {
                case 1: return TorraVia.cell_candle.cell_1;
                case 2: return TorraVia.cell_candle.cell_2;
                case 3: return TorraVia.cell_candle.cell_3;
                case 4: return TorraVia.cell_candle.cell_1_and_2;
                case 5: return TorraVia.cell_candle.cell_2_and_3;

                default: return TorraVia.cell_candle.all_cells;
            }
        }

        /// <summary>
        /// Position 0, and anything above 3, gives None. Positions 1 to 3 give the three spacing
        /// values.
        /// </summary>
        private TorraVia.cell_spacing GetCellSpacingByIndex(int index)
        {
            switch (index)
            {
                case 1: return TorraVia.cell_spacing.No_Candle_But_Space10;
                case 2: return TorraVia.cell_spacing.No_Candle_But_Space20;
                case 3: return TorraVia.cell_spacing.No_Candle_But_Space30;
                default: return TorraVia.cell_spacing.None;
            }
        }

        /// <summary>
        /// Position 0, and anything above 5, gives None. Positions 1 to 5 give the five styles.
        /// </summary>
        private TorraVia.cell_style GetCellStyleByIndex(int index)
        {
            switch (index)
            {
                case 1: return TorraVia.cell_style.boxes_on_left;
                case 2: return TorraVia.cell_style.boxes_on_right;
                case 3: return TorraVia.cell_style.lines_around;
                case 4: return TorraVia.cell_style.candle_on_left;
                case 5: return TorraVia.cell_style.candle_on_right;

                default: return TorraVia.cell_style.None;
            }
        }

        /// <summary>
        /// With maybe_not_used false (the cell 1 list), the position is first raised by one, so
        /// position 0 gives volume_left. With true (cells 2 and 3), position 0 gives not_used.
        /// </summary>
        private TorraVia.cell_values GetCellValuesByIndex(int index, bool maybe_not_used = false)
        {
            // Example for cell 1: position 2 becomes 3, which is delta_left. Cell 2 at position 2
            // stays 2, which is volume_right.
            if (!maybe_not_used) index++;
            switch (index)
            {
                case 1: return TorraVia.cell_values.volume_left;
                case 2: return TorraVia.cell_values.volume_right;
                case 3: return TorraVia.cell_values.delta_left;
                case 4: return TorraVia.cell_values.delta_right;
                case 5: return TorraVia.cell_values.delta_negative_left;
                case 6: return TorraVia.cell_values.delta_negative_right;
                case 7: return TorraVia.cell_values.delta_positive_left;
                case 8: return TorraVia.cell_values.delta_positive_right;
                case 9: return TorraVia.cell_values.ask_x_bid;
                case 10: return TorraVia.cell_values.bid_x_ask;
                case 11: return TorraVia.cell_values.ask_left;
                case 12: return TorraVia.cell_values.ask_right;
                case 13: return TorraVia.cell_values.bid_left;
                case 14: return TorraVia.cell_values.bid_right;
                case 15: return TorraVia.cell_values.ask_or_bid_left;
                case 16: return TorraVia.cell_values.ask_or_bid_right;
                case 17: return TorraVia.cell_values.no_value;

                // The default catches 0 after the shift as well as any value above 17.
                default: return TorraVia.cell_values.not_used;
            }
        }

        /// <summary>
        /// Returns the combo position for a stored indicator area, or -1 when no case matches.
        /// </summary>
        private int GetChartTypeIndicatorAreaIndex(TorraVia.cell_candle candlestyle)
        {
            int ret = -1;
            switch (candlestyle)
            {
                case TorraVia.cell_candle.all_cells: ret = 0; break;
                case TorraVia.cell_candle.cell_1: ret = 1; break;
                case TorraVia.cell_candle.cell_2: ret = 2; break;
                case TorraVia.cell_candle.cell_3: ret = 3; break;
                case TorraVia.cell_candle.cell_1_and_2: ret = 4; break;
                case TorraVia.cell_candle.cell_2_and_3: ret = 5; break;

            }

            return ret;
        }

        /// <summary>
        /// Returns the spacing combo position, with None at 0, or -1 for an unmatched value.
        /// </summary>
        private int GetChartTypeCandleSpacingIndex(TorraVia.cell_spacing position)
        {
            int ret = -1;
            switch (position)
            {
                case TorraVia.cell_spacing.None: ret = 0; break;
                case TorraVia.cell_spacing.No_Candle_But_Space10: ret = 1; break;
                case TorraVia.cell_spacing.No_Candle_But_Space20: ret = 2; break;
                case TorraVia.cell_spacing.No_Candle_But_Space30: ret = 3; break;
            }

            return ret;
        }

        /// <summary>
        /// Returns the style combo position, with None at 0, or -1 for an unmatched value.
        /// </summary>
        private int GetChartTypeCandleStyleIndex(TorraVia.cell_style proportion)
        {
            int ret = -1;
            switch (proportion)
            {
                case TorraVia.cell_style.None: ret = 0; break;
                case TorraVia.cell_style.boxes_on_left: ret = 1; break;
                case TorraVia.cell_style.boxes_on_right: ret = 2; break;
                case TorraVia.cell_style.lines_around: ret = 3; break;
                case TorraVia.cell_style.candle_on_left: ret = 4; break;
                case TorraVia.cell_style.candle_on_right: ret = 5; break;
            }

            return ret;
        }

        /// <summary>
        /// Returns the background combo position, with not_used at 0, or -1 when no case matches.
        /// </summary>
        private int GetChartTypeBgIndex(TorraVia.cell_background cell_bg)
        {
            int ret = -1;
            switch (cell_bg)
            {
                case TorraVia.cell_background.not_used: ret = 0; break;
                case TorraVia.cell_background.volumes_full_cell: ret = 1; break;
                case TorraVia.cell_background.delta_full_cell: ret = 2; break;
                case TorraVia.cell_background.ask_full_cell: ret = 3; break;
                case TorraVia.cell_background.bid_full_cell: ret = 4; break;
                case TorraVia.cell_background.volume_profile_left: ret = 5; break;
                case TorraVia.cell_background.volume_profile_right: ret = 6; break;
                case TorraVia.cell_background.delta_profile_left: ret = 7; break;
                case TorraVia.cell_background.delta_profile_right: ret = 8; break;
                case TorraVia.cell_background.delta_negative_left: ret = 9; break;
                case TorraVia.cell_background.delta_negative_right: ret = 10; break;
                case TorraVia.cell_background.delta_positive_left: ret = 11; break;
                case TorraVia.cell_background.delta_positive_right: ret = 12; break;
                case TorraVia.cell_background.ask_profile_left: ret = 13; break;
                case TorraVia.cell_background.ask_profile_right: ret = 14; break;
                case TorraVia.cell_background.bid_profile_left: ret = 15; break;
                case TorraVia.cell_background.bid_profile_right: ret = SET_HZOOMUP; break;
                case TorraVia.cell_background.ask_or_bid_left: ret = 17; break;
                case TorraVia.cell_background.ask_or_bid_right: ret = 18; break;
                case TorraVia.cell_background.ask_or_bid_full_cell: ret = 19; break;
            }

            return ret;
        }

        private int GetChartTypeValueIndex(TorraVia.cell_values cell_value, bool maybe_not_used = false)
        {
            // Unlike the other lookups, ret starts at 0, so an unmatched value is treated like
            // not_used.
            int ret = 0;
            switch (cell_value)
            {
                case TorraVia.cell_values.not_used: ret = 0; break;
                case TorraVia.cell_values.volume_left: ret = 1; break;
                case TorraVia.cell_values.volume_right: ret = 2; break;
                case TorraVia.cell_values.delta_left: ret = 3; break;
                case TorraVia.cell_values.delta_right: ret = 4; break;
                case TorraVia.cell_values.delta_negative_left: ret = 5; break;
                case TorraVia.cell_values.delta_negative_right: ret = 6; break;
                case TorraVia.cell_values.delta_positive_left: ret = 7; break;
                case TorraVia.cell_values.delta_positive_right: ret = 8; break;
                case TorraVia.cell_values.ask_x_bid: ret = 9; break;
                case TorraVia.cell_values.bid_x_ask: ret = 10; break;
                case TorraVia.cell_values.ask_left: ret = 11; break;
                case TorraVia.cell_values.ask_right: ret = 12; break;
                case TorraVia.cell_values.bid_left: ret = 13; break;
                case TorraVia.cell_values.bid_right: ret = 14; break;
                case TorraVia.cell_values.ask_or_bid_left: ret = 15; break;
                case TorraVia.cell_values.ask_or_bid_right: ret = SET_HZOOMUP; break;
                case TorraVia.cell_values.no_value: ret = 17; break;
            }

            // For cell 1 the position drops by one to fit its list, which has no not_used entry.
            // not_used (and any unmatched value) then becomes -1 and clears cell 1's selection.
            // Example: ask_left maps to 11, so cell 1 shows 10 and cells 2 and 3 show 11.
            ret = maybe_not_used ? ret : ret - 1;
            return ret;
        }

        /// <summary>
        /// Pushes the text box name into the current entry, the selector's item label and the main
        /// window. When change is true, the push happens even if the name matches the stored one.
        /// </summary>
        private void NewChartTypeName(bool change = false)
        {
            if (ChartType_Edit_Index < 0) return;
            // Empty text is never stored, so clearing the box leaves the old name in place.
            if (ChartBuilder_ChartTypeNameTextBox.Text.Length == 0) return;

            string ret = ChartBuilder_ChartTypeNameTextBox.Text;
            // Semicolons are replaced with commas in the text box and the method returns without
            // saving. The name is stored on a later call, once the text has no semicolons.
            if (ret.Contains(';'))
            {
                ret = ret.Replace(';', ',');
                ChartBuilder_ChartTypeNameTextBox.Text = ret;
                return;
            }

            // Names are cut to 20 characters for storage and for the label, while the text box
            // keeps the full text. Example: a 25-character name stores only its first 20
            // characters.
            if (ret.Length > 20) ret = ret.Substring(0, 20);
            if (ret != TorraVia.TotalNewChartTypes[ChartType_Edit_Index].name || change)
            {
                // The selection handler is detached so that replacing the item and reselecting it
                // do not run it. That handler would call ChangeTypeList and reload every control.
                ChartBuilder_SelectComboBox.SelectionChanged -= ChartBuilder_SelectComboBox_SelectionChanged;

                int pos = ChartBuilder_SelectComboBox.SelectedIndex;
                // The label is the 1-based position, a dot and the name: index 2 named Scalp
                // becomes "3. Scalp".
                ChartBuilder_SelectComboBox.Items[ChartType_Edit_Index] =
                       (ChartType_Edit_Index + 1).ToString() + ". " + ret;
                // Replacing an item in Items can drop the selection, so the edited entry is
                // selected again while the handler is still detached.
                ChartBuilder_SelectComboBox.SelectedIndex = ChartType_Edit_Index;

                TorraVia.TotalNewChartTypes[ChartType_Edit_Index].name = ret;
                // The handler is reattached before the main window is told, so later user picks
                // work again.
                ChartBuilder_SelectComboBox.SelectionChanged += ChartBuilder_SelectComboBox_SelectionChanged;

                ((TorraVia)System.Windows.Application.Current.MainWindow).ChangeChartTypeListName(ChartType_Edit_Index, ret);
                ((TorraVia)System.Windows.Application.Current.MainWindow).ChartTypeToString(ChartType_Edit_Index, true);
            }
        }

        /// <summary>
        /// Asks the main window to rebuild the entry at the edit index, then reloads the controls
        /// and refreshes the name.
        /// </summary>
        private void ResetChartType(object sender, EventArgs e)
        {
            // Returns when no entry is being edited, so the main window is not asked to rebuild
            // anything.
            if (ChartType_Edit_Index < 0) return;
            ((TorraVia)System.Windows.Application.Current.MainWindow).CreateNewChartTypeList(ChartType_Edit_Index);
            ((TorraVia)System.Windows.Application.Current.MainWindow).ChartTypeToString(ChartType_Edit_Index, false);

            // This loads the rebuilt values and name into the controls, and the combo boxes'
            // change handlers may write those same values back.
            FillChartTypeValues();
            // change is true because the text box now holds exactly the stored name. Without
            // forcing, the comparison would find no difference, and the selector label and main
            // window list would keep the old name.
            NewChartTypeName(true);
        }

        /// <summary>
        /// Event wrapper that passes change false, so only a real change of name is pushed.
        /// </summary>
        private void NewChartTypeName(object sender, EventArgs e)
        {
            NewChartTypeName(false);
        }

        /// <summary>
        /// Each cell, spacing, style and area handler follows the same steps. It skips when no
        /// entry is edited or the box has no selection, maps the position to its enum, stores it,
        /// and has the main window run ChartTypeToString for this index.
        /// </summary>
        private void Cell1Value_Changed(object sender, SelectionChangedEventArgs e)
        {
            if (ChartType_Edit_Index < 0) return;
            int newSelection = ChartBuilder_Cell1ValueComboBox.SelectedIndex;
            if (newSelection < 0) return;
            // No second argument, so the position is raised by one to fit cell 1's list, which has
            // no not_used entry.
            TorraVia.TotalNewChartTypes[ChartType_Edit_Index].cell1_value = GetCellValuesByIndex(newSelection);
            ((TorraVia)System.Windows.Application.Current.MainWindow).ChartTypeToString(ChartType_Edit_Index, false);
        }

        private void Cell2Value_Changed(object sender, SelectionChangedEventArgs e)
        {
            if (ChartType_Edit_Index < 0) return;
            
            int newSelection = ChartBuilder_Cell2ValueComboBox.SelectedIndex;
            if (newSelection < 0) return;
            // true keeps position 0 as not_used for cell 2.
            TorraVia.TotalNewChartTypes[ChartType_Edit_Index].cell2_value = GetCellValuesByIndex(newSelection, true);
            ((TorraVia)System.Windows.Application.Current.MainWindow).ChartTypeToString(ChartType_Edit_Index, false);
        }

        private void Cell3Value_Changed(object sender, SelectionChangedEventArgs e)
        {
            if (ChartType_Edit_Index < 0) return;
            
            int newSelection = ChartBuilder_Cell3ValueComboBox.SelectedIndex;
            if (newSelection < 0) return;
            // true keeps position 0 as not_used for cell 3, the same as cell 2.
            TorraVia.TotalNewChartTypes[ChartType_Edit_Index].cell3_value = GetCellValuesByIndex(newSelection, true);
            ((TorraVia)System.Windows.Application.Current.MainWindow).ChartTypeToString(ChartType_Edit_Index, false);
        }

        private void Cell1BG_Changed(object sender, SelectionChangedEventArgs e)
        {
            if (ChartType_Edit_Index < 0) return;
            int newSelection = ChartBuilder_Cell1BgComboBox.SelectedIndex;
            if (newSelection < 0) return;
            // Position 0 stores not_used through GetCellBgByIndex's default case.
            TorraVia.TotalNewChartTypes[ChartType_Edit_Index].cell1_background = GetCellBgByIndex(newSelection);
            ((TorraVia)System.Windows.Application.Current.MainWindow).ChartTypeToString(ChartType_Edit_Index, false);
        }

        private void Cell2BG_Changed(object sender, SelectionChangedEventArgs e)
        {
            if (ChartType_Edit_Index < 0) return;
            int newSelection = ChartBuilder_Cell2BgComboBox.SelectedIndex;
            if (newSelection < 0) return;
            TorraVia.TotalNewChartTypes[ChartType_Edit_Index].cell2_background = GetCellBgByIndex(newSelection);
            ((TorraVia)System.Windows.Application.Current.MainWindow).ChartTypeToString(ChartType_Edit_Index, false);
        }

        private void Cell3BG_Changed(object sender, SelectionChangedEventArgs e)
        {
            if (ChartType_Edit_Index < 0) return;
            int newSelection = ChartBuilder_Cell3BgComboBox.SelectedIndex;
            if (newSelection < 0) return;
            TorraVia.TotalNewChartTypes[ChartType_Edit_Index].cell3_background = GetCellBgByIndex(newSelection);
            ((TorraVia)System.Windows.Application.Current.MainWindow).ChartTypeToString(ChartType_Edit_Index, false);
        }

        private void ChartTypeCellSpacing_Changed(object sender, SelectionChangedEventArgs e)
        {
            if (ChartType_Edit_Index < 0) return;
            int newSelection = ChartBuilder_CellSpacingComboBox.SelectedIndex;
            if (newSelection < 0) return;
            // Positions above 3 would also store None through the lookup's default.
            TorraVia.TotalNewChartTypes[ChartType_Edit_Index].candle_spacing = GetCellSpacingByIndex(newSelection);
            ((TorraVia)System.Windows.Application.Current.MainWindow).ChartTypeToString(ChartType_Edit_Index, false);
        }

        private void ChartTypeCellStyle_Changed(object sender, SelectionChangedEventArgs e)
        {
            if (ChartType_Edit_Index < 0) return;
            int newSelection = ChartBuilder_CellStyleComboBox.SelectedIndex;
            if (newSelection < 0) return;
            TorraVia.TotalNewChartTypes[ChartType_Edit_Index].candle_style = GetCellStyleByIndex(newSelection);
            ((TorraVia)System.Windows.Application.Current.MainWindow).ChartTypeToString(ChartType_Edit_Index, false);
        }

        private void ChartTypeIndicatorsArea_Changed(object sender, SelectionChangedEventArgs e)
        {
            if (ChartType_Edit_Index < 0) return;
            int newSelection = ChartBuilder_ActualAreaComboBox.SelectedIndex;
            if (newSelection < 0) return;
            // Position 0 stores all_cells.
            TorraVia.TotalNewChartTypes[ChartType_Edit_Index].indicator_area = GetIndicatorAreaByIndex(newSelection);
            ((TorraVia)System.Windows.Application.Current.MainWindow).ChartTypeToString(ChartType_Edit_Index, false);
        }

        private void ChangeProfileBgEnabledValue(object sender, EventArgs e)
        {
            if (ChartType_Edit_Index < 0) return;
            // IsChecked.Value needs a two-state check box; a null (indeterminate) state would
            // throw InvalidOperationException.
            TorraVia.TotalNewChartTypes[ChartType_Edit_Index].profile_bg = ChartBuilder_ProfileBg.IsChecked.Value;
            ((TorraVia)System.Windows.Application.Current.MainWindow).ChartTypeToString(ChartType_Edit_Index, false);
        }

        private void ChangeBorderLinesValue(object sender, EventArgs e)
        {
            if (ChartType_Edit_Index < 0) return;
            // Stores the border lines flag and has the main window rerun ChartTypeToString, the
            // same as the other handlers.
            TorraVia.TotalNewChartTypes[ChartType_Edit_Index].border_lines = ChartBuilder_BorderLines.IsChecked.Value;
            ((TorraVia)System.Windows.Application.Current.MainWindow).ChartTypeToString(ChartType_Edit_Index, false);
        }

        private void ChangeGridLinesValue(object sender, EventArgs e)
        {
            if (ChartType_Edit_Index < 0) return;
            // Stores the grid lines flag, with the same two-state requirement as the other check
            // boxes.
            TorraVia.TotalNewChartTypes[ChartType_Edit_Index].grid_lines = ChartBuilder_GridLinesCheckBox.IsChecked.Value;
            ((TorraVia)System.Windows.Application.Current.MainWindow).ChartTypeToString(ChartType_Edit_Index, false);
        }

        private void KeyboardButton_Click(object sender, RoutedEventArgs e)
        {
            // AboutButtonsDefaultFalse runs first, and KeyboardMap is then set as the default
            // button before the keyboard settings panel is shown.
            AboutButtonsDefaultFalse();
            KeyboardMap.IsDefault = true;
            KeyboardSettings.Visibility = Visibility.Visible;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The prompt appears only when at least one of the six settings flags is set;
            // otherwise the window closes with no question.
            if (CommonSettings_Changed ||
                CommonGlobal_Changed ||
                ChartColorsSettings_Changed ||
                SummaryIndicatorsSettings_Changed ||
                ImbalanceIndicatorSettings_Changed ||
                MarketProfileSettings_Changed)
            {
                // The question asks whether to quit without saving, so Yes lets the close go ahead
                // and No keeps the window open.
                MessageBoxResult current_result = System.Windows.MessageBox.Show("Do you want to quit without saving settings of the current workspace ?", "Save Settings", MessageBoxButton.YesNo);
                if (current_result == MessageBoxResult.No)
                {
                    // Setting Cancel inside the Closing handler keeps the window open.
                    // LoadSaveButton_Click is then called with this sender and null event args.
                    e.Cancel = true;
                    LoadSaveButton_Click(sender, null);
                    return;
                }

                ((TorraVia)System.Windows.Application.Current.MainWindow).EvraLor_Overflow.Focus();
            }
        }
    }
}
