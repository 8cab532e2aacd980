/*
 * A WPF settings window for chart indicators that mirrors static settings held on TorraVia into
 * pairs of On/Off buttons, sliders and labels, and writes changes back. The constructor shows the
 * About panel and then calls ReInitIndicatorButtons, which reads each TorraVia field and calls the
 * matching click handler directly with null arguments. The handlers style the buttons and store
 * the value again. The Volumes and Delta handlers then ask the main window to restart the summary.
 * Seven section buttons each call IndicatorsButtonsDefaultFalse to hide every canvas and then show
 * their own, so one panel is visible at a time.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
namespace SolreRa
{
    //UI main settings window
    public partial class Indicators : Window
    {
        public Indicators()
        {
            // Must run first: it creates the named buttons, canvases and sliders that every later
            // call reads or writes.
            InitializeComponent();
            // The handler ignores its arguments, so null is enough here. It hides all seven
            // canvases and then shows only the About panel.
            AboutButton_Click(null, null);          //About Open by default on start of the app        
            // Runs after the About panel is chosen, so the buttons are synced while their sections
            // are hidden.
            ReInitIndicatorButtons();               //For ButtonControll popup, read and activate settings from the Global elements and apply them on handlers          
        }

              
        /// <summary>
        /// call it once show settings popup
        /// </summary>
        public void ReInitIndicatorButtons()                                                         //For ButtonControll popup, read and activate settings from the Global elements and apply them on handlers
        {
            // An exception anywhere in this block silently skips the rest of it, including
            // MarketProfilePoint_Tip. The Footer section sits after the catch, so it still runs,
            // and any exception there reaches the caller.
            try                            //For ButtonControll popup
            {
                //Summary
                if (TorraVia.Summary_Volume == 1) VolumesOnButton_Click(null, null);
                else VolumesOffButton_Click(null, null);

                // Same pattern as Volumes: a value of 1 selects On, and any other value selects
                // Off. The Off handler stores 0, so a stored 2 becomes 0.
                if (TorraVia.Summary_Delta == 1) DeltaOnButton_Click(null, null);
                else DeltaOffButton_Click(null, null);

                // Same On/Off rule as above, driven by the 1 flag.
                if (TorraVia.Summary_CumDelta == 1) CumDeltaOnButton_Click(null, null);
                else CumDeltaOffButton_Click(null, null);

                // Same On/Off rule, for the min/max delta summary.
                if (TorraVia.Summary_DeltaMinMax == 1) DeltaMinMaxOnButton_Click(null, null);
                else DeltaMinMaxOffButton_Click(null, null);

                // Same On/Off rule, for the date line.
                if (TorraVia.Summary_Date == 1) DateOnButton_Click(null, null);
                else DateOffButton_Click(null, null);

                // Same On/Off rule, for the time line.
                if (TorraVia.Summary_Time == 1) TimeOnButton_Click(null, null);
                else TimeOffButton_Click(null, null);

                //Market Profile                          
                if (TorraVia.MarketProfile_Show_onTheChart) VolumeProfileOnButton_Click(null, null);
                else VolumeProfileOffButton_Click(null, null);

                // These profile flags are booleans, unlike the integer 0/1 summary flags.
                if (TorraVia.DeltaProfile_Show_onTheChart) DeltaProfileOnButton_Click(null, null);
                else DeltaProfileOffButton_Click(null, null);

                // The checks are independent, and each one matches a single value from 1 to 4. Any
                // other value selects no period button, so those buttons keep whatever state they
                // already had.
                if (TorraVia.ProfilePeriod == 1) ProfileDayButton_Click(null, null);
                // Period 2 selects the week button.
                if (TorraVia.ProfilePeriod == 2) ProfileWeekButton_Click(null, null);
                // Period 3 selects the chart button.
                if (TorraVia.ProfilePeriod == 3) ProfileChartButton_Click(null, null);
                // Period 4 selects the custom button.
                if (TorraVia.ProfilePeriod == 4) ProfileCustomButton_Click(null, null);

                //Imbalances 
                if (TorraVia.Source_Data == 0) AskBidRatioButton_Click(null, null);
                // Only 0 and 1 are handled. Any other source value leaves both source buttons as
                // they were.
                if (TorraVia.Source_Data == 1) ZeroSideButton_Click(null, null);

                // Only 0 and 1 are handled. Any other value selects neither calculation button.
                if (TorraVia.Calculatemode == 0) PriceAskEqualBidButton_Click(null, null);
                if (TorraVia.Calculatemode == 1) PriceAskAboveBidButton_Click(null, null);

                // The null guard skips this slider's setup entirely if the control was not
                // created.
                if (MinorSlider != null)
                {
                    // Minimum and Maximum are set before Value because WPF coerces Value into that
                    // range. For example, with a lowest of 2, a major lowest of 10 and a stored
                    // minor of 15, the slider shows 10.
                    MinorSlider.Minimum = TorraVia.Imbalance_Minor_LowestValue;
                    // The minor slider's top equals the major slider's bottom, so the minor value
                    // cannot be set above the major range's start.
                    MinorSlider.Maximum = TorraVia.Imbalance_Major_LowestValue;
                    // A stored value outside the range is clamped on the slider only. The TorraVia
                    // field is not changed here.
                    MinorSlider.Value = TorraVia.ImbalanceMinorValue;
                    // Math.Round uses banker's rounding by default, so 2.5 shows as 2 and 3.5
                    // shows as 4.
                    MinorValue.Text = System.Math.Round(MinorSlider.Value, 0).ToString();
                }
                // The major slider runs from the major lowest value up to the custom maximum
                // strike.
                if (MajorSlider != null)
                {
                    // The bounds are set before Value so the stored major value is coerced into
                    // them.
                    MajorSlider.Minimum = TorraVia.Imbalance_Major_LowestValue;
                    MajorSlider.Maximum = TorraVia.Imbalance_CustomMaxStrike;
                    MajorSlider.Value = TorraVia.ImbalanceMajorValue;
                    // The label shows the coerced slider value, not the raw stored one.
                    MajorValue.Text = System.Math.Round(MajorSlider.Value, 0).ToString();
                }
                // The ratio slider keeps its bounds from the markup. Only its value is set here.
                if (RatioSlider != null)
                {
                    // A ratio outside the slider's existing bounds is clamped for display.
                    RatioSlider.Value = TorraVia.Imbalance_Current_RatioK;
                    // The ratio is shown with one decimal, so 2.25 shows as 2.2 under banker's
                    // rounding.
                    RatioValue.Text = System.Math.Round(RatioSlider.Value, 1).ToString();
                    // Called only after both sliders and the ratio are in place, so it sees the
                    // synced values.
                    ImbalanceMajorValue_Check();
                }
                // The caption names the action a click would take, not the current state. A shown
                // indicator offers removal.
                if (ActivateOnChartButton != null)
                {
                    // Imbalance_Show_onTheChart is read here only; this method does not toggle it.
                    if (TorraVia.Imbalance_Show_onTheChart) ActivateOnChartButton.Content = "Remove From Chart";
                    else ActivateOnChartButton.Content = "Activate On Chart";
                }

                //Alt Imbalances 
                if (TorraVia.Alternative_Source_Data == 0) AltAskBidRatioButton_Click(null, null);
                // The alternative block repeats the main imbalance rules using its own
                // Alternative_ fields. Only 0 and 1 are handled.
                if (TorraVia.Alternative_Source_Data == 1) AltZeroSideButton_Click(null, null);

                // Any mode other than 0 or 1 selects neither alternative calculation button.
                if (TorraVia.Alternative_Imbalance_Calculate_Mode == 0) AltPriceAskEqualBidButton_Click(null, null);
                if (TorraVia.Alternative_Imbalance_Calculate_Mode == 1) AltPriceAskAboveBidButton_Click(null, null);

                // As with the main minor slider, its maximum is the alternative major lowest
                // value.
                if (AltMinorSlider != null)
                {
                    // The bounds are set before Value so the stored value is clamped into range.
                    AltMinorSlider.Minimum = TorraVia.Alternative_Imbalance_Minor_LowestValue;
                    AltMinorSlider.Maximum = TorraVia.Alternative_Imbalance_Major_LowestValue;
                    AltMinorSlider.Value = TorraVia.Alternative_ImbalanceMinorValue;
                    AltMinorValue.Text = System.Math.Round(AltMinorSlider.Value, 0).ToString();
                }
                // The alternative major slider runs from the alternative major lowest to the
                // alternative custom maximum strike.
                if (AltMajorSlider != null)
                {
                    AltMajorSlider.Minimum = TorraVia.Alternative_Imbalance_Major_LowestValue;
                    // Maximum is set before Value so a large stored value is capped for display.
                    AltMajorSlider.Maximum = TorraVia.Alternative_Imbalance_CustomMaxStrike;
                    AltMajorSlider.Value = TorraVia.Alternative_ImbalanceMajorValue;
                    AltMajorValue.Text = System.Math.Round(AltMajorSlider.Value, 0).ToString();
                }
                // The alternative ratio also keeps its bounds from the markup and shows one
                // decimal.
                if (AltRatioSlider != null)
                {
                    AltRatioSlider.Value = TorraVia.Alternative_Imbalance_Current_RatioK;
                    AltRatioValue.Text = System.Math.Round(AltRatioSlider.Value, 1).ToString();
                    // Runs after the alternative sliders are synced, in the same way as the main
                    // check.
                    AltImbalanceMajorValue_Check();
                }
                // The caption again describes the action, based on Alternative_Imbalance_Show.
                if (AltActivateOnChartButton != null)
                {
                    if (TorraVia.Alternative_Imbalance_Show) AltActivateOnChartButton.Content = "Remove From Chart";
                    else AltActivateOnChartButton.Content = "Activate On Chart";
                }

                //Unfinished Auction 
                if (UnfActivateOnChartButton != null)
                {
                    // The caption offers removal when unfinished auctions are shown, and
                    // activation otherwise.
                    if (TorraVia.Unfinished_Auctions_Show) UnfActivateOnChartButton.Content = "Remove Unfinished Auction";
                    else UnfActivateOnChartButton.Content = "Activate Unfinished Auction";
                }
                // Both unfinished-auction sliders share one range, from 1 to the custom maximum.
                if (UnfMinorSlider != null)
                {
                    // The fixed minimum of 1 means a stored value of 0 displays as 1.
                    UnfMinorSlider.Minimum = 1;
                    UnfMinorSlider.Maximum = TorraVia.Unfinished_Auction_CustomMax_Value;
                    // If Unfinished_Auction_CustomMax_Value is below 1, WPF raises Maximum to the
                    // minimum and the value shows as 1.
                    UnfMinorSlider.Value = TorraVia.Unfinished_Auction_CustomMinor_Value;
                    UnfMinorValue.Text = System.Math.Round(UnfMinorSlider.Value, 0).ToString();
                }
                // Unlike the imbalance pair, major and minor are not ordered here: both use the
                // same bounds.
                if (UnfMajorSlider != null)
                {
                    UnfMajorSlider.Minimum = 1;
                    UnfMajorSlider.Maximum = TorraVia.Unfinished_Auction_CustomMax_Value;
                    // A stored major above the shared maximum is clamped for display only.
                    UnfMajorSlider.Value = TorraVia.Unfinished_Auction_CustomMajor_Value;
                    UnfMajorValue.Text = System.Math.Round(UnfMajorSlider.Value, 0).ToString();
                }

                // This runs last inside the try, so it is skipped if any earlier step throws.
                MarketProfilePoint_Tip();               //Popup Market Profile point size chart relation

            }
            catch
            {
            }
            //FOOTER
            if (TorraVia.Footer_Volume_Histogram == 1) Footer_VolumesHistOnButton_Click(null, null);
            else Footer_VolumesHistOffButton_Click(null, null);

            // The footer pairs follow the summary rule: 1 selects On, and any other value selects
            // Off.
            if (TorraVia.Footer_Volume == 1) Footer_VolumesOnButton_Click(null, null);
            else Footer_VolumesOffButton_Click(null, null);            

            // The delta histogram flag is separate from the footer delta value flag below.
            if (TorraVia.Footer_Delta_Histogram == 1) Footer_DeltaHistOnButton_Click(null, null);
            else Footer_DeltaHistOffButton_Click(null, null);
            
            // Same 1/other rule, for the footer delta.
            if (TorraVia.Footer_Delta == 1) Footer_DeltaOnButton_Click(null, null);
            else Footer_DeltaOffButton_Click(null, null);

            // Same 1/other rule, for the cumulative delta histogram.
            if (TorraVia.Footer_CumDelta_Histogram == 1) Footer_CumDeltaHistOnButton_Click(null, null);
            else Footer_CumDeltaHistOffButton_Click(null, null);
            
            // Same 1/other rule, for the cumulative delta value.
            if (TorraVia.Footer_CumDelta == 1) Footer_CumDeltaOnButton_Click(null, null);
            else Footer_CumDeltaOffButton_Click(null, null);
           
            // Same 1/other rule, for the footer min/max delta.
            if (TorraVia.Footer_DeltaMinMax == 1) Footer_DeltaMinMaxOnButton_Click(null, null);
            else Footer_DeltaMinMaxOffButton_Click(null, null);

            // Same 1/other rule, for the footer date.
            if (TorraVia.Footer_Date == 1) Footer_DateOnButton_Click(null, null);
            else Footer_DateOffButton_Click(null, null);

            // Same 1/other rule, for the footer time.
            if (TorraVia.Footer_Time == 1) Footer_TimeOnButton_Click(null, null);
            else Footer_TimeOffButton_Click(null, null);
        }

        
        /// <summary>
        /// Call it once open the any from 7 buttons
        /// </summary>
        public void IndicatorsButtonsDefaultFalse()
        {
            // Clears the selected mark from all seven section buttons, so the caller's button can
            // become the only selected one.
            AboutButton.IsDefault = false;
            HeaderIndicatorsButton.IsDefault = false;
            ImbalanceButton.IsDefault = false;
            MarketProfileButton.IsDefault = false;
            AltImbalanceButton.IsDefault = false;
            UnfinishedAuctionButton.IsDefault = false;
            FooterIndicatorsButton.IsDefault = false;

            // Hides all seven canvases. The caller then shows exactly one.
            AboutIndicatorsCanvas.Visibility = Visibility.Hidden;
            HeaderIndicatorsCanvas.Visibility = Visibility.Hidden;
            MarketProfileCanvas.Visibility = Visibility.Hidden;
            ImbalanceCanvas.Visibility = Visibility.Hidden;
            AltImbalanceCanvas.Visibility = Visibility.Hidden;
            UnfinishedAuctionCanvas.Visibility = Visibility.Hidden;
            FooterIndicatorsCanvas.Visibility = Visibility.Hidden;
        }
        //open 7 buttons cluster menu
        private void AboutButton_Click(object sender, RoutedEventArgs e)
        {
            // The reset must come before the caller's own changes. Reversing the order would hide
            // the canvas that was just shown.
            IndicatorsButtonsDefaultFalse();
            AboutButton.IsDefault = true;
            AboutIndicatorsCanvas.Visibility = Visibility.Visible;
        }
        //open 7 buttons cluster menu
        private void HeaderIndicatorsButton_Click(object sender, RoutedEventArgs e)
        {
            // The same reset-then-select order keeps only the header panel visible.
            IndicatorsButtonsDefaultFalse();
            HeaderIndicatorsButton.IsDefault = true;
            HeaderIndicatorsCanvas.Visibility = Visibility.Visible;
        }
        //open 7 buttons cluster menu
        private void ImbalanceButton_Click(object sender, RoutedEventArgs e)
        {
            // Selects the imbalance panel after the global reset.
            IndicatorsButtonsDefaultFalse();
            ImbalanceButton.IsDefault = true;
            ImbalanceCanvas.Visibility = Visibility.Visible;
        }
        //open 7 buttons cluster menu
        private void MarketProfileButton_Click(object sender, RoutedEventArgs e)
        {
            // Selects the market profile panel after the global reset.
            IndicatorsButtonsDefaultFalse();
            MarketProfileButton.IsDefault = true;
            MarketProfileCanvas.Visibility = Visibility.Visible;
        }
        //open 7 buttons cluster menu
        private void AltImbalanceButton_Click(object sender, RoutedEventArgs e)
        {
            // Selects the alternative imbalance panel after the global reset.
            IndicatorsButtonsDefaultFalse();
            AltImbalanceButton.IsDefault = true;
            AltImbalanceCanvas.Visibility = Visibility.Visible;
        }
        //open 7 buttons cluster menu
        private void UnfinishedAuctionButton_Click(object sender, RoutedEventArgs e)
        {
            // Selects the unfinished auction panel after the global reset.
            IndicatorsButtonsDefaultFalse();
            UnfinishedAuctionButton.IsDefault = true;
            UnfinishedAuctionCanvas.Visibility = Visibility.Visible;            
        }
        //open 7 buttons cluster menu
        private void FooterIndicatorsButton_Click(object sender, RoutedEventArgs e)
        {
            // Selects the footer panel after the global reset.
            IndicatorsButtonsDefaultFalse();
            FooterIndicatorsButton.IsDefault = true;
            FooterIndicatorsCanvas.Visibility = Visibility.Visible;
        }
       
    }

    //Big class of indicators buttons. In this class the hadles are split for Summary, Market Profile, Imbalances, Unfinished Auctions and Footer
    public partial class Indicators        //Start: Buttons / Summary /  
    {        
        //Summary On
        public void VolumesOnButton_Click(object sender, RoutedEventArgs e)     //Summary0
        {
            // IsDefault marks the selected half of the pair. Both flags are set before the
            // partner's MouseLeave runs, so the partner repaints as unselected.
            VolumesOffButton.IsDefault = false;
            VolumesOnButton.IsDefault = true;        
            // The selected button gets dark text and bold weight.
            VolumesOnButton.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 32, 32, 32));
            VolumesOnButton.FontWeight = FontWeights.Bold;
            // The call passes nulls because MouseLeave ignores its arguments and only reads
            // IsDefault.
            VolumesOffButton_MouseLeave(null, null);
            // Writes the shared static setting before the restart, so the main window reads the
            // new value.
            TorraVia.Summary_Volume = 1;
            ((TorraVia)System.Windows.Application.Current.MainWindow).IndicatorsSummary_Restart(sender);
        }
        /// <summary>
        /// On hover the text turns white on a red background. Bold stays only if the button is
        /// selected.
        /// </summary>
        private void VolumesOnButton_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (VolumesOnButton.IsDefault) VolumesOnButton.FontWeight = FontWeights.Bold;            
            else VolumesOnButton.FontWeight = FontWeights.Normal;            
            VolumesOnButton.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 255, 255));
            VolumesOnButton.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 200, 90, 90));          
        }
        /// <summary>
        /// Restores the look after hover or after the partner is clicked. An unselected button gets
        /// a light blue background and normal weight.
        /// </summary>
        private void VolumesOnButton_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (VolumesOnButton.IsDefault)
            {
                VolumesOnButton.FontWeight = FontWeights.Bold;
                VolumesOnButton.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 32, 32, 32));                
            }
            else
            {
                VolumesOnButton.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 140, 200, 240));
                VolumesOnButton.FontWeight = FontWeights.Normal;
                VolumesOnButton.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 32, 32, 32));
            }
        }
        /// <summary>
        /// This mirrors the On handler: Off becomes selected, stores 0 and restarts the summary.
        /// </summary>
        public void VolumesOffButton_Click(object sender, RoutedEventArgs e)   //Summary1
        {
            VolumesOffButton.IsDefault = true;
            VolumesOnButton.IsDefault = false;            
            VolumesOffButton.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 32, 32, 32));            
            VolumesOffButton.FontWeight = FontWeights.Bold;
            // Repaints the On button as unselected, because its IsDefault was just cleared.
            VolumesOnButton_MouseLeave(null, null);
            TorraVia.Summary_Volume = 0;
            ((TorraVia)System.Windows.Application.Current.MainWindow).IndicatorsSummary_Restart(sender);
        }
        /// <summary>
        /// Hover styling for Off, the same as for On.
        /// </summary>
        private void VolumesOffButton_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (VolumesOffButton.IsDefault) VolumesOffButton.FontWeight = FontWeights.Bold;
            else VolumesOffButton.FontWeight = FontWeights.Normal;
            VolumesOffButton.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 255, 255));
            VolumesOffButton.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 200, 90, 90));
        }
        /// <summary>
        /// The unselected Off button returns to light blue with normal weight.
        /// </summary>
        private void VolumesOffButton_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (VolumesOffButton.IsDefault)
            {
                VolumesOffButton.FontWeight = FontWeights.Bold;
                VolumesOffButton.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 32, 32, 32));
            }
            else
            {
                VolumesOffButton.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 140, 200, 240));
                VolumesOffButton.FontWeight = FontWeights.Normal;
                VolumesOffButton.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 32, 32, 32));
            }
        }

        //Summary On
        public void DeltaOnButton_Click(object sender, RoutedEventArgs e)     //Summary2
        {
            // The Delta pair uses the same selection pattern as the Volumes pair, with
            // Summary_Delta as its backing field.
            DeltaOffButton.IsDefault = false;
            DeltaOnButton.IsDefault = true;           
            DeltaOnButton.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 32, 32, 32));
            DeltaOnButton.FontWeight = FontWeights.Bold;
            // The Off button must be repainted after the flags change, or it would keep its
            // selected look.
            DeltaOffButton_MouseLeave(null, null);
            // Stores 1 before the main window restarts the summary.
            TorraVia.Summary_Delta = 1;
            ((TorraVia)System.Windows.Application.Current.MainWindow).IndicatorsSummary_Restart(sender);
        }
        /// <summary>
        /// Hover colors are the same as for the Volumes buttons.
        /// </summary>
        private void DeltaOnButton_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (DeltaOnButton.IsDefault) DeltaOnButton.FontWeight = FontWeights.Bold;
            else DeltaOnButton.FontWeight = FontWeights.Normal;
            DeltaOnButton.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 255, 255));
            DeltaOnButton.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 200, 90, 90));
        }
        /// <summary>
        /// The selected button keeps dark bold text. The unselected one returns to light blue.
        /// </summary>
        private void DeltaOnButton_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (DeltaOnButton.IsDefault)
            {
                DeltaOnButton.FontWeight = FontWeights.Bold;
                DeltaOnButton.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 32, 32, 32));
            }
            else
            {
                DeltaOnButton.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 140, 200, 240));
                DeltaOnButton.FontWeight = FontWeights.Normal;
                DeltaOnButton.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 32, 32, 32));
            }
        }
        /// <summary>
        /// Delta Off selects itself, repaints Delta On and stores 0.
        /// </summary>
        public void DeltaOffButton_Click(object sender, RoutedEventArgs e)   //Summary3
        {
            DeltaOffButton.IsDefault = true;
            DeltaOnButton.IsDefault = false;            
            DeltaOffButton.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 32, 32, 32));            
            DeltaOffButton.FontWeight = FontWeights.Bold;
            // Repaints Delta On as unselected now that its IsDefault is false.
            DeltaOnButton_MouseLeave(null, null);
            // The restart call that follows requires the application's main window to be a
            // TorraVia instance, or the cast throws.
            TorraVia.Summary_Delta = 0;
            ((TorraVia)System.Windows.Application.Current.MainWindow).IndicatorsSummary_Restart(sender);
        }
    }
}
