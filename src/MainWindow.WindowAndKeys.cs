/*
 * Handles the main window's chrome buttons, dragging the top panel and the keyboard shortcuts, and
 * holds the fields the other MainWindow files share. Each shortcut either moves the Workspace
 * viewport and calls ReDrawChart, or flips a static MainWindow flag and passes it to a *_Show
 * method. Each *_Show or *_Change method has two branches. When the static indicators window
 * exists, it calls that window's matching On/Off handler. When the window is null, it calls one of
 * the *_Restart methods instead. The keyboard handlers are attached only in
 * Window_ContentRendered, after OnInit, so no shortcut runs before initialization.
 */
using System;
using System.Collections.Concurrent;
using System.Media;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Media;
using System.Threading;
using System.Windows.Input;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Net.Http;
using Image = System.Windows.Controls.Image;
using DataGrid = System.Windows.Controls.DataGrid;
using Color = System.Windows.Media.Color;
using Xceed.Wpf.Toolkit;


namespace SolreRa{
    public partial class MainWindow : Window
    {
        
        // Pre-define digits after coma
        private int DigitsAfterComa = MainWindow.ticksize < MainWindow.Cluster_tick ? MainWindow.Fullstring(MainWindow.ticksize) : MainWindow.Fullstring(MainWindow.Cluster_tick);
        
        // Pre_Test
        private bool LoadHistory = false;
        public int PreDefined_Mode = 0;

        // Mouse points
        private static Point spotClicked;
        private static Point NavspotClicked;
        private static Point NavspotResizeUpClicked;
        private static Point PricespotResizeUpClicked;
        private static Point FooterspotResizeUpClicked;

        public const string ______________________ = "--- Volume/Delta Top Panel ---";
        public const string __________________________ = "--- Other settings ---";
        public const string ___________________________ = "--- Reverse Pairs settings ---";

        /// <summary>
        /// Starts a window drag from the top panel, except when the press lands in the time strip.
        /// The strip ends TimeImage.ActualHeight + TopPanel.ActualHeight below the panel's top and
        /// is TimeIndicator_Height tall. For example, with TopPanel 200, TimeImage 30 and
        /// TimeIndicator_Height 20, a press at Y 215 gives 230 - 215 = 15 &lt; 20. If X is inside
        /// Workspace.Width, the handler returns without dragging. The check is skipped while
        /// TimeImage has zero height.
        /// </summary>
        private void TopPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // This local variable hides the static spotClicked field, so the press position is not
            // stored for other methods.
            Point spotClicked = e.GetPosition(TopPanel);

            if (TimeImage.ActualHeight > 0 && TimeImage.ActualHeight + TopPanel.ActualHeight - spotClicked.Y < TimeIndicator_Height && spotClicked.X < MainWindow.Workspace.Width)
            {
                // if clicked below Time Area - dont move topPanel
                return;
            }

            // DragMove blocks until the mouse button is released, so update_screen stays false for
            // the whole drag. DragMove throws if the left button is no longer down, and the empty
            // catch swallows that exception.
            try
            {
                MainWindow.update_screen = false;
                DragMove();
                MainWindow.update_screen = true;
            }
            catch
            {
            }
        }
        
        

        /// <summary>
        /// Stops both timers before Application.Current.Shutdown, so no data-fetch or redraw tick
        /// runs while the application closes.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            getdata_timer.Stop();
            timer.Stop();

            Application.Current.Shutdown();

        }



        /// <summary>
        /// Toggles between Maximized and Normal. The chart is then repositioned with
        /// PointToMiddleBar and redrawn, because the drawing area size has changed.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.WindowState = this.WindowState == System.Windows.WindowState.Maximized ? System.Windows.WindowState.Normal : System.Windows.WindowState.Maximized;
            PointToMiddleBar();
            this.ReDrawChart();
        }


        /// <summary>
        /// Only minimizes the window. No redraw is needed because nothing is visible.
        /// </summary>
        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;
        }

        /// <summary>
        /// Both handlers are added with +=. Each extra call of this method would subscribe them
        /// again, and every key would then be processed once per subscription.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            OnInit();
            KeyUp += new KeyEventHandler(Process_KeyBoard);
            KeyDown += new KeyEventHandler(Window_KeyDown);
        }

        /// <summary>
        /// Runs on key press, while Process_KeyBoard runs on key release. For LeftShift and
        /// LeftCtrl, the press calls the line handler with its flag set to false, and the release
        /// calls it again with the flag true. Windows auto-repeat raises KeyDown repeatedly while
        /// the key is held, so the false call can run many times before the single true call.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift)
            {


            	
            	 MainWindow.horzline_process = false;
                HorizLine_Button_Click(sender, null);
                
                
            }
            

            if (e.Key == Key.LeftCtrl)
            {


                MainWindow.destroyline_process = false;
                RemoveLine_Button_Click(sender, null);

            }
        }
        /// <summary>
        /// Attached to KeyUp, so every shortcut below fires when the key is released. The
        /// conditions are separate if statements rather than else-if, but each compares against a
        /// different key, so only one block runs per event.
        /// </summary>
        private void Process_KeyBoard(object sender, KeyEventArgs e)
        {
           
        	// Clears all three line-drawing flags first, so vertical-line mode does not combine
        	// with horizontal or remove mode, then calls the vertical-line handler.
        	if (e.Key == Key.OemBackslash || 
                e.Key == Key.OemPipe 
              )
            {
                MainWindow.destroyline_process = false;
                MainWindow.horzline_process = false;
                MainWindow.vertline_process = false;
                VertLine_Button_Click(sender, null);

            }
        	// Toggles HelloWindow between Visible and Hidden. Hidden keeps the element's layout
        	// space, unlike Collapsed.
        	if (e.Key == Key.L )
            {
                HelloWindow.Visibility = HelloWindow.Visibility == Visibility.Visible ? Visibility.Hidden : Visibility.Visible;
                   

            }


            // Release half of the Shift pair. It sets horzline_process to true after
            // Window_KeyDown set it to false.
            if (e.Key == Key.LeftShift)
            {


            	
            	 MainWindow.horzline_process = true;
                HorizLine_Button_Click(sender, null);
                
                
            }
            

            if (e.Key == Key.LeftCtrl)
            {


                MainWindow.destroyline_process = true;
                RemoveLine_Button_Click(sender, null);

            }

            // Only sets STOP_DATA_LOADING. Whatever loading loop reads this flag must stop on its
            // own; nothing is cancelled here.
            if (e.Key == Key.Cancel)
            {
                MainWindow.STOP_DATA_LOADING = true;
            }


            if (e.Key == Key.I)
            {
                IndicatorsWindowOpen();
            }

            // V, D and M each flip a bool first and then call the matching *_Show method, which
            // reads the new value of that bool.
            if (e.Key == Key.V)
            {
                MainWindow.MarketProfile_Show_onTheChart = !MainWindow.MarketProfile_Show_onTheChart;
                VolumeProfile_Indicator_Show(sender);
            }

            if (e.Key == Key.D)
            {
                MainWindow.DeltaProfile_Show_onTheChart = !MainWindow.DeltaProfile_Show_onTheChart;
                DeltaProfile_Indicator_Show(sender);
            }

            if (e.Key == Key.M)
            {
                MainWindow.Imbalance_Show_onTheChart = !MainWindow.Imbalance_Show_onTheChart;
                Imbalance_Indicator_Show(sender);
            }

            // The ternaries map 1 to 0 and every other value, including 0, to 1, so a stray value
            // such as 2 becomes 1 on the first press.
            if (e.Key == Key.OemOpenBrackets)
            {
                MainWindow.Summary_CumDelta = MainWindow.Summary_CumDelta == 1 ? 0 : 1;
                Summary_Show_CumDeltaIndicator(sender);
            }

            if (e.Key == Key.OemCloseBrackets)
            {
                MainWindow.Summary_DeltaMinMax = MainWindow.Summary_DeltaMinMax == 1 ? 0 : 1;
                Summary_Show_DeltaMinMaxIndicator(sender);
            }

            // Home, the arrow keys and PageUp/PageDown set Online_Interactive to false and show
            // AutoMode, so the view leaves live following after manual navigation. End does not
            // touch either of these.
            if (e.Key == Key.Home)
            {
                ToFirstBar();
                AutoMode.Visibility = Visibility.Visible;
                Online_Interactive = false;
            }
            if (e.Key == Key.End)
            {
                ToLastBar();
            }

            // Scrolls back two bar widths. For example, with BAR_CLUSTER_WIDTH 10 and OffsetX 15,
            // sval is -5, so OffsetX is pinned to 0. In that case LoadHistory is set, marking that
            // the user tried to scroll past the first bar.
            if (e.Key == Key.Left)
            {
                var sval = MainWindow.Workspace.OffsetX - MainWindow.Workspace.BAR_CLUSTER_WIDTH * 2;
                if (sval < 0)
                {
                    // LoadHistory is only set to true here; nothing in these methods resets it.
                    LoadHistory = true;
                    MainWindow.Workspace.OffsetX = 0;

                }
                // A non-negative sval is applied when it stays below IDX bar widths, or when it is
                // less than the current offset.
                if (sval >= 0)
                {
                    if (sval < MainWindow.IDX * MainWindow.Workspace.BAR_CLUSTER_WIDTH || sval < MainWindow.Workspace.OffsetX)
                    {
                        MainWindow.Workspace.OffsetX = sval;
                    }
                }
                this.ReDrawChart();
                AutoMode.Visibility = Visibility.Visible;
                Online_Interactive = false;
                this.KeyMoving.Focus();
            }
            // Scrolls forward two bar widths, limited to IDX * BAR_CLUSTER_WIDTH. For example,
            // with IDX 100, width 10 and OffsetX 990, sval is 1010, which exceeds 1000, so the
            // offset stays at 990. The chart is redrawn either way.
            if (e.Key == Key.Right)
            {
                var sval = MainWindow.Workspace.OffsetX + MainWindow.Workspace.BAR_CLUSTER_WIDTH * 2;
                if (sval >= 0)
                { 
                    if (sval <= MainWindow.IDX * MainWindow.Workspace.BAR_CLUSTER_WIDTH || sval < MainWindow.Workspace.OffsetX)
                    {
                        MainWindow.Workspace.OffsetX = sval;
                    }
                }
                this.ReDrawChart();
                AutoMode.Visibility = Visibility.Visible;
                Online_Interactive = false;
                this.KeyMoving.Focus();
            }
            

            // Moves up four price rows. The upper-limit clamp runs before the lower clamp, so when
            // the panel is shorter than the view, the final value is 2. For example, with
            // PRICE_HEIGHT 20 and OffsetY 50, the offset becomes 50 - 80 = -30, which is raised to
            // 2.
            if (e.Key == Key.Up)
            {
                MainWindow.Workspace.OffsetY -= MainWindow.Workspace.PRICE_HEIGHT * 4;
                if (MainWindow.Workspace.OffsetY + MainWindow.Workspace.Height > MainWindow.Workspace.PricePanelHeight + MainWindow.Workspace.PRICE_HEIGHT)
                {
                    MainWindow.Workspace.OffsetY = MainWindow.Workspace.PricePanelHeight - MainWindow.Workspace.Height - MainWindow.Workspace.PRICE_HEIGHT;
                }
                if (MainWindow.Workspace.OffsetY < 2)
                {
                    MainWindow.Workspace.OffsetY = 2;
                }
                this.ReDrawChart();
                AutoMode.Visibility = Visibility.Visible;
                Online_Interactive = false;
                this.KeyMoving.Focus();
            }

            // Moves down four price rows, but the view's bottom edge may not pass PricePanelHeight
            // + PRICE_HEIGHT. For example, with PricePanelHeight 1000, Height 600, PRICE_HEIGHT 20
            // and OffsetY 350, the offset becomes 430. Since 430 + 600 = 1030 > 1020, it is set to
            // 1000 - 600 - 20 = 380.
            if (e.Key == Key.Down)
            {
                MainWindow.Workspace.OffsetY += MainWindow.Workspace.PRICE_HEIGHT * 4;
                if (MainWindow.Workspace.OffsetY + MainWindow.Workspace.Height > MainWindow.Workspace.PricePanelHeight + MainWindow.Workspace.PRICE_HEIGHT)
                {
                    MainWindow.Workspace.OffsetY = MainWindow.Workspace.PricePanelHeight - MainWindow.Workspace.Height - MainWindow.Workspace.PRICE_HEIGHT;
                }
                if (MainWindow.Workspace.OffsetY < 2)
                {
                    MainWindow.Workspace.OffsetY = 2;
                }
                this.ReDrawChart();
                AutoMode.Visibility = Visibility.Visible;
                Online_Interactive = false;
                this.KeyMoving.Focus();
            }

            // The paging logic lives in Shift_PageUP and Shift_PageDown. This block only adds the
            // switch out of live mode.
            if (e.Key == Key.PageUp)
            {
                Shift_PageUP();
                AutoMode.Visibility = Visibility.Visible;
                Online_Interactive = false;
            }

            if (e.Key == Key.PageDown || e.Key == Key.Next)
            {
                Shift_PageDown();
                AutoMode.Visibility = Visibility.Visible;
                Online_Interactive = false;
            }

            // Both the main-keyboard and numpad variants of minus and plus are handled, so either
            // key zooms.
            if (e.Key == Key.OemMinus || e.Key == Key.Subtract)
            {
                HZoomDown();
            }

            if (e.Key == Key.OemPlus || e.Key == Key.Add)
            {
                HZoomUp();
            }

            if (e.Key == Key.Divide)
            {
                PressDown();
            }

            if (e.Key == Key.Multiply)
            {
                PressUp();
            }

            if (e.Key == Key.Enter)
            {
                PreDefinedSettings();
            }

            // The digit keys select chart-type list entries. D1 to D9 map to indexes 0 to 8, and
            // D0 maps to index 9.
            if (e.Key == Key.D1)
            {
                ChangeTypeList(0);
            }

            if (e.Key == Key.D2)
            {
                ChangeTypeList(1);
            }

            if (e.Key == Key.D3)
            {
                ChangeTypeList(2);
            }

            if (e.Key == Key.D4)
            {
                ChangeTypeList(3);
            }

            if (e.Key == Key.D5)
            {
                ChangeTypeList(4);
            }

            if (e.Key == Key.D6)
            {
                ChangeTypeList(5);
            }

            if (e.Key == Key.D7)
            {
                ChangeTypeList(6);
            }

            if (e.Key == Key.D8)
            {
                ChangeTypeList(7);
            }

            if (e.Key == Key.D9)
            {
                ChangeTypeList(8);
            }

            if (e.Key == Key.D0)
            {
                ChangeTypeList(9);
            }

            // U and N follow the same pattern as V, D and M: flip the bool, then pass it to the
            // matching indicator method.
            if (e.Key == Key.U)
            {
                MainWindow.Unfinished_Auctions_Show = !MainWindow.Unfinished_Auctions_Show;
                UnfinishedAuction_Indicator_Show(sender);
            }

            if (e.Key == Key.N)
            {
                MainWindow.Alternative_Imbalance_Show = !MainWindow.Alternative_Imbalance_Show;
                Alternative_Imbalance_Indicator_Show(sender);
            }

            // Esc cancels every drawing mode at once, clears the pending object-creation flag and
            // removes the preview image from imgobj.
            if (e.Key == Key.Escape)
            {
              MainWindow.vertline_process = false;
              MainWindow.horzline_process = false;
              MainWindow.destroyline_process = false;
              MainWindow.object_create = false;
              imgobj.Source = null;

            }


        }

        /// <summary>
        /// Every Summary_Show_* and Footer_Show_* method has the same shape. An On value (1) calls
        /// the On handler, and any other value calls the Off handler. The indicators window's click
        /// handlers are called directly with null event args, so they must not read e.
        /// </summary>
        public void Summary_Show_VolumeIndicator(object sender)
        {
            if( indicators != null)
            {
                if (MainWindow.Summary_Volume == 1) { indicators.VolumesOnButton_Click(sender, null); }
                else { indicators.VolumesOffButton_Click(sender, null); }
            }
            else
            {
                // Without the indicators window, the summary panel is rebuilt from the static
                // flags through IndicatorsSummary_Restart.
                IndicatorsSummary_Restart(sender);
            }
        }

        public void Summary_Show_DeltaIndicator(object sender)
        {
            if (indicators != null)
            {
                if (MainWindow.Summary_Delta == 1) { indicators.DeltaOnButton_Click(sender, null); }
                else { indicators.DeltaOffButton_Click(sender, null); }
                
            }
            else
            {
                IndicatorsSummary_Restart(sender);
            }
        }

        public void Summary_Show_CumDeltaIndicator(object sender)
        {
            if (indicators != null)
            {
                if (MainWindow.Summary_CumDelta == 1) { indicators.CumDeltaOnButton_Click(sender, null); }
                else { indicators.CumDeltaOffButton_Click(sender, null); }
            }
            else
            {
                IndicatorsSummary_Restart(sender);
            }
        }

        public void Summary_Show_DeltaMinMaxIndicator(object sender)
        {
            if (indicators != null)
            {
                if (MainWindow.Summary_DeltaMinMax == 1) { indicators.DeltaMinMaxOnButton_Click(sender, null); }
                else { indicators.DeltaMinMaxOffButton_Click(sender, null); }
            }

            else
            {
                IndicatorsSummary_Restart(sender);
            }
        }

        public void Summary_Show_DateIndicator(object sender)
        {
            if (indicators != null)
            {
                if (MainWindow.Summary_Date == 1) { indicators.DateOnButton_Click(sender, null); }
                else { indicators.DateOffButton_Click(sender, null); }
            }

            else
            {
                IndicatorsSummary_Restart(sender);
            }
        }

        public void Summary_Show_TimeIndicator(object sender)
        {
            if (indicators != null)
            {
                if (MainWindow.Summary_Time == 1) { indicators.TimeOnButton_Click(sender, null); }
                else { indicators.TimeOffButton_Click(sender, null); }
            }
            else
            {
                IndicatorsSummary_Restart(sender);
            }
        }

        /// <summary>
        /// The footer variants use the same restart as the summary ones, IndicatorsSummary_Restart,
        /// when the window is null.
        /// </summary>
        public void Footer_Show_VolumeIndicator(object sender)
{
    if (indicators != null)
    {
        if (MainWindow.Footer_Volume == 1) { indicators.Footer_VolumesOnButton_Click(sender, null); }
        else { indicators.Footer_VolumesOffButton_Click(sender, null); }
    }
    else
    {
        IndicatorsSummary_Restart(sender);
    }
}

        public void Footer_Show_VolumeHistIndicator(object sender)
{
    if (indicators != null)
    {
        if (MainWindow.Footer_Volume_Histogram == 1) { indicators.Footer_VolumesHistOnButton_Click(sender, null); }
        else { indicators.Footer_VolumesHistOffButton_Click(sender, null); }
    }
    else
    {
        IndicatorsSummary_Restart(sender);
    }
}

public void Footer_Show_DeltaIndicator(object sender)
{
    if (indicators != null)
    {
        if (MainWindow.Footer_Delta == 1) { indicators.Footer_DeltaOnButton_Click(sender, null); }
        else { indicators.Footer_DeltaOffButton_Click(sender, null); }
    }
    else
    {
        IndicatorsSummary_Restart(sender);
    }
}

        public void Footer_Show_DeltaHistIndicator(object sender)
{
    if (indicators != null)
    {
        if (MainWindow.Footer_Delta_Histogram == 1) { indicators.Footer_DeltaHistOnButton_Click(sender, null); }
        else { indicators.Footer_DeltaHistOffButton_Click(sender, null); }
    }
    else
    {
        IndicatorsSummary_Restart(sender);
    }
}

public void Footer_Show_CumDeltaIndicator(object sender)
{
    if (indicators != null)
    {
        if (MainWindow.Footer_CumDelta == 1) { indicators.Footer_CumDeltaOnButton_Click(sender, null); }
        else { indicators.Footer_CumDeltaOffButton_Click(sender, null); }
    }
    else
    {
        IndicatorsSummary_Restart(sender);
    }
}
        
        public void Footer_Show_CumDeltaHistIndicator(object sender)
{
    if (indicators != null)
    {
        if (MainWindow.Footer_CumDelta_Histogram == 1) { indicators.Footer_CumDeltaHistOnButton_Click(sender, null); }
        else { indicators.Footer_CumDeltaHistOffButton_Click(sender, null); }
    }
    else
    {
        IndicatorsSummary_Restart(sender);
    }
}

public void Footer_Show_DeltaMinMaxIndicator(object sender)
{
    if (indicators != null)
    {
        if (MainWindow.Footer_DeltaMinMax == 1) { indicators.Footer_DeltaMinMaxOnButton_Click(sender, null); }
        else { indicators.Footer_DeltaMinMaxOffButton_Click(sender, null); }
    }
    else
    {
        IndicatorsSummary_Restart(sender);
    }
}

public void Footer_Show_DateIndicator(object sender)
{
    if (indicators != null)
    {
        if (MainWindow.Footer_Date == 1) { indicators.Footer_DateOnButton_Click(sender, null); }
        else { indicators.Footer_DateOffButton_Click(sender, null); }
    }
    else
    {
        IndicatorsSummary_Restart(sender);
    }
}

        public void Footer_Show_TimeIndicator(object sender)
{
    if (indicators != null)
    {
        if (MainWindow.Footer_Time == 1) { indicators.Footer_TimeOnButton_Click(sender, null); }
        else { indicators.Footer_TimeOffButton_Click(sender, null); }
    }
    else
    {
        IndicatorsSummary_Restart(sender);
    }
}

        /// <summary>
        /// With the window open, the current Imbalance_Show_onTheChart value is applied through
        /// ActivateImbalance. Otherwise the imbalance layer is recalculated by the restart.
        /// </summary>
        public void Imbalance_Indicator_Show(object sender)
        {
            if (indicators != null)
            {
                indicators.ActivateImbalance(sender);
            }
            else
            {
                IndicatorsImbalance_Restart(sender);
            }
        }

        public void Alternative_Imbalance_Indicator_Show(object sender)
        {
            if (indicators != null)
            {
                indicators.AltActivateImbalance(sender);
            }
            else
            {
                Alternative_IndicatorsImbalance_Restart(sender);
            }
        }

        public void UnfinishedAuction_Indicator_Show(object sender)
        {
            if (indicators != null)
            {
                indicators.UnfinishedAuction_Activate(sender);
            }
            else
            {
                UnfinishedAuction_Restart(sender);
            }
        }

        /// <summary>
        /// Without the window, the profile is restarted and MarketProfilePoint_Tip is called
        /// afterwards. The same restart-then-tip order is used in DeltaProfile_Indicator_Show,
        /// MarketProfile_Indicator_Show and MarketProfile_Change_Period.
        /// </summary>
        public void VolumeProfile_Indicator_Show(object sender)
        {
            if (indicators != null)
            {
                if (MainWindow.MarketProfile_Show_onTheChart) { indicators.VolumeProfileOnButton_Click(sender, null); }
                else { indicators.VolumeProfileOffButton_Click(sender, null); }
            }
            else
            {
                IndicatorsMarketProfile_Restart(sender);
                MarketProfilePoint_Tip();
            }
        }

        public void DeltaProfile_Indicator_Show(object sender) 
        {
            if (indicators != null)
            {
                if (MainWindow.DeltaProfile_Show_onTheChart) { indicators.DeltaProfileOnButton_Click(sender, null); }
                else { indicators.DeltaProfileOffButton_Click(sender, null); }
            }
            else
            {
                IndicatorsMarketProfile_Restart(sender);
                MarketProfilePoint_Tip();
            }
        }


        /// <summary>
        /// Reads DeltaProfile_Show_onTheChart and calls the delta-profile handlers, the same calls
        /// DeltaProfile_Indicator_Show makes.
        /// </summary>
        public void MarketProfile_Indicator_Show(object sender)
        {
            if (indicators != null)
            {
                if (MainWindow.DeltaProfile_Show_onTheChart) { indicators.DeltaProfileOnButton_Click(sender, null); }
                else { indicators.DeltaProfileOffButton_Click(sender, null); }
            }
            else
            {
                IndicatorsMarketProfile_Restart(sender);
                MarketProfilePoint_Tip();
            }
        }

        /// <summary>
        /// ProfilePeriod values 1 to 4 select day, week, chart or custom. Any other value calls
        /// nothing while the window exists, but still restarts when the window is null.
        /// </summary>
        public void MarketProfile_Change_Period(object sender)
        {
            if (indicators != null)
            {
                if (MainWindow.ProfilePeriod == 1) { indicators.ProfileDayButton_Click(sender, null); }
                if (MainWindow.ProfilePeriod == 2) { indicators.ProfileWeekButton_Click(sender, null); }
                if (MainWindow.ProfilePeriod == 3) { indicators.ProfileChartButton_Click(sender, null); }
                if (MainWindow.ProfilePeriod == 4) { indicators.ProfileCustomButton_Click(sender, null); }
            }
            else
            {
                IndicatorsMarketProfile_Restart(sender);
                MarketProfilePoint_Tip();
            }
        }

        /// <summary>
        /// Source and calculation mode are checked independently, so up to two handlers run. A
        /// Source_Data value of 2 (Both_Options) matches neither source branch, so only the mode
        /// handler is called.
        /// </summary>
        public void Imbalance_Change_Options(object sender)
        {
            if (indicators != null)
            {
                if (MainWindow.Source_Data == 0) { indicators.AskBidRatioButton_Click(sender, null); }
                if (MainWindow.Source_Data == 1) { indicators.ZeroSideButton_Click(sender, null); }
                if (MainWindow.Calculatemode == 0) { indicators.PriceAskEqualBidButton_Click(sender, null); }
                if (MainWindow.Calculatemode == 1) { indicators.PriceAskAboveBidButton_Click(sender, null); }
            }
            else
            {
                IndicatorsImbalance_Restart(sender);
            }
        }

        /// <summary>
        /// Same as Imbalance_Change_Options, but reads the Alternative_* settings and calls the
        /// Alt* handlers, so the two imbalance configurations stay separate.
        /// </summary>
        public void Alternative_Imbalance_Change_Options(object sender)
        {
            if (indicators != null)
            {
                if (MainWindow.Alternative_Source_Data == 0) { indicators.AltAskBidRatioButton_Click(sender, null); }
                if (MainWindow.Alternative_Source_Data == 1) { indicators.AltZeroSideButton_Click(sender, null); }
                if (MainWindow.Alternative_Imbalance_Calculate_Mode == 0) { indicators.AltPriceAskEqualBidButton_Click(sender, null); }
                if (MainWindow.Alternative_Imbalance_Calculate_Mode == 1) { indicators.AltPriceAskAboveBidButton_Click(sender, null); }
            }
            else
            {
                Alternative_IndicatorsImbalance_Restart(sender);
            }
        }

        /// <summary>
        /// Always restarts, whether or not the indicators window exists.
        /// </summary>
        public void UnfinishedAuction_Change_Options(object sender)
        {
            UnfinishedAuction_Restart(sender);
        }
        

        /// <summary>
        /// Each alignment value is a distinct power of two, so values can be combined with |; for
        /// example, TA_CENTER | TA_VCENTER gives 24.
        /// </summary>
        private const int TA_LEFT = 1;
        private const int TA_TOP = 4;
        private const int TA_CENTER = 8;
        private const int TA_RIGHT = 2;
        private const int TA_VCENTER = 16;
        private const int COLOR_FORMAT_XRGB_NOALPHA = 8;
        private const int COLOR_FORMAT_ARGB_RAW = 16;
        private const Int32 FW_REGULAR = 0;
        private const Int32 FW_BOLD = 1;

        // Object Variables
        // Static - because of one instance need
        
        public static Authorizer authorizer;
        public static About aboutWindow;
        /// <summary>
        /// All the *_Show and *_Change methods above branch on whether this static reference is
        /// null.
        /// </summary>
        public static Indicators indicators;
        public static Navigation navigation;

        //Clusters
        // Test Imbalance
        public int imbalance_ask = 0;
        public int imbalance_bid = 0;

        // Alternative Imbalance
        public int alt_imbalance_ask = 0;
        public int alt_imbalance_bid = 0;

        // UA Value
        public int ua_ask = 0;
        public int ua_bid = 0;

        // Settings
        private int PriceWidth = 100;
        private int ForceRoundIncomingPrice = 1;

        // Static - because Clusters need for all cs files
        public static Cluster[] Clusters;
        public static Cluster LastMinute;
        public static Cluster MarketProfile;
        public static Cluster LastLoadedProfile;
        public static long[] opentimeIdx;

        public static int[] clustersIdx;

        // Custom objects
        public static CustomObjects[] MyObjects;
        public static CustomObjects BuildingObject = new CustomObjects();

        /// <summary>
        /// Starts at 0. The DigitsAfterComa field initializer runs when the window is constructed
        /// and uses whichever of ticksize and Cluster_tick is smaller. If ticksize is still 0 at
        /// that moment and Cluster_tick is positive, 0 is passed to Fullstring. Later changes to
        /// ticksize do not update that field.
        /// </summary>
        public static double ticksize = 0;
        /// <summary>
        /// These values match what Imbalance_Change_Options compares Calculatemode against.
        /// </summary>
        public const int Ask_Equal_Bid = 0;
        public const int Ask_Above_Bid = 1;

        /// <summary>
        /// These values match the Source_Data checks in Imbalance_Change_Options.
        /// </summary>
        public const int AskBid_Ratio = 0;
        public const int Zero_Side = 1;
        public const int Both_Options = 2;

        private double CURRENT_PRICE = 0;
        private int GMT = 0;


        // Attach to Bitmap
        private int VolumeProfile_ActualWidth = 0;
        private int DeltaProfile_ActualWidth = 0;

        private DateTime MP_startdate = new DateTime();
        private DateTime MP_stopdate = new DateTime();


        /// <summary>
        /// The Summary_* and Footer_* flags are compared against On (1) by the Show methods.
        /// </summary>
        public const int Off = 0;
        public const int On = 1;
        
        // Summary (top) Indicators Y Positions
        private int TimeIndicator_Yposition = 0;
        private int DateIndicator_Yposition = 0;
        private int VolumeIndicator_Yposition = 0;
        private int DeltaIndicator_Yposition = 0;
        private int CumDeltaIndicator_Yposition = 0;
        private int MinMaxIndicator_Yposition = 0;

        // Summary (top) Indicators Height
        private int CumDeltaIndicator_Height = 0;
        private int MinMaxIndicator_Height = 0;


        // Font parameters for draw method
        private Typeface CalibriBold = new Typeface("Calibri");
        private Typeface CalibriNormal = new Typeface("Calibri");
        private Typeface CalibriLightBold = new Typeface("Calibri Light");
        private Typeface CalibriLightNormal = new Typeface("Calibri Light");

        // static - because MAINFORM needed
        public static ChartTypeStruct CurrentChartType = new ChartTypeStruct();
        public static ChartTypeStruct PreviousChartType = new ChartTypeStruct();


        public WriteableBitmap ClusterGeneratedBitmap;

        
        public WriteableBitmap TimeGeneratedBitmap;
        /// <summary>
        /// A default-constructed CancellationToken can never be cancelled, so code that observes
        /// these tokens runs to completion unless the fields are replaced with tokens from a
        /// CancellationTokenSource.
        /// </summary>
        public static CancellationToken token = new CancellationToken();
        public static CancellationToken Footprinttoken = new CancellationToken();

        public int evralor_clientid = 0;
        

        // -- Footer Indicators
        public FooterIndicatorsStruct[] FooterIndicator = new FooterIndicatorsStruct[10];
        /// <summary>
        /// Footer indicators render into their own bitmap, separate from ClusterGeneratedBitmap and
        /// TimeGeneratedBitmap.
        /// </summary>
        public WriteableBitmap FooterIndicatorGeneratedBitmap;

        // Footer Positions
        private int Footer_VolumeIndicator_Yposition = 0;
        /// <summary>
        /// Each footer Y position starts at 0, as do the summary Y positions.
        /// </summary>
        private int Footer_VolumeHistogram_Yposition = 0;
        private int Footer_DeltaIndicator_Yposition = 0;
        private int Footer_DeltaHistogram_Yposition = 0;
        private int Footer_CumDeltaIndicator_Yposition = 0;
        private int Footer_CumDeltaHistogram_Yposition = 0;
        private int Footer_MinMaxIndicator_Yposition = 0;
        private int Footer_DateIndicator_Yposition = 0;
        private int Footer_TimeIndicator_Yposition = 0;

        // Footers Height
        private int Footer_VolumeIndicator_Height = 0;
        /// <summary>
        /// The footer heights start at 0, like the summary heights.
        /// </summary>
        private int Footer_DeltaIndicator_Height = 0;
        private int Footer_CumDeltaIndicator_Height = 0;
        private int Footer_MinMaxIndicator_Height = 0;
        private int Footer_DateIndicator_Height = 0;
        private int Footer_TimeIndicator_Height = 0;



    }
}
