/*
 * Runs an indicator settings window: seven handlers switch panels by showing one canvas and
 * collapsing the other six, and the rest read and write visibility flags and numeric thresholds on
 * p. Most indicators pair an On and Off button with a public refresh method that checks one flag
 * on p and shows one button of the pair, so each click handler writes the flag before calling the
 * refresh. Hovering either button of a pair shows a shared color control and leaving hides it.
 * Threshold sliders echo their value into a text box, and focus-change handlers parse that box,
 * clamp or restore bad input, store accepted values on p, sync sibling controls and alert on
 * corrections.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SolreRa
{
    /**<summary>Indicators is a WPF Window that holds the main functions that are used in this software</summary>*/
    public partial class Indicators : Window
    {
        /// <summary>
        /// Shows only the About panel. Each of the seven panel handlers sets all seven canvases, so
        /// a new panel needs a line in every handler or its canvas stays up when another panel is
        /// chosen.
        /// </summary>
        private void AboutButton_Click(object sender, RoutedEventArgs e)
        {
            // Collapsed, unlike Hidden, also takes the canvas out of layout, so the six inactive
            // panels use no space and cannot offset the visible one.
            AboutIndicatorsCanvas.Visibility = Visibility.Visible;
            HeaderIndicatorsCanvas.Visibility = Visibility.Collapsed;
            ImbalanceCanvas.Visibility = Visibility.Collapsed;
            AltImbalanceCanvas.Visibility = Visibility.Collapsed;
            MarketProfileCanvas.Visibility = Visibility.Collapsed;
            UnfinishedAuctionCanvas.Visibility = Visibility.Collapsed;
            FooterIndicatorsCanvas.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Shows only the header indicators panel and collapses the other six canvases.
        /// </summary>
        private void HeaderIndicatorsButton_Click(object sender, RoutedEventArgs e)
        {
            // The order of these seven assignments does not matter. They all run in one handler
            // before WPF lays out or renders again, so no in-between state is ever drawn.
            HeaderIndicatorsCanvas.Visibility = Visibility.Visible;
            ImbalanceCanvas.Visibility = Visibility.Collapsed;
            AltImbalanceCanvas.Visibility = Visibility.Collapsed;
            MarketProfileCanvas.Visibility = Visibility.Collapsed;
            UnfinishedAuctionCanvas.Visibility = Visibility.Collapsed;
            FooterIndicatorsCanvas.Visibility = Visibility.Collapsed;
            AboutIndicatorsCanvas.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Shows only the imbalance panel and collapses the other six canvases.
        /// </summary>
        private void ImbalanceButton_Click(object sender, RoutedEventArgs e)
        {
            ImbalanceCanvas.Visibility = Visibility.Visible;
            HeaderIndicatorsCanvas.Visibility = Visibility.Collapsed;
            AltImbalanceCanvas.Visibility = Visibility.Collapsed;
            MarketProfileCanvas.Visibility = Visibility.Collapsed;
            UnfinishedAuctionCanvas.Visibility = Visibility.Collapsed;
            FooterIndicatorsCanvas.Visibility = Visibility.Collapsed;
            AboutIndicatorsCanvas.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Shows only the alternate imbalance panel and collapses the other six canvases.
        /// </summary>
        private void AltImbalanceButton_Click(object sender, RoutedEventArgs e)
        {
            AltImbalanceCanvas.Visibility = Visibility.Visible;
            HeaderIndicatorsCanvas.Visibility = Visibility.Collapsed;
            ImbalanceCanvas.Visibility = Visibility.Collapsed;
            MarketProfileCanvas.Visibility = Visibility.Collapsed;
            UnfinishedAuctionCanvas.Visibility = Visibility.Collapsed;
            FooterIndicatorsCanvas.Visibility = Visibility.Collapsed;
            AboutIndicatorsCanvas.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Shows only the market profile panel and collapses the other six canvases.
        /// </summary>
        private void MarketProfileButton_Click(object sender, RoutedEventArgs e)
        {
            MarketProfileCanvas.Visibility = Visibility.Visible;
            HeaderIndicatorsCanvas.Visibility = Visibility.Collapsed;
            ImbalanceCanvas.Visibility = Visibility.Collapsed;
            AltImbalanceCanvas.Visibility = Visibility.Collapsed;
            UnfinishedAuctionCanvas.Visibility = Visibility.Collapsed;
            FooterIndicatorsCanvas.Visibility = Visibility.Collapsed;
            AboutIndicatorsCanvas.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Shows only the unfinished auction panel and collapses the other six canvases.
        /// </summary>
        private void UnfinishedAuctionButton_Click(object sender, RoutedEventArgs e)
        {
            UnfinishedAuctionCanvas.Visibility = Visibility.Visible;
            HeaderIndicatorsCanvas.Visibility = Visibility.Collapsed;
            ImbalanceCanvas.Visibility = Visibility.Collapsed;
            AltImbalanceCanvas.Visibility = Visibility.Collapsed;
            MarketProfileCanvas.Visibility = Visibility.Collapsed;
            FooterIndicatorsCanvas.Visibility = Visibility.Collapsed;
            AboutIndicatorsCanvas.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Shows only the footer indicators panel and collapses the other six canvases.
        /// </summary>
        private void FooterIndicatorsButton_Click(object sender, RoutedEventArgs e)
        {
            FooterIndicatorsCanvas.Visibility = Visibility.Visible;
            HeaderIndicatorsCanvas.Visibility = Visibility.Collapsed;
            ImbalanceCanvas.Visibility = Visibility.Collapsed;
            AltImbalanceCanvas.Visibility = Visibility.Collapsed;
            MarketProfileCanvas.Visibility = Visibility.Collapsed;
            UnfinishedAuctionCanvas.Visibility = Visibility.Collapsed;
            AboutIndicatorsCanvas.Visibility = Visibility.Collapsed;
        }
        /**<summary>Toggle the header volumes indicator on and off</summary>*/
        public void VolumesOnOff()
        {
            // Only an exact Hidden counts as off. A Collapsed value on p.Vol_XVisibility takes the
            // else branch and is handled like Visible, which shows the Off button. Being public,
            // this can also be called from outside the class to bring the pair in line with p.
            if (p.Vol_XVisibility == Visibility.Hidden)
            {
                // When the indicator is off, the On button is offered and the Off button hidden.
                // Exactly one of the pair is then visible, so a click always moves to the other
                // state.
                VolumesOnButton.Visibility = Visibility.Visible;
                VolumesOffButton.Visibility = Visibility.Hidden;
            }
            else
            {
                // When the indicator is on, the Off button is offered instead.
                VolumesOnButton.Visibility = Visibility.Hidden;
                VolumesOffButton.Visibility = Visibility.Visible;
            }
        }
        /**<summary>Toggle the header volumes indicator on and off</summary>*/
        private void VolumesOnButton_Click(object sender, RoutedEventArgs e)
        {
            // The flag must be written first, because VolumesOnOff reads it to pick the button. If
            // the refresh ran before this write, the pair would stay as it was.
            p.Vol_XVisibility = Visibility.Visible;
            VolumesOnOff();
        }
        /**<summary>Toggle the header volumes indicator on and off</summary>*/
        private void VolumesOffButton_Click(object sender, RoutedEventArgs e)
        {
            // This uses the same order as the On handler. After this write, VolumesOnOff finds
            // Hidden and brings back the On button.
            p.Vol_XVisibility = Visibility.Hidden;
            VolumesOnOff();
        }
        /**<summary>Select the header volumes color</summary>*/
        private void VolumesOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            // MouseMove fires again and again while the pointer is over the button. Setting
            // Visible each time changes nothing after the first event.
            VolumesColor.Visibility = Visibility.Visible;
        }
        /**<summary>Select the header volumes color</summary>*/
        private void VolumesOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            // The Off button opens the same color control as the On button, since only one of the
            // two is ever visible.
            VolumesColor.Visibility = Visibility.Visible;
        }
        /**<summary>Deselect the header volumes color</summary>*/
        private void VolumesOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // The color control is hidden as soon as the pointer leaves the On button.
            VolumesColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Deselect the header volumes color</summary>*/
        private void VolumesOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // The color control is hidden as soon as the pointer leaves the Off button.
            VolumesColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Toggle the header delta indicator on and off</summary>*/
        public void DeltaOnOff()
        {
            // This follows the same pattern as VolumesOnOff, keyed on p.Delta_XVisibility. Only
            // Hidden shows the On button; any other value shows the Off button.
            if (p.Delta_XVisibility == Visibility.Hidden)
            {
                // The delta indicator is off, so the On button is offered.
                DeltaOnButton.Visibility = Visibility.Visible;
                DeltaOffButton.Visibility = Visibility.Hidden;
            }
            else
            {
                DeltaOnButton.Visibility = Visibility.Hidden;
                DeltaOffButton.Visibility = Visibility.Visible;
            }
        }
        /**<summary>Toggle the header delta indicator on and off</summary>*/
        private void DeltaOnButton_Click(object sender, RoutedEventArgs e)
        {
            // The flag is written first, then refreshed, because DeltaOnOff reads
            // p.Delta_XVisibility to choose which button stays visible.
            p.Delta_XVisibility = Visibility.Visible;
            DeltaOnOff();
        }
        /**<summary>Toggle the header delta indicator on and off</summary>*/
        private void DeltaOffButton_Click(object sender, RoutedEventArgs e)
        {
            // After Hidden is written, DeltaOnOff shows the On button again.
            p.Delta_XVisibility = Visibility.Hidden;
            DeltaOnOff();
        }
        /**<summary>Select the header delta color</summary>*/
        private void DeltaOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            // Hovering either delta button shows the shared DeltaColor control. The footer delta
            // buttons further down open this same control.
            DeltaColor.Visibility = Visibility.Visible;
        }
        /**<summary>Select the header delta color</summary>*/
        private void DeltaOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            DeltaColor.Visibility = Visibility.Visible;
        }
        /**<summary>Deselect the header delta color</summary>*/
        private void DeltaOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // DeltaColor is hidden when the pointer leaves either delta button.
            DeltaColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Deselect the header delta color</summary>*/
        private void DeltaOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            DeltaColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Toggle the header cumulative delta indicator on and off</summary>*/
        public void CumDeltaOnOff()
        {
            // Keyed on p.CumDelta_XVisibility: Hidden shows the On button, and anything else shows
            // the Off button.
            if (p.CumDelta_XVisibility == Visibility.Hidden)
            {
                CumDeltaOnButton.Visibility = Visibility.Visible;
                CumDeltaOffButton.Visibility = Visibility.Hidden;
            }
            else
            {
                CumDeltaOnButton.Visibility = Visibility.Hidden;
                CumDeltaOffButton.Visibility = Visibility.Visible;
            }
        }
        /**<summary>Toggle the header cumulative delta indicator on and off</summary>*/
        private void CumDeltaOnButton_Click(object sender, RoutedEventArgs e)
        {
            // The flag is set before the refresh so CumDeltaOnOff reads the new state.
            p.CumDelta_XVisibility = Visibility.Visible;
            CumDeltaOnOff();
        }
        /**<summary>Toggle the header cumulative delta indicator on and off</summary>*/
        private void CumDeltaOffButton_Click(object sender, RoutedEventArgs e)
        {
            // Writing Hidden makes CumDeltaOnOff offer the On button again.
            p.CumDelta_XVisibility = Visibility.Hidden;
            CumDeltaOnOff();
        }
        /**<summary>Select the header cumulative delta color</summary>*/
        private void CumDeltaOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            // CumDeltaColor is shown while hovering either cumulative delta button.
            CumDeltaColor.Visibility = Visibility.Visible;
        }
        /**<summary>Select the header cumulative delta color</summary>*/
        private void CumDeltaOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            CumDeltaColor.Visibility = Visibility.Visible;
        }
        /**<summary>Deselect the header cumulative delta color</summary>*/
        private void CumDeltaOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // CumDeltaColor is hidden when the pointer leaves either cumulative delta button.
            CumDeltaColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Deselect the header cumulative delta color</summary>*/
        private void CumDeltaOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            CumDeltaColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Toggle the header max-min delta indicator on and off</summary>*/
        public void DeltaMinMaxOnOff()
        {
            // Only p.DeltaMinMax_XVisibility drives this button pair. The click handlers also set
            // p.DeltaMax_XVisibility and p.DeltaMin_XVisibility, but they are not read here.
            if (p.DeltaMinMax_XVisibility == Visibility.Hidden)
            {
                DeltaMinMaxOnButton.Visibility = Visibility.Visible;
                DeltaMinMaxOffButton.Visibility = Visibility.Hidden;
            }
            else
            {
                DeltaMinMaxOnButton.Visibility = Visibility.Hidden;
                DeltaMinMaxOffButton.Visibility = Visibility.Visible;
            }
        }
        /**<summary>Toggle the header max-min delta indicator on and off</summary>*/
        private void DeltaMinMaxOnButton_Click(object sender, RoutedEventArgs e)
        {
            // Turning the combined indicator on sets the combined, max and min flags together.
            // Changed through these buttons, the three flags always hold the same value.
            p.DeltaMinMax_XVisibility = Visibility.Visible;
            p.DeltaMax_XVisibility = Visibility.Visible;
            p.DeltaMin_XVisibility = Visibility.Visible;
            DeltaMinMaxOnOff();
        }
        /**<summary>Toggle the header max-min delta indicator on and off</summary>*/
        private void DeltaMinMaxOffButton_Click(object sender, RoutedEventArgs e)
        {
            // Off mirrors On: all three flags become Hidden before the refresh runs.
            p.DeltaMinMax_XVisibility = Visibility.Hidden;
            p.DeltaMax_XVisibility = Visibility.Hidden;
            p.DeltaMin_XVisibility = Visibility.Hidden;
            DeltaMinMaxOnOff();
        }
        /**<summary>Select the header max-min delta colors</summary>*/
        private void DeltaMinMaxOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            // Hovering shows two color controls, one for max and one for min, since this single
            // toggle covers both values.
            DeltaMaxColor.Visibility = Visibility.Visible;
            DeltaMinColor.Visibility = Visibility.Visible;
        }
        /**<summary>Select the header max-min delta colors</summary>*/
        private void DeltaMinMaxOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            DeltaMaxColor.Visibility = Visibility.Visible;
            DeltaMinColor.Visibility = Visibility.Visible;
        }
        /**<summary>Deselect the header max-min delta colors</summary>*/
        private void DeltaMinMaxOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // Both color controls are hidden together when the pointer leaves, matching how they
            // were shown.
            DeltaMaxColor.Visibility = Visibility.Hidden;
            DeltaMinColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Deselect the header max-min delta colors</summary>*/
        private void DeltaMinMaxOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            DeltaMaxColor.Visibility = Visibility.Hidden;
            DeltaMinColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Toggle the header date indicator on and off</summary>*/
        public void DateOnOff()
        {
            // Keyed on p.Date_XVisibility: Hidden offers the On button, and any other value offers
            // the Off button.
            if (p.Date_XVisibility == Visibility.Hidden)
            {
                DateOnButton.Visibility = Visibility.Visible;
                DateOffButton.Visibility = Visibility.Hidden;
            }
            else
            {
                DateOnButton.Visibility = Visibility.Hidden;
                DateOffButton.Visibility = Visibility.Visible;
            }
        }
        /**<summary>Toggle the header date indicator on and off</summary>*/
        private void DateOnButton_Click(object sender, RoutedEventArgs e)
        {
            // The flag is set first so DateOnOff sees Visible and shows the Off button.
            p.Date_XVisibility = Visibility.Visible;
            DateOnOff();
        }
        /**<summary>Toggle the header date indicator on and off</summary>*/
        private void DateOffButton_Click(object sender, RoutedEventArgs e)
        {
            // Writing Hidden lets DateOnOff switch back to the On button.
            p.Date_XVisibility = Visibility.Hidden;
            DateOnOff();
        }
        /**<summary>Select the header date color</summary>*/
        private void DateOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            // DateColor is shown while hovering either date button. The footer date buttons reuse
            // this control.
            DateColor.Visibility = Visibility.Visible;
        }
        /**<summary>Select the header date color</summary>*/
        private void DateOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            DateColor.Visibility = Visibility.Visible;
        }
        /**<summary>Deselect the header date color</summary>*/
        private void DateOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // DateColor is hidden when the pointer leaves either date button.
            DateColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Deselect the header date color</summary>*/
        private void DateOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            DateColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Toggle the header time indicator on and off</summary>*/
        public void TimeOnOff()
        {
            // Keyed on p.Time_XVisibility: Hidden offers the On button, and any other value offers
            // the Off button.
            if (p.Time_XVisibility == Visibility.Hidden)
            {
                TimeOnButton.Visibility = Visibility.Visible;
                TimeOffButton.Visibility = Visibility.Hidden;
            }
            else
            {
                TimeOnButton.Visibility = Visibility.Hidden;
                TimeOffButton.Visibility = Visibility.Visible;
            }
        }
        /**<summary>Toggle the header time indicator on and off</summary>*/
        private void TimeOnButton_Click(object sender, RoutedEventArgs e)
        {
            // The flag is set before the refresh, which reads it to choose the visible button.
            p.Time_XVisibility = Visibility.Visible;
            TimeOnOff();
        }
        /**<summary>Toggle the header time indicator on and off</summary>*/
        private void TimeOffButton_Click(object sender, RoutedEventArgs e)
        {
            // Writing Hidden brings back the On button through TimeOnOff.
            p.Time_XVisibility = Visibility.Hidden;
            TimeOnOff();
        }
        /**<summary>Select the header time color</summary>*/
        private void TimeOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            // TimeColor is shown while hovering either time button.
            TimeColor.Visibility = Visibility.Visible;
        }
        /**<summary>Select the header time color</summary>*/
        private void TimeOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            TimeColor.Visibility = Visibility.Visible;
        }
        /**<summary>Deselect the header time color</summary>*/
        private void TimeOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // TimeColor is hidden when the pointer leaves either time button.
            TimeColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Deselect the header time color</summary>*/
        private void TimeOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            TimeColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Toggle the market profile volume profile indicator on and off</summary>*/
        public void VolumesProfileOnOff()
        {
            // Keyed on p.VP_XVisibility: Hidden offers VolumeProfileOnButton, and any other value
            // offers VolumeProfileOffButton.
            if (p.VP_XVisibility == Visibility.Hidden)
            {
                VolumeProfileOnButton.Visibility = Visibility.Visible;
                VolumeProfileOffButton.Visibility = Visibility.Hidden;
            }
            else
            {
                VolumeProfileOnButton.Visibility = Visibility.Hidden;
                VolumeProfileOffButton.Visibility = Visibility.Visible;
            }
        }
        /**<summary>Toggle the market profile volume profile indicator on and off</summary>*/
        private void VolumeProfileOnButton_Click(object sender, RoutedEventArgs e)
        {
            // The flag is written before the refresh so VolumesProfileOnOff reads the new value.
            p.VP_XVisibility = Visibility.Visible;
            VolumesProfileOnOff();
        }
        /**<summary>Toggle the market profile volume profile indicator on and off</summary>*/
        private void VolumeProfileOffButton_Click(object sender, RoutedEventArgs e)
        {
            // Writing Hidden brings back VolumeProfileOnButton.
            p.VP_XVisibility = Visibility.Hidden;
            VolumesProfileOnOff();
        }
        /**<summary>Toggle the market profile delta profile indicator on and off</summary>*/
        public void DeltaProfileOnOff()
        {
            // Keyed on p.DP_XVisibility, separate from the volume profile flag, so the two profile
            // toggles are independent.
            if (p.DP_XVisibility == Visibility.Hidden)
            {
                DeltaProfileOnButton.Visibility = Visibility.Visible;
                DeltaProfileOffButton.Visibility = Visibility.Hidden;
            }
            else
            {
                DeltaProfileOnButton.Visibility = Visibility.Hidden;
                DeltaProfileOffButton.Visibility = Visibility.Visible;
            }
        }
        /**<summary>Toggle the market profile delta profile indicator on and off</summary>*/
        private void DeltaProfileOnButton_Click(object sender, RoutedEventArgs e)
        {
            // The flag is written before the refresh so DeltaProfileOnOff reads Visible.
            p.DP_XVisibility = Visibility.Visible;
            DeltaProfileOnOff();
        }
        /**<summary>Toggle the market profile delta profile indicator on and off</summary>*/
        private void DeltaProfileOffButton_Click(object sender, RoutedEventArgs e)
        {
            // Writing Hidden brings back DeltaProfileOnButton.
            p.DP_XVisibility = Visibility.Hidden;
            DeltaProfileOnOff();
        }
        /**<summary>Select date profile</summary>*/
        private void ProfileDayButton_Click(object sender, RoutedEventArgs e)
        {
            // The day profile clears the week flag and both custom flags. After any of the day,
            // week or chart handlers, at most one of day and week is Visible.
            p.Day_XVisibility = Visibility.Visible;
            p.Week_XVisibility = Visibility.Hidden;
            p.CustomStartSelected = false;
            p.CustomProfile = false;
            // Of the four profile buttons only the day button stays visible, marking the current
            // choice. The chart, week and custom buttons are hidden.
            ProfileChartButton.Visibility = Visibility.Hidden;
            ProfileDayButton.Visibility = Visibility.Visible;
            ProfileWeekButton.Visibility = Visibility.Hidden;
            ProfileCustomButton.Visibility = Visibility.Hidden;
            // The two week warnings belong only to the week choice, so they are hidden here.
            WeekProfileWarning1.Visibility = Visibility.Hidden;
            WeekProfileWarning2.Visibility = Visibility.Hidden;
        }
        /**<summary>Select week profile</summary>*/
        private void ProfileWeekButton_Click(object sender, RoutedEventArgs e)
        {
            // Mirrors the day handler: week becomes Visible, day Hidden, and both custom flags are
            // cleared.
            p.Week_XVisibility = Visibility.Visible;
            p.Day_XVisibility = Visibility.Hidden;
            p.CustomStartSelected = false;
            p.CustomProfile = false;
            ProfileChartButton.Visibility = Visibility.Hidden;
            ProfileDayButton.Visibility = Visibility.Hidden;
            ProfileWeekButton.Visibility = Visibility.Visible;
            ProfileCustomButton.Visibility = Visibility.Hidden;
            // Only this handler shows the week warnings. Each of the other profile handlers hides
            // them.
            WeekProfileWarning1.Visibility = Visibility.Visible;
            WeekProfileWarning2.Visibility = Visibility.Visible;
        }
        /**<summary>Select custom period profile</summary>*/
        private void ProfileChartButton_Click(object sender, RoutedEventArgs e)
        {
            // Both period flags go Hidden and both custom flags are cleared, so neither day nor
            // week stays selected.
            p.Week_XVisibility = Visibility.Hidden;
            p.Day_XVisibility = Visibility.Hidden;
            p.CustomStartSelected = false;
            p.CustomProfile = false;
            // All four profile buttons are hidden, including the one just clicked. Nothing in this
            // group can be clicked again until some other code makes one of them visible.
            ProfileDayButton.Visibility = Visibility.Hidden;
            ProfileWeekButton.Visibility = Visibility.Hidden;
            ProfileChartButton.Visibility = Visibility.Hidden;
            ProfileCustomButton.Visibility = Visibility.Hidden;
            WeekProfileWarning1.Visibility = Visibility.Hidden;
            WeekProfileWarning2.Visibility = Visibility.Hidden;
        }
        /**<summary>Select market profile</summary>*/
        private void ProfileCustomButton_Click(object sender, RoutedEventArgs e)
        {
            // Only the custom flags change here. p.Day_XVisibility and p.Week_XVisibility keep
            // whatever the previous choice set.
            p.CustomStartSelected = false;
            p.CustomProfile = true;
            ProfileChartButton.Visibility = Visibility.Hidden;
            // The day, week and custom buttons are shown so a period can be picked next. The chart
            // button is hidden.
            ProfileDayButton.Visibility = Visibility.Visible;
            ProfileWeekButton.Visibility = Visibility.Visible;
            ProfileCustomButton.Visibility = Visibility.Visible;
            WeekProfileWarning1.Visibility = Visibility.Hidden;
            WeekProfileWarning2.Visibility = Visibility.Hidden;
        }
        /**<summary>Toggle the imbalance ask/bid ratio indicator on and off</summary>*/
        public void AskBidRatioOnOff()
        {
            // A single button acts as the toggle here. It is shown while p.AskBidRatio_XVisibility
            // is Hidden and hidden for any other value.
            if (p.AskBidRatio_XVisibility == Visibility.Hidden)
            {
                AskBidRatioButton.Visibility = Visibility.Visible;
            }
            else
            {
                AskBidRatioButton.Visibility = Visibility.Hidden;
            }
        }
        /**<summary>Toggle the imbalance ask/bid ratio indicator on and off</summary>*/
        private void AskBidRatioButton_Click(object sender, RoutedEventArgs e)
        {
            // Hidden is written before the refresh. AskBidRatioOnOff shows the button whenever the
            // flag is Hidden, so after this click AskBidRatioButton is visible.
            p.AskBidRatio_XVisibility = Visibility.Hidden;
            AskBidRatioOnOff();
        }
        /**<summary>Toggle the imbalance zero side indicator on and off</summary>*/
        public void ZeroSideOnOff()
        {
            // A single button is keyed on p.ZeroSide_XVisibility: Hidden shows it, and any other
            // value hides it.
            if (p.ZeroSide_XVisibility == Visibility.Hidden)
            {
                ZeroSideButton.Visibility = Visibility.Visible;
            }
            else
            {
                ZeroSideButton.Visibility = Visibility.Hidden;
            }
        }
        /**<summary>Toggle the imbalance zero side indicator on and off</summary>*/
        private void ZeroSideButton_Click(object sender, RoutedEventArgs e)
        {
            // Writing Visible makes ZeroSideOnOff hide ZeroSideButton, so the click takes the
            // button out of view.
            p.ZeroSide_XVisibility = Visibility.Visible;
            ZeroSideOnOff();
        }
        /**<summary>Toggle the imbalance ask bars above bid indicator on and off</summary>*/
        public void PriceAskEqualBidOnOff()
        {
            // Keyed on p.PriceAskEqualBid_XVisibility. The button is shown only while that flag is
            // Hidden.
            if (p.PriceAskEqualBid_XVisibility == Visibility.Hidden)
            {
                PriceAskEqualBidButton.Visibility = Visibility.Visible;
            }
            else
            {
                PriceAskEqualBidButton.Visibility = Visibility.Hidden;
            }
        }
        /**<summary>Toggle the imbalance ask bars above bid indicator on and off</summary>*/
        private void PriceAskEqualBidButton_Click(object sender, RoutedEventArgs e)
        {
            // Hidden is written, so the refresh leaves PriceAskEqualBidButton visible.
            p.PriceAskEqualBid_XVisibility = Visibility.Hidden;
            PriceAskEqualBidOnOff();
        }
        /**<summary>Toggle the imbalance ask bars above bid indicator on and off</summary>*/
        public void PriceAskAboveBidOnOff()
        {
            // Keyed on p.PriceAskAboveBid_XVisibility. The button is shown only while that flag is
            // Hidden.
            if (p.PriceAskAboveBid_XVisibility == Visibility.Hidden)
            {
                PriceAskAboveBidButton.Visibility = Visibility.Visible;
            }
            else
            {
                PriceAskAboveBidButton.Visibility = Visibility.Hidden;
            }
        }
        /**<summary>Toggle the imbalance ask bars above bid indicator on and off</summary>*/
        private void PriceAskAboveBidButton_Click(object sender, RoutedEventArgs e)
        {
            // Hidden is written, so PriceAskAboveBidOnOff shows the button.
            p.PriceAskAboveBid_XVisibility = Visibility.Hidden;
            PriceAskAboveBidOnOff();
        }
        /**<summary>Update the value shown when sliding the minors slider</summary>*/
        private void MinorSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The value is rounded to a whole number for display, so a slider value of 7.6 becomes
            // "8". Only the text box changes here; p.MinorVal is set by the focus handler below.
            MinorValue.Text = Convert.ToString(Math.Round(MinorSlider.Value, 0));
        }
        /**<summary>Check the imbalance textbox value and correct outside bounds input</summary>*/
        private void MinorValue_IsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // checkIsOkey means the text parsed and was in range, so it may be stored. hasChanged
            // means the text was rewritten and an alert is due. Every branch sets them as a pair,
            // so one is always the opposite of the other.
            bool checkIsOkey = true;
            bool hasChanged = false;
            // The minors range is inclusive at both ends: 1 and 20 pass, while 0 and 21 are
            // clamped.
            int MinorMinVal = 1;
            int MinorMaxVal = 20;
            // IsKeyboardFocusedChanged fires both when the box gains keyboard focus and when it
            // loses it, so this check runs on entry as well as on exit.
            try
            {
                // Convert.ToInt32 throws FormatException for empty or non-integer text such as
                // "abc" or "7.5", and OverflowException past the int range. Both end up in the
                // catch.
                int numMinor = Convert.ToInt32(MinorValue.Text);
                if (numMinor < MinorMinVal)
                {
                    // Below the minimum, the text is set to the bound but nothing is stored on p
                    // in this pass. For example, 0 becomes "1", and p.MinorVal keeps its old value
                    // until a later focus change finds 1 in the box and accepts it.
                    MinorValue.Text = Convert.ToString(MinorMinVal);
                    checkIsOkey = false;
                    hasChanged = true;
                }
                else if (numMinor > MinorMaxVal)
                {
                    // Above the maximum the same happens with the upper bound, so 25 becomes "20".
                    MinorValue.Text = Convert.ToString(MinorMaxVal);
                    checkIsOkey = false;
                    hasChanged = true;
                }
            }
            catch
            {
                // Unreadable text is replaced by the last stored value, so the box falls back to
                // what p already holds rather than to a bound.
                MinorValue.Text = Convert.ToString(p.MinorVal);
                checkIsOkey = false;
                hasChanged = true;
            }
            // Only a value that parsed and was in range on this pass reaches p.
            if (checkIsOkey)
            {
                // This parse cannot throw, because the text has not changed since it parsed above.
                // Unlike the Alt and Unf handlers, this one does not call p.WriteBackSettings.
                p.MinorVal = Convert.ToInt32(MinorValue.Text);
                // Setting the slider raises MinorSlider_ValueChanged when the value differs, and
                // that rewrites MinorValue.Text in plain form. For example, typing "007" stores 7
                // and the box shows "7".
                MinorSlider.Value = p.MinorVal;
            }
            // The alert appears only after a correction. An accepted value shows no message.
            if (hasChanged)
            {
                MessageBoxResult resultMessage;
                // The range text is built from the same locals used in the check, so changing the
                // bounds above also changes the message, for example "( 1 to 20 )".
                resultMessage = MessageBox.Show("Value outside allowed range. \n" +
                                                "Imbalance minors indicator not updated. \n" +
                                                "Accepted minors values will restart application. '\n" +
                                                "( " + MinorMinVal + " to " + MinorMaxVal + " )", "Alert", MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);
            }
        }
        /**<summary>Update the value shown when sliding the minors slider</summary>*/
        private void MajorSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The value is rounded to a whole number for the majors box, so 12.4 shows as "12".
            // p.MajorVal is set only by the focus handler.
            MajorValue.Text = Convert.ToString(Math.Round(MajorSlider.Value, 0));
        }
        /**<summary>Check the imbalance textbox value and correct outside bounds input</summary>*/
        private void MajorValue_IsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The flags work as in the minors handler: checkIsOkey allows storing, hasChanged
            // triggers the alert, and they are always opposite.
            bool checkIsOkey = true;
            bool hasChanged = false;
            // Majors accept 5 to 40 inclusive, a higher and wider range than minors.
            int MajorMinVal = 5;
            int MajorMaxVal = 40;
            try
            {
                // Empty, fractional or non-numeric text throws here and falls to the catch, which
                // restores p.MajorVal.
                int numMajor = Convert.ToInt32(MajorValue.Text);
                numMajor = Convert.ToInt32(MajorValue.Text);
                if (numMajor < MajorMinVal)
                {
                    // Below 5 the box becomes "5" and p.MajorVal is left unchanged on this pass.
                    MajorValue.Text = Convert.ToString(MajorMinVal);
                    checkIsOkey = false;
                    hasChanged = true;
                }
                else if (numMajor > MajorMaxVal)
                {
                    // Above 40 the box becomes "40" and p.MajorVal is left unchanged on this pass.
                    MajorValue.Text = Convert.ToString(MajorMaxVal);
                    checkIsOkey = false;
                    hasChanged = true;
                }
            }
            catch
            {
                // On a parse failure the box is restored from the last accepted majors value.
                MajorValue.Text = Convert.ToString(p.MajorVal);
                checkIsOkey = false;
                hasChanged = true;
            }
            if (checkIsOkey)
            {
                // Storing happens only on an in-range parse. No settings write-back is called
                // here.
                p.MajorVal = Convert.ToInt32(MajorValue.Text);
                // Moving the slider raises MajorSlider_ValueChanged, which rewrites
                // MajorValue.Text as a whole number.
                MajorSlider.Value = p.MajorVal;
            }
            if (hasChanged)
            {
                MessageBoxResult resultMessage;
                // The message lists the same 5 and 40 bounds used in the check.
                resultMessage = MessageBox.Show("Value outside allowed range. \n" +
                                                "Imbalance majors indicator not updated.\n" +
                                                "Accepted majors value will restart application. '\n" +
                                                "( " + MajorMinVal + " to " + MajorMaxVal + " )", "Alert", MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);
            }
        }
        /**<summary>Update the value shown when sliding the ratio slider</summary>*/
        private void RatioSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The ratio is shown to one decimal place, so 3.46 becomes "3.5". Convert.ToString
            // uses the current culture, so the decimal separator follows the system settings.
            RatioValue.Text = Convert.ToString(Math.Round(RatioSlider.Value, 1));
        }
        /**<summary>Check the imbalance textbox value and correct outside bounds input</summary>*/
        private void RatioValue_IsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // numRatio is assigned only inside the try. It is used only there, so the catch path
            // never reads it.
            bool checkIsOkey = true;
            bool hasChanged = false;
            double numRatio;
            // The ratio bounds are inclusive: 1.2 and 10.0 pass, while 1.19 is raised to 1.2 and
            // 10.5 lowered to 10.
            double RatioMinVal = 1.2;
            double RatioMaxVal = 10.0;
            try
            {
                numRatio = Convert.ToDouble(RatioValue.Text);
                if (numRatio < RatioMinVal)
                {
                    // A ratio below 1.2 is replaced by the bound and not stored on this pass.
                    RatioValue.Text = Convert.ToString(RatioMinVal);
                    checkIsOkey = false;
                    hasChanged = true;
                }
                else if (numRatio > RatioMaxVal)
                {
                    // A ratio above 10.0 is replaced by the bound and not stored on this pass.
                    RatioValue.Text = Convert.ToString(RatioMaxVal);
                    checkIsOkey = false;
                    hasChanged = true;
                }
            }
            catch
            {
                // On a parse failure the box is restored from p.BidAskRatio.
                RatioValue.Text = Convert.ToString(p.BidAskRatio);
                checkIsOkey = false;
                hasChanged = true;
            }
            if (checkIsOkey)
            {
                // The full parsed value is stored on p, not a rounded one.
                p.BidAskRatio = Convert.ToDouble(RatioValue.Text);
                // If the slider takes the value unchanged, its ValueChanged handler rounds the
                // text to one decimal. Typing 3.14 then stores 3.14 on p while the box shows
                // "3.1".
                RatioSlider.Value = p.BidAskRatio;
            }
            if (hasChanged)
            {
                MessageBoxResult resultMessage;
                // The range in the message is formatted from the doubles, so under the current
                // culture 10.0 prints as "10".
                resultMessage = MessageBox.Show("Value outside allowed range. \n" +
                                                "Imbalance ratio indicator not updated. \n" +
                                                "Accepted ratio values will restart application. '\n" +
                                                "( " + RatioMinVal + " to " + RatioMaxVal + " )", "Alert", MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);
            }
        }
        /**<summary>Toggle the imbalance indicator on and off</summary>*/
        public void ActivateOnChartOnOff()
        {
            // A single button is keyed on p.Imbalance_ChartVisibility: Hidden shows
            // ActivateOnChartButton, and any other value hides it.
            if (p.Imbalance_ChartVisibility == Visibility.Hidden)
            {
                ActivateOnChartButton.Visibility = Visibility.Visible;
            }
            else
            {
                ActivateOnChartButton.Visibility = Visibility.Hidden;
            }
        }
        /**<summary>Toggle the imbalance indicator on and off</summary>*/
        private void ActivateOnChartButton_Click(object sender, RoutedEventArgs e)
        {
            // Writing Visible makes the refresh hide ActivateOnChartButton.
            p.Imbalance_ChartVisibility = Visibility.Visible;
            ActivateOnChartOnOff();
        }
        /**<summary>Toggle the unfinished auction ask/bid ratio indicator on and off</summary>*/
        public void UnfAskBidRatioOnOff()
        {
            // This reads the same p.AskBidRatio_XVisibility as AskBidRatioOnOff, so both buttons
            // reflect one flag. Each refresh updates only its own button, though, so the other one
            // changes only when its own refresh is called.
            if (p.AskBidRatio_XVisibility == Visibility.Hidden)
            {
                AltAskBidRatioButton.Visibility = Visibility.Visible;
            }
            else
            {
                AltAskBidRatioButton.Visibility = Visibility.Hidden;
            }
        }
        /**<summary>Toggle the unfinished auction ask/bid ratio indicator on and off</summary>*/
        private void AltAskBidRatioButton_Click(object sender, RoutedEventArgs e)
        {
            // Hidden is written to the shared flag, so UnfAskBidRatioOnOff shows
            // AltAskBidRatioButton.
            p.AskBidRatio_XVisibility = Visibility.Hidden;
            UnfAskBidRatioOnOff();
        }
        /**<summary>Toggle the unfinished auction zero side indicator on and off</summary>*/
        public void UnfZeroSideOnOff()
        {
            // This shares p.ZeroSide_XVisibility with ZeroSideOnOff but updates only
            // AltZeroSideButton.
            if (p.ZeroSide_XVisibility == Visibility.Hidden)
            {
                AltZeroSideButton.Visibility = Visibility.Visible;
            }
            else
            {
                AltZeroSideButton.Visibility = Visibility.Hidden;
            }
        }
        /**<summary>Toggle the unfinished auction zero side indicator on and off</summary>*/
        private void AltZeroSideButton_Click(object sender, RoutedEventArgs e)
        {
            // Writing Visible to the shared flag makes the refresh hide AltZeroSideButton.
            p.ZeroSide_XVisibility = Visibility.Visible;
            UnfZeroSideOnOff();
        }
        /**<summary>Toggle the unfinished auction ask bars above bid indicator on and off</summary>*/
        public void UnfPriceAskEqualBidOnOff()
        {
            // This shares p.PriceAskEqualBid_XVisibility with PriceAskEqualBidOnOff but updates
            // only the Alt button.
            if (p.PriceAskEqualBid_XVisibility == Visibility.Hidden)
            {
                AltPriceAskEqualBidButton.Visibility = Visibility.Visible;
            }
            else
            {
                AltPriceAskEqualBidButton.Visibility = Visibility.Hidden;
            }
        }
        /**<summary>Toggle the unfinished auction ask bars above bid indicator on and off</summary>*/
        private void AltPriceAskEqualBidButton_Click(object sender, RoutedEventArgs e)
        {
            // Hidden is written to the shared flag, so the refresh shows
            // AltPriceAskEqualBidButton.
            p.PriceAskEqualBid_XVisibility = Visibility.Hidden;
            UnfPriceAskEqualBidOnOff();
        }
        /**<summary>Toggle the unfinished auction ask bars above bid indicator on and off</summary>*/
        public void UnfPriceAskAboveBidOnOff()
        {
            // This shares p.PriceAskAboveBid_XVisibility with PriceAskAboveBidOnOff but updates
            // only the Alt button.
            if (p.PriceAskAboveBid_XVisibility == Visibility.Hidden)
            {
                AltPriceAskAboveBidButton.Visibility = Visibility.Visible;
            }
            else
            {
                AltPriceAskAboveBidButton.Visibility = Visibility.Hidden;
            }
        }
        /**<summary>Toggle the unfinished auction ask bars above bid indicator on and off</summary>*/
        private void AltPriceAskAboveBidButton_Click(object sender, RoutedEventArgs e)
        {
            // Hidden is written to the shared flag, so the refresh shows
            // AltPriceAskAboveBidButton.
            p.PriceAskAboveBid_XVisibility = Visibility.Hidden;
            UnfPriceAskAboveBidOnOff();
        }
        /**<summary>Update the value shown when sliding the minors slider</summary>*/
        private void AltMinorSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The value is rounded to a whole number for AltMinorValue. The stored value changes
            // only in the focus handler.
            AltMinorValue.Text = Convert.ToString(Math.Round(AltMinorSlider.Value, 0));
        }
        /**<summary>Check the unfinished auction textbox value and correct outside bounds input</summary>*/
        private void AltMinorValue_IsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The flags work as in the other validators: checkIsOkey allows storing, hasChanged
            // triggers the alert, and they are always opposite.
            bool checkIsOkey = true;
            bool hasChanged = false;
            // The range is 1 to 20 inclusive, the same as the imbalance minors, but the result
            // goes into p.UnfMinorVal.
            int MinorMinVal = 1;
            int MinorMaxVal = 20;
            try
            {
                // Empty or non-integer text throws here and falls to the catch.
                int numMinor = Convert.ToInt32(AltMinorValue.Text);
                if (numMinor < MinorMinVal)
                {
                    // Below the minimum, the box shows "1" and p.UnfMinorVal is left unchanged on
                    // this pass.
                    AltMinorValue.Text = Convert.ToString(MinorMinVal);
                    checkIsOkey = false;
                    hasChanged = true;
                }
                else if (numMinor > MinorMaxVal)
                {
                    // Above the maximum, the box shows "20" and p.UnfMinorVal is left unchanged on
                    // this pass.
                    AltMinorValue.Text = Convert.ToString(MinorMaxVal);
                    checkIsOkey = false;
                    hasChanged = true;
                }
            }
            catch
            {
                // This falls back to p.UnfMinorVal, the same value the Unf minors box edits, so
                // both boxes agree after a bad entry.
                AltMinorValue.Text = Convert.ToString(p.UnfMinorVal);
                checkIsOkey = false;
                hasChanged = true;
            }
            if (checkIsOkey)
            {
                // AltMinorValue and UnfMinorValue both write p.UnfMinorVal, so whichever was
                // edited last decides the value.
                p.UnfMinorVal = Convert.ToInt32(AltMinorValue.Text);
                // Setting each slider raises its ValueChanged when the value differs, and that
                // rewrites the matching text box. The direct write to UnfMinorValue.Text still
                // updates that box when UnfMinorSlider already held the value.
                AltMinorSlider.Value = p.UnfMinorVal;
                UnfMinorSlider.Value = p.UnfMinorVal;
                UnfMinorValue.Text = Convert.ToString(p.UnfMinorVal);
                // WriteBackSettings is called only after p holds the accepted value. The
                // correction paths never call it.
                p.WriteBackSettings();
            }
            if (hasChanged)
            {
                MessageBoxResult resultMessage;
                // The alert appears only when the Alt minors text was corrected.
                resultMessage = MessageBox.Show("Value outside allowed range. \n" +
                                                "Imbalance minors indicator not updated. \n" +
                                                "Accepted minors values will restart application. '\n" +
                                                "( " + MinorMinVal + " to " + MinorMaxVal + " )", "Alert", MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);
            }
        }
        /**<summary>Update the value shown when sliding the minors slider</summary>*/
        private void AltMajorSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The value is rounded to a whole number for AltMajorValue. p.UnfMajorVal changes only
            // in the focus handler.
            AltMajorValue.Text = Convert.ToString(Math.Round(AltMajorSlider.Value, 0));
        }
        /**<summary>Check the unfinished auction textbox value and correct outside bounds input</summary>*/
        private void AltMajorValue_IsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool checkIsOkey = true;
            bool hasChanged = false;
            // The range is 5 to 40 inclusive, the same as the imbalance majors, but the result is
            // stored in p.UnfMajorVal.
            int MajorMinVal = 5;
            int MajorMaxVal = 40;
            try
            {
                // Empty or non-integer text throws here and falls to the catch, which restores
                // p.UnfMajorVal.
                int numMajor = Convert.ToInt32(AltMajorValue.Text);
                if (numMajor < MajorMinVal)
                {
                    // Below 5, the box becomes "5" and p.UnfMajorVal is left unchanged.
                    AltMajorValue.Text = Convert.ToString(MajorMinVal);
                    checkIsOkey = false;
                    hasChanged = true;
                }
                else if (numMajor > MajorMaxVal)
                {
                    // Above 40, the box becomes "40" and p.UnfMajorVal is left unchanged.
                    AltMajorValue.Text = Convert.ToString(MajorMaxVal);
                    checkIsOkey = false;
                    hasChanged = true;
                }
            }
            catch
            {
                // On a parse failure, the last accepted value shared with the Unf majors box is
                // restored.
                AltMajorValue.Text = Convert.ToString(p.UnfMajorVal);
                checkIsOkey = false;
                hasChanged = true;
            }
            if (checkIsOkey)
            {
                // AltMajorValue and UnfMajorValue both write p.UnfMajorVal.
                p.UnfMajorVal = Convert.ToInt32(AltMajorValue.Text);
                AltMajorSlider.Value = p.UnfMajorVal;
                // The Unf slider and text box are updated too, so both sets of majors controls
                // show the stored number.
                UnfMajorSlider.Value = p.UnfMajorVal;
                UnfMajorValue.Text = Convert.ToString(p.UnfMajorVal);
                // WriteBackSettings runs only after an accepted value is on p.
                p.WriteBackSettings();
            }
            if (hasChanged)
            {
                MessageBoxResult resultMessage;
                resultMessage = MessageBox.Show("Value outside allowed range. \n" +
                                                "Imbalance majors indicator not updated.\n" +
                                                "Accepted majors value will restart application. '\n" +
                                                "( " + MajorMinVal + " to " + MajorMaxVal + " )", "Alert", MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);
            }
        }
        /**<summary>Update the value shown when sliding the ratio slider</summary>*/
        private void AltRatioSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The value is shown to one decimal place using the current culture's separator.
            AltRatioValue.Text = Convert.ToString(Math.Round(AltRatioSlider.Value, 1));
        }
        /**<summary>Check the unfinished auction textbox value and correct outside bounds input</summary>*/
        private void AltRatioValue_IsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The flags work as in the other validators: checkIsOkey allows storing, hasChanged
            // triggers the alert, and they are always opposite.
            bool checkIsOkey = true;
            bool hasChanged = false;
            double numRatio;
            // The bounds match the imbalance ratio, 1.2 to 10.0 inclusive, but apply to
            // p.UnfBidAskRatio.
            double RatioMinVal = 1.2;
            double RatioMaxVal = 10.0;
            try
            {
                // The text is parsed with the current culture. Failure falls to the catch.
                numRatio = Convert.ToDouble(AltRatioValue.Text);
                if (numRatio < RatioMinVal)
                {
                    // A ratio below 1.2 is raised to the bound and not stored on this pass.
                    AltRatioValue.Text = Convert.ToString(RatioMinVal);
                    checkIsOkey = false;
                    hasChanged = true;
                }
                else if (numRatio > RatioMaxVal)
                {
                    // A ratio above 10.0 is lowered to the bound and not stored on this pass.
                    AltRatioValue.Text = Convert.ToString(RatioMaxVal);
                    checkIsOkey = false;
                    hasChanged = true;
                }
            }
            catch
            {
                // On a parse failure, the box is restored from p.UnfBidAskRatio.
                AltRatioValue.Text = Convert.ToString(p.UnfBidAskRatio);
                checkIsOkey = false;
                hasChanged = true;
            }
            if (checkIsOkey)
            {
                // The full parsed value is stored, not the rounded display.
                p.UnfBidAskRatio = Convert.ToDouble(AltRatioValue.Text);
                AltRatioSlider.Value = p.UnfBidAskRatio;
                // RatioSlider and RatioValue are set from p.BidAskRatio, a member separate from
                // p.UnfBidAskRatio, so those two show whatever p.BidAskRatio already holds.
                RatioSlider.Value = p.BidAskRatio;
                RatioValue.Text = Convert.ToString(p.BidAskRatio);
                // WriteBackSettings runs only after the accepted ratio is on p.
                p.WriteBackSettings();
            }
            if (hasChanged)
            {
                MessageBoxResult resultMessage;
                resultMessage = MessageBox.Show("Value outside allowed range. \n" +
                                                "Imbalance ratio indicator not updated. \n" +
                                                "Accepted ratio values will restart application. '\n" +
                                                "( " + RatioMinVal + " to " + RatioMaxVal + " )", "Alert", MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);
            }
        }
        /**<summary>Toggle the unfinished auction imbalance indicator on and off</summary>*/
        public void UnfActivateOnChartOnOff()
        {
            // Two buttons are keyed on p.Imbalance_ChartVisibility. UnfActivateOnChartButton is
            // also set by UnfMajorWarningOnOff from a different flag, so whichever of the two
            // refreshes runs last decides its visibility.
            if (p.Imbalance_ChartVisibility == Visibility.Hidden)
            {
                // With the flag Hidden, both activate buttons are offered.
                AltActivateOnChartButton.Visibility = Visibility.Visible;
                UnfActivateOnChartButton.Visibility = Visibility.Visible;
            }
            else
            {
                // Any value other than Hidden hides both buttons.
                AltActivateOnChartButton.Visibility = Visibility.Hidden;
                UnfActivateOnChartButton.Visibility = Visibility.Hidden;
            }
        }
        /**<summary>Toggle the unfinished auction imbalance indicator on and off</summary>*/
        private void AltActivateOnChartButton_Click(object sender, RoutedEventArgs e)
        {
            // Writing Visible makes UnfActivateOnChartOnOff hide both AltActivateOnChartButton and
            // UnfActivateOnChartButton. This is the same flag ActivateOnChartButton_Click writes.
            p.Imbalance_ChartVisibility = Visibility.Visible;
            UnfActivateOnChartOnOff();
        }
        /**<summary>Update the value shown when sliding the minors slider</summary>*/
        private void UnfMinorSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The value is rounded to a whole number for UnfMinorValue. The stored value is
            // updated in the focus handler.
            UnfMinorValue.Text = Convert.ToString(Math.Round(UnfMinorSlider.Value, 0));
        }
        /**<summary>Check the unfinished auction textbox value and correct outside bounds input</summary>*/
        private void UnfMinorValue_IsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The flags work as in the other validators: checkIsOkey allows storing, hasChanged
            // triggers the alert, and they are always opposite.
            bool checkIsOkey = true;
            bool hasChanged = false;
            // The range is 1 to 20 inclusive, matching the AltMinorValue check that writes the
            // same p.UnfMinorVal.
            int MinorMinVal = 1;
            int MinorMaxVal = 20;
            try
            {
                // Empty or non-integer text throws here and falls to the catch.
                int numMinor = Convert.ToInt32(UnfMinorValue.Text);
                if (numMinor < MinorMinVal)
                {
                    // Below 1, the box is set to "1" and nothing is stored on this pass.
                    UnfMinorValue.Text = Convert.ToString(MinorMinVal);
                    checkIsOkey = false;
                    hasChanged = true;
                }
                else if (numMinor > MinorMaxVal)
                {
                    // Above 20, the box is set to "20" and nothing is stored on this pass.
                    UnfMinorValue.Text = Convert.ToString(MinorMaxVal);
                    checkIsOkey = false;
                    hasChanged = true;
                }
            }
            catch
            {
                // On a parse failure, the box is restored from p.UnfMinorVal.
                UnfMinorValue.Text = Convert.ToString(p.UnfMinorVal);
                checkIsOkey = false;
                hasChanged = true;
            }
            if (checkIsOkey)
            {
                // This is the mirror of the Alt minors handler: it stores the value, then pushes
                // it into the Alt text box and slider.
                p.UnfMinorVal = Convert.ToInt32(UnfMinorValue.Text);
                UnfMinorSlider.Value = p.UnfMinorVal;
                AltMinorValue.Text = Convert.ToString(p.UnfMinorVal);
                // Setting AltMinorSlider rewrites AltMinorValue.Text through its ValueChanged
                // handler when the value differs. The line above covers the case where it does
                // not.
                AltMinorSlider.Value = p.UnfMinorVal;
                // Settings are written back only after the accepted value is on p.
                p.WriteBackSettings();
            }
            if (hasChanged)
            {
                MessageBoxResult resultMessage;
                resultMessage = MessageBox.Show("Value outside allowed range. \n" +
                                                "Imbalance minors indicator not updated. \n" +
                                                "Accepted minors values will restart application. '\n" +
                                                "( " + MinorMinVal + " to " + MinorMaxVal + " )", "Alert", MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);
            }
        }
        /**<summary>Update the value shown when sliding the minors slider</summary>*/
        private void UnfMajorSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The value is rounded to a whole number for UnfMajorValue. The stored value is
            // updated in the focus handler.
            UnfMajorValue.Text = Convert.ToString(Math.Round(UnfMajorSlider.Value, 0));
        }
        /**<summary>Check the unfinished auction textbox value and correct outside bounds input</summary>*/
        private void UnfMajorValue_IsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool checkIsOkey = true;
            bool hasChanged = false;
            // The range is 5 to 40 inclusive, matching the AltMajorValue check on the same
            // p.UnfMajorVal.
            int MajorMinVal = 5;
            int MajorMaxVal = 40;
            try
            {
                // Empty or non-integer text throws here and falls to the catch.
                int numMajor = Convert.ToInt32(UnfMajorValue.Text);
                if (numMajor < MajorMinVal)
                {
                    // Below 5, the box is set to "5" and nothing is stored on this pass.
                    UnfMajorValue.Text = Convert.ToString(MajorMinVal);
                    checkIsOkey = false;
                    hasChanged = true;
                }
                else if (numMajor > MajorMaxVal)
                {
                    // Above 40, the box is set to "40" and nothing is stored on this pass.
                    UnfMajorValue.Text = Convert.ToString(MajorMaxVal);
                    checkIsOkey = false;
                    hasChanged = true;
                }
            }
            catch
            {
                // On a parse failure, the box is restored from p.UnfMajorVal.
                UnfMajorValue.Text = Convert.ToString(p.UnfMajorVal);
                checkIsOkey = false;
                hasChanged = true;
            }
            if (checkIsOkey)
            {
                // This stores the value and then mirrors it into the Alt majors text box and
                // slider, so both sets agree.
                p.UnfMajorVal = Convert.ToInt32(UnfMajorValue.Text);
                UnfMajorSlider.Value = p.UnfMajorVal;
                AltMajorValue.Text = Convert.ToString(p.UnfMajorVal);
                AltMajorSlider.Value = p.UnfMajorVal;
                // Settings are written back only on the accepted path.
                p.WriteBackSettings();
            }
            if (hasChanged)
            {
                MessageBoxResult resultMessage;
                resultMessage = MessageBox.Show("Value outside allowed range. \n" +
                                                "Imbalance majors indicator not updated.\n" +
                                                "Accepted majors value will restart application. '\n" +
                                                "( " + MajorMinVal + " to " + MajorMaxVal + " )", "Alert", MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);
            }
        }
        /**<summary>Toggle the unfinished auction indicator on and off</summary>*/
        public void UnfMajorWarningOnOff()
        {
            // Hidden gives the label a compact prompt look and shows UnfActivateOnChartButton. Any
            // other value gives it a larger notice and hides the button.
            if (p.UnfMajorWarning_XVisibility == Visibility.Hidden)
            {
                // Both branches assign the same eleven properties, so the label's look never
                // depends on which branch ran before.
                UnfMajorWarning.BorderBrush = Brushes.LightGray;
                UnfMajorWarning.BorderThickness = new Thickness(1);
                // The compact look uses smaller padding, normal weight and size 11 text in a 320
                // by 40 box, in device-independent units.
                UnfMajorWarning.Padding = new Thickness(9, 5, 9, 5);
                UnfMajorWarning.FontWeight = FontWeights.Normal;
                UnfMajorWarning.FontSize = 11;
                UnfMajorWarning.Width = 320;
                UnfMajorWarning.Height = 40;
                UnfMajorWarning.Background = Brushes.WhiteSmoke;
                UnfMajorWarning.Foreground = Brushes.DarkGray;
                UnfMajorWarning.HorizontalContentAlignment = HorizontalAlignment.Center;
                UnfMajorWarning.Content = "Click to toggle low auctions indicator on - recomended to Unfinished Aution minor = 1";
                // The button is shown only in the Hidden state, so it can switch the flag to
                // Visible.
                UnfActivateOnChartButton.Visibility = Visibility.Visible;
            }
            else
            {
                UnfMajorWarning.BorderBrush = Brushes.LightGray;
                UnfMajorWarning.BorderThickness = new Thickness(1);
                // The notice look uses wider padding, bold size 15 text and a 450 by 50 box.
                UnfMajorWarning.Padding = new Thickness(10, 10, 10, 10);
                UnfMajorWarning.FontWeight = FontWeights.Bold;
                UnfMajorWarning.FontSize = 15;
                UnfMajorWarning.Width = 450;
                UnfMajorWarning.Height = 50;
                UnfMajorWarning.Background = Brushes.WhiteSmoke;
                UnfMajorWarning.Foreground = Brushes.DarkGray;
                UnfMajorWarning.HorizontalContentAlignment = HorizontalAlignment.Center;
                // The \r\n puts this content on two lines inside the taller box.
                UnfMajorWarning.Content = "Consider setting Unfinished Auction minor to 1 and its major to reduce\r\noutside imbalances. Then set market to 'Low Auction'";
                // In the notice state the button is hidden. Nothing in this class sets
                // p.UnfMajorWarning_XVisibility back to Hidden.
                UnfActivateOnChartButton.Visibility = Visibility.Hidden;
            }
        }
        /**<summary>Toggle the unfinished auction indicator on and off</summary>*/
        private void UnfActivateOnChartButton_Click(object sender, RoutedEventArgs e)
        {
            // Writing Visible sends the refresh to the else branch, so the label switches to the
            // larger notice and this button hides itself.
            p.UnfMajorWarning_XVisibility = Visibility.Visible;
            UnfMajorWarningOnOff();
        }
        /**<summary>Toggle the low imbalances indicator on and off</summary>*/
        public void Footer_VolumesHistOnOff()
        {
            // Keyed on p.Volumes_YVisibility: Hidden offers the On button, and any other value
            // offers the Off button.
            if (p.Volumes_YVisibility == Visibility.Hidden)
            {
                Footer_VolumesHistOnButton.Visibility = Visibility.Visible;
                Footer_VolumesHistOffButton.Visibility = Visibility.Hidden;
            }
            else
            {
                Footer_VolumesHistOnButton.Visibility = Visibility.Hidden;
                Footer_VolumesHistOffButton.Visibility = Visibility.Visible;
            }
        }
        /**<summary>Toggle the low imbalances indicator on and off</summary>*/
        private void Footer_VolumesHistOnButton_Click(object sender, RoutedEventArgs e)
        {
            // The flag is written before the refresh so Footer_VolumesHistOnOff sees Visible.
            p.Volumes_YVisibility = Visibility.Visible;
            Footer_VolumesHistOnOff();
        }
        /**<summary>Toggle the low imbalances indicator on and off</summary>*/
        private void Footer_VolumesHistOffButton_Click(object sender, RoutedEventArgs e)
        {
            // Writing Hidden brings back Footer_VolumesHistOnButton.
            p.Volumes_YVisibility = Visibility.Hidden;
            Footer_VolumesHistOnOff();
        }
        /**<summary>Select the low imbalances  color</summary>*/
        private void Footer_VolumesHistOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            // The footer hover handlers reuse the header's VolumesColor control, so header and
            // footer volume buttons open one shared color control.
            VolumesColor.Visibility = Visibility.Visible;
        }
        /**<summary>Select the low imbalances  color</summary>*/
        private void Footer_VolumesHistOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            VolumesColor.Visibility = Visibility.Visible;
        }
        /**<summary>Deselect the low imbalances  color</summary>*/
        private void Footer_VolumesHistOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // VolumesColor is hidden on leave, the same as for the header volume buttons.
            VolumesColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Deselect the low imbalances  color</summary>*/
        private void Footer_VolumesHistOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            VolumesColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Toggle the low imbalances volume indicator on and off</summary>*/
        public void Footer_VolumesOnOff()
        {
            // p.Volumes_YHVisibility is a separate flag from p.Volumes_YVisibility, so the two
            // footer volume pairs toggle independently.
            if (p.Volumes_YHVisibility == Visibility.Hidden)
            {
                Footer_VolumesOnButton.Visibility = Visibility.Visible;
                Footer_VolumesOffButton.Visibility = Visibility.Hidden;
            }
            else
            {
                Footer_VolumesOnButton.Visibility = Visibility.Hidden;
                Footer_VolumesOffButton.Visibility = Visibility.Visible;
            }
        }
        /**<summary>Toggle the low imbalances volume indicator on and off</summary>*/
        private void Footer_VolumesOnButton_Click(object sender, RoutedEventArgs e)
        {
            // The flag is set first, then the refresh shows the Off button.
            p.Volumes_YHVisibility = Visibility.Visible;
            Footer_VolumesOnOff();
        }
        /**<summary>Toggle the low imbalances volume indicator on and off</summary>*/
        private void Footer_VolumesOffButton_Click(object sender, RoutedEventArgs e)
        {
            // Writing Hidden brings back Footer_VolumesOnButton.
            p.Volumes_YHVisibility = Visibility.Hidden;
            Footer_VolumesOnOff();
        }
        /**<summary>Select the low imbalances  color</summary>*/
        private void Footer_VolumesOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            // This pair also opens the shared VolumesColor control.
            VolumesColor.Visibility = Visibility.Visible;
        }
        /**<summary>Select the low imbalances  color</summary>*/
        private void Footer_VolumesOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            VolumesColor.Visibility = Visibility.Visible;
        }
        /**<summary>Deselect the low imbalances  color</summary>*/
        private void Footer_VolumesOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // VolumesColor is hidden when the pointer leaves.
            VolumesColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Deselect the low imbalances  color</summary>*/
        private void Footer_VolumesOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            VolumesColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Toggle the low imbalances delta indicator on and off</summary>*/
        public void Footer_DeltaHistOnOff()
        {
            // Keyed on p.Delta_YVisibility: Hidden offers the On button, and any other value
            // offers the Off button.
            if (p.Delta_YVisibility == Visibility.Hidden)
            {
                Footer_DeltaHistOnButton.Visibility = Visibility.Visible;
                Footer_DeltaHistOffButton.Visibility = Visibility.Hidden;
            }
            else
            {
                Footer_DeltaHistOnButton.Visibility = Visibility.Hidden;
                Footer_DeltaHistOffButton.Visibility = Visibility.Visible;
            }
        }
        /**<summary>Toggle the low imbalances delta indicator on and off</summary>*/
        private void Footer_DeltaHistOnButton_Click(object sender, RoutedEventArgs e)
        {
            // The flag is written before the refresh reads it.
            p.Delta_YVisibility = Visibility.Visible;
            Footer_DeltaHistOnOff();
        }
        /**<summary>Toggle the low imbalances delta indicator on and off</summary>*/
        private void Footer_DeltaHistOffButton_Click(object sender, RoutedEventArgs e)
        {
            // Writing Hidden brings back Footer_DeltaHistOnButton.
            p.Delta_YVisibility = Visibility.Hidden;
            Footer_DeltaHistOnOff();
        }
        /**<summary>Select the low imbalances  color</summary>*/
        private void Footer_DeltaHistOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            // This reuses the header DeltaColor control.
            DeltaColor.Visibility = Visibility.Visible;
        }
        /**<summary>Select the low imbalances  color</summary>*/
        private void Footer_DeltaHistOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            DeltaColor.Visibility = Visibility.Visible;
        }
        /**<summary>Deselect the low imbalances  color</summary>*/
        private void Footer_DeltaHistOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // DeltaColor is hidden when the pointer leaves.
            DeltaColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Deselect the low imbalances  color</summary>*/
        private void Footer_DeltaHistOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            DeltaColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Toggle the low imbalances delta indicator on and off</summary>*/
        public void Footer_DeltaOnOff()
        {
            // p.Delta_YHVisibility is separate from p.Delta_YVisibility, giving a second
            // independent footer delta toggle.
            if (p.Delta_YHVisibility == Visibility.Hidden)
            {
                Footer_DeltaOnButton.Visibility = Visibility.Visible;
                Footer_DeltaOffButton.Visibility = Visibility.Hidden;
            }
            else
            {
                Footer_DeltaOnButton.Visibility = Visibility.Hidden;
                Footer_DeltaOffButton.Visibility = Visibility.Visible;
            }
        }
        /**<summary>Toggle the low imbalances delta indicator on and off</summary>*/
        private void Footer_DeltaOnButton_Click(object sender, RoutedEventArgs e)
        {
            // The flag is set first so Footer_DeltaOnOff shows the Off button.
            p.Delta_YHVisibility = Visibility.Visible;
            Footer_DeltaOnOff();
        }
        /**<summary>Toggle the low imbalances delta indicator on and off</summary>*/
        private void Footer_DeltaOffButton_Click(object sender, RoutedEventArgs e)
        {
            // Writing Hidden brings back Footer_DeltaOnButton.
            p.Delta_YHVisibility = Visibility.Hidden;
            Footer_DeltaOnOff();
        }
        /**<summary>Select the low imbalances  color</summary>*/
        private void Footer_DeltaOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            // This also opens the shared DeltaColor control.
            DeltaColor.Visibility = Visibility.Visible;
        }
        /**<summary>Select the low imbalances  color</summary>*/
        private void Footer_DeltaOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            DeltaColor.Visibility = Visibility.Visible;
        }
        /**<summary>Deselect the low imbalances  color</summary>*/
        private void Footer_DeltaOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // DeltaColor is hidden on leave.
            DeltaColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Deselect the low imbalances  color</summary>*/
        private void Footer_DeltaOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            DeltaColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Toggle the low imbalances cumulative delta indicator on and off</summary>*/
        public void Footer_CumDeltaHistOnOff()
        {
            // Keyed on p.CumDelta_YVisibility: Hidden offers the On button, and any other value
            // offers the Off button.
            if (p.CumDelta_YVisibility == Visibility.Hidden)
            {
                Footer_CumDeltaHistOnButton.Visibility = Visibility.Visible;
                Footer_CumDeltaHistOffButton.Visibility = Visibility.Hidden;
            }
            else
            {
                Footer_CumDeltaHistOnButton.Visibility = Visibility.Hidden;
                Footer_CumDeltaHistOffButton.Visibility = Visibility.Visible;
            }
        }
        /**<summary>Toggle the low imbalances cumulative delta indicator on and off</summary>*/
        private void Footer_CumDeltaHistOnButton_Click(object sender, RoutedEventArgs e)
        {
            // The flag is written before the refresh reads it.
            p.CumDelta_YVisibility = Visibility.Visible;
            Footer_CumDeltaHistOnOff();
        }
        /**<summary>Toggle the low imbalances cumulative delta indicator on and off</summary>*/
        private void Footer_CumDeltaHistOffButton_Click(object sender, RoutedEventArgs e)
        {
            // Writing Hidden brings back Footer_CumDeltaHistOnButton.
            p.CumDelta_YVisibility = Visibility.Hidden;
            Footer_CumDeltaHistOnOff();
        }
        /**<summary>Select the low imbalances  color</summary>*/
        private void Footer_CumDeltaHistOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            // This reuses the header CumDeltaColor control.
            CumDeltaColor.Visibility = Visibility.Visible;
        }
        /**<summary>Select the low imbalances  color</summary>*/
        private void Footer_CumDeltaHistOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            CumDeltaColor.Visibility = Visibility.Visible;
        }
        /**<summary>Deselect the low imbalances  color</summary>*/
        private void Footer_CumDeltaHistOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // CumDeltaColor is hidden when the pointer leaves.
            CumDeltaColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Deselect the low imbalances  color</summary>*/
        private void Footer_CumDeltaHistOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            CumDeltaColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Toggle the low imbalances cumulative delta indicator on and off</summary>*/
        public void Footer_CumDeltaOnOff()
        {
            // p.CumDelta_YHVisibility is separate from p.CumDelta_YVisibility, so the two footer
            // cumulative delta pairs toggle independently.
            if (p.CumDelta_YHVisibility == Visibility.Hidden)
            {
                Footer_CumDeltaOnButton.Visibility = Visibility.Visible;
                Footer_CumDeltaOffButton.Visibility = Visibility.Hidden;
            }
            else
            {
                Footer_CumDeltaOnButton.Visibility = Visibility.Hidden;
                Footer_CumDeltaOffButton.Visibility = Visibility.Visible;
            }
        }
        /**<summary>Toggle the low imbalances cumulative delta indicator on and off</summary>*/
        private void Footer_CumDeltaOnButton_Click(object sender, RoutedEventArgs e)
        {
            // The flag is set first so the refresh shows Footer_CumDeltaOffButton.
            p.CumDelta_YHVisibility = Visibility.Visible;
            Footer_CumDeltaOnOff();
        }
        /**<summary>Toggle the low imbalances cumulative delta indicator on and off</summary>*/
        private void Footer_CumDeltaOffButton_Click(object sender, RoutedEventArgs e)
        {
            // Writing Hidden brings back Footer_CumDeltaOnButton.
            p.CumDelta_YHVisibility = Visibility.Hidden;
            Footer_CumDeltaOnOff();
        }
        /**<summary>Select the low imbalances  color</summary>*/
        private void Footer_CumDeltaOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            // This also opens the shared CumDeltaColor control.
            CumDeltaColor.Visibility = Visibility.Visible;
        }
        /**<summary>Select the low imbalances  color</summary>*/
        private void Footer_CumDeltaOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            CumDeltaColor.Visibility = Visibility.Visible;
        }
        /**<summary>Deselect the low imbalances  color</summary>*/
        private void Footer_CumDeltaOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // CumDeltaColor is hidden on leave.
            CumDeltaColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Deselect the low imbalances  color</summary>*/
        private void Footer_CumDeltaOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            CumDeltaColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Toggle the low imbalances max-min delta indicator on and off</summary>*/
        public void Footer_DeltaMinMaxOnOff()
        {
            // Only p.DeltaMinMax_YVisibility drives this pair. The max and min flags set by the
            // click handlers are not read here.
            if (p.DeltaMinMax_YVisibility == Visibility.Hidden)
            {
                Footer_DeltaMinMaxOnButton.Visibility = Visibility.Visible;
                Footer_DeltaMinMaxOffButton.Visibility = Visibility.Hidden;
            }
            else
            {
                Footer_DeltaMinMaxOnButton.Visibility = Visibility.Hidden;
                Footer_DeltaMinMaxOffButton.Visibility = Visibility.Visible;
            }
        }
        /**<summary>Toggle the low imbalances max-min delta indicator on and off</summary>*/
        private void Footer_DeltaMinMaxOnButton_Click(object sender, RoutedEventArgs e)
        {
            // As in the header version, the combined, max and min footer flags are set together so
            // they stay equal when changed through these buttons.
            p.DeltaMinMax_YVisibility = Visibility.Visible;
            p.DeltaMax_YVisibility = Visibility.Visible;
            p.DeltaMin_YVisibility = Visibility.Visible;
            Footer_DeltaMinMaxOnOff();
        }
        /**<summary>Toggle the low imbalances max-min delta indicator on and off</summary>*/
        private void Footer_DeltaMinMaxOffButton_Click(object sender, RoutedEventArgs e)
        {
            // All three footer flags go Hidden before the refresh.
            p.DeltaMinMax_YVisibility = Visibility.Hidden;
            p.DeltaMax_YVisibility = Visibility.Hidden;
            p.DeltaMin_YVisibility = Visibility.Hidden;
            Footer_DeltaMinMaxOnOff();
        }
        /**<summary>Select the low imbalances max-min delta colors</summary>*/
        private void Footer_DeltaMinMaxOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            // Both max and min color controls are shown, the same ones the header max-min buttons
            // use.
            DeltaMaxColor.Visibility = Visibility.Visible;
            DeltaMinColor.Visibility = Visibility.Visible;
        }
        /**<summary>Select the low imbalances max-min delta colors</summary>*/
        private void Footer_DeltaMinMaxOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            DeltaMaxColor.Visibility = Visibility.Visible;
            DeltaMinColor.Visibility = Visibility.Visible;
        }
        /**<summary>Deselect the low imbalances max-min delta colors</summary>*/
        private void Footer_DeltaMinMaxOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // Both color controls are hidden together on leave.
            DeltaMaxColor.Visibility = Visibility.Hidden;
            DeltaMinColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Deselect the low imbalances max-min delta colors</summary>*/
        private void Footer_DeltaMinMaxOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            DeltaMaxColor.Visibility = Visibility.Hidden;
            DeltaMinColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Toggle the low imbalances date indicator on and off</summary>*/
        public void Footer_DateOnOff()
        {
            // Keyed on p.Date_YVisibility: Hidden offers the On button, and any other value offers
            // the Off button.
            if (p.Date_YVisibility == Visibility.Hidden)
            {
                Footer_DateOnButton.Visibility = Visibility.Visible;
                Footer_DateOffButton.Visibility = Visibility.Hidden;
            }
            else
            {
                Footer_DateOnButton.Visibility = Visibility.Hidden;
                Footer_DateOffButton.Visibility = Visibility.Visible;
            }
        }
        /**<summary>Toggle the low imbalances date indicator on and off</summary>*/
        private void Footer_DateOnButton_Click(object sender, RoutedEventArgs e)
        {
            // The flag is written before Footer_DateOnOff reads it.
            p.Date_YVisibility = Visibility.Visible;
            Footer_DateOnOff();
        }
        /**<summary>Toggle the low imbalances date indicator on and off</summary>*/
        private void Footer_DateOffButton_Click(object sender, RoutedEventArgs e)
        {
            // Writing Hidden brings back Footer_DateOnButton.
            p.Date_YVisibility = Visibility.Hidden;
            Footer_DateOnOff();
        }
        /**<summary>Select the low imbalances  color</summary>*/
        private void Footer_DateOnButton_MouseMove(object sender, MouseEventArgs e)
        {
            // This reuses the header DateColor control.
            DateColor.Visibility = Visibility.Visible;
        }
        /**<summary>Select the low imbalances  color</summary>*/
        private void Footer_DateOffButton_MouseMove(object sender, MouseEventArgs e)
        {
            DateColor.Visibility = Visibility.Visible;
        }
        /**<summary>Deselect the low imbalances  color</summary>*/
        private void Footer_DateOnButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // DateColor is hidden when the pointer leaves.
            DateColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Deselect the low imbalances  color</summary>*/
        private void Footer_DateOffButton_MouseLeave(object sender, MouseEventArgs e)
        {
            DateColor.Visibility = Visibility.Hidden;
        }
        /**<summary>Toggle the low imbalances time indicator on and off</summary>*/
        public void Footer_TimeOnOff()
        {
            // Keyed on p.Time_YVisibility: Hidden offers the On button, and any other value offers
            // the Off button.
            if (p.Time_YVisibility == Visibility.Hidden)
            {
                Footer_TimeOnButton.Visibility = Visibility.Visible;
                Footer_TimeOffButton.Visibility = Visibility.Hidden;
            }
            else
            {
                Footer_TimeOnButton.Visibility = Visibility.Hidden;
                Footer_TimeOffButton.Visibility = Visibility.Visible;
            }
        }
        /**<summary>Toggle the low imbalances time indicator on and off</summary>*/
        private void Footer_TimeOnButton_Click(object sender, RoutedEventArgs e)
        {
            // The flag is set first so Footer_TimeOnOff shows the Off button.
            p.Time_YVisibility = Visibility.Visible;
            Footer_TimeOnOff();
        }
        /**<summary>Toggle the low imbalances time indicator on and off</summary>*/
        private void Footer_TimeOffButton_Click(object sender, RoutedEventArgs e)
        {
            // Writing Hidden brings back Footer_TimeOnButton.
            p.Time_YVisibility = Visibility.Hidden;
            Footer_TimeOnOff();
        }
    }
}
