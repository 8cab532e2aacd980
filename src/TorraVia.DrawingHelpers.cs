/*
 * Zooms and redraws a price chart, and supplies the low-level colour, drawing, text and conversion
 * helpers its rendering uses. VZoomDown and PreDefinedSettings follow the same sequence. Each
 * picks the candle index at the centre of the horizontal scroll, recomputes the zoom-derived sizes
 * (PRICE_HEIGHT, BAR_CLUSTER_WIDTH), rebuilds clusters through RegenerateClusters, then resets
 * OffsetX and OffsetY so that candle stays centred. Colours travel as packed uint values with
 * alpha in bits 24-31, red 16-23, green 8-15 and blue 0-7, and the drawing helpers unpack them
 * into WPF brushes for a DrawingContext. Window resize events re-lay out the workspace and the
 * controls positioned against Bg.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace SolreRa
{
    public partial class TorraVia : Window
    { 
        /// <summary>
        /// Lowers the vertical zoom one step and keeps the candle under the screen centre centred.
        /// When use_current is true, the zoom level is left as is and only the sizes, cluster
        /// rebuild and recentring run.
        /// </summary>
        public void VZoomDown(bool use_current = false)
        {
            // A zoom of 1 is the floor, so nothing happens there.
            if (Workspace.VerticalZoom > 1)
            {
                int center_point_idx = 0;
                IDXCount = IDX();
                if (IDXCount != -1)
                {
                    // The centre index comes from the scroll position, e.g. OffsetX 1000, Width
                    // 800, BAR_CLUSTER_WIDTH 20 gives (1000 + 400) / 20 = 70.
                    center_point_idx = (Workspace.OffsetX + Workspace.Width / 2) / Workspace.BAR_CLUSTER_WIDTH;
                    // While the last candle (IDXCount) is on screen and live following is on, the
                    // view anchors to that last candle instead of the geometric centre.
                    if (Workspace.OffsetX < IDXCount * Workspace.BAR_CLUSTER_WIDTH && Workspace.OffsetX + Workspace.Width > IDXCount * Workspace.BAR_CLUSTER_WIDTH && Online_Interactive == true)
                    {
                        center_point_idx = IDXCount;
                    }

                    // Clamped because scrolling past the data can put the centre beyond the last
                    // candle, and the index is later used with CANDLES.ElementAt.
                    if (center_point_idx>IDXCount)
                    {
                        center_point_idx = IDXCount;
                    }
                }

                if (use_current==false)
                {

                    // Steps are coarse above 30 and fine below, e.g. 35 becomes 25, then 25
                    // becomes 24.
                    if (Workspace.VerticalZoom > 30)
                    {
                        Workspace.VerticalZoom -= 10;
                    }
                    else
                    {
                        Workspace.VerticalZoom--;
                    }
                }

                // Each zoom level adds 2 to the row height, with level 7 giving exactly
                // DEFAULT_PRICE_HEIGHT; level 6 gives DEFAULT_PRICE_HEIGHT - 2.
                Workspace.PRICE_HEIGHT = DEFAULT_PRICE_HEIGHT - (7 - Workspace.VerticalZoom) * 2;
                                   
                if (HeightLevel_Label != null)
                    HeightLevel_Label.Content = Workspace.VerticalZoom.ToString();

                // The label is updated before this check, so it reflects the new level even when
                // IDX() reports no data.
                if (IDXCount == -1) return;
                RegenerateClusters(0, IDXCount, 0);
                PricePanel(true);
                // Scrolls so the chosen candle sits at half the workspace width, then clamps the
                // offset to the data range and to zero.
                Workspace.OffsetX = center_point_idx * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width / 2;
                if (Workspace.OffsetX > IDXCount * Workspace.BAR_CLUSTER_WIDTH)
                {
                    Workspace.OffsetX = IDXCount * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width / 2;
                }

                if (Workspace.OffsetX < 0)
                {
                    Workspace.OffsetX = 0;
                }
                
                // The row offset is the tick count between HighestPrice and the centre candle's
                // close, times the row height, minus half the view. E.g. 105.00 - 104.50 with
                // ticksize 0.25 gives 2 ticks; at PRICE_HEIGHT 10 and Height 400 that is 20 - 200
                // = -180.
                Workspace.OffsetY = (int)(Workspace.PRICE_HEIGHT * Math.Round(  Math.Round( Workspace.HighestPrice-CANDLES.ElementAt(center_point_idx).Value.close,DigitsAfterComa ) / ticksize )    - Workspace.Height / 2);


                ResizeWorkspace(true);



                // Centring anything other than the last candle stops live following and shows the
                // AutoMode control so the user can turn it back on.
                if (center_point_idx != IDXCount)
                {
                    AutoMode.Visibility = Visibility.Visible;
                    Online_Interactive = false;
                }

            }
        }


        /// <summary>
        /// Applies the preset zoom/font combination selected by PreDefined_Mode, recentres on the
        /// same candle and advances the mode, so repeated calls cycle through six presets.
        /// </summary>
        public void PreDefinedSettings()
        {

            int cur_timeframe = 0;
        
                IDXCount = IDX();
                // Unlike VZoomDown, any negative IDX() result aborts before any setting is
                // changed.
                if (IDXCount < 0) return;
                int center_point_idx = 0;

                center_point_idx = (Workspace.OffsetX + Workspace.Width / 2) / Workspace.BAR_CLUSTER_WIDTH;
                if (Workspace.OffsetX < IDXCount * Workspace.BAR_CLUSTER_WIDTH && Workspace.OffsetX + Workspace.Width > IDXCount * Workspace.BAR_CLUSTER_WIDTH && Online_Interactive == true)
                {
                    center_point_idx = IDXCount;
                }

                if (center_point_idx>IDXCount)
                {
                    center_point_idx = IDXCount;
                }

            // The centre close is read before the sizes change so the vertical recentring targets
            // the same price.
            decimal center_price = CANDLES.ElementAt(center_point_idx).Value.close;

            //--
            if (PreDefined_Mode == 0) 
            {
                // Preset table: mode 0 is H17/V6/F13, 1 is H15/V5/F12, 2 is H13/V4/F11, 3 is
                // H10/V4/F11, 4 is H8/V3/F12, 5 is H20/V7/F12. A mode outside 0-5 changes no sizes
                // but still redraws.
                Workspace.HorizontZoom = 17;
                Workspace.VerticalZoom = 6;
                Workspace.FontSize = 13;
                // Width shrinks by 2 per horizontal level below 20 and scales with the cells per
                // bar, e.g. level 17 with 2 cells gives (DEFAULT_BAR_CLUSTER_WIDTH - 6) * 2.
                Workspace.BAR_CLUSTER_WIDTH = (DEFAULT_BAR_CLUSTER_WIDTH - (20 - Workspace.HorizontZoom) * 2) * ChartTypeMultiplier();
                Workspace.PRICE_HEIGHT = DEFAULT_PRICE_HEIGHT - (7 - Workspace.VerticalZoom) * 2;
            }
                    if (PreDefined_Mode == 2) 
                    { 
                        Workspace.HorizontZoom = 13;
                        Workspace.VerticalZoom = 4;
                        Workspace.FontSize = 11;
                        Workspace.BAR_CLUSTER_WIDTH = (DEFAULT_BAR_CLUSTER_WIDTH - (20 - Workspace.HorizontZoom) * 2) * ChartTypeMultiplier();
                        Workspace.PRICE_HEIGHT = DEFAULT_PRICE_HEIGHT - (7 - Workspace.VerticalZoom) * 2;
                    }
            if (PreDefined_Mode == 1) 
                    { 
                        Workspace.HorizontZoom = 15;
                        Workspace.VerticalZoom = 5;
                        Workspace.FontSize = 12;
                        Workspace.BAR_CLUSTER_WIDTH = (DEFAULT_BAR_CLUSTER_WIDTH - (20 - Workspace.HorizontZoom) * 2) * ChartTypeMultiplier();
                        Workspace.PRICE_HEIGHT = DEFAULT_PRICE_HEIGHT - (7 - Workspace.VerticalZoom) * 2;
                    }
            //--
            if (PreDefined_Mode == 5) 
            {
                Workspace.HorizontZoom = 20;
                Workspace.VerticalZoom = 7;
                Workspace.FontSize = 12;
                Workspace.BAR_CLUSTER_WIDTH = (DEFAULT_BAR_CLUSTER_WIDTH - (20 - Workspace.HorizontZoom) * 2) * ChartTypeMultiplier();
                Workspace.PRICE_HEIGHT = DEFAULT_PRICE_HEIGHT - (7 - Workspace.VerticalZoom) * 2;
            }
            if (PreDefined_Mode == 4) 
            {
                Workspace.HorizontZoom = 8;
                Workspace.VerticalZoom = 3;
                Workspace.FontSize = 12;
                Workspace.BAR_CLUSTER_WIDTH = (DEFAULT_BAR_CLUSTER_WIDTH - (20 - Workspace.HorizontZoom) * 2) * ChartTypeMultiplier();
                Workspace.PRICE_HEIGHT = DEFAULT_PRICE_HEIGHT - (7 - Workspace.VerticalZoom) * 2;
            }
            if (PreDefined_Mode==3)
                    {
                        Workspace.HorizontZoom = 10;
                        Workspace.VerticalZoom = 4;
                        Workspace.FontSize = 11;
                        Workspace.BAR_CLUSTER_WIDTH = (DEFAULT_BAR_CLUSTER_WIDTH - (20 - Workspace.HorizontZoom) * 2) * ChartTypeMultiplier();
                        Workspace.PRICE_HEIGHT = DEFAULT_PRICE_HEIGHT - (7 - Workspace.VerticalZoom) * 2;
                    }
            //--
                    if (WidthLevel_Label != null)
                WidthLevel_Label.Content = Workspace.HorizontZoom.ToString();
                    if (HeightLevel_Label != null)
                HeightLevel_Label.Content = Workspace.VerticalZoom.ToString();
                    if (FontLevel_Label != null)
                    FontLevel_Label.Content = Workspace.FontSize.ToString();

            // Clusters are rebuilt with the new widths before OffsetX is derived from
            // BAR_CLUSTER_WIDTH; cur_timeframe is always 0 here.
            RegenerateClusters(0, IDXCount, cur_timeframe);

        Workspace.OffsetX = center_point_idx * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width / 2;
                if (Workspace.OffsetX > IDXCount * Workspace.BAR_CLUSTER_WIDTH)
                {
                    Workspace.OffsetX = IDXCount * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width / 2;
                }

                if (Workspace.OffsetX < 0) 
                {
                    Workspace.OffsetX = 0;
                }
                PricePanel(true);

                // Same tick-count formula as VZoomDown, but with one extra ticksize added to the
                // price distance, which shifts the result by one PRICE_HEIGHT.
                Workspace.OffsetY = (int)(Workspace.PRICE_HEIGHT * Math.Round( Math.Round(Workspace.HighestPrice - center_price + ticksize,DigitsAfterComa) / ticksize) - Workspace.Height / 2);
                
                ReDrawChart(true);
                


                if (center_point_idx != IDXCount)
                {
                    AutoMode.Visibility = Visibility.Visible;
                    Online_Interactive = false;
                }

                // Advances the preset, wrapping after 5 back to 0.
                PreDefined_Mode = (PreDefined_Mode + 1) % 6;

         
        }


        /// <summary>
        /// Returns the current chart type's cell count; BAR_CLUSTER_WIDTH is multiplied by it so
        /// bars with more cells get proportionally wider.
        /// </summary>
        public int ChartTypeMultiplier()
        {
            
           return CurrentChartType.number_of_cells;

        }

        ////

        public int Period_To_Minutes()
        {
            //--
            return 0;
        }

        /// <summary>
        /// Splits a packed colour into its red, green and blue bytes through the three getters;
        /// alpha is ignored.
        /// </summary>
        public void Color_ToRGB(uint aColor, ref uint aR, ref uint aG, ref uint aB)
        {
            aR = Color_GetR(aColor);
            aG = Color_GetG(aColor);
            aB = Color_GetB(aColor);
        }
        public uint Color_GetB(uint aColor)
        {
            return (aColor) & 255;
        }
        public uint Color_GetG(uint aColor)
        {
            return (aColor >> 8) & 255;
        }
        public uint Color_GetR(uint aColor)
        {
            return (aColor >> 16) & 255;
        }
        public uint Color_GetA(uint aColor)
        {
            return (aColor >> 24) & 255;
        }
        public uint RGBToColor(uint aR, uint aG, uint aB)
        {
            // Places aR in bits 0-7 and aB in bits 16-23. That is the reverse of the getters'
            // red/blue positions, so callers pass blue first to get red into the high byte.
            return (aB << 8 | aG) << 8 | aR;
        }

        /// <summary>
        /// Linearly interpolates from Color1 at the low end of the range to Color2 at the high end.
        /// The order of start_value and stop_value does not matter because they are normalised into
        /// nStart/nStop.
        /// </summary>
        public uint find_gradient_color(uint Color1, uint Color2, int start_value, int stop_value, int cur_value)
        {
            int r3 = 0, g3 = 0, b3 = 0;
            int nStart = start_value < stop_value ? start_value : stop_value;
            int nStop = start_value >= stop_value ? start_value : stop_value;
            double m_Hyp = Math.Abs(nStop - nStart);   // гипотенуза
            // Only the upper end is clamped; values below nStart extrapolate past Color1 and are
            // then limited by the 0-255 channel clamp.
            if (cur_value > nStop) cur_value = nStop;

            // The uint subtraction wraps when Color2 is brighter, and the int cast turns it back
            // into the signed difference, e.g. 100 - 200 becomes -100.
            int r1_2 = (int)(Color_GetR(Color1) - Color_GetR(Color2));
            int g1_2 = (int)(Color_GetG(Color1) - Color_GetG(Color2));
            int b1_2 = (int)(Color_GetB(Color1) - Color_GetB(Color2));
            // With start equal to stop the channels stay 0. Otherwise, for red 200 to 100 over
            // 0..10 at value 5, r3 = 200 - 100 * 5 / 10 = 150.
            if (m_Hyp > 0)
            {
                r3 = (int)Color_GetR(Color1) - Convert.ToInt32(r1_2 * (cur_value - nStart) / m_Hyp);
                g3 = (int)Color_GetG(Color1) - Convert.ToInt32(g1_2 * (cur_value - nStart) / m_Hyp);
                b3 = (int)Color_GetB(Color1) - Convert.ToInt32(b1_2 * (cur_value - nStart) / m_Hyp);
            }
            if (r3 < 0) r3 = 0; if (g3 < 0) g3 = 0; if (b3 < 0) b3 = 0; if (r3 > 255) r3 = 255; if (g3 > 255) g3 = 255; if (b3 > 255) b3 = 255;
            // Arguments are given blue-first so that, with RGBToColor's byte order, r3 ends up in
            // the red bits the getters read. Alpha 255 is then applied through Color_ToARGB.
            uint c3 = RGBToColor((uint)b3, (uint)g3, (uint)r3);
            c3 = Color_ToARGB(c3, 255);
            return c3;
        }
        //--
        public static uint ARGB(byte a, byte r, byte g, byte b)
        {
            return Convert.ToUInt32((uint)a << 24 | (uint)r << 16 | (uint)g << 8 | (byte)b);
        }

        /// <summary>
        /// Draws a line as a filled rectangle covering the inclusive bounding box of both
        /// endpoints. From x 10 to 20 at one y this is 11 by 1 pixels, and a diagonal pair fills a
        /// box rather than a slanted line.
        /// </summary>
        public void Line(ref System.Windows.Media.DrawingContext dc, int x1, int y1, int x2, int y2, uint clr)
        {
            Brush brush = new SolidColorBrush(Color.FromArgb((byte)Color_GetA(clr), (byte)Color_GetR(clr), (byte)Color_GetG(clr), (byte)Color_GetB(clr)));
            dc.DrawRectangle(brush, null, new Rect(x1 < x2 ? x1 : x2, y1 < y2 ? y1 : y2, Math.Abs(x2 - x1) + 1, Math.Abs(y2 - y1) + 1));
        }
        /// <summary>
        /// The image size parameters are accepted for signature compatibility and not used; both
        /// variants forward to Line.
        /// </summary>
        public void LineHorizontal(ref DrawingContext dc, int x1, int y1, int x2, int y, uint clr, int img_width = 0, int img_height = 0)
        {
            Line(ref dc, x1, y1, x2, y, clr);
        }
        public void LineVertical(ref DrawingContext dc, int x1, int y1, int x2, int y, uint clr, int img_width = 0, int img_height = 0)
        {
            Line(ref dc, x1, y1, x2, y, clr);
        }

        /// <summary>
        /// Draws a dotted horizontal or vertical line with a 1-unit pen. WPF dash lengths are
        /// multiples of pen thickness, so the tiny dashes separated by gaps of 2 render as dots
        /// about two units apart.
        /// </summary>
        public void LineDot(ref System.Windows.Media.DrawingContext dc, int x1, int y1, int x2, int y2, uint clr)
        {
            Brush brush = new SolidColorBrush(Color.FromArgb((byte)Color_GetA(clr), (byte)Color_GetR(clr), (byte)Color_GetG(clr), (byte)Color_GetB(clr)));
            Pen pen = new Pen(brush, 1);
            
            DashStyle dashStyle = new DashStyle();
            DoubleCollection dashes = new DoubleCollection();
            dashes.Add(0.02);
            dashes.Add(2);

            dashes.Add(0.04);
            dashes.Add(2);

            dashes.Add(0.01);
            dashes.Add(2);

            dashes.Add(0.03);
            dashes.Add(2);


            dashStyle.Dashes = dashes;

            dashStyle.Offset = 10;

            
            pen.DashStyle = dashStyle;
            pen.Thickness = 1;

            // The half-unit shift centres the 1-unit pen on the pixel row, and x2 + 1 makes the
            // end pixel inclusive.
            if (y1 == y2)
            {
                dc.DrawLine(pen, new Point(x1, y1 + 0.5), new Point(x2 + 1, y2 + 0.5));

            }

            // Endpoints that are neither horizontal nor vertical match neither branch and draw
            // nothing, while a single point matches both.
            if (x1 == x2)
            {
                dc.DrawLine(pen, new Point(x1 + 0.5, y1), new Point(x2 + 0.5, y2));

            }

            pen.Freeze();           

        }

        /// <summary>
        /// Plots 1x1 dots on every second row from the smaller to the larger y inclusive, e.g. y 10
        /// to 15 gives dots at 10, 12 and 14.
        /// </summary>
        public void LineVerticalDot(ref System.Windows.Media.DrawingContext dc, int x1, int y1, int y2, uint clr)
        {
            Brush brush = new SolidColorBrush(Color.FromArgb((byte)Color_GetA(clr), (byte)Color_GetR(clr), (byte)Color_GetG(clr), (byte)Color_GetB(clr)));

            for (int ii = y1 < y2 ? y1 : y2; ii <= (y1 < y2 ? y2 : y1); ii = ii + 2)
            {
                dc.DrawRectangle(brush, null, new Rect(x1, ii, 1, 1));
            }
        }

        /// <summary>
        /// Fills the same inclusive bounding box as Line, with the colour assembled channel by
        /// channel including alpha.
        /// </summary>
        public void FillRectangle(ref DrawingContext dc, int x1, int y1, int x2, int y2, uint clr)
        {
            System.Windows.Media.Color color = new Color();
            color.B = (byte)Color_GetB(clr);

            color.G = (byte)Color_GetG(clr);
            color.R = (byte)Color_GetR(clr);
            color.A = (byte)Color_GetA(clr);
            var brush = new SolidColorBrush(color);

            dc.DrawRectangle(brush, null, new Rect(x1 < x2 ? x1 : x2, y1 < y2 ? y1 : y2, Math.Abs(x2 - x1) + 1, Math.Abs(y2 - y1) + 1));
        }

        /// <summary>
        /// Outlines the box with four one-pixel edges through Line, so each corner pixel is painted
        /// twice.
        /// </summary>
        public void Rectangle(ref DrawingContext dc, int x1, int y1, int x2, int y2, uint clr)
        {
            Line(ref dc, x1, y1, x2, y1, clr);
            Line(ref dc, x2, y1, x2, y2, clr);
            Line(ref dc, x2, y2, x1, y2, clr);
            Line(ref dc, x1, y2, x1, y1, clr);
        }
        ////
        public void LineHorizontal(ref uint[] img, int x1, int y1, int x2, int y, uint clr, int img_width, int img_height)
        {
        }
        public void LineVertical(ref uint[] img, int x, int y1, int x2, int y2, uint clr, int img_width, int img_height)
        {
        }

      

        /// <summary>
        /// Sorts the first count keys in place and moves each value to the new position of its key.
        /// It works from snapshots of the original pairs and a linear search, so the cost grows
        /// with count squared.
        /// </summary>
        public void SortDictionary(ref long[] keys, ref Int32[] values, Int32 count)
        {
            long[] key_swap = new long[1];
            Int32[] val_swap = new Int32[1];
            Array.Resize(ref key_swap, keys.Count());
            Array.Resize(ref val_swap, values.Count());
            Array.Copy(keys, key_swap, count);
            Array.Copy(values, val_swap, count);
            Array.Sort(keys, 0, count);
            for (int ii = 0; ii < count; ii++)
            {
                int pos = 0;
                // The search stops at the first equal key, so for duplicate keys every value lands
                // in the same slot and the last one processed remains.
                for (; pos < count; pos++) if (keys[pos] == key_swap[ii]) break;
                if (pos < count) values[pos] = val_swap[ii];
            }
        }

        public string IntegerToString(int a)
        {
            return Convert.ToString(a);
        }
        public string IntegerToString(long a)
        {
            return Convert.ToString(a);
        }

        /// <summary>
        /// Null and empty strings give 0; any other text goes to Convert.ToInt64, which throws on
        /// non-numeric input.
        /// </summary>
        public long StringToInteger(string s)
        {
            if (s == null) return 0;
            if (s == "") return 0;
            return Convert.ToInt64(s);
        }

        public void ArrayResize(ref uint[] Arr, int newsize)
        {
            Array.Resize(ref Arr, newsize);
        }

        public void ArrayFill(ref uint[] Arr, int elemnum, int size, uint value)
        {
            // Writes value into size elements starting at index elemnum; the other ArrayFill
            // overloads do the same for their element types.
            Array.Fill(Arr, value, elemnum, size);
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
        /// Null counts as an empty array.
        /// </summary>
        public int ArraySize(Array arr)
        {
            if (arr == null) return 0;
            return arr.Length;
        }

        /// <summary>
        /// Out-of-range start or count, or a null string, yields an empty string instead of an
        /// exception.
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
        /// Returns the text from index count to the end; with no catch here, an out-of-range index
        /// throws.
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
        /// Parses numbers written with either dot or comma decimals, falling back through several
        /// interpretations and returning 0 when all fail or s is null.
        /// </summary>
        public double StringToDouble(string s)
        {
            var decsep = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator[0];
            double d = 0;
            try
            {
                if (s != null)
                {
                    // Without a comma the text is read in invariant culture, so "2.5" gives 2.5
                    // regardless of the system locale.
                    if (s.Contains(",") == false)
                    {
                        d = double.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else d = Convert.ToDouble(s.Replace(".", decsep.ToString()).Replace(",", decsep.ToString()));
                }
            }
            catch (Exception)
            {
                try
                {
                    d = Convert.ToDouble(s);
                }
                catch
                {

                    try
                    {
                        // Last attempt swaps commas and dots through a temporary ';' before
                        // parsing in the current culture.
                        d = Convert.ToDouble(s.Replace(",", ";").Replace(".", ",").Replace(";", "."));
                    }
                    catch
                    {

                        return 0;
                    }
                }
            }
            return d;
        }

        public DateTime StringToTime(string d)
        {
            // Only the exact dotted year-month-day form with 24-hour time is accepted; anything
            // else throws FormatException.
            return DateTime.ParseExact(d, "yyyy.MM.dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        }


        /// <summary>
        /// Measures s at Workspace.FontSize, not at a size passed in, and truncates both results to
        /// whole pixels; a zero font size reports 0 by 0.
        /// </summary>
        public void TextGetSize(string s, Typeface font, ref int text_width, ref int text_height)
        {
            text_width = 0;
            text_height = 0;

            if (Workspace.FontSize == 0) return;
            const double pixelsPerDip = 1;
            var fnt = new FormattedText(s, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, font, Workspace.FontSize, System.Windows.Media.Brushes.Black, pixelsPerDip);
            text_width = (int)fnt.WidthIncludingTrailingWhitespace;
            text_height = (int)fnt.Height;
        }

        /// <summary>
        /// Scans sizes from min_font_size - 1 up to max_font_size and keeps the largest one whose
        /// text fits strictly inside the cell. E.g. with min 8, max 12 and fits up to 10, it
        /// returns 10 + font_add_size; if none fits it returns font_add_size alone.
        /// </summary>
        private double GetFontSize(string s, int min_font_size, int max_font_size, Typeface Fonts, double cell_width, double cell_height, int font_add_size = 0)
        {
            double font_size = 0;

            for (int fsize = min_font_size - 1; fsize <= max_font_size; fsize++)
            {
                FormattedText fnt = new FormattedText(s, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, Fonts, fsize, Brushes.Black, 1);

                fnt.TextAlignment = TextAlignment.Left;
                var w = fnt.Width;
                var h = fnt.Height;

                if (w < cell_width && h < cell_height)
                {
                    font_size = fsize;
                }
            }
            font_size += font_add_size;
            return font_size;
        }

        /// <summary>
        /// Flags choose alignment relative to x: 2 centres, 8 right-aligns and wins over 2 because
        /// it is checked later, and 16 centres vertically on y.
        /// </summary>
        public void TextOut(ref DrawingContext dc, Typeface font, string s, int x, int y, int flags, uint clr, double fontsize)
        {
            if (fontsize <= 0) return;

            var brush = new SolidColorBrush(Color.FromArgb((byte)Color_GetA(clr), (byte)Color_GetR(clr), (byte)Color_GetG(clr), (byte)Color_GetB(clr)));

            const double pixelsPerDip = 1;
            FormattedText fnt = new FormattedText(s, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, font, fontsize, brush, pixelsPerDip);

            fnt.TextAlignment = TextAlignment.Left;
            if ((flags & 2) == 2)
                fnt.TextAlignment = TextAlignment.Center;
            if ((flags & 8) == 8)
                fnt.TextAlignment = TextAlignment.Right;
            // The height is truncated before halving, e.g. 15.96 becomes 15 / 2 - 1 = 6, so y
            // moves up 6.
            if ((flags & 16) == 16)
                y -= (int)fnt.Height / 2 - 1;
            Point anchor = new Point(x, y);

            dc.DrawText(fnt, anchor);


        }
        /// <summary>
        /// Same as the string overload, with the number formatted through IntegerToString.
        /// </summary>
        public void TextOut(ref DrawingContext dc, Typeface font,  long n, int x, int y, int flags, uint clr, double fontsize)
        {
            if (fontsize <= 0) return;

            var brush = new SolidColorBrush(Color.FromArgb((byte)Color_GetA(clr), (byte)Color_GetR(clr), (byte)Color_GetG(clr), (byte)Color_GetB(clr)));

            const double pixelsPerDip = 1;
            FormattedText fnt = new FormattedText(IntegerToString(n), System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, font, fontsize, brush, pixelsPerDip);

            fnt.TextAlignment = TextAlignment.Left;
            if ((flags & 2) == 2)
                fnt.TextAlignment = TextAlignment.Center;
            if ((flags & 8) == 8)
                fnt.TextAlignment = TextAlignment.Right;
            if ((flags & 16) == 16)
                y -= (int)fnt.Height / 2 - 1;
            Point anchor = new Point(x, y);

            dc.DrawText(fnt, anchor);



        }
        /// <summary>
        /// Resizes the workspace first, then places the calendar 197 units above the bottom of Bg
        /// when it is visible.
        /// </summary>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ResizeWorkspace(true);
            if (CalendarObject.Visibility == Visibility.Visible)
            {
                double start_time_move_pos_y = Bg.ActualHeight - 197;

                CalendarObject.Margin = new Thickness(0, start_time_move_pos_y, 0, 0);
            }

            // With no data (IDX() is -1), TimeImage is sized to Bg's width minus 59, but never
            // below 1.
            if (IDX() == -1)
            {
                int start_time_image_width = (int)Bg.ActualWidth - 59;
                if (start_time_image_width < 1) start_time_image_width = 1;
                TimeImage.Width = start_time_image_width;
            }
        }

        /// <summary>
        /// Price panel resizes reuse the window handler so both layouts stay in step.
        /// </summary>
        private void PriceBg_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Window_SizeChanged(sender, e);
        }

    }

}
