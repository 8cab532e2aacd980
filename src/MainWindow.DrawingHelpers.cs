/*
 * Changes the chart's zoom and price-step settings and re-centres the view, and supplies small
 * drawing, color, array, string and number helpers. Each zoom method first finds the bar at the
 * centre of the view, or the bar at index IDX when following live. It then changes one Workspace
 * setting and recomputes the pixel sizes from it. With an IDX of -1 it stops there; otherwise it
 * regenerates clusters 0..IDX and moves OffsetX and OffsetY so that bar's close sits in the middle
 * before redrawing. Colors travel as packed uint values (alpha, red, green, blue from high byte to
 * low), which the drawing helpers turn into WPF brushes for a DrawingContext.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using Microsoft.Win32;
using Xceed.Wpf.Toolkit;
using Color = System.Windows.Media.Color;
using Path = System.IO.Path;


namespace SolreRa
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Despite its name, this lowers Workspace.TickMultiplier, so each price row covers fewer
        /// ticks, then recomputes ticksize, rebuilds and re-centres. With use_current true the
        /// multiplier is left as it is and only the rebuild and re-centring run.
        /// </summary>
        public void PressUp(bool use_current = false)
    {
        if (Workspace.TickMultiplier > 0)
        {
            if (!use_current)
            {
              
                    // The steps can chain in one call: from 150 the first branch takes 50 (to
                    // 100), and since 100 is still above 30 the second takes 10, giving 90. From
                    // 31 it goes to 21, and from 30 to 29. The multiplier never goes below 1 here.
                    if (Workspace.TickMultiplier > 1)
                    {
                        if (Workspace.TickMultiplier > 100)
                        {
                            Workspace.TickMultiplier -= 50;
                        }
                        if (Workspace.TickMultiplier > 30)
                        {
                            Workspace.TickMultiplier -= 10;
                        }
                        else
                        {
                            Workspace.TickMultiplier--;
                        }
                    }

               
            }
            
          
            
                // b4 is the bar under the horizontal centre of the view, taken with the old sizes
                // so the same bar can be re-centred afterwards. Example: OffsetX 1000, Width 800,
                // bar width 20 gives (1000 + 400) / 20 = 70.
                int b4 = 0;
                if (IDX != -1)
                {

                    b4 = (Workspace.OffsetX + Workspace.Width / 2) / Workspace.BAR_CLUSTER_WIDTH;
                    // When the bar at IDX has its left edge strictly inside the view and
                    // Online_Interactive is set, the view follows that bar instead of the centre
                    // bar. The next line keeps b4 from pointing past IDX.
                    if (Workspace.OffsetX < (IDX) * Workspace.BAR_CLUSTER_WIDTH && Workspace.OffsetX + Workspace.Width > (IDX) * Workspace.BAR_CLUSTER_WIDTH && Online_Interactive == true) b4 = IDX;
                    if (b4 > IDX) b4 = IDX;

                }


                // The label is updated before the guards below, so it shows the new multiplier
                // even when no rebuild happens.
                if (TickMultiplier_Label != null) TickMultiplier_Label.Content = "Tick x " + Workspace.TickMultiplier.ToString();



            if (Workspace.PRICE_HEIGHT == 0) return;

            // ticksize is tested before it is recomputed two lines down; it is the divisor in the
            // OffsetY step.
            if (ticksize == 0.0) { return; }

            if (IDX == -1) return;
            
            
            // Rounding to DigitsAfterComa drops floating-point noise from the product; for
            // example, TickSize 0.25 times multiplier 4 gives 1.0.
            ticksize = NormalizeDouble(Workspace.TickSize * Workspace.TickMultiplier, DigitsAfterComa);

               
              
                    RegenerateClusters(0, IDX);
                    RecalculateMarketProfile();
                    DrawBG();
                    PricePanel(1);
             
                

                // Re-centres on bar b4 with the current bar width. Example: b4 70, bar width 20,
                // Width 800 gives 1400 - 400 = 1000.
                Workspace.OffsetX = b4 * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width / 2;

                // Past the bar at IDX, the view is set to centre on that bar. A result below zero,
                // from either line, is raised to 0; for example, b4 10 gives 200 - 400 = -200,
                // which becomes 0.
                if (Workspace.OffsetX > IDX * Workspace.BAR_CLUSTER_WIDTH) Workspace.OffsetX = IDX * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width / 2;
                if (Workspace.OffsetX < 0) Workspace.OffsetX = 0;

                // OffsetY puts the close of bar b4 at mid-height: tick rows from HighestPrice down
                // to the close, times row height, minus half the view. Example: 100.50 - 100.00
                // with ticksize 0.25 is 2 rows; with PRICE_HEIGHT 14 and Height 600 this gives 28
                // - 300 = -272. It is not clamped.
                Workspace.OffsetY = (int)(Workspace.PRICE_HEIGHT * (MathRound(NormalizeDouble(Workspace.HighestPrice - MainWindow.Clusters[ClusterINDEX(b4)].close, DigitsAfterComa) / MainWindow.ticksize)) - Workspace.Height / 2);

                ReDrawChart(1);

                // Once the view is not on the bar at IDX, AutoMode is shown and Online_Interactive
                // is cleared, so later calls stop snapping b4 to that bar.
                if (b4 != IDX)
                {
                    AutoMode.Visibility = Visibility.Visible;

                    Online_Interactive = false;
                }
            }
        }

        /// <summary>
        /// Narrows bars by one zoom step, down to a minimum of 1. Unlike the other zoom methods, it
        /// has no use_current option.
        /// </summary>
        public void HZoomDown()
        {
            if (Workspace.HorizontZoom > 1)
        {

                int b4 = 0;
                if (IDX != -1)
                {

                    b4 = (Workspace.OffsetX + Workspace.Width / 2) / Workspace.BAR_CLUSTER_WIDTH;
                    if (Workspace.OffsetX < (IDX) * Workspace.BAR_CLUSTER_WIDTH && Workspace.OffsetX + Workspace.Width > (IDX) * Workspace.BAR_CLUSTER_WIDTH && Online_Interactive == true) b4 = IDX;
                    if (b4 > IDX) b4 = IDX;

                }


                // Above 30 the step is 10, otherwise 1, so 40 goes to 30 and 30 goes to 29,
                // mirroring HZoomUp.
                if (Workspace.HorizontZoom > 30)
                {
                    Workspace.HorizontZoom -= 10;
                }
                else
                {
                    Workspace.HorizontZoom--;
                }



                // Bar width grows by 2 pixels per zoom step for each cell. At zoom 20 it is
                // DEFAULT_BAR_CLUSTER_WIDTH times the cell count; at 17 it is
                // (DEFAULT_BAR_CLUSTER_WIDTH - 6) times that count.
                Workspace.BAR_CLUSTER_WIDTH = ((DEFAULT_BAR_CLUSTER_WIDTH - ((20 - Workspace.HorizontZoom) * 2)) * ChartTypeMultiplier());

                if (WidthLevel_Label != null) WidthLevel_Label.Content = Workspace.HorizontZoom.ToString();

                // With an IDX of -1 only the zoom, width and label change; offsets stay as they
                // were.
                if (IDX == -1) return;


                RegenerateClusters(0, IDX);
                Workspace.OffsetX = b4 * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width / 2;

                if (Workspace.OffsetX > IDX * Workspace.BAR_CLUSTER_WIDTH) Workspace.OffsetX = IDX * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width / 2;
                if (Workspace.OffsetX < 0) Workspace.OffsetX = 0;
                
                Workspace.OffsetY = (int)(Workspace.PRICE_HEIGHT * (MathRound(NormalizeDouble(Workspace.HighestPrice - MainWindow.Clusters[ClusterINDEX(b4)].close, DigitsAfterComa) / MainWindow.ticksize)) - Workspace.Height / 2);


                DrawBG();
                ResizeWorkspace(1);

                if (b4 != IDX)
                {
                    AutoMode.Visibility = Visibility.Visible;

                    Online_Interactive = false;
                }
            }
        }

        /// <summary>
        /// Widens bars up to zoom 120. At 120 the outer test still passes while the inner one does
        /// not, so the call only rebuilds and re-centres, as with use_current.
        /// </summary>
        public void HZoomUp(bool use_current = false)
    {
        if (Workspace.HorizontZoom <= 120)
        {

                int b4 = 0;
                if (IDX != -1)
                {

                    b4 = (Workspace.OffsetX + Workspace.Width / 2) / Workspace.BAR_CLUSTER_WIDTH;
                    if (Workspace.OffsetX < (IDX) * Workspace.BAR_CLUSTER_WIDTH && Workspace.OffsetX + Workspace.Width > (IDX) * Workspace.BAR_CLUSTER_WIDTH && Online_Interactive == true) b4 = IDX;
                    if (b4 > IDX) b4 = IDX;

                }

            if (!use_current)
            {
                // Steps of 1 up to 30, then steps of 10: 29 goes to 30, 30 goes to 40, and so on
                // until 120.
                if (Workspace.HorizontZoom < 120)
                {
                    if (Workspace.HorizontZoom >= 30)
                    {
                        Workspace.HorizontZoom += 10;
                    }
                    else
                    {
                        Workspace.HorizontZoom++;
                    }
                }
            }
           


            // Same width formula as HZoomDown; at zoom 120 the width is (DEFAULT_BAR_CLUSTER_WIDTH
            // + 200) times the cell count.
            Workspace.BAR_CLUSTER_WIDTH = ((DEFAULT_BAR_CLUSTER_WIDTH - ((20 - Workspace.HorizontZoom) * 2)) * ChartTypeMultiplier());

  

            if (WidthLevel_Label != null) WidthLevel_Label.Content = Workspace.HorizontZoom.ToString();

            if (IDX == -1) return;

           

            RegenerateClusters(0, IDX);
                Workspace.OffsetX = b4 * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width / 2;

                if (Workspace.OffsetX > IDX * Workspace.BAR_CLUSTER_WIDTH) Workspace.OffsetX = IDX * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width / 2;
                if (Workspace.OffsetX < 0) Workspace.OffsetX = 0;

                Workspace.OffsetY = (int)(Workspace.PRICE_HEIGHT * (MathRound(NormalizeDouble(Workspace.HighestPrice - MainWindow.Clusters[ClusterINDEX(b4)].close, DigitsAfterComa) / MainWindow.ticksize)) - Workspace.Height / 2);

                DrawBG();
                ResizeWorkspace(1);
                if (b4 != IDX)
                {
                    AutoMode.Visibility = Visibility.Visible;

                    Online_Interactive = false;
                }
            }
    }

    /// <summary>
    /// Makes price rows taller, up to zoom 60. As with HZoomUp, the top value and use_current both
    /// lead to a rebuild without a change.
    /// </summary>
    public void VZoomUp(bool use_current = false)
    {



        if (Workspace.VerticalZoom <= 60)
        {

                int b4 = 0;
                if (IDX != -1)
                {

                    b4 = (Workspace.OffsetX + Workspace.Width / 2) / Workspace.BAR_CLUSTER_WIDTH;
                    if (Workspace.OffsetX < (IDX) * Workspace.BAR_CLUSTER_WIDTH && Workspace.OffsetX + Workspace.Width > (IDX) * Workspace.BAR_CLUSTER_WIDTH && Online_Interactive == true) b4 = IDX;
                    if (b4 > IDX) b4 = IDX;

                }

            if (!use_current)
            {


                // Steps of 1 up to 30, then 10: 30 goes to 40, then 50, then 60.
                if (Workspace.VerticalZoom < 60)
                {
                    if (Workspace.VerticalZoom >= 30)
                    {
                        Workspace.VerticalZoom += 10;
                    }
                    else
                    {
                        Workspace.VerticalZoom++;
                    }
                }
            }


                
                {
                    // Row height changes by 2 pixels per step around zoom 7, which gives
                    // DEFAULT_PRICE_HEIGHT. Zoom 6 gives 2 less, and zoom 60 gives 106 more.
                    Workspace.PRICE_HEIGHT = DEFAULT_PRICE_HEIGHT - ((7 - Workspace.VerticalZoom) * 2);

                    if (HeightLevel_Label != null) HeightLevel_Label.Content = Workspace.VerticalZoom.ToString();

                    // This return sits inside the block, after the height and label are set, so
                    // with an IDX of -1 the offsets below are not touched.
                    if (IDX == -1) return;

                    RegenerateClusters(0, IDX);

                    DrawBG();
                    PricePanel(1);
                }

                Workspace.OffsetX = b4 * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width / 2;

                if (Workspace.OffsetX > IDX * Workspace.BAR_CLUSTER_WIDTH) Workspace.OffsetX = IDX * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width / 2;
                if (Workspace.OffsetX < 0) Workspace.OffsetX = 0;

                Workspace.OffsetY = (int)(Workspace.PRICE_HEIGHT * (MathRound(NormalizeDouble(Workspace.HighestPrice - MainWindow.Clusters[ClusterINDEX(b4)].close, DigitsAfterComa) / MainWindow.ticksize)) - Workspace.Height / 2);

                ResizeWorkspace(1);

                if (b4 != IDX)
                {
                    AutoMode.Visibility = Visibility.Visible;

                    Online_Interactive = false;
                }
            }
    }

    /// <summary>
    /// Makes price rows shorter, down to zoom 1. Above 30 the step is 10, so 40 goes to 30 and 30
    /// goes to 29.
    /// </summary>
    public void VZoomDown(bool use_current = false)
    {


     

        if (Workspace.VerticalZoom > 1)
        {
                int b4 = 0;
                if (IDX != -1)
                {

                    b4 = (Workspace.OffsetX + Workspace.Width / 2) / Workspace.BAR_CLUSTER_WIDTH;
                    if (Workspace.OffsetX < (IDX) * Workspace.BAR_CLUSTER_WIDTH && Workspace.OffsetX + Workspace.Width > (IDX) * Workspace.BAR_CLUSTER_WIDTH && Online_Interactive == true) b4 = IDX;
                    if (b4 > IDX) b4 = IDX;

                }


                if (!use_current)
                {
                    if (Workspace.VerticalZoom > 30)
                    {
                        Workspace.VerticalZoom -= 10;
                    }
                    else
                    {
                        Workspace.VerticalZoom--;
                    }
                }


                
                 
                    
                    // Same row-height formula as VZoomUp.
                    Workspace.PRICE_HEIGHT = DEFAULT_PRICE_HEIGHT - ((7 - Workspace.VerticalZoom) * 2);

                    if (HeightLevel_Label != null) HeightLevel_Label.Content = Workspace.VerticalZoom.ToString();
                   
                    if (IDX == -1) return;

                    RegenerateClusters(0, IDX);
                    DrawBG();
                    PricePanel(1);

                
                Workspace.OffsetX = b4 * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width / 2;

                if (Workspace.OffsetX > IDX * Workspace.BAR_CLUSTER_WIDTH) Workspace.OffsetX = IDX * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width / 2;
                if (Workspace.OffsetX < 0) Workspace.OffsetX = 0;

                Workspace.OffsetY = (int)(Workspace.PRICE_HEIGHT * (MathRound(NormalizeDouble(Workspace.HighestPrice - MainWindow.Clusters[ClusterINDEX(b4)].close, DigitsAfterComa) / MainWindow.ticksize)) - Workspace.Height / 2);

                ResizeWorkspace(1);

                if (b4 != IDX)
                {
                    AutoMode.Visibility = Visibility.Visible;

                    Online_Interactive = false;
                }
            }
    }

    /// <summary>
    /// Applies one of six fixed zoom and font presets, then advances PreDefined_Mode so the next
    /// call applies the next preset. With no bars it returns before the mode advances.
    /// </summary>
    public void PreDefinedSettings()
    {
         if (IDX < 0) return;


        int b4 = (Workspace.OffsetX + Workspace.Width / 2) / Workspace.BAR_CLUSTER_WIDTH;
        if (Workspace.OffsetX < (IDX) * Workspace.BAR_CLUSTER_WIDTH && Workspace.OffsetX + Workspace.Width > (IDX) * Workspace.BAR_CLUSTER_WIDTH && Online_Interactive == true) b4 = IDX;
        if (b4 > IDX) b4 = IDX;

        // The centre bar's close is read before the sizes change and is used for OffsetY at the
        // end.
        var the_price = MainWindow.Clusters[ClusterINDEX(b4)].close;



        // Each preset value matches one block only, so the order of the tests does not matter.
        // Mode 0, for example, gives bar width (DEFAULT_BAR_CLUSTER_WIDTH - 6) times the cell
        // count and row height DEFAULT_PRICE_HEIGHT - 2. A mode outside 0..5 changes no sizes but
        // still advances.
        if (PreDefined_Mode == 0)
        {

            Workspace.HorizontZoom = 17;
            Workspace.VerticalZoom = 6;
            Workspace.FontSize = 13;

            Workspace.BAR_CLUSTER_WIDTH = ((DEFAULT_BAR_CLUSTER_WIDTH - ((20 - Workspace.HorizontZoom) * 2)) * ChartTypeMultiplier());
            Workspace.PRICE_HEIGHT = DEFAULT_PRICE_HEIGHT - ((7 - Workspace.VerticalZoom) * 2);
        }
        if (PreDefined_Mode == 2)
        {
            Workspace.HorizontZoom = 13;
            Workspace.VerticalZoom = 4;
            Workspace.FontSize = 11;
            Workspace.BAR_CLUSTER_WIDTH = ((DEFAULT_BAR_CLUSTER_WIDTH - ((20 - Workspace.HorizontZoom) * 2)) * ChartTypeMultiplier());
            Workspace.PRICE_HEIGHT = DEFAULT_PRICE_HEIGHT - ((7 - Workspace.VerticalZoom) * 2);

        }

        if (PreDefined_Mode == 1)
        {

            Workspace.HorizontZoom = 15;
            Workspace.VerticalZoom = 5;
            Workspace.FontSize = 12;
            Workspace.BAR_CLUSTER_WIDTH = ((DEFAULT_BAR_CLUSTER_WIDTH - ((20 - Workspace.HorizontZoom) * 2)) * ChartTypeMultiplier());
            Workspace.PRICE_HEIGHT = DEFAULT_PRICE_HEIGHT - ((7 - Workspace.VerticalZoom) * 2);

        }

        if (PreDefined_Mode == 5)
        {

            Workspace.HorizontZoom = 20;
            Workspace.VerticalZoom = 7;
            Workspace.FontSize = 12;
            Workspace.BAR_CLUSTER_WIDTH = ((DEFAULT_BAR_CLUSTER_WIDTH - ((20 - Workspace.HorizontZoom) * 2)) * ChartTypeMultiplier());
            Workspace.PRICE_HEIGHT = DEFAULT_PRICE_HEIGHT - ((7 - Workspace.VerticalZoom) * 2);

        }

        if (PreDefined_Mode == 4)
        {

            Workspace.HorizontZoom = 8;
            Workspace.VerticalZoom = 3;
            Workspace.FontSize = 12;
            Workspace.BAR_CLUSTER_WIDTH = ((DEFAULT_BAR_CLUSTER_WIDTH - ((20 - Workspace.HorizontZoom) * 2)) * ChartTypeMultiplier());
            Workspace.PRICE_HEIGHT = DEFAULT_PRICE_HEIGHT - ((7 - Workspace.VerticalZoom) * 2);

        }

        if (PreDefined_Mode == 3)
        {

            Workspace.HorizontZoom = 10;
            Workspace.VerticalZoom = 4;
            Workspace.FontSize = 11;
            Workspace.BAR_CLUSTER_WIDTH = ((DEFAULT_BAR_CLUSTER_WIDTH - ((20 - Workspace.HorizontZoom) * 2)) * ChartTypeMultiplier());
            Workspace.PRICE_HEIGHT = DEFAULT_PRICE_HEIGHT - ((7 - Workspace.VerticalZoom) * 2);

        }

        if (WidthLevel_Label != null) WidthLevel_Label.Content = Workspace.HorizontZoom.ToString();

        if (HeightLevel_Label != null) HeightLevel_Label.Content = Workspace.VerticalZoom.ToString();

        if (FontLevel_Label != null) FontLevel_Label.Content = Workspace.FontSize.ToString();

        RegenerateClusters(0, IDX);

        Workspace.OffsetX = b4 * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width / 2;

        if (Workspace.OffsetX > IDX * Workspace.BAR_CLUSTER_WIDTH) Workspace.OffsetX = IDX * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width / 2;
        if (Workspace.OffsetX < 0) Workspace.OffsetX = 0;
        DrawBG();
        PricePanel(1);
        
        // Unlike the zoom methods, one ticksize is added before dividing, which moves the close
        // one row lower. Example: 0.50 plus 0.25 with ticksize 0.25 is 3 rows instead of 2.
        Workspace.OffsetY = (int)(Workspace.PRICE_HEIGHT * (MathRound(NormalizeDouble(Workspace.HighestPrice - the_price + ticksize, DigitsAfterComa) / ticksize)) - Workspace.Height / 2);

        ReDrawChart(1);

        if (b4 != IDX)
        {
            AutoMode.Visibility = Visibility.Visible;

            Online_Interactive = false;
        }

        // Wraps after the sixth preset: 5 becomes 0.
        PreDefined_Mode = (PreDefined_Mode + 1) % 6;
    }



    /// <summary>
    /// Bar widths are scaled by this count of cells per bar in every width formula above.
    /// </summary>
    public int ChartTypeMultiplier()
    {
        return CurrentChartType.number_of_cells;        
    }


    public int Period_To_Minutes()
    {


        return 0;
    }



    /// <summary>
    /// The getters below read the layout 0xAARRGGBB: alpha in bits 24-31, red in 16-23, green in
    /// 8-15 and blue in 0-7.
    /// </summary>
    public void Color_ToRGB(uint aColor, ref uint aR, ref uint aG, ref uint aB)
    {
        aR = Color_GetR(aColor);
        aG = Color_GetG(aColor);
        aB = Color_GetB(aColor);
    }



    public uint Color_GetB(uint aColor)
    {
        return (aColor & 0x000000FF);
    }



    public uint Color_GetG(uint aColor)
    {
        return ((aColor & 0x0000FF00) >> 8);
    }



    public uint Color_GetR(uint aColor)
    {
        return ((aColor & 0x00FF0000) >> 16);
    }
    public uint Color_GetA(uint aColor)
    {
        return ((aColor & 0xFF000000) >> 24);
    }

    /// <summary>
    /// The first argument lands in the low byte, which Color_GetB reads, and the third in bits
    /// 16-23, read by Color_GetR. Example: RGBToColor(0x11, 0x22, 0x33) gives 0x332211 with alpha
    /// 0.
    /// </summary>
    public uint RGBToColor(uint aR, uint aG, uint aB)
    {

        return (((aB << 8) | aG) << 8) | aR;

    }



    /// <summary>
    /// Blends linearly from Color1 at the smaller of start_value and stop_value to Color2 at the
    /// larger, whichever order they are passed in.
    /// </summary>
    public uint find_gradient_color(uint Color1, uint Color2, int start_value, int stop_value, int cur_value)
    {
        int cur_R = 0;
        int cur_G = 0;
        int cur_B = 0;
        int s;
        int f;
        int subt_r;
        int subt_g;
        int subt_b;      


        s = start_value;
        if (stop_value < s) s = stop_value;

        f = stop_value;
        if (start_value > stop_value) f = start_value;





        double fs = Math.Abs(f - s);

        // Only the upper end is clamped; a value below s extrapolates beyond Color1, and the
        // clamps further down keep each channel within 0..255.
        if (cur_value > f)
        {
            cur_value = f;
        }

       
            subt_r=(int)Color_GetR(Color1) - (int)Color_GetR(Color2);
        subt_g = (int)Color_GetG(Color1) - (int)Color_GetG(Color2);
        subt_b = (int)Color_GetB(Color1) - (int)Color_GetB(Color2);


        // When start and stop are equal, the channels stay 0.
        if (fs > 0)
        {
            // Example for red: Color1 200, Color2 100, s 0, f 10, cur_value 5 gives 200 - 100 * 5
            // / 10 = 150. Convert.ToInt32 rounds halves to even.
            cur_R = (int)Color_GetR(Color1) - Convert.ToInt32((subt_r * (cur_value - s)) / fs);
            cur_G = (int)Color_GetG(Color1) - Convert.ToInt32((subt_g * (cur_value - s)) / fs);
            cur_B = (int)Color_GetB(Color1) - Convert.ToInt32((subt_b * (cur_value - s)) / fs);
        }

        if (cur_R < 0) { cur_R = 0; }
        if (cur_G < 0) { cur_G = 0; }
        if (cur_B < 0) { cur_B = 0; }

        if (cur_R > 255) { cur_R = 255; }
        if (cur_G > 255) { cur_G = 255; }
        if (cur_B > 255) { cur_B = 255; }



        // The channels are passed in reverse, so cur_R lands in bits 16-23 and cur_B in the low
        // byte, matching the getters.
        uint ccar = RGBToColor((uint)cur_B, (uint)cur_G, (uint)cur_R);
        ccar = Color_ToARGB(ccar, 255);
        return ccar;
    }


    /// <summary>
    /// Packs into the same 0xAARRGGBB layout the getters read.
    /// </summary>
    public static uint ARGB(byte a, byte r, byte g, byte b)
    {
        return (Convert.ToUInt32((uint)a << 24 | (uint)r << 16 | (uint)g << 8 | (uint)b));
    }
    /// <summary>
    /// Draws a line as a filled rectangle spanning both endpoints inclusively, so horizontal and
    /// vertical lines come out 1 pixel thick. Example: x from 5 to 2 on one row gives a rectangle
    /// at x 2 that is 4 pixels wide.
    /// </summary>
    public void Line(ref DrawingContext dc, int x1, int y1, int x2, int y2, UInt32 clr)
    {
        SolidColorBrush brush = new SolidColorBrush(Color.FromArgb((byte)Color_GetA(clr), (byte)Color_GetR(clr), (byte)Color_GetG(clr), ((byte)Color_GetB(clr))));


        dc.DrawRectangle(brush, null, new Rect(x1 < x2 ? x1 : x2, y1 < y2 ? y1 : y2, (MathAbs(x2 - x1) + 1), (MathAbs(y2 - y1) + 1)));

    }
    /// <summary>
    /// These overloads ignore img_width and img_height and pass straight to Line.
    /// </summary>
    public void LineHorizontal(ref DrawingContext dc, int x1, int y1, int x2, int y, UInt32 clr, int img_width = 0, int img_height = 0)
    {
        Line(ref dc, x1, y1, x2, y, clr);
    }
    public void LineVertical(ref DrawingContext dc, int x1, int y1, int x2, int y, UInt32 clr, int img_width = 0, int img_height = 0)
    {
        Line(ref dc, x1, y1, x2, y, clr);
    }

    /// <summary>
    /// Draws a dotted horizontal or vertical line with a dashed pen. A diagonal draws nothing, and
    /// a single point passes both tests and is drawn twice.
    /// </summary>
    public void LineDot(ref DrawingContext dc, int x1, int y1, int x2, int y2, UInt32 clr)
    {

        Pen pen = new Pen(new SolidColorBrush(Color.FromArgb((byte)Color_GetA(clr), (byte)Color_GetR(clr), (byte)Color_GetG(clr), (byte)Color_GetB(clr))), 1);
        // WPF dash lengths are multiples of the pen thickness, so near-zero dashes with gaps of 2
        // give single dots about 2 pixels apart, starting at offset 10.
        pen.DashStyle = new DashStyle(new double[] { 0.02, 2, 0.04, 2, 0.01, 2, 0.03, 2 }, 10);
        pen.Thickness = 1;


        // The 0.5 offset puts the 1-pixel stroke on a pixel centre, so it covers one row instead
        // of blurring across two. The horizontal end is extended by 1 to include the last pixel.
        if (y1 == y2)
            dc.DrawLine(pen, new Point(x1, y1 + 0.5), new Point(x2 + 1, y2 + 0.5));
        if (x1 == x2)
            dc.DrawLine(pen, new Point(x1 + 0.5, y1), new Point(x2 + 0.5, y2));
        pen.Freeze();
    }


    /// <summary>
    /// Draws a 1-pixel dot on every other row between y1 and y2 in either order. Example: 8 to 3
    /// gives dots at 3, 5 and 7.
    /// </summary>
    public void LineVerticalDot(ref DrawingContext dc, int x1, int y1, int y2, UInt32 clr)

    {
        SolidColorBrush brush = new SolidColorBrush(Color.FromArgb((byte)Color_GetA(clr), (byte)Color_GetR(clr), (byte)Color_GetG(clr), ((byte)Color_GetB(clr))));

        int s;
        int f;
        s = y1;
        if (y2 < s) s = y2;
        f = y2;
        if (y1 > y2) f = y1;
        for (int y = s; y <= f; y += 2)
            dc.DrawRectangle(brush, null, new Rect(x1, y, 1, 1));
    }



    /// <summary>
    /// Fills the inclusive rectangle between both corners, given in any order.
    /// </summary>
    public void FillRectangle(ref DrawingContext dc, int x1, int y1, int x2, int y2, UInt32 clr)
    
    {
        Color pColor = new Color();

        pColor.B = (byte)Color_GetB(clr);
        pColor.G = (byte)Color_GetG(clr);
        pColor.R = (byte)Color_GetR(clr);
        pColor.A = (byte)Color_GetA(clr);

        
        dc.DrawRectangle(brush: new SolidColorBrush(pColor), pen: null, rectangle: new Rect(x1 < x2?x1:x2, y1 < y2?y1:y2, (MathAbs(x2 - x1) + 1), (MathAbs(y2 - y1) + 1)));
    }
    /// <summary>
    /// The four edges overlap at the corners, so with a translucent color the corners are covered
    /// twice.
    /// </summary>
    public void Rectangle(ref DrawingContext dc, int x1, int y1, int x2, int y2, UInt32 clr)
    {

        Line(ref dc, x1, y1, x2, y1, clr);
        Line(ref dc, x2, y1, x2, y2, clr);
        Line(ref dc, x2, y2, x1, y2, clr);
        Line(ref dc, x1, y2, x1, y1, clr);



    }

    public void LineHorizontal(ref uint[] img, int x1, int y1, int x2,int y, UInt32 clr, int img_width, int img_height)
    {
        
    }

    public void LineVertical(ref uint[] img, int x, int y1, int x2, int y2, UInt32 clr, int img_width, int img_height)
    {
     

       
    }


    /// <summary>
    /// Sorts the first count keys in ascending order and moves each value to its key's new
    /// position. Example: keys [30, 10, 20] with values [a, b, c] become [10, 20, 30] with [b, c,
    /// a]. count must not exceed either array's length, or Array.Copy throws.
    /// </summary>
    public void SortDictionary(ref long[] keys, ref int[] values, int count)
    {
        long[] keys1 = new long[1];
        int[] values1 = new int[1];



        // The copies keep the original pairing while keys is sorted in place; each later lookup is
        // a linear search, so the loop costs count squared.
        Array.Resize(ref  keys1, keys.Count());
        Array.Resize(ref values1, values.Count());


        Array.Copy(keys, keys1, count);
        Array.Copy(values, values1, count);

       
       Array.Sort(keys, 0, count);


        for (int i = 0; i < count; ++i)
        {
            int j = 0;
            for (; j < count; ++j)
            {
                if (keys[j] == keys1[i]) break;
            }
            if (j < count)
            {
                values[j] = values1[i];
            }
        }




    }

    public string IntegerToString(int a)
    {
        return System.Convert.ToString(a);
    }

    public string IntegerToString(long a)
    {
        return System.Convert.ToString(a);
    }


    /// <summary>
    /// Fixed-point text with exactly the given number of decimals and always a '.' separator,
    /// whatever the machine's culture. Example: 3.14159 with 2 gives "3.14". A negative count
    /// throws.
    /// </summary>
    public string DoubleToString(double a, int decimals)
    {

        var nfi = new System.Globalization.CultureInfo("en-US", false).NumberFormat;
        nfi.NumberDecimalDigits = decimals;
        return a.ToString("F", nfi);
    }

    /// <summary>
    /// Null or empty gives 0; other text is parsed with the current culture, and non-numeric or
    /// out-of-range text throws.
    /// </summary>
    public long StringToInteger(string s)
    {
        if (s == null) return 0;
        if (s == "") return 0;
        return System.Convert.ToInt64(s);
    }


   
    /// <summary>
    /// ref is needed because Array.Resize allocates a new array; existing elements are kept and new
    /// ones are 0.
    /// </summary>
    public void ArrayResize(ref uint[] Arr, int newsize)
    {
        Array.Resize(ref Arr, newsize);
    }
    /// <summary>
    /// elemnum is the first index and size is how many elements to fill; a range past the end
    /// throws.
    /// </summary>
    public void ArrayFill(ref uint[] Arr, int elemnum, int size, uint value)
    {
        Array.Fill(Arr, value, elemnum, size );
    }

    public void ArrayResize(ref long[] Arr, int newsize)
    {
        Array.Resize(ref Arr, newsize);
    }
    public void ArrayFill(ref long[] Arr, int elemnum, int size, long value)
    {
        Array.Fill(Arr, value, elemnum, size);
    }

    public void ArrayResize(ref double[] Arr, int newsize)
    {
        Array.Resize(ref Arr, newsize);
    }
    public void ArrayFill(ref double[] Arr, int elemnum, int size, double value)
    {
        Array.Fill(Arr, value, elemnum, size);
    }


    public void ArrayResize(ref int[] Arr, int newsize)
    {
        Array.Resize(ref Arr, newsize);
    }
    public void ArrayFill(ref int[] Arr, int elemnum, int size, int value)
    {
        Array.Fill(Arr, value, elemnum, size);
    }


    /// <summary>
    /// A null array counts as 0 elements.
    /// </summary>
    public int ArraySize(Array arr)
    {
        if (arr == null) return 0;
        return arr.Length;
    }



    /// <summary>
    /// Any failure, such as null text or a range outside the string, gives an empty string instead
    /// of an exception.
    /// </summary>
    public string StringSubstr(string s, int start, int count)
    {
        try
        {
            return s.Substring(start, count);
        }
        catch
        {
            return "";
        }
    }

    /// <summary>
    /// Here count is the start index, and the rest of the string is returned. Unlike the overload
    /// above, null or out-of-range input throws.
    /// </summary>
    public string StringSubstr(string s, int count)
    {
        return s.Substring(count);
    }





    public void UserNotAuthorized()
    {
        AccessDenied();
    }





    /// <summary>
    /// Accepts '.' or ',' as the decimal mark. Null gives 0, and text that none of the attempts can
    /// parse also gives 0.
    /// </summary>
    public double StringToDouble(string s)
    {


        // The separator is taken from the culture's currency format, not its number format.
        char decimalSeparator = (char)(System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator[0]);
        double res = 0;

        try
        {
            if (s != null)
            {
                // Text without a comma is parsed with '.' as the decimal point. Otherwise every
                // '.' and ',' is replaced with the culture's separator; under en-US, "1,5" becomes
                // "1.5", which gives 1.5.
                if (!s.Contains(","))
                    res = double.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
                else
                    res = Convert.ToDouble(s.Replace(".", decimalSeparator.ToString()).Replace(",", decimalSeparator.ToString()));
            }

        }
        catch (Exception)
        {
            // The fallbacks first parse the text as given with the current culture, then again
            // with ',' and '.' swapped through ';' as a placeholder.
            try { res = Convert.ToDouble(s); } catch
                {
                try { res = Convert.ToDouble(s.Replace(",",";").Replace(".",",").Replace(";", ".")); }
                catch
                    {
                    return 0;
                }
                }
        }


        return res;


    }
    /// <summary>
    /// Only the exact form "yyyy.MM.dd HH:mm:ss" is accepted; anything else throws FormatException.
    /// </summary>
    public DateTime StringToTime(string d)
    {
        System.DateTime dt = DateTime.ParseExact(d, "yyyy.MM.dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);


        return dt;
    }


    /// <summary>
    /// Math.Round sends midpoints to the even digit.
    /// </summary>
    public double NormalizeDouble(double val, int num)
    {

        return Math.Round(val, num);
    }


    /// <summary>
    /// Midpoints go to the even integer: 2.5 gives 2 and 3.5 gives 4. The tick counts in the zoom
    /// methods rely on this.
    /// </summary>
    public double MathRound(double i)
    {
        return Math.Round(i);
    }


    /// <summary>
    /// int arguments widen to long here; long.MinValue throws OverflowException.
    /// </summary>
    public long MathAbs(long v)
    {
        return Math.Abs(v);
    }

    public void TextSetFont(string fontname, int fontsize, int fontbold, int mt_appendix)
    {

    }

    /// <summary>
    /// Measures the text at Workspace.FontSize with the given typeface. Trailing spaces count
    /// toward the width, so "a " measures wider than "a".
    /// </summary>
    public void TextGetSize(string s, Typeface font, ref int text_width, ref int text_height)
    {

        text_width = 0;
        text_height = 0;

        // A font size of 0 leaves both outputs at 0.
        if (Workspace.FontSize == 0) return;

        FormattedText drawText = new FormattedText(
      s,
      System.Globalization.CultureInfo.GetCultureInfo("en-us"),
      FlowDirection.LeftToRight,
      font,
      Workspace.FontSize,
      Brushes.Black, 1.0);


        // Both sizes are truncated to whole pixels.
        text_width = (int)drawText.WidthIncludingTrailingWhitespace;
        text_height = (int)drawText.Height;

    
    }
    }
}
