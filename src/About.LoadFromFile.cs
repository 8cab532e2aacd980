/*
 * Loads a preset from a user-chosen text file of name=value lines and passes each pair to
 * ParseConfigString. It then reapplies each settings group, refreshes the imbalance,
 * unfinished-auction and market-profile indicators on the main window, and reports the outcome in
 * a message box. The PrepareSettingToSave overloads build lines in the same name=value format for
 * string, int, bool and color values.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using Color = System.Windows.Media.Color;
using CheckBox = System.Windows.Controls.CheckBox;
using System.Text.Json;
using Microsoft.Win32;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media.Converters;

namespace SolreRa
{
    public partial class About : Window
    {
        private void LoadFromFile_Click(object sender, RoutedEventArgs e)
        {
            var openFileDialog = new OpenFileDialog
            {
                DefaultExt = ".set",
                AddExtension = true,
                Filter = @"MetaTrader Preset (*.set)|*.set|All Files|*.*"
            };
            var result = openFileDialog.ShowDialog();
            // ShowDialog returns a nullable bool, and a cancelled dialog returns here before any
            // setting is touched.
            if (result == false) return;
            try
            {
                using (var sr = File.OpenText(openFileDialog.FileName))
                {
                    string line;
                    string[] config;
                    while ((line = sr.ReadLine()) != null)
                    {
                        try
                        {
                            // A line without '=' makes config[1] throw, and the empty catch skips
                            // that line; for "a=b=c" only "b" is passed as the value.
                            config = line.Split('=');
                            ParseConfigString(config[0], config[1]);
                        } catch { }
                        
                    }
                    sr.Close();
                }
                // The settings groups are applied only after the whole file has been read.
                CommonSettings();
                ChartColorsSettings();
                InterfaceColorsSettings();
                SummaryIndicatorsColorSettings();
                ImbalanceIndicatorSettings();
                MartkerProfileColorSettings();
                SaveResetButtonState();
                MainWindow_Calls(249);
                ((TorraVia)Application.Current.MainWindow).Imbalance_Init_Indicator();
                ((TorraVia)Application.Current.MainWindow).Imbalance_Indicator_Show(sender);
                // The min-strike boxes are refilled from the main window's static values after the
                // indicator calls above.
                Settings_Imbalance_CustomMinStrike.Text = TorraVia.ImbalanceMajorValue.ToString();
                ((TorraVia)Application.Current.MainWindow).Alternative_Imbalance_Indicator_Show(sender);
                Settings_Alternative_Imbalance_CustomMinStrike.Text = TorraVia.Alternative_ImbalanceMajorValue.ToString();
                ((TorraVia)Application.Current.MainWindow).UnfinishedAuction_Init_Indicator();
                ((TorraVia)Application.Current.MainWindow).UnfinishedAuction_Indicator_Show(sender);
                ((TorraVia)Application.Current.MainWindow).IndicatorsMarketProfile_Restart(sender);
                MainWindow_Calls(11);
                // This inner catch keeps a failure in building the success message from reaching
                // the outer "not loaded" message.
                try
                {
                    string[] splitted_path = openFileDialog.FileName.Split("\\");
                    MessageBox.Show($"Settings from file {splitted_path[splitted_path.Length-1]} loaded successfully.");
                }
                catch { }
                
            }
            catch
            {
                // Settings parsed or applied before an exception stay in effect, because nothing
                // here undoes them.
                MessageBox.Show("Settings from file is not loaded.");
            }
        }
        private string PrepareSettingToSave(string var_name, string var_value)
        {
            return $"{var_name}={var_value}";
        }
        private string PrepareSettingToSave(string var_name, int var_value)
        {
            return $"{var_name}={var_value.ToString()}";
        }
        private string PrepareSettingToSave(string var_name, bool var_value)
        {
            // Writes lowercase true or false instead of the "True" or "False" that bool.ToString
            // gives.
            return $"{var_name}={(var_value ? "true" : "false")}";
        }
        private string PrepareSettingToSave(string var_name, uint var_value)
        {
            // Treats the uint as a packed color, swaps the red and blue channels and sets alpha to
            // 0 before formatting it.
            Color color = ExtensionMethods.ToColor(var_value);
            return $"{var_name}={ExtensionMethods.FromColor(Color.FromArgb((byte)0, color.B, color.G, color.R))}";
        }

    }
}
