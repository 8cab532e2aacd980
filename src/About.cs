/*
 * Drives a settings window that switches between panels. Each section button first resets every
 * button and panel through AboutButtonsDefaultFalse, then marks its own button as default and
 * shows its own panel. The window opens on the load/save panel. The common-settings section also
 * runs CommonSettings before its panel appears. Bit-flag constants and block-name strings are
 * declared public on the class.
 */
using System.Windows;
using System.Windows.Controls;
using System.Security.Principal;

namespace SolreRa
{
    /// <summary>
    /// Interaction logic for About.xaml
    /// </summary>

    public partial class About : Window
    {
        public bool CommonSettings_Changed;
        public bool CommonGlobal_Changed;
        public bool ChartColorsSettings_Changed;
        public bool InterfaceSettings_Changed;
        public bool SummaryIndicatorsSettings_Changed;
        public bool ImbalanceIndicatorSettings_Changed;
        public bool MarketProfileSettings_Changed;

        /// <summary>
        /// Each flag is a distinct single bit, so flags can be OR-ed into one int and tested with
        /// AND; for example SET_REGENERATE | SET_REDRAWCHART gives 3.
        /// </summary>
        public const int SET_REGENERATE = 0b1;
        public const int SET_REDRAWCHART = 0b10;
        public const int SET_DRAWCLUSTERS = 0b100;
        public const int SET_FINDTOPVALUE = 0b1000;
        public const int SET_HZOOMUP = 0b10000;
        public const int SET_VZOOMUP = 0b100000;
        public const int SET_FZOOMUP = 0b1000000;
        public const int SET_PRESSUP = 0b10000000;
        public const int SET_TOLASTBAR = 0b100000000;

        /// <summary>
        /// Strings naming settings blocks, one per settings area.
        /// </summary>
        public const string CommonSettingsBlock = "CommonSettings";
        public const string ChartColorsSettingsBlock = "ChartColorsSettings";
        public const string InterfaceSettingsBlock = "InterfaceSettings";
        public const string SummaryIndicatorsSettingsBlock = "SummaryIndicatorsSettings";
        public const string ImbalanceIndicatorSettingsBlock = "SummaryIndicatorsSettings";
        public const string MarketProfileSettingsBlock = "SummaryIndicatorsSettings";

        private bool RenderComplete = false;

        public About()
        {
            // Must run first, because the named buttons and panels used below exist only after the
            // XAML is loaded.
            InitializeComponent();

            // Clears every default button and hides every panel, so that only the load/save panel
            // and its button are active on open.
            AboutButtonsDefaultFalse();
            LoadSave.Visibility = Visibility.Visible;
            LoadSaveButton.IsDefault = true;
        }
        
        /// <summary>
        /// Resets all nine buttons and collapses all nine panels, so that a caller can then enable
        /// exactly one of each.
        /// </summary>
        public void AboutButtonsDefaultFalse( )
        {
            CommonSetingsButton.IsDefault = false; 
            ChartColorsButton.IsDefault = false; 
            InterfaceButton.IsDefault = false;
            SummaryIndicatorsButton.IsDefault = false;
            ImbalanceSettingsButton.IsDefault = false;
            MarketProfileButton.IsDefault = false;
            LoadSaveButton.IsDefault = false;
            ChartBuilderButton.IsDefault = false;
            KeyboardMap.IsDefault = false;
            CommongSettings.Visibility = Visibility.Collapsed;
            ChartColorSettings.Visibility = Visibility.Collapsed;
            InterfaceSettings.Visibility = Visibility.Collapsed;
            SummaryIndicatorsSettings.Visibility = Visibility.Collapsed;
            ImbalaceIndicatorSettings.Visibility = Visibility.Collapsed;
            MarketProfileSettings.Visibility = Visibility.Collapsed;
            LoadSave.Visibility = Visibility.Collapsed;
            ChartBuilder.Visibility = Visibility.Collapsed;
            KeyboardSettings.Visibility = Visibility.Collapsed;
        }

        private void AboutButton_Click(object sender, RoutedEventArgs e)
        {
            // Resetting comes first, because otherwise the previously shown panel would stay
            // visible alongside the new one.
            AboutButtonsDefaultFalse();
            CommonSetingsButton.IsDefault = true;
            CommonSettings();
            CommongSettings.Visibility = Visibility.Visible;
        }

        private void CommonRestoreButton_Click(object sender, RoutedEventArgs e)
        {
            CommonResetSettings();
        }

        /// <summary>
        /// Starts at -1, a value no zero-based index can take.
        /// </summary>
        private int ChartType_Edit_Index = -1;
    }
}
