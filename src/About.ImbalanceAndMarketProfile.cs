using System;
using System.Linq;

using System.Windows;
using System.Windows.Controls;


using static SolreRa.ExtensionMethods;
using static SolreRa.TorraVia;

namespace SolreRa
{
    /// <summary>
    /// Логика взаимодействия для About.xaml
    /// </summary>
    public partial class About : Window
    {

        /// <summary>
        /// Enables the restore button only when at least one imbalance, alternative imbalance,
        /// unfinished auction, COT or value area setting differs from its default. Each line ORs in
        /// one current/default pair. Every setting that ImbalanceIndicatorResetSettings restores
        /// and the user can change needs a matching line here, or edits to it will leave the button
        /// disabled.
        /// </summary>
        public void ImbalanceRestoreButtonState()
        {
            Boolean Imbalance_Settings_Changed = false;

            Imbalance_Settings_Changed |= !(Imbalance_Show_onTheChart == Imbalance_Show);


            Imbalance_Settings_Changed |= !(Source_Data == Imbalance_Type_Data);
            Imbalance_Settings_Changed |= !(Calculatemode == Imbalance_Calculate_Mode);

            Imbalance_Settings_Changed |= !(Imbalance_Major_LowestValue == _Imbalance_Major_LowestValue);

            Imbalance_Settings_Changed |= !(ImbalanceMinorValue == Imbalance_DefaultMinor_Value);
            Imbalance_Settings_Changed |= !(ImbalanceMajorValue == Imbalance_DefaultMajor_Value);
            Imbalance_Settings_Changed |= !(Imbalance_Current_RatioK == Imbalance_RatioK);
            Imbalance_Settings_Changed |= !(Imbalance_Color_ASK == _Imbalance_Color_ASK);
            Imbalance_Settings_Changed |= !(Imbalance_Color_BID == _Imbalance_Color_BID);

            Imbalance_Settings_Changed |= !(Imbalance_OutBorder == _Imbalance_OutBorder);
            Imbalance_Settings_Changed |= !(Imbalance_InBorder == _Imbalance_InBorder);

            Imbalance_Settings_Changed |= !(Imbalance_Mark == _Imbalance_Mark);

            Imbalance_Settings_Changed |= !(Imbalance_Line == _Imbalance_Line);
            Imbalance_Settings_Changed |= !(Keep_Imbalance_Lines == _Keep_Imbalance_Lines);

            Imbalance_Settings_Changed |= !(Imbalance_OnPeaks == _Imbalance_OnPeaks);

            Imbalance_Settings_Changed |= !(Imbalance_Show_EmptyCell == _Imbalance_Show_EmptyCell);

            Imbalance_Settings_Changed |= !(Imbalance_Highlight_OnPOC == _Imbalance_Highlight_OnPOC);
            Imbalance_Settings_Changed |= !(Imbalance_Highlight_OnPOC_Color == _Imbalance_Highlight_OnPOC_Color);


            Imbalance_Settings_Changed |= !(Alternative_Imbalance_Show == _Alternative_Imbalance_Show);

            Imbalance_Settings_Changed |= !(Alternative_Source_Data == Alternative_Imbalance_Type_Data);
            Imbalance_Settings_Changed |= !(Alternative_Imbalance_Calculate_Mode == _Alternative_Imbalance_Calculate_Mode);

            Imbalance_Settings_Changed |= !(Alternative_Imbalance_Major_LowestValue == _Alternative_Imbalance_Major_LowestValue);

            Imbalance_Settings_Changed |= !(Alternative_ImbalanceMinorValue == Alternative_Imbalance_DefaultMinor_Value);
            Imbalance_Settings_Changed |= !(Alternative_ImbalanceMajorValue == Alternative_Imbalance_DefaultMajor_Value);
            Imbalance_Settings_Changed |= !(Alternative_Imbalance_Current_RatioK == Alternative_Imbalance_RatioK);
            Imbalance_Settings_Changed |= !(Alternative_Imbalance_Color_ASK == _Alternative_Imbalance_Color_ASK);
            Imbalance_Settings_Changed |= !(Alternative_Imbalance_Color_BID == _Alternative_Imbalance_Color_BID);


            Imbalance_Settings_Changed |= !(Alternative_Imbalance_Line == _Alternative_Imbalance_Line);
            Imbalance_Settings_Changed |= !(Keep_Alternative_Imbalance_Line == _Keep_Alternative_Imbalance_Line);

            Imbalance_Settings_Changed |= !(Alternative_Imbalance_OnPeaks == _Alternative_Imbalance_OnPeaks);

            Imbalance_Settings_Changed |= !(Alternative_Imbalance_Highlight_OnPOC == _Alternative_Imbalance_Highlight_OnPOC);
            Imbalance_Settings_Changed |= !(Alternative_Imbalance_Highlight_OnPOC_Color == _Alternative_Imbalance_Highlight_OnPOC_Color);


            Imbalance_Settings_Changed |= !(Unfinished_Auctions_Show == Unfinished_Auctions_Show_);

            Imbalance_Settings_Changed |= !(Unfinished_Auction_CustomMinor_Value == Unfinished_Auction_Min_Minor_Value);
            Imbalance_Settings_Changed |= !(Unfinished_Auction_CustomMajor_Value == Unfinished_Auction_Min_Major_Value);
            Imbalance_Settings_Changed |= !(UnfinishedAuction_Color_Ask == _UnfinishedAuction_Color_Ask);
            Imbalance_Settings_Changed |= !(UnfinishedAuction_Color_Bid == _UnfinishedAuction_Color_Bid);


            Imbalance_Settings_Changed |= !(COT == _COT);
            Imbalance_Settings_Changed |= !(COT_Color == _COT_Color);
            Imbalance_Settings_Changed |= !(COT_Border == _COT_Border);


            Imbalance_Settings_Changed |= !(Show_VAH_VAL == _Show_VAH_VAL);
            Imbalance_Settings_Changed |= !(Show_VAH_VAL_for_Profiles == _Show_VAH_VAL_for_Profiles);

            Imbalance_Settings_Changed |= !(ValueAreaPercent == _ValueAreaPercent);
            Imbalance_Settings_Changed |= !(ValueArea_Color == _ValueArea_Color);


            // The button may not exist yet when this runs, so it is only updated when present.
            if (ImbalanceRestoreButton != null)
            {
                ImbalanceRestoreButton.IsEnabled = Imbalance_Settings_Changed;
            }

            // This flag is stored even when the button is null, so other code reading
            // ImbalanceIndicatorSettings_Changed still sees the right state before the control
            // exists.
            ImbalanceIndicatorSettings_Changed = Imbalance_Settings_Changed;
        }

        /// <summary>
        /// Copies the current imbalance related values into the controls. Yes/no combo boxes use
        /// index 0 for true and 1 for false. The method ends by recomputing the restore button, so
        /// the button always matches the values just shown.
        /// </summary>
        public void ImbalanceIndicatorSettings()
        {
            Settings_Imbalance_Show_OnTheChart.SelectedIndex = Imbalance_Show_onTheChart ? 0 : 1;


            // Any non-zero Source_Data shows as index 1, and the same holds for Calculatemode on
            // the next line, so only the values 0 and non-zero are distinguished.
            Settings_Imbalance_TypeData.SelectedIndex = Source_Data == 0 ? 0 : 1;
            Settings_Imbalance_CalculateMode.SelectedIndex = Calculatemode == 0 ? 0 : 1;

            Settings_Imbalance_CustomMinorStrike.Text = ImbalanceMinorValue.ToString();
            Settings_Imbalance_Major_Lowest.Text = Imbalance_Major_LowestValue.ToString();

            // This box displays ImbalanceMajorValue.
            Settings_Imbalance_CustomMinStrike.Text = ImbalanceMajorValue.ToString();
            Settings_Imbalance_RatioK.Text = Imbalance_Current_RatioK.ToString();
            Settings_Imbalance_Color_Ask.SelectedColor = Imbalance_Color_ASK.ToColor();
            Settings_Imbalance_Color_Bid.SelectedColor = Imbalance_Color_BID.ToColor();

            Settings_Imbalance_OuterBorder.SelectedIndex = Imbalance_OutBorder ? 0 : 1;
            Settings_Imbalance_InnerBorder.SelectedIndex = Imbalance_InBorder ? 0 : 1;

            Settings_Imbalance_Mark.SelectedIndex = Imbalance_Mark ? 0 : 1;

            Settings_Imbalance_Show_EmptyCell.SelectedIndex = Imbalance_Show_EmptyCell ? 0 : 1;

            Settings_Imbalance_Line.SelectedIndex = Imbalance_Line ? 0 : 1;
            Settings_Keep_Imbalance_Lines.SelectedIndex = Keep_Imbalance_Lines ? 0 : 1;

            Settings_Imbalance_OnPeaks.SelectedIndex = Imbalance_OnPeaks ? 0 : 1;

            Settings_Imbalance_Highlight_OnPOC.SelectedIndex = Imbalance_Highlight_OnPOC ? 0 : 1;
            Settings_Imbalance_Highlight_OnPOC_Color.SelectedColor = Imbalance_Highlight_OnPOC_Color.ToColor();





            Settings_Alternative_Imbalance_Show.SelectedIndex = Alternative_Imbalance_Show ? 0 : 1;


            Settings_Alternative_Imbalance_Type_Data.SelectedIndex = Alternative_Source_Data == 0 ? 0 : 1;
            Settings_Alternative_Imbalance_Calculate_Mode.SelectedIndex = Alternative_Imbalance_Calculate_Mode == 0 ? 0 : 1;

            Settings_Alternative_Imbalance_CustomMinorStrike.Text = Alternative_ImbalanceMinorValue.ToString();
            Settings_Alternative_Imbalance_Major_Lowest.Text = Alternative_Imbalance_Major_LowestValue.ToString();

            // This box displays Alternative_ImbalanceMajorValue.
            Settings_Alternative_Imbalance_CustomMinStrike.Text = Alternative_ImbalanceMajorValue.ToString();
            Settings_Alternative_Imbalance_RatioK.Text = Alternative_Imbalance_Current_RatioK.ToString();
            Settings_Alternative_Imbalance_Color_Ask.SelectedColor = Alternative_Imbalance_Color_ASK.ToColor();
            Settings_Alternative_Imbalance_Color_Bid.SelectedColor = Alternative_Imbalance_Color_BID.ToColor();


            Settings_Alternative_Imbalance_Line.SelectedIndex = Alternative_Imbalance_Line ? 0 : 1;
            Settings_Alternative_Keep_Imbalance_Lines.SelectedIndex = Keep_Alternative_Imbalance_Line ? 0 : 1;

            Settings_Alternative_Imbalance_OnPeaks.SelectedIndex = Alternative_Imbalance_OnPeaks ? 0 : 1;

            Settings_Alternative_Imbalance_Highlight_OnPOC.SelectedIndex = Alternative_Imbalance_Highlight_OnPOC ? 0 : 1;
            Settings_Alternative_Imbalance_Highlight_OnPOC_Color.SelectedColor = Alternative_Imbalance_Highlight_OnPOC_Color.ToColor();



            Settings_Unfinished_Auctions_Show.SelectedIndex = Unfinished_Auctions_Show ? 0 : 1;

            Settings_Unfinished_Auction_CustomMinor_Value.Text = Unfinished_Auction_CustomMinor_Value.ToString();
            Settings_Unfinished_Auction_CustomMajor_Value.Text = Unfinished_Auction_CustomMajor_Value.ToString();
            Settings_UnfinishedAuction_Color_Ask.SelectedColor = UnfinishedAuction_Color_Ask.ToColor();
            Settings_UnfinishedAuction_Color_Bid.SelectedColor = UnfinishedAuction_Color_Bid.ToColor();


            Settings_COT.SelectedIndex = COT ? 0 : 1;
            Settings_COT_Color.SelectedColor = COT_Color.ToColor();
            Settings_COT_Border.SelectedColor = COT_Border.ToColor();

            Settings_Show_VAH_VAL.SelectedIndex = Show_VAH_VAL ? 0 : 1;
            Settings_Show_VAH_VAL_in_Profiles.SelectedIndex = Show_VAH_VAL_for_Profiles ? 0 : 1;

            Settings_ValueAreaPercent.Text = ValueAreaPercent.ToString();
            Settings_ValueArea_Color.SelectedColor = ValueArea_Color.ToColor();

            ImbalanceRestoreButtonState();
        }

        /// <summary>
        /// Order matters here. Defaults are copied into the current values first, so the three
        /// Init_Indicator calls rebuild the main window's indicators from the restored values. The
        /// controls are refreshed last, and that refresh also recomputes the restore button, which
        /// should then come out disabled.
        /// </summary>
        public void ImbalanceIndicatorResetSettings()
        {
            Imbalance_Show_onTheChart = Imbalance_Show;

            Source_Data = Imbalance_Type_Data;
            Calculatemode = Imbalance_Calculate_Mode;

            Imbalance_Major_LowestValue = _Imbalance_Major_LowestValue;

            ImbalanceMinorValue = Imbalance_DefaultMinor_Value;
            ImbalanceMajorValue = Imbalance_DefaultMajor_Value;
            Imbalance_Current_RatioK = Imbalance_RatioK;
            Imbalance_Color_ASK = _Imbalance_Color_ASK;
            Imbalance_Color_BID = _Imbalance_Color_BID;

            Imbalance_Line = _Imbalance_Line;
            Keep_Imbalance_Lines = _Keep_Imbalance_Lines;

            Imbalance_OnPeaks = _Imbalance_OnPeaks;

            Imbalance_Show_EmptyCell = _Imbalance_Show_EmptyCell;

            Imbalance_Highlight_OnPOC = _Imbalance_Highlight_OnPOC;
            Imbalance_Highlight_OnPOC_Color = _Imbalance_Highlight_OnPOC_Color;


            Imbalance_OutBorder = _Imbalance_OutBorder;
            Imbalance_InBorder = _Imbalance_InBorder;
            Imbalance_Mark = _Imbalance_Mark;



            Alternative_Imbalance_Show = _Alternative_Imbalance_Show;

            Alternative_Source_Data = Alternative_Imbalance_Type_Data;
            Alternative_Imbalance_Calculate_Mode = _Alternative_Imbalance_Calculate_Mode;

            Alternative_Imbalance_Major_LowestValue = _Alternative_Imbalance_Major_LowestValue;

            Alternative_ImbalanceMinorValue = Alternative_Imbalance_DefaultMinor_Value;
            Alternative_ImbalanceMajorValue = Alternative_Imbalance_DefaultMajor_Value;
            Alternative_Imbalance_Current_RatioK = Alternative_Imbalance_RatioK;
            Alternative_Imbalance_Color_ASK = _Alternative_Imbalance_Color_ASK;
            Alternative_Imbalance_Color_BID = _Alternative_Imbalance_Color_BID;

            Alternative_Imbalance_Line = _Alternative_Imbalance_Line;
            Keep_Alternative_Imbalance_Line = _Keep_Alternative_Imbalance_Line;

            Alternative_Imbalance_OnPeaks = _Alternative_Imbalance_OnPeaks;

            Alternative_Imbalance_Highlight_OnPOC = _Alternative_Imbalance_Highlight_OnPOC;
            Alternative_Imbalance_Highlight_OnPOC_Color = _Alternative_Imbalance_Highlight_OnPOC_Color;



            Unfinished_Auctions_Show = Unfinished_Auctions_Show_;

            Unfinished_Auction_CustomMinor_Value = Unfinished_Auction_Min_Minor_Value;
            Unfinished_Auction_CustomMajor_Value = Unfinished_Auction_Min_Major_Value;
            Unfinished_Auction_CustomMax_Value = 100;
            UnfinishedAuction_Color_Ask = _UnfinishedAuction_Color_Ask;
            UnfinishedAuction_Color_Bid = _UnfinishedAuction_Color_Bid;


            COT = _COT;
            COT_Color = _COT_Color;
            COT_Border = _COT_Border;

            Show_VAH_VAL = _Show_VAH_VAL;
            Show_VAH_VAL_for_Profiles = _Show_VAH_VAL_for_Profiles;

            ValueAreaPercent = _ValueAreaPercent;
            ValueArea_Color = _ValueArea_Color;


            ((TorraVia)Application.Current.MainWindow).Imbalance_Init_Indicator();
            ((TorraVia)Application.Current.MainWindow).Alternative_Imbalance_Init_Indicator();

            ((TorraVia)Application.Current.MainWindow).UnfinishedAuction_Init_Indicator();

            MainWindow_Calls(3);
            // Runs after the main window calls, so the controls show the restored values and the
            // button state is recomputed from them.
            ImbalanceIndicatorSettings();
        }

        /// <summary>
        /// Clears the default flag on the other section buttons before marking this one, so only
        /// one button is default. The controls are filled before the panel becomes visible.
        /// </summary>
        private void MarketProfileButton_Click(object sender, RoutedEventArgs e)
        {
            AboutButtonsDefaultFalse();
            MarketProfileButton.IsDefault = true;
            MartkerProfileColorSettings();
            MarketProfileSettings.Visibility = Visibility.Visible;
        }

        private void MarketProfileRestoreButton_Click(object sender, RoutedEventArgs e)
        {
            MarketProfileResetSettings();
        }

        /// <summary>
        /// Same scheme as ImbalanceRestoreButtonState, applied to the volume and delta profile
        /// settings. The local keeps the name Imbalance_Settings_Changed, but the result goes to
        /// MarketProfileSettings_Changed.
        /// </summary>
        public void MarketProfileRestoreButtonState()
        {
            Boolean Imbalance_Settings_Changed = false;

            Imbalance_Settings_Changed |= !(MarketProfile_Show_onTheChart == VolumeProfile_Show);
            Imbalance_Settings_Changed |= !(DeltaProfile_Show_onTheChart == DeltaProfile_Show);
            Imbalance_Settings_Changed |= !(ProfilePeriod == Profile_Data);
            Imbalance_Settings_Changed |= !(CustomStartHour == Custom_StartHour);
            Imbalance_Settings_Changed |= !(CustomStartMin == Custom_StartMin);

            Imbalance_Settings_Changed |= !(VolumeProfile_Histogram_Mode == _VolumeProfile_Histogram_Mode);
            Imbalance_Settings_Changed |= !(DeltaProfile_Histogram_Mode == _DeltaProfile_Histogram_Mode);

            Imbalance_Settings_Changed |= !(MarketProfileBackground == _MarketProfileBackground);
            Imbalance_Settings_Changed |= !(MarketProfileFont == _MarketProfileFont);
            Imbalance_Settings_Changed |= !(DeltaProfileBackground == _DeltaProfileBackground);
            Imbalance_Settings_Changed |= !(ProfilePointer_Color == _ProfilePointer_Color);

            Imbalance_Settings_Changed |= !(VolumeProfile_width == _VolumeProfile_width);
            Imbalance_Settings_Changed |= !(DeltaProfile_width == _DeltaProfile_width);

            Imbalance_Settings_Changed |= !(MarketProfile_ValueArea == _MarketProfile_ValueArea);
            Imbalance_Settings_Changed |= !(MarketProfile_ValueAreaPercent == _MarketProfile_ValueAreaPercent);
            Imbalance_Settings_Changed |= !(MarketProfileVABackground == _MarketProfileVABackground);


            // The button may be null when this runs, so only the stored flag is guaranteed to
            // update.
            if (MarketProfileRestoreButton != null)
            {
                MarketProfileRestoreButton.IsEnabled = Imbalance_Settings_Changed;
            }

            MarketProfileSettings_Changed = Imbalance_Settings_Changed;
        }

        /// <summary>
        /// Copies the current profile values into the controls, then recomputes the restore button
        /// so it matches what is shown.
        /// </summary>
        public void MartkerProfileColorSettings()
        {
            Settings_VolumeProfile_Show.SelectedIndex = MarketProfile_Show_onTheChart ? 0 : 1;
            Settings_DeltaProfile_Show.SelectedIndex = DeltaProfile_Show_onTheChart ? 0 : 1;
            // Period numbers start at 1, so the index is one less and is capped at 3. Period 1
            // selects index 0, period 4 selects 3, and periods 5 and above also select 3.
            Settings_Profile_Data.SelectedIndex = ProfilePeriod - 1 > 3 ? 3 : ProfilePeriod - 1;
            Settings_Custom_StartHour.Text = CustomStartHour.ToString();
            Settings_Custom_StartMin.Text = CustomStartMin.ToString();

            Settings_VolumeProfile_HistogramMode.SelectedIndex = VolumeProfile_Histogram_Mode ? 0 : 1;
            Settings_DeltaProfile_HistogramMode.SelectedIndex = DeltaProfile_Histogram_Mode ? 0 : 1;

            Settings_VolumeProfile_Background.SelectedColor = MarketProfileBackground.ToColor();
            Settings_VolumeProfile_FontColor.SelectedColor = MarketProfileFont.ToColor();
            Settings_DeltaProfile_Background.SelectedColor = DeltaProfileBackground.ToColor();
            Settings_Profile_PointerColor.SelectedColor = ProfilePointer_Color.ToColor();

            Settings_VolumeProfile_Width.Text = VolumeProfile_width.ToString();
            Settings_DeltaProfile_Width.Text = DeltaProfile_width.ToString();

            Settings_MarketProfile_ValueArea.SelectedIndex = MarketProfile_ValueArea ? 0 : 1;
            Settings_MarketProfile_ValueAreaPercent.Text = MarketProfile_ValueAreaPercent.ToString();
            Settings_MarketProfileVABackground.SelectedColor = MarketProfileVABackground.ToColor();


            MarketProfileRestoreButtonState();
        }


        /// <summary>
        /// Defaults are assigned before MainWindow_Calls(2), so that call sees the restored values.
        /// The controls are refreshed afterwards, which also recomputes the restore button.
        /// </summary>
        public void MarketProfileResetSettings()
        {
            MarketProfile_Show_onTheChart = VolumeProfile_Show;
            DeltaProfile_Show_onTheChart = DeltaProfile_Show;
            ProfilePeriod = Profile_Data;
            CustomStartHour = Custom_StartHour;
            CustomStartMin = Custom_StartMin;


            VolumeProfile_Histogram_Mode = _VolumeProfile_Histogram_Mode;
            DeltaProfile_Histogram_Mode = _DeltaProfile_Histogram_Mode;

            MarketProfileBackground = _MarketProfileBackground;
            MarketProfileFont = _MarketProfileFont;
            DeltaProfileBackground = _DeltaProfileBackground;
            ProfilePointer_Color = _ProfilePointer_Color;

            VolumeProfile_width = _VolumeProfile_width;
            DeltaProfile_width = _DeltaProfile_width;


            MarketProfile_ValueArea = _MarketProfile_ValueArea;
            MarketProfile_ValueAreaPercent = _MarketProfile_ValueAreaPercent;
            MarketProfileVABackground = _MarketProfileVABackground;

            MainWindow_Calls(2);

            MartkerProfileColorSettings();
        }

        /// <summary>
        /// Unlike MarketProfileButton_Click, this shows the panel before its combo box is filled.
        /// </summary>
        private void ChartBuilderButton_Click(object sender, RoutedEventArgs e)
        {
            AboutButtonsDefaultFalse();
            ChartBuilderButton.IsDefault = true;
            ChartBuilder.Visibility = Visibility.Visible;

            ChartBuilderSettings();
        }

        /// <summary>
        /// Items are cleared first, so opening the panel again does not append duplicate entries.
        /// Entries are numbered from 1: the first chart type reads as "1. " plus its name.
        /// ChartBuilder_Style runs after the list is rebuilt.
        /// </summary>
        private void ChartBuilderSettings()
        {
            ChartBuilder_SelectComboBox.Items.Clear();

            // Count() comes from System.Linq. The loop reads TotalNewChartTypes by index, so the
            // collection must support indexing up to Count() - 1.
            for (int i = 0; i < TotalNewChartTypes.Count(); i++)
            {
                ChartBuilder_SelectComboBox.Items.Add((i + 1).ToString() + ". " + TotalNewChartTypes[i].name);
            }

            ChartBuilder_Style();
        }
    }
}
