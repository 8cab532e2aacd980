/*
 * Pushes edits from the settings window into shared static state on TorraVia and into the main
 * window, which is cast to TorraVia on every call. Each Process_Variable overload validates a
 * value, compares it with the target reached through ref and, only on a real change, assigns it.
 * It then calls RestoreButton to refresh that settings block's restore button and MainWindow_Calls
 * to turn a bit mask into main-window actions. Control events go through CommonValueChange. Apply,
 * save, reset and default-profile handlers re-sync state and button enablement afterwards.
 * MainWindow_Calls does nothing until ContentRendered has set RenderComplete.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using Colors = System.Windows.Media.Colors;

namespace SolreRa
{
    /// <summary>
    /// Interaction logic for About.xaml
    /// </summary>
    public partial class About : Window
    {
        /// <summary>
        /// Refreshes the restore button state for the block named by Settings. The checks are
        /// independent ifs, not else-ifs, so the literal "SummaryIndicatorsSettings" runs the
        /// summary, imbalance and market profile refreshes in that order. A string matching none of
        /// the names does nothing.
        /// </summary>
        public void RestoreButton(string Settings)
        {
            if (Settings == CommonSettingsBlock)
            {
                CommonRestoreButtonState();
            }

            if (Settings == ChartColorsSettingsBlock)
            {
                ChartColorsRestoreButtonState();
            }

            if (Settings == InterfaceSettingsBlock)
            {
                InterfaceColorsRestoreButtonState();
            }

            if (Settings == "SummaryIndicatorsSettings")
            {
                SummaryIndicatorsRestoreButtonState();
            }

            if (Settings == "SummaryIndicatorsSettings")
            {
                ImbalanceRestoreButtonState();
            }

            if (Settings == "SummaryIndicatorsSettings")
            {
                MarketProfileRestoreButtonState();
            }
        }

        /// <summary>
        /// Each set bit of CallBack_Flags triggers one main-window action. The actions run in a
        /// fixed order: regenerate clusters (bit 1), the SET_ zoom, press and last-bar flags, draw
        /// (bit 4), then redraw (bit 2), with ToLastBar last. For example, a mask of 7 regenerates,
        /// then draws, then redraws.
        /// </summary>
        public void MainWindow_Calls(int CallBack_Flags)
        {
            // RenderComplete becomes true only in Window_ContentRendered, so calls made before the
            // window's content first renders are dropped.
            if (RenderComplete == false) return;

            if ((CallBack_Flags & 1) == 1)
            {
                ((TorraVia)System.Windows.Application.Current.MainWindow).RegenerateClusters(0, TorraVia.IDXCount, 0);
            }
            if ((CallBack_Flags & SET_HZOOMUP) == SET_HZOOMUP)
            {
                ((TorraVia)System.Windows.Application.Current.MainWindow).HZoomUp(true);
            }

            if ((CallBack_Flags & SET_VZOOMUP) == SET_VZOOMUP)
            {
                ((TorraVia)System.Windows.Application.Current.MainWindow).VZoomUp(true);
            }

            if ((CallBack_Flags & SET_FZOOMUP) == SET_FZOOMUP)
            {
                ((TorraVia)System.Windows.Application.Current.MainWindow).FZoomUp(true);
            }

            if ((CallBack_Flags & SET_PRESSUP) == SET_PRESSUP)
            {
                ((TorraVia)System.Windows.Application.Current.MainWindow).PressUp(true);
            }

            if ((CallBack_Flags & 4) == 4)
            {
                ((TorraVia)System.Windows.Application.Current.MainWindow).DrawCluster(0);
            }

            if ((CallBack_Flags & 2) == 2)
            {
                ((TorraVia)System.Windows.Application.Current.MainWindow).ReDrawChart(true);
            }

            if ((CallBack_Flags & SET_TOLASTBAR) == SET_TOLASTBAR)
            {
                ((TorraVia)System.Windows.Application.Current.MainWindow).ToLastBar();
            }
        }

        /// <summary>
        /// Returns true whenever no exception occurs, including when set is false, where nothing is
        /// written. If RestoreButton or MainWindow_Calls throws, Workspace_Var has already been
        /// assigned, yet the result is false.
        /// </summary>
        public bool Process_Variable(ref uint Workspace_Var, uint New_Value, int CallBack_Flags, bool set, string Settings_Block)
        {
            try
            {
                if (set)                                
                {
                    // An equal value skips the restore-button refresh and the main-window calls,
                    // so re-selecting the current value causes no redraw.
                    if (New_Value != Workspace_Var)
                    {
                        Workspace_Var = New_Value;
                        RestoreButton(Settings_Block);
                        MainWindow_Calls(CallBack_Flags);
                    }
                }

                return true;
            }
            catch
            {
            }

            return false;
        }

        public bool Process_Variable(ref int Workspace_Var, int New_Value, int CallBack_Flags, bool set, string Settings_Block)
        {
            try
            {
                if (set)
                {
                    if (New_Value != Workspace_Var)
                    {
                        Workspace_Var = New_Value;
                        RestoreButton(Settings_Block);
                        MainWindow_Calls(CallBack_Flags);
                    }
                }

                return true;
            }
            catch
            {
            }

            return false;
        }

        public bool Process_Variable(ref bool Workspace_Var, bool New_Value, int CallBack_Flags, bool set, string Settings_Block)
        {
            try
            {
                if (set)                 
                {
                    if (New_Value != Workspace_Var)
                    {
                        Workspace_Var = New_Value;
                        RestoreButton(Settings_Block);
                        MainWindow_Calls(CallBack_Flags);
                    }
                }

                return true;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// String != compares by value, so a different string instance with the same text counts as
        /// unchanged.
        /// </summary>
        public bool Process_Variable(ref string Workspace_Var, string New_Value, int CallBack_Flags, bool set, string Settings_Block)
        {
            try
            {
                if (set)                 
                {
                    if (New_Value != Workspace_Var)
                    {
                        Workspace_Var = New_Value;
                        RestoreButton(Settings_Block);
                        MainWindow_Calls(CallBack_Flags);
                    }
                }

                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Parses New_Value with Convert.ToInt32 and accepts it only within MinValue..MaxValue
        /// inclusive. Non-numeric or overflowing text throws, is caught and is treated like an
        /// out-of-range value. With set false, the method only validates: it returns true or false
        /// without writing, warning or touching the TextBox.
        /// </summary>
        public bool Process_Variable(ref int Workspace_Var, string New_Value, TextBox ReturnObject, int MinValue, int MaxValue, int CallBack_Flags, string Var_Desc, bool set, string Settings_Block)
        {
            try
            {
                int RetVal = Convert.ToInt32(New_Value);
                if ((RetVal >= MinValue) && (RetVal <= MaxValue))
                {
                    if (set)                     
                    {
                        if (RetVal != Workspace_Var)
                        {
                            Workspace_Var = RetVal;
                            RestoreButton(Settings_Block);
                            MainWindow_Calls(CallBack_Flags);
                        }
                    }

                    // Reached for an in-range value whether or not it differed from the current
                    // one.
                    return true;
                }
            }
            catch
            {
            }

            // Out of range or unparsable. For example, "150" with a range of 1..100 shows "...
            // must be between 1 and 100" and puts the still-unchanged current value back into the
            // TextBox.
            if (set)                
            {
                MessageBox.Show(Var_Desc + " value must be between " + MinValue.ToString() + " and " + MaxValue.ToString());
                ReturnObject.Text = Workspace_Var.ToString();
            }
            return false;
        }

        /// <summary>
        /// Takes an already-numeric double, so only the range is checked. A NaN fails both
        /// comparisons and so always takes the error path. The message and the TextBox text use the
        /// culture-dependent ToString.
        /// </summary>
        public bool Process_Variable(ref double Workspace_Var, double New_Value, TextBox ReturnObject, double MinValue, double MaxValue, int CallBack_Flags, string Var_Desc, bool set, string Settings_Block)
        {
            try
            {
                double RetVal = New_Value;
                if ((RetVal >= MinValue) && (RetVal <= MaxValue))
                {
                    if (set)                     
                    {
                        if (RetVal != Workspace_Var)
                        {
                            Workspace_Var = RetVal;
                            RestoreButton(Settings_Block);
                            MainWindow_Calls(CallBack_Flags);
                        }
                    }

                    return true;
                }
            }
            catch
            {
            }

            if (set)                
            {
                MessageBox.Show(Var_Desc + " value must be between " + MinValue.ToString() + " and " + MaxValue.ToString());
                ReturnObject.Text = Workspace_Var.ToString();
            }
            return false;
        }

        /// <summary>
        /// Every settings control funnels into CommonValueChange with true. Text boxes commit on
        /// focus loss or Enter, while combo boxes and color pickers commit at once.
        /// </summary>
        private void Settings_ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            CommonValueChange(sender, true);
        }

        private void Settings_TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            CommonValueChange(sender, true);
        }

        private void Settings_ColorPicker_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<Color?> e)
        {
            CommonValueChange(sender, true);
        }

        private void Settings_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                CommonValueChange(sender, true);
            }
        }

        /// <summary>
        /// Resets tick size and navigation indexes to 0 and -1, applies the stored window mode and
        /// rebuilds the menu list. It then reloads the instrument only if a data-affecting setting
        /// differs from its underscore-prefixed copy.
        /// </summary>
        private void CommonApplyButton_Click(object sender, RoutedEventArgs e)
        {
            TorraVia.ticksize = 0;
            TorraVia.Workspace.NavIDX = -1;
            TorraVia.Workspace.OffsetNavIDX = -1;
            TorraVia.EvraLor_TickSize = 0;
            if (TorraVia.Maximize_Mode == true)
            {
                System.Windows.Application.Current.MainWindow.WindowState = System.Windows.WindowState.Maximized;
            }
            else
            {
                System.Windows.Application.Current.MainWindow.WindowState = System.Windows.WindowState.Normal;
            }

            ((TorraVia)System.Windows.Application.Current.MainWindow).SetMenuDropDownList();
            // Each underscore-prefixed field holds the value as of the last reload. A mismatch in
            // GMT, any reverse flag, chart type or timeframe means the loaded data no longer fits
            // the settings.
            if ((TorraVia._EvraLorApp_GMT != TorraVia.EvraLorApp_GMT)
                || (TorraVia._Reverse_6C_to_USDCAD != TorraVia.Reverse_6C_to_USDCAD) || (TorraVia._Reverse_6J_to_USDJPY != TorraVia.Reverse_6J_to_USDJPY)
                || (TorraVia._Reverse_6M_to_USDMXN != TorraVia.Reverse_6M_to_USDMXN) || (TorraVia._Reverse_6S_to_USDCHF != TorraVia.Reverse_6S_to_USDCHF)
                || (TorraVia.ChartType != TorraVia._ChartType)
                || (TorraVia.TimeFrame_in_Minutes != TorraVia._TimeFrame_in_Minutes))
            {
                // With no instrument selected the copies are left unsynced, so the mismatch
                // persists and the next Apply with an instrument loaded will still reload.
                if (TorraVia.Instrument != "")
                {
                    // Sets stop flags for the data, async and stream loading before the reload
                    // below.
                    TorraVia.STOP_DATA_LOADING = true;
                    TorraVia.STOP_ASYNC_LOADING = true;
                    TorraVia.STOP_STREAM_LOADING = true;
                    TorraVia.Workspace.Reverse_6C_to_USDCAD = TorraVia.Reverse_6C_to_USDCAD;
                    TorraVia.Workspace.Reverse_6J_to_USDJPY = TorraVia.Reverse_6J_to_USDJPY;
                    TorraVia.Workspace.Reverse_6M_to_USDMXN = TorraVia.Reverse_6M_to_USDMXN;
                    TorraVia.Workspace.Reverse_6S_to_USDCHF = TorraVia.Reverse_6S_to_USDCHF;
                    // Syncing the copies now keeps the next Apply from reloading again unless a
                    // value changes.
                    TorraVia._Reverse_6C_to_USDCAD = TorraVia.Reverse_6C_to_USDCAD;
                    TorraVia._Reverse_6J_to_USDJPY = TorraVia.Reverse_6J_to_USDJPY;
                    TorraVia._Reverse_6M_to_USDMXN = TorraVia.Reverse_6M_to_USDMXN;
                    TorraVia._Reverse_6S_to_USDCHF = TorraVia.Reverse_6S_to_USDCHF;
                    TorraVia._EvraLorApp_GMT = TorraVia.EvraLorApp_GMT;
                    TorraVia._ChartType = TorraVia.ChartType;
                    TorraVia._TimeFrame_in_Minutes = TorraVia.TimeFrame_in_Minutes;

                    if (TorraVia.EvraLorApp_GMT == "AUTO")
                    {
                        TorraVia.Workspace.CURRENT_APP_GMT = TorraVia.EvraLorApp_GMT;
                    }

                    try
                    {
                        // A numeric string is normalised, so "+03" becomes "3". "AUTO" makes
                        // Convert.ToInt32 throw, so the "AUTO" assigned just above stays. Any
                        // other non-numeric text leaves CURRENT_APP_GMT unchanged.
                        TorraVia.Workspace.CURRENT_APP_GMT = Convert.ToInt32(TorraVia.EvraLorApp_GMT).ToString();
                    }
                    catch
                    {
                    }
 
                    ((TorraVia)System.Windows.Application.Current.MainWindow).InstrumentList_SelectionChanged(sender, null);
                }
            }

            // Runs whether or not a reload happened.
            CommonRestoreButtonState();
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            RenderComplete = true;
        }

        private void SaveCurrentSettings_Click(object sender, RoutedEventArgs e)
        {
            ((TorraVia)System.Windows.Application.Current.MainWindow).SaveWorkspaceAsDefaultSettingsProfile();
            ((TorraVia)System.Windows.Application.Current.MainWindow).SaveCurrentSettings();

            // The buttons refresh only after both save calls return. An exception from either one
            // skips the message and the refresh.
            MessageBox.Show("Settings was successfully saved !");
            CommonRestoreButtonState();
            ChartColorsRestoreButtonState();
            InterfaceColorsRestoreButtonState();
            SummaryIndicatorsRestoreButtonState();
            ImbalanceRestoreButtonState();
            MarketProfileRestoreButtonState();
            SaveResetButtonState();
        }

        private void LoadSaveButton_Click(object sender, RoutedEventArgs e)
        {
            // Clears the default flag on the other buttons so that Enter activates LoadSaveButton
            // while the LoadSave panel is shown.
            AboutButtonsDefaultFalse();
            LoadSaveButton.IsDefault = true;
            LoadSave.Visibility = Visibility.Visible;
            CommonRestoreButtonState();
            ChartColorsRestoreButtonState();
            InterfaceColorsRestoreButtonState();
            SummaryIndicatorsRestoreButtonState();
            ImbalanceRestoreButtonState();
            MarketProfileRestoreButtonState();
            SaveResetButtonState();
        }

        /// <summary>
        /// Save and Reset are enabled together, and only while at least one of the six settings
        /// groups is flagged as changed.
        /// </summary>
        public void SaveResetButtonState()
        {
            if ((CommonSettings_Changed) || (ChartColorsSettings_Changed) || (InterfaceSettings_Changed) || 
                (SummaryIndicatorsSettings_Changed) || (ImbalanceIndicatorSettings_Changed) || (MarketProfileSettings_Changed))
            {
                SaveCurrentSettings.IsEnabled = true;
                ResetCurrentSettings.IsEnabled = true;
            }
            else
            {
                SaveCurrentSettings.IsEnabled = false;
                ResetCurrentSettings.IsEnabled = false;
            }
        }

        /// <summary>
        /// Only groups flagged as changed are reset. The main window and indicators are then
        /// rebuilt, and the handler finishes with a full Apply.
        /// </summary>
        private void ResetCurrentSettings_Click(object sender, RoutedEventArgs e)
        {
            if (CommonSettings_Changed == true)
            {
                CommonResetSettings();
            }

            if (ChartColorsSettings_Changed == true)
            {
                ChartColorResetSettings();
            }

            if (InterfaceSettings_Changed == true)
            {
                InterfaceColorsResetSettings();
            }

            if (SummaryIndicatorsSettings_Changed == true)
            {
                SummaryIndicatorsResetSettings();
            }

            if (ImbalanceIndicatorSettings_Changed == true)
            {
                ImbalanceIndicatorResetSettings();
            }

            if (MarketProfileSettings_Changed == true)
            {
                MarketProfileResetSettings();
            }

            SaveResetButtonState();
            // 249 sets bits 1, 8, 16, 32, 64 and 128. That includes cluster regeneration but not
            // draw (4) or redraw (2), and the other bits act only where they match a SET_
            // constant.
            MainWindow_Calls(1 + 8 + 16 + 32 + 64 + 128);
            ((TorraVia)System.Windows.Application.Current.MainWindow).Imbalance_Init_Indicator();
            ((TorraVia)System.Windows.Application.Current.MainWindow).Imbalance_Indicator_Show(sender);
            // After the indicators are re-initialised, the custom minimum strike boxes are
            // refilled from the main window's current values.
            Settings_Imbalance_CustomMinStrike.Text = TorraVia.ImbalanceMajorValue.ToString();
            ((TorraVia)System.Windows.Application.Current.MainWindow).Alternative_Imbalance_Indicator_Show(sender);
            Settings_Alternative_Imbalance_CustomMinStrike.Text = TorraVia.Alternative_ImbalanceMajorValue.ToString();
            ((TorraVia)System.Windows.Application.Current.MainWindow).UnfinishedAuction_Init_Indicator();
            ((TorraVia)System.Windows.Application.Current.MainWindow).UnfinishedAuction_Indicator_Show(sender);
            ((TorraVia)System.Windows.Application.Current.MainWindow).IndicatorsMarketProfile_Restart(sender);
            // Raises NavPanelHeight to at least the value of SET_VZOOMUP.
            if (TorraVia.Workspace.NavPanelHeight < SET_VZOOMUP)
            {
                TorraVia.Workspace.NavPanelHeight = SET_VZOOMUP;
            }
            // 11 sets bits 1, 2 and 8, so clusters are regenerated and the chart is redrawn after
            // the indicator restarts and the height check.
            MainWindow_Calls(1 + 2 + 8);
            // Passing null sender and args means the reload inside Apply passes a null sender to
            // InstrumentList_SelectionChanged.
            CommonApplyButton_Click(null, null);
        }

        /// <summary>
        /// Answering No leaves everything untouched. On Yes, the main window resets all settings,
        /// the six groups' controls are refreshed, and the same rebuild sequence as Reset runs, but
        /// without the final Apply.
        /// </summary>
        private void DefaultProfileButton_Click(object sender, RoutedEventArgs e)
        {
            if (System.Windows.MessageBox.Show("Do you confirm reset all settings to default profile ?", "Reset Changes To Default", MessageBoxButton.YesNo) == MessageBoxResult.No) return;

            ((TorraVia)System.Windows.Application.Current.MainWindow).ResetSettingsToDefault();

            CommonSettings();
            ChartColorsSettings();
            InterfaceColorsSettings();
            SummaryIndicatorsColorSettings();
            ImbalanceIndicatorSettings();
            MartkerProfileColorSettings();
            SaveResetButtonState();
            // Same masks as in ResetCurrentSettings_Click: 249 before the indicator restarts, and
            // 11 (regenerate, redraw, bit 8) after them.
            MainWindow_Calls(1 + 8 + 16 + 32 + 64 + 128);
            ((TorraVia)System.Windows.Application.Current.MainWindow).Imbalance_Init_Indicator();
            ((TorraVia)System.Windows.Application.Current.MainWindow).Imbalance_Indicator_Show(sender);
            Settings_Imbalance_CustomMinStrike.Text = TorraVia.ImbalanceMajorValue.ToString();
            ((TorraVia)System.Windows.Application.Current.MainWindow).Alternative_Imbalance_Indicator_Show(sender);
            Settings_Alternative_Imbalance_CustomMinStrike.Text = TorraVia.Alternative_ImbalanceMajorValue.ToString();
            ((TorraVia)System.Windows.Application.Current.MainWindow).UnfinishedAuction_Init_Indicator();
            ((TorraVia)System.Windows.Application.Current.MainWindow).UnfinishedAuction_Indicator_Show(sender);
            ((TorraVia)System.Windows.Application.Current.MainWindow).IndicatorsMarketProfile_Restart(sender);
            if (TorraVia.Workspace.NavPanelHeight < SET_VZOOMUP)
            {
                TorraVia.Workspace.NavPanelHeight = SET_VZOOMUP;
            }
            MainWindow_Calls(1 + 2 + 8);
        }
    }
}
