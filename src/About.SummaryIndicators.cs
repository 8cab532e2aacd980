/*
 * Keeps the About window's summary and footer indicator settings page in step with the shared
 * values held on TorraVia, and wires two imbalance-page buttons. SummaryIndicatorsColorSettings
 * copies the current values into the page's combo boxes, color pickers and text boxes. It then
 * calls SummaryIndicatorsRestoreButtonState, which compares each current value with its default
 * counterpart and enables the restore button only when at least one pair differs.
 * SummaryIndicatorsResetSettings copies every default over its current value, calls
 * MainWindow_Calls(2) and then repopulates the page, which in turn recomputes the button state.
 * The imbalance handlers pass their work to ImbalanceIndicatorSettings and
 * ImbalanceIndicatorResetSettings.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Color = System.Windows.Media.Color;
using Brushes = System.Windows.Media.Brushes;

namespace SolreRa
{
    public partial class About : Window
    {
        /// <summary>
        /// Works out whether any summary, footer, color, reset or size setting differs from its
        /// default, and stores the answer in two places: the restore button's IsEnabled and the
        /// SummaryIndicatorsSettings_Changed field. The pairs checked here are the same pairs that
        /// SummaryIndicatorsResetSettings copies. A setting added to one method must be added to
        /// the other, or the button will not track it.
        /// </summary>
        public void SummaryIndicatorsRestoreButtonState()
        {
            // Starts false and is OR-ed with each comparison, so one differing pair is enough to
            // keep it true. Because |= on bool does not short-circuit, every comparison still
            // runs.
            bool SettingsChanged = false;
            // The six summary visibility flags are checked against their Summary_Indicator_
            // defaults.
            SettingsChanged |= (TorraVia.Summary_Volume != TorraVia.Summary_Indicator_Volumes);
            SettingsChanged |= (TorraVia.Summary_Delta != TorraVia.Summary_Indicator_Delta);
            SettingsChanged |= (TorraVia.Summary_CumDelta != TorraVia.Summary_Indicator_CumDelta);
            SettingsChanged |= (TorraVia.Summary_DeltaMinMax != TorraVia.Summary_Indicator_DeltaMinMax);
            SettingsChanged |= (TorraVia.Summary_Date != TorraVia.Summary_Indicator_Date);
            SettingsChanged |= (TorraVia.Summary_Time != TorraVia.Summary_Indicator_Time);
            // Workspace panel colors are checked against the VD_ defaults: twelve backgrounds
            // (normal and max), then three font colors and the separator.
            SettingsChanged |= (TorraVia.Workspace.PanelVolumeBG != TorraVia.VD_Volume_Background);
            SettingsChanged |= (TorraVia.Workspace.PanelDeltaPosBG != TorraVia.VD_DeltaPos_Background);
            SettingsChanged |= (TorraVia.Workspace.PanelDeltaNegBG != TorraVia.VD_DeltaNeg_Background);
            SettingsChanged |= (TorraVia.Workspace.PanelCumDeltaBG != TorraVia.VD_CumDelta_Background);
            SettingsChanged |= (TorraVia.Workspace.PanelMinDeltaBG != TorraVia.VD_MinDelta_Background);
            SettingsChanged |= (TorraVia.Workspace.PanelMaxDeltaBG != TorraVia.VD_MaxDelta_Background);
            SettingsChanged |= (TorraVia.Workspace.PanelVolumeMaxBG != TorraVia.VD_Volume_MaxBackground);
            SettingsChanged |= (TorraVia.Workspace.PanelDeltaPosMaxBG != TorraVia.VD_DeltaPos_MaxBackground);
            SettingsChanged |= (TorraVia.Workspace.PanelDeltaNegMaxBG != TorraVia.VD_DeltaNeg_MaxBackground);
            SettingsChanged |= (TorraVia.Workspace.PanelCumDeltaMaxBG != TorraVia.VD_CumDelta_MaxBackground);
            SettingsChanged |= (TorraVia.Workspace.PanelMinDeltaMaxBG != TorraVia.VD_MinDelta_MaxBackground);
            SettingsChanged |= (TorraVia.Workspace.PanelMaxDeltaMaxBG != TorraVia.VD_MaxDelta_MaxBackground);
            SettingsChanged |= (TorraVia.Workspace.PanelVolumeColor != TorraVia.VD_Panel_Volume_FontColor);
            SettingsChanged |= (TorraVia.Workspace.PanelDeltaNegativeColor != TorraVia.VD_Panel_Delta_Negative_FontColor);
            SettingsChanged |= (TorraVia.Workspace.PanelDeltaPositiveColor != TorraVia.VD_Panel_Delta_Positive_FontColor);
            SettingsChanged |= (TorraVia.Workspace.PanelVDSeparator != TorraVia.VD_Separator);
            // The cumulative delta day and week reset flags are checked against their
            // underscore-prefixed defaults.
            SettingsChanged |= (TorraVia.Reset_CumDelta_NewDay != TorraVia._Reset_CumDelta_NewDay);
            SettingsChanged |= (TorraVia.Reset_CumDelta_NewWeek != TorraVia._Reset_CumDelta_NewWeek);
            // Eleven histogram colors. Here the default sits on the left of the comparison, which
            // makes no difference to !=.
            SettingsChanged |= (TorraVia.VD_VolumeHist_Background != TorraVia.Workspace.PanelVolumeHistBackground);
            SettingsChanged |= (TorraVia.VD_VolumeHist_MaxBackground != TorraVia.Workspace.PanelVolumeHistMaxBackground);
            SettingsChanged |= (TorraVia.VD_VolumeHist_BgColor != TorraVia.Workspace.PanelVolumeHistBgColor);
            SettingsChanged |= (TorraVia.VD_DeltaPosHist_Background != TorraVia.Workspace.PanelDeltaPosHistBackground);
            SettingsChanged |= (TorraVia.VD_DeltaPosHist_MaxBackground != TorraVia.Workspace.PanelDeltaPosHistMaxBackground);
            SettingsChanged |= (TorraVia.VD_DeltaNegHist_Background != TorraVia.Workspace.PanelDeltaNegHistBackground);
            SettingsChanged |= (TorraVia.VD_DeltaNegHist_MaxBackground != TorraVia.Workspace.PanelDeltaNegHistMaxBackground);
            SettingsChanged |= (TorraVia.VD_DeltaHist_BgColor != TorraVia.Workspace.PanelDeltaHistBgColor);
            SettingsChanged |= (TorraVia.VD_CumDeltaBearHist_Background != TorraVia.Workspace.PanelCumDeltaBearHistBackground);
            SettingsChanged |= (TorraVia.VD_CumDeltaBullHist_Background != TorraVia.Workspace.PanelCumDeltaBullHistBackground);
            SettingsChanged |= (TorraVia.VD_CumDeltaHist_BgColor != TorraVia.Workspace.PanelCumDeltaHistBgColor);
            // The six footer visibility flags are compared with the default written first.
            SettingsChanged |= (TorraVia.Footer_Indicator_Volumes != TorraVia.Footer_Volume);
            SettingsChanged |= (TorraVia.Footer_Indicator_Delta != TorraVia.Footer_Delta);
            SettingsChanged |= (TorraVia.Footer_Indicator_CumDelta != TorraVia.Footer_CumDelta);
            SettingsChanged |= (TorraVia.Footer_Indicator_DeltaMinMax != TorraVia.Footer_DeltaMinMax);
            SettingsChanged |= (TorraVia.Footer_Indicator_Date != TorraVia.Footer_Date);
            SettingsChanged |= (TorraVia.Footer_Indicator_Time != TorraVia.Footer_Time);
            // The three footer histogram flags use the same default-first order.
            SettingsChanged |= (TorraVia.Footer_Indicator_Volumes_Histogram != TorraVia.Footer_Volume_Histogram);
            SettingsChanged |= (TorraVia.Footer_Indicator_Delta_Histogram != TorraVia.Footer_Delta_Histogram);
            SettingsChanged |= (TorraVia.Footer_Indicator_CumDelta_Histogram != TorraVia.Footer_CumDelta_Histogram);
            // Footer histogram heights are checked against their Footer_Default_ values.
            SettingsChanged |= (TorraVia.Footer_Default_VolumeHistogram_Height != TorraVia.Footer_VolumeHistogram_Height);
            SettingsChanged |= (TorraVia.Footer_Default_DeltaHistogram_Height != TorraVia.Footer_DeltaHistogram_Height);
            SettingsChanged |= (TorraVia.Footer_Default_CumDeltaHistogram_Height != TorraVia.Footer_CumDeltaHistogram_Height);
            // Summary cell height and the two font sizes. For these three settings the default is
            // the underscore-prefixed field and the current value has no prefix.
            SettingsChanged |= (TorraVia._summaryheight != TorraVia.summaryheight);
            SettingsChanged |= (TorraVia._summaryfontsize != TorraVia.summaryfontsize);
            SettingsChanged |= (TorraVia._MinSummaryFontSize != TorraVia.MinSummaryFontSize);

            // The null check lets this method run even when the button does not exist yet. The
            // changed flag on the next statement is stored either way.
            if (SummaryIndicatorsSettingsButton != null)
                SummaryIndicatorsSettingsButton.IsEnabled = SettingsChanged;

            SummaryIndicatorsSettings_Changed = SettingsChanged;
        }
        /// <summary>
        /// Loads the current TorraVia settings into the page's controls, then refreshes the restore
        /// button. The method only reads settings and writes controls, so calling it again after
        /// any change redraws the page without side effects on the settings.
        /// </summary>
        public void SummaryIndicatorsColorSettings()
        {
            // Boolean settings map true to index 0 and false to index 1, so the first combo item
            // means on.
            Settings_CumDeltaResetNewDay.SelectedIndex = TorraVia.Reset_CumDelta_NewDay ? 0 : 1;
            Settings_CumDeltaResetNewWeek.SelectedIndex = TorraVia.Reset_CumDelta_NewWeek ? 0 : 1;

            // An integer flag shows index 0 only when its value is exactly 1. A value of 0, or any
            // other number such as 2, shows index 1.
            Settings_VolumesIndicator.SelectedIndex = TorraVia.Summary_Volume == 1 ? 0 : 1;
            Settings_DeltaIndicator.SelectedIndex = TorraVia.Summary_Delta == 1 ? 0 : 1;
            Settings_CumDeltaIndicator.SelectedIndex = TorraVia.Summary_CumDelta == 1 ? 0 : 1;
            Settings_DeltaMinMaxIndicator.SelectedIndex = TorraVia.Summary_DeltaMinMax == 1 ? 0 : 1;
            Settings_DateIndicator.SelectedIndex = TorraVia.Summary_Date == 1 ? 0 : 1;
            Settings_TimeIndicator.SelectedIndex = TorraVia.Summary_Time == 1 ? 0 : 1;

            // Each stored color goes through ToColor to become the picker's SelectedColor.
            Settings_VolumesIndicator_Background.SelectedColor = TorraVia.Workspace.PanelVolumeBG.ToColor();
            Settings_DeltaPosIndicator_Background.SelectedColor = TorraVia.Workspace.PanelDeltaPosBG.ToColor();
            Settings_DeltaNegIndicator_Background.SelectedColor = TorraVia.Workspace.PanelDeltaNegBG.ToColor();
            Settings_CumDeltaIndicator_Background.SelectedColor = TorraVia.Workspace.PanelCumDeltaBG.ToColor();
            Settings_MinDeltaIndicator_Background.SelectedColor = TorraVia.Workspace.PanelMinDeltaBG.ToColor();
            Settings_MaxDeltaIndicator_Background.SelectedColor = TorraVia.Workspace.PanelMaxDeltaBG.ToColor();
            Settings_VolumesIndicator_MaxBackground.SelectedColor = TorraVia.Workspace.PanelVolumeMaxBG.ToColor();
            Settings_DeltaPosIndicator_MaxBackground.SelectedColor = TorraVia.Workspace.PanelDeltaPosMaxBG.ToColor();
            Settings_DeltaNegIndicator_MaxBackground.SelectedColor = TorraVia.Workspace.PanelDeltaNegMaxBG.ToColor();
            Settings_CumDeltaIndicator_MaxBackground.SelectedColor = TorraVia.Workspace.PanelCumDeltaMaxBG.ToColor();
            Settings_MinDeltaIndicator_MaxBackground.SelectedColor = TorraVia.Workspace.PanelMinDeltaMaxBG.ToColor();
            Settings_MaxDeltaIndicator_MaxBackground.SelectedColor = TorraVia.Workspace.PanelMaxDeltaMaxBG.ToColor();

            // The histogram pickers follow the same order as the histogram comparisons in
            // SummaryIndicatorsRestoreButtonState.
            Settings_VolumeHist_Background.SelectedColor = TorraVia.Workspace.PanelVolumeHistBackground.ToColor();
            Settings_VolumeHist_MaxBackground.SelectedColor = TorraVia.Workspace.PanelVolumeHistMaxBackground.ToColor();
            Settings_VolumeHist_BgColor.SelectedColor = TorraVia.Workspace.PanelVolumeHistBgColor.ToColor();
            Settings_DeltaPosHist_Background.SelectedColor = TorraVia.Workspace.PanelDeltaPosHistBackground.ToColor();
            Settings_DeltaPosHist_MaxBackground.SelectedColor = TorraVia.Workspace.PanelDeltaPosHistMaxBackground.ToColor();
            Settings_DeltaNegHist_Background.SelectedColor = TorraVia.Workspace.PanelDeltaNegHistBackground.ToColor();
            Settings_DeltaNegHist_MaxBackground.SelectedColor = TorraVia.Workspace.PanelDeltaNegHistMaxBackground.ToColor();
            Settings_DeltaHist_BgColor.SelectedColor = TorraVia.Workspace.PanelDeltaHistBgColor.ToColor();
            Settings_CumDeltaBearHist_Background.SelectedColor = TorraVia.Workspace.PanelCumDeltaBearHistBackground.ToColor();
            Settings_CumDeltaBullHist_Background.SelectedColor = TorraVia.Workspace.PanelCumDeltaBullHistBackground.ToColor();
            Settings_CumDeltaHist_BgColor.SelectedColor = TorraVia.Workspace.PanelCumDeltaHistBgColor.ToColor();

            Settings_Volumes_FontColor.SelectedColor = TorraVia.Workspace.PanelVolumeColor.ToColor();
            Settings_DeltaNegative_FontColor.SelectedColor = TorraVia.Workspace.PanelDeltaNegativeColor.ToColor();
            Settings_DeltaPositive_FontColor.SelectedColor = TorraVia.Workspace.PanelDeltaPositiveColor.ToColor();
            Settings_Indicators_Separators.SelectedColor = TorraVia.Workspace.PanelVDSeparator.ToColor();

            // Footer flags use the same exactly-1 rule as the summary flags above.
            Settings_FooterVolumesHistIndicator.SelectedIndex = TorraVia.Footer_Volume_Histogram == 1 ? 0 : 1;
            Settings_FooterVolumesIndicator.SelectedIndex = TorraVia.Footer_Volume == 1 ? 0 : 1;
            Settings_FooterDeltaHistIndicator.SelectedIndex = TorraVia.Footer_Delta_Histogram == 1 ? 0 : 1;
            Settings_FooterDeltaIndicator.SelectedIndex = TorraVia.Footer_Delta == 1 ? 0 : 1;
            Settings_FooterCumDeltaHistIndicator.SelectedIndex = TorraVia.Footer_CumDelta_Histogram == 1 ? 0 : 1;
            Settings_FooterCumDeltaIndicator.SelectedIndex = TorraVia.Footer_CumDelta == 1 ? 0 : 1;
            Settings_FooterDeltaMinMaxIndicator.SelectedIndex = TorraVia.Footer_DeltaMinMax == 1 ? 0 : 1;
            Settings_FooterDateIndicator.SelectedIndex = TorraVia.Footer_Date == 1 ? 0 : 1;
            Settings_FooterTimeIndicator.SelectedIndex = TorraVia.Footer_Time == 1 ? 0 : 1;

            // Heights and sizes are shown as text through ToString.
            Settings_Footer_VolumeHistogram_Height.Text = TorraVia.Footer_VolumeHistogram_Height.ToString();
            Settings_Footer_DeltaHistogram_Height.Text = TorraVia.Footer_DeltaHistogram_Height.ToString();
            Settings_Footer_CumDeltaHistogram_Height.Text = TorraVia.Footer_CumDeltaHistogram_Height.ToString();

            Settings_SummaryCellHeight.Text = TorraVia.summaryheight.ToString();
            Settings_SummaryMinFontSize.Text = TorraVia.MinSummaryFontSize.ToString();
            // The max font size box is filled from summaryfontsize, while the min box above reads
            // MinSummaryFontSize.
            Settings_SummaryMaxFontSize.Text = TorraVia.summaryfontsize.ToString();
            // Called last so that the comparison runs against the same values the page now shows.
            SummaryIndicatorsRestoreButtonState();

        }
        /// <summary>
        /// Sets every setting that SummaryIndicatorsRestoreButtonState compares back to its
        /// default. The copy goes one way only, from default to current; the defaults are never
        /// written here.
        /// </summary>
        public void SummaryIndicatorsResetSettings()
        {
            // Summary visibility flags take their Summary_Indicator_ defaults.
            TorraVia.Summary_Volume = TorraVia.Summary_Indicator_Volumes;
            TorraVia.Summary_Delta = TorraVia.Summary_Indicator_Delta;
            TorraVia.Summary_CumDelta = TorraVia.Summary_Indicator_CumDelta;
            TorraVia.Summary_DeltaMinMax = TorraVia.Summary_Indicator_DeltaMinMax;
            TorraVia.Summary_Date = TorraVia.Summary_Indicator_Date;
            TorraVia.Summary_Time = TorraVia.Summary_Indicator_Time;

            // Panel backgrounds, max backgrounds, font colors and the separator take their VD_
            // defaults.
            TorraVia.Workspace.PanelVolumeBG = TorraVia.VD_Volume_Background;
            TorraVia.Workspace.PanelDeltaPosBG = TorraVia.VD_DeltaPos_Background;
            TorraVia.Workspace.PanelDeltaNegBG = TorraVia.VD_DeltaNeg_Background;
            TorraVia.Workspace.PanelCumDeltaBG = TorraVia.VD_CumDelta_Background;
            TorraVia.Workspace.PanelMinDeltaBG = TorraVia.VD_MinDelta_Background;
            TorraVia.Workspace.PanelMaxDeltaBG = TorraVia.VD_MaxDelta_Background;
            TorraVia.Workspace.PanelVolumeMaxBG = TorraVia.VD_Volume_MaxBackground;
            TorraVia.Workspace.PanelDeltaPosMaxBG = TorraVia.VD_DeltaPos_MaxBackground;
            TorraVia.Workspace.PanelDeltaNegMaxBG = TorraVia.VD_DeltaNeg_MaxBackground;
            TorraVia.Workspace.PanelCumDeltaMaxBG = TorraVia.VD_CumDelta_MaxBackground;
            TorraVia.Workspace.PanelMinDeltaMaxBG = TorraVia.VD_MinDelta_MaxBackground;
            TorraVia.Workspace.PanelMaxDeltaMaxBG = TorraVia.VD_MaxDelta_MaxBackground;
            TorraVia.Workspace.PanelVolumeColor = TorraVia.VD_Panel_Volume_FontColor;
            TorraVia.Workspace.PanelDeltaNegativeColor = TorraVia.VD_Panel_Delta_Negative_FontColor;
            TorraVia.Workspace.PanelDeltaPositiveColor = TorraVia.VD_Panel_Delta_Positive_FontColor;
            TorraVia.Workspace.PanelVDSeparator = TorraVia.VD_Separator;

            // The underscore-prefixed fields are the source here, so they hold the reset defaults.
            TorraVia.Reset_CumDelta_NewDay = TorraVia._Reset_CumDelta_NewDay;
            TorraVia.Reset_CumDelta_NewWeek = TorraVia._Reset_CumDelta_NewWeek;

            // Histogram colors come from their VD_ defaults.
            TorraVia.Workspace.PanelVolumeHistBackground = TorraVia.VD_VolumeHist_Background;
            TorraVia.Workspace.PanelVolumeHistMaxBackground = TorraVia.VD_VolumeHist_MaxBackground;
            TorraVia.Workspace.PanelVolumeHistBgColor = TorraVia.VD_VolumeHist_BgColor;
            TorraVia.Workspace.PanelDeltaPosHistBackground = TorraVia.VD_DeltaPosHist_Background;
            TorraVia.Workspace.PanelDeltaPosHistMaxBackground = TorraVia.VD_DeltaPosHist_MaxBackground;
            TorraVia.Workspace.PanelDeltaNegHistBackground = TorraVia.VD_DeltaNegHist_Background;
            TorraVia.Workspace.PanelDeltaNegHistMaxBackground = TorraVia.VD_DeltaNegHist_MaxBackground;
            TorraVia.Workspace.PanelDeltaHistBgColor = TorraVia.VD_DeltaHist_BgColor;
            TorraVia.Workspace.PanelCumDeltaBearHistBackground = TorraVia.VD_CumDeltaBearHist_Background;
            TorraVia.Workspace.PanelCumDeltaBullHistBackground = TorraVia.VD_CumDeltaBullHist_Background;
            TorraVia.Workspace.PanelCumDeltaHistBgColor = TorraVia.VD_CumDeltaHist_BgColor;

            // Footer flags are read from the Footer_Indicator_ fields. These are the same pairs as
            // in the comparison method, written the other way round.
            TorraVia.Footer_Volume = TorraVia.Footer_Indicator_Volumes;
            TorraVia.Footer_Delta = TorraVia.Footer_Indicator_Delta;
            TorraVia.Footer_CumDelta = TorraVia.Footer_Indicator_CumDelta;
            TorraVia.Footer_DeltaMinMax = TorraVia.Footer_Indicator_DeltaMinMax;
            TorraVia.Footer_Date = TorraVia.Footer_Indicator_Date;
            TorraVia.Footer_Time = TorraVia.Footer_Indicator_Time;

            TorraVia.Footer_Volume_Histogram = TorraVia.Footer_Indicator_Volumes_Histogram;
            TorraVia.Footer_Delta_Histogram = TorraVia.Footer_Indicator_Delta_Histogram;
            TorraVia.Footer_CumDelta_Histogram = TorraVia.Footer_Indicator_CumDelta_Histogram;

            // Histogram heights return to their Footer_Default_ values.
            TorraVia.Footer_VolumeHistogram_Height = TorraVia.Footer_Default_VolumeHistogram_Height;
            TorraVia.Footer_DeltaHistogram_Height = TorraVia.Footer_Default_DeltaHistogram_Height;
            TorraVia.Footer_CumDeltaHistogram_Height = TorraVia.Footer_Default_CumDeltaHistogram_Height;

            // As with the reset flags, the underscore-prefixed fields hold the defaults for cell
            // height and font sizes.
            TorraVia.summaryheight = TorraVia._summaryheight;
            TorraVia.summaryfontsize = TorraVia._summaryfontsize;
            TorraVia.MinSummaryFontSize = TorraVia._MinSummaryFontSize;
            // MainWindow_Calls(2) runs only after every value has been copied, so whatever it does
            // sees the full set of restored settings rather than a mix of old and new.
            MainWindow_Calls(2);
            // Repopulating the page last shows the defaults. Through
            // SummaryIndicatorsRestoreButtonState it also re-checks every pair; with each current
            // value now equal to its default, the button normally ends up disabled.
            SummaryIndicatorsColorSettings();
        }

        /// <summary>
        /// Switches the About window to the imbalance settings page.
        /// </summary>
        private void ImbalanceIndicatorsButton_Click(object sender, RoutedEventArgs e)
        {
            // AboutButtonsDefaultFalse runs before IsDefault is set, so it cannot undo the flag
            // given to ImbalanceSettingsButton on the next line. In WPF the default button is the
            // one that Enter activates.
            AboutButtonsDefaultFalse();
            ImbalanceSettingsButton.IsDefault = true;
            // Fills the page's controls before the page is made visible, so it never appears with
            // stale values.
            ImbalanceIndicatorSettings();
            ImbalaceIndicatorSettings.Visibility = Visibility.Visible;
        }
        private void ImbalanceRestoreButton_Click(object sender, RoutedEventArgs e)
        {
            // Passes the whole reset to ImbalanceIndicatorResetSettings; this handler changes no
            // state itself.
            ImbalanceIndicatorResetSettings();
        }
    }
}
