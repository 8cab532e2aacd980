/*
 * Draws the chart's navigation strip and the overlays on the main cluster bitmap, and handles the
 * toolbar buttons for line tools. NavigatePanel renders a miniature candle chart 4 pixels per
 * candle, starting at Workspace.OffsetNavIDX, into Workspace.NavigatePanel and NavImage.
 * NavigatePanelMove keeps that strip's starting candle in step with the main view's horizontal
 * scroll (Workspace.OffsetX) and paints a highlight box over the part currently on screen. It
 * forces a full strip redraw whenever the start moves. DrawObjects and DrawImbalanceObjects paint
 * user lines and signal levels from MyObjects into ClusterGeneratedBitmap, using the same
 * price-to-row and time-to-column mapping. The three button handlers switch between mutually
 * exclusive horizontal, vertical and delete modes.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Security.Cryptography;
using Xceed.Wpf.Toolkit;
using System.Windows.Media.Animation;
using SolreRa;

namespace SolreRa
{
    /// <summary>
    /// Interaction logic for Orderflow.xaml
    /// </summary>
    public partial class TorraVia : Window
    {
        /// <summary>
        /// Recomputes the strip's starting candle if the view has scrolled past either edge, then
        /// draws the box showing the visible range. It needs Workspace.NavPanelWidth, which
        /// NavigatePanel sets, so the strip must have been drawn once before the box lines up.
        /// </summary>
        public void NavigatePanelMove()
        {

            if (Workspace.MINIMIZED_MODE == true) return;
            if (Workspace.OffsetNavIDX == -1) return;
            if (IDX() == -1) return;

            // Guards the divisions by BAR_CLUSTER_WIDTH below.
            if (Workspace.BAR_CLUSTER_WIDTH == 0) return;
            // Left edge: the view's first candle (OffsetX / BAR_CLUSTER_WIDTH) lies before the
            // strip start. Example with width 10, OffsetX 95 and OffsetNavIDX 12: 9 < 12, so the
            // new start is (95 - 10 + 1) / 10 = 8.
            if ((Workspace.OffsetX / Workspace.BAR_CLUSTER_WIDTH) < Workspace.OffsetNavIDX)
            {
                Workspace.OffsetNavIDX = (Workspace.OffsetX - Workspace.BAR_CLUSTER_WIDTH + 1) / Workspace.BAR_CLUSTER_WIDTH;
                NavigatePanel(true);
            }

            // Right edge: the strip holds (NavPanelWidth - 1) / 4 candles and the view shows Width
            // / BAR_CLUSTER_WIDTH. Example: NavPanelWidth 401 gives 100, Width 500 gives 50,
            // OffsetNavIDX 0 and OffsetX 600 give 60 > 50. The new start is (600 - 9) / 10 + 50 -
            // 100 = 9, so the view's end sits at the strip's end.
            if ((Workspace.OffsetX / Workspace.BAR_CLUSTER_WIDTH) > (Workspace.OffsetNavIDX + ((Workspace.NavPanelWidth - 1) / 4) - (Workspace.Width / Workspace.BAR_CLUSTER_WIDTH)))
            {
                Workspace.OffsetNavIDX = (Workspace.OffsetX - Workspace.BAR_CLUSTER_WIDTH + 1) / Workspace.BAR_CLUSTER_WIDTH + (Workspace.Width / Workspace.BAR_CLUSTER_WIDTH) - ((Workspace.NavPanelWidth - 1) / 4);
                if (Workspace.OffsetNavIDX < 0) Workspace.OffsetNavIDX = 0;
                NavigatePanel(true);
            }

            // Box span in strip pixels, 4 per candle, with one extra candle on the right.
            // Continuing the example: NavIDX 60 gives iInitial -1 + 51 * 4 = 203, iFinal 111, x2
            // 102 * 4 = 408 and Width 206.
            Workspace.NavIDX = Workspace.OffsetX / Workspace.BAR_CLUSTER_WIDTH;

            int iFinal = Workspace.NavIDX + (Workspace.Width / Workspace.BAR_CLUSTER_WIDTH) + 1;
            int iInitial = -1 + (Workspace.NavIDX - Workspace.OffsetNavIDX) * 4;

            int x2 = (iFinal - Workspace.OffsetNavIDX) * 4;
            int Width = x2 - iInitial + 1;
            // Past the right edge, the box keeps its width and slides left. In the example x2
            // becomes 401 and iInitial 401 - 206 + 1 = 196.
            if (x2 > Workspace.NavPanelWidth)
            {
                x2 = Workspace.NavPanelWidth;
                iInitial = x2 - Width + 1;
            }

            // Past the left edge, the box slides right. If it is then still too wide, the next
            // check trims its width instead.
            if (iInitial < 0)
            {
                iInitial = 0;
                x2 = Width + iInitial - 1;
            }


            if (x2 > Workspace.NavPanelWidth)
            {
                x2 = Workspace.NavPanelWidth;
                Width = x2 - iInitial + 1;
            }

            // Keeps the box at least one candle slot wide so it stays visible.
            if (Width < 4) Width = 4;

            int Height = Workspace.NavPanelHeight;

            DrawingVisual drawingVisual = new DrawingVisual();
            DrawingContext drawingContext = drawingVisual.RenderOpen();

            {
                // Base fill for the whole box. It stays as the only fill when the price range is
                // empty or the heights are too small for the vertical band below.
                FillRectangle(ref drawingContext, 0, 0, Width - 1, Height - 1, 0x7700406F);

                if (!(Workspace.HighestPrice < 0.00001M) && Workspace.NavPanelHeight > 2 && Workspace.PRICE_HEIGHT > 0)
                {
                    // Price units per strip pixel row over the full high-low range, leaving one
                    // border row at top and bottom.
                    double PRICE_HEIGHT_NAV = Math.Round((double)(GroupPriceValue(Workspace.HighestPrice) - GroupPriceValue(Workspace.LowestPrice)) / (Workspace.NavPanelHeight - 2), 4);
                    if (PRICE_HEIGHT_NAV > 0)
                    {
                        // OffsetY / PRICE_HEIGHT converts the view's top scroll from pixels to
                        // ticks. y1 and y2 are the strip rows of the top and bottom prices of the
                        // view, so the band marks the visible price range.
                        int y1 = 1 + (int)Math.Round((GroupPriceValue(Workspace.HighestPrice) - GroupPriceValue(Workspace.HighestPrice - Workspace.OffsetY * ticksize / Workspace.PRICE_HEIGHT)) / PRICE_HEIGHT_NAV);
                        int y2 = -1 + (int)Math.Round((GroupPriceValue(Workspace.HighestPrice) - GroupPriceValue(Workspace.HighestPrice - (Workspace.OffsetY + Workspace.Height) * ticksize / Workspace.PRICE_HEIGHT)) / PRICE_HEIGHT_NAV);

                        if (y1 < 1) y1 = 1;
                        if (y2 > Height - 1) y2 = Height - 1;

                        // Rows above and below the visible price range get the background color,
                        // and rows inside get the active color.
                        FillRectangle(ref drawingContext, 0, 0, Width - 1, y1 - 1, Workspace.BackgroundColor_NavWindow);
                        FillRectangle(ref drawingContext, 0, y2 + 1, Width - 1, Height - 1, Workspace.BackgroundColor_NavWindow);

                        FillRectangle(ref drawingContext, 0, y1, Width - 1, y2, Workspace.ActiveWindowColor_NavWindow);
                    }

                    Rectangle(ref drawingContext, 0, 0, Width - 1, Height - 1, Workspace.ActiveWindowRect_NavWindow);
                }
            }
            drawingContext.Close();

            RenderTargetBitmap targetBitmap = new RenderTargetBitmap(Width, Height, 96, 96, PixelFormats.Pbgra32);
            targetBitmap.Render(drawingVisual);

            NavImageActiveBox.Source = targetBitmap;
            NavImageActiveBox.Margin = new Thickness(iInitial, 0, 0, 0);
        }
        /// <summary>
        /// Rebuilds the strip bitmap when redraw is true or the available width has changed;
        /// otherwise it only resizes NavBg. Each candle takes a 4-pixel column: a 3-pixel body plus
        /// a 1-pixel gap.
        /// </summary>
        public void NavigatePanel(bool redraw = false)
        {
            if (Workspace.MINIMIZED_MODE == true) return;
            if (IDX() == -1) return;

            int x = 0;
            int Height = Workspace.NavPanelHeight;

            DateTime timeMin = DateTime.MinValue;
            DateTime timeMax = DateTime.MinValue;

            DateTime DateTimeMin = CANDLES.Keys.Min();
            DateTime DateTimeMax = CANDLES.Keys.Max();

            // Keeps the background 3 pixels taller than the drawn strip.
            if (NavBg.Height != (Workspace.NavPanelHeight + 3))
            {
                NavBg.Height = (Workspace.NavPanelHeight + 3);
            }

            int x2;
            double PRICE_HEIGHT_NAV;

            // 140 pixels of NavBg are left outside the strip; a zero or negative remainder means
            // no room to draw.
            int ActualWidth = (int)NavBg.ActualWidth - 140;
            if (ActualWidth < 1) return;

            if (redraw || (Workspace.NavPanelWidth != ActualWidth))
            {
                DrawingVisual drawingVisual = new DrawingVisual();
                DrawingContext drawingContext = drawingVisual.RenderOpen();

                // Stored before drawing so NavigatePanelMove computes its box against this same
                // width.
                Workspace.NavPanelWidth = ActualWidth;

                FillRectangle(ref drawingContext, 0, 0, Workspace.NavPanelWidth - 1, Height - 1, Workspace.BackgroundColor_NavPanel);
                x = 0;
                PRICE_HEIGHT_NAV = 0;
                if (Height > 3)
                {
                    PRICE_HEIGHT_NAV = Math.Round((double)(GroupPriceValue(Workspace.HighestPrice) - GroupPriceValue(Workspace.LowestPrice)) / (Height - 2), 4);
                }

                // Number of 4-pixel candle slots that fit, e.g. 401 pixels give 100.
                x2 = (Workspace.NavPanelWidth - 1) / 4;

                if (PRICE_HEIGHT_NAV > 0)
                {
                    x = Workspace.OffsetNavIDX;
                    // x is incremented before use, so the candles drawn are OffsetNavIDX + 1 up to
                    // OffsetNavIDX + x2, and each sits at x1 = (x - OffsetNavIDX) * 4. The loop
                    // stops once x passes IDX().
                    while (x < Workspace.OffsetNavIDX + x2)
                    {
                        x++;
                        if (IDX() < x) break;
                        var kvp = CANDLES.ElementAt(x);

                        // Rows are measured down from HighestPrice on the grouped price scale, so
                        // a higher price gets a smaller y.
                        int y1 = (int)Math.Round((GroupPriceValue(Workspace.HighestPrice) - GroupPriceValue(kvp.Value.high)) / PRICE_HEIGHT_NAV);
                        int y2 = (int)Math.Round((GroupPriceValue(Workspace.HighestPrice) - GroupPriceValue(kvp.Value.low)) / PRICE_HEIGHT_NAV);
                        int y3 = (int)Math.Round((GroupPriceValue(Workspace.HighestPrice) - GroupPriceValue(kvp.Value.close)) / PRICE_HEIGHT_NAV);
                        int y4 = (int)Math.Round((GroupPriceValue(Workspace.HighestPrice) - GroupPriceValue(kvp.Value.open)) / PRICE_HEIGHT_NAV);
                        int x1 = (x - Workspace.OffsetNavIDX) * 4;


                        if (x1 >= 0)
                        {
                            // Close at or above open draws an outlined body, otherwise a filled
                            // body. The wicks run from the high to the body top and from the body
                            // bottom to the low, which swaps between close and open for the two
                            // cases.
                            if (kvp.Value.close >= kvp.Value.open)
                            {
                                Rectangle(ref drawingContext, x1, y3, x1 + 2, y4, Workspace.ChartColor_NavPanel);
                                LineVertical(ref drawingContext, x1 + 1, y1, x1 + 1, y3, Workspace.ChartColor_NavPanel);
                                LineVertical(ref drawingContext, x1 + 1, y4, x1 + 1, y2, Workspace.ChartColor_NavPanel);
                            }
                            else
                            {
                                FillRectangle(ref drawingContext, x1, y3, x1 + 2, y4, Workspace.ChartColor_NavPanel);
                                LineVertical(ref drawingContext, x1 + 1, y1, x1 + 1, y4, Workspace.ChartColor_NavPanel);
                                LineVertical(ref drawingContext, x1 + 1, y3, x1 + 1, y2, Workspace.ChartColor_NavPanel);
                            }

                            // Marks a day change against the previous candle while the numeric
                            // timeframe is below 1440. Otherwise it marks an hour change while the
                            // timeframe is below 30. "hh" is the two-digit 12-hour clock hour,
                            // which still differs between consecutive hours.
                            if (x > 0) //if this is not the first element - line separators
                            {
                                if ((kvp.Key.ToString("dd") != (CANDLES.ElementAt(x - 1).Key).ToString("dd")) && StringToInteger(Workspace.CURRENT_TIMEFRAME) < 1440)
                                {
                                    FillRectangle(ref drawingContext, x1 + 1, Height - 10, x1, Height - 1, 0xFFFFFF00);
                                }
                                else
                                {
                                    if ((kvp.Key.ToString("hh") != (CANDLES.ElementAt(x - 1).Key).ToString("hh")) && StringToInteger(Workspace.CURRENT_TIMEFRAME) < 30)
                                    {
                                        LineDot(ref drawingContext, x1, Height - 6, x1, Height - 1, 0xFFFFFF00);
                                    }
                                }
                            }
                        }
                    }
                }

                drawingContext.Close();
                RenderTargetBitmap targetBitmap = new RenderTargetBitmap(Workspace.NavPanelWidth, Height, 96, 96, PixelFormats.Pbgra32);
                targetBitmap.Render(drawingVisual);

                // The finished bitmap is kept in Workspace.NavigatePanel and fed through
                // ResourceCreate at the panel's new width to become NavImage's source.
                Workspace.NavigatePanel = targetBitmap;
                NavPanel.Width = Workspace.NavPanelWidth;

                NavImage.Source = ResourceCreate(Workspace.NavigatePanel, (int)NavPanel.Width, Height, 0, 0);
            }
        }
        /// <summary>
        /// Chooses the status icon in priority order. A server message starting with "Alert" or
        /// "Warni" gives red and stops. DateTime.MinValue, treated as no date, gives blue. An
        /// expiry within two days of now, or already past, gives orange; a later one gives green.
        /// For example, 36 hours ahead is orange and 3 days ahead is green.
        /// </summary>
        public void ExpirationIcon(DateTime ExpDate)
        {
            if (Workspace.MINIMIZED_MODE == true) return;
            int PricePanelWidth = Workspace.PricePanelWidth;

            if (ExpImage == null) return;

            if (StringSubstr(FirstStringFromServer, 0, 5) == "Alert" || StringSubstr(FirstStringFromServer, 0, 5) == "Warni")
            {
                ExpImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Resources/iconred.png"));
                return;
            }

            if (ExpDate != DateTime.MinValue)
            {
                if (ExpDate <= DateTime.Now.AddDays(2))
                {
                    ExpImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Resources/iconorange.png"));
                }
                else
                {
                    ExpImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Resources/icongreen.png"));
                }
            }
            else
            {
                ExpImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Resources/iconblue.png"));
            }
        }
        /// <summary>
        /// Paints only the four imbalance signal types as horizontal bands across the cluster
        /// bitmap. It needs at least one imbalance display flag and at least one line flag.
        /// </summary>
        public void DrawImbalanceObjects()
        {
            if (IDX() == -1) return;
            if (ticksize == 0M) return;
            if (Workspace.MINIMIZED_MODE == true) return;

            if (!Imbalance_Show_onTheChart && !Alternative_Imbalance_Show) return;
            if (!Imbalance_Line && !Alternative_Imbalance_Line) return;

            int count = ArraySize(MyObjects);
            if (count == 0) return;


            for (int k = 0; k < count; k++)
            {
                if (MyObjects[k].type == (int)Analyzer.Owner.SignalManager.MyType.TYPE_ASK_SIGNAL ||
                    MyObjects[k].type == (int)Analyzer.Owner.SignalManager.MyType.TYPE_BID_SIGNAL ||
                    MyObjects[k].type == (int)Analyzer.Owner.SignalManager.MyType.TYPE_AlternativeImbalance_ASK_SIGNAL ||
                    MyObjects[k].type == (int)Analyzer.Owner.SignalManager.MyType.TYPE_AlternativeImbalance_BID_SIGNAL)
                {
                    // Row of the signal price: ticks below HighestPrice, rounded to
                    // DigitsAfterComa and to whole ticks, times PRICE_HEIGHT, minus the vertical
                    // scroll. Example: HighestPrice 100.50, price 100.25, ticksize 0.05 and
                    // PRICE_HEIGHT 12 give 5 * 12 = 60 - OffsetY.
                    int y = (int)(Workspace.PRICE_HEIGHT * Math.Round((Math.Round(Workspace.HighestPrice - MyObjects[k].coord_price1, DigitsAfterComa) / ticksize))) - Workspace.OffsetY;

                    DateTime time1 = MyObjects[k].coord_time1;
                    int ii = 0;
                    // ii counts the candles whose time is before the signal time, which is the
                    // index of the first candle at or after it.
                    foreach (KeyValuePair<DateTime, Candle> kvp in CANDLES)
                    {
                        if (time1 <= kvp.Key) break;
                        ii++;
                    }

                    // The band starts one candle to the right of that candle, unlike DrawObjects,
                    // and is clamped at the left edge of the view.
                    int x1 = (ii + 1) * Workspace.BAR_CLUSTER_WIDTH - Workspace.OffsetX;
                    if (x1 < 0) x1 = 0;

                    int x2 = Workspace.Width;

                    if (x2 > 0)
                    {
                        if (x2 > Workspace.Width) x2 = Workspace.Width;

                        uint Imbalance_Line_Color1;

                        Imbalance_Line_Color1 = Horizontal_Line_Color1;

                        if (MyObjects[k].type == (int)Analyzer.Owner.SignalManager.MyType.TYPE_ASK_SIGNAL) Imbalance_Line_Color1 = Imbalance_Color_ASK;
                        if (MyObjects[k].type == (int)Analyzer.Owner.SignalManager.MyType.TYPE_BID_SIGNAL) Imbalance_Line_Color1 = Imbalance_Color_BID;
                        if (MyObjects[k].type == (int)Analyzer.Owner.SignalManager.MyType.TYPE_AlternativeImbalance_ASK_SIGNAL) Imbalance_Line_Color1 = Alternative_Imbalance_Color_ASK;
                        if (MyObjects[k].type == (int)Analyzer.Owner.SignalManager.MyType.TYPE_AlternativeImbalance_BID_SIGNAL) Imbalance_Line_Color1 = Alternative_Imbalance_Color_BID;

                        // Draws only when the band overlaps the visible area. A border rectangle
                        // comes first, then a fill inset by one pixel, so the border shows as an
                        // outline.
                        if ((y + Workspace.PRICE_HEIGHT) >= 0 && y < Workspace.Height && x1 < Workspace.Width)
                        {
                            ClusterGeneratedBitmap.FillRectangle(x1, y, x2, y + Workspace.PRICE_HEIGHT + 1, BorderColor_HorizontalLine.ToColor());
                            ClusterGeneratedBitmap.FillRectangle(x1 + 1, y + 1, x2, y + Workspace.PRICE_HEIGHT, Imbalance_Line_Color1.ToColor());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Paints horizontal lines and signal levels as price bands, and vertical lines as
        /// candle-wide columns, onto ClusterGeneratedBitmap. The raw type codes 50, 52, 60 and 62
        /// get the same colors as the ask, bid and alternative ask and bid signals.
        /// </summary>
        public void DrawObjects()
        {
            if (IDX() == -1) return;
            if (ticksize == 0M) return;
            if (Workspace.MINIMIZED_MODE == true) return;

            int count = ArraySize(MyObjects);
            if (count == 0) return;

            for (int k = 0; k < count; k++)
            {
                if ((MyObjects[k].type == (int)Analyzer.Owner.SignalManager.MyType.TYPE_HORZ_LINE) ||
                    (MyObjects[k].type == (int)Analyzer.Owner.SignalManager.MyType.TYPE_HORZ_LINE_1) ||
                    (MyObjects[k].type == (int)Analyzer.Owner.SignalManager.MyType.TYPE_HORZ_LINE_2) ||
                    MyObjects[k].type == (int)Analyzer.Owner.SignalManager.MyType.TYPE_ASK_SIGNAL ||
                    MyObjects[k].type == (int)Analyzer.Owner.SignalManager.MyType.TYPE_BID_SIGNAL ||
                    MyObjects[k].type == (int)Analyzer.Owner.SignalManager.MyType.TYPE_AlternativeImbalance_ASK_SIGNAL ||
                    MyObjects[k].type == (int)Analyzer.Owner.SignalManager.MyType.TYPE_AlternativeImbalance_BID_SIGNAL ||
                    MyObjects[k].type == 50 ||
                    MyObjects[k].type == 52 ||
                    MyObjects[k].type == 60 ||
                    MyObjects[k].type == 62
                    )
                {
                    int y = (int)(Workspace.PRICE_HEIGHT * Math.Round((Math.Round(Workspace.HighestPrice - MyObjects[k].coord_price1, DigitsAfterComa) / ticksize))) - Workspace.OffsetY;

                    DateTime time1 = MyObjects[k].coord_time1;
                    int ii = 0;
                    foreach (KeyValuePair<DateTime, Candle> kvp in CANDLES)
                    {
                        if (time1 <= kvp.Key) break;
                        ii++;
                    }

                    // Unlike DrawImbalanceObjects, the band starts at the left edge of the
                    // object's own candle.
                    int x1 = ii * Workspace.BAR_CLUSTER_WIDTH - Workspace.OffsetX;
                    if (x1 < 0) x1 = 0;

                    int x2 = Workspace.Width;

                    // With HorizontalLine_Until_Chart, the band is cut at the first later candle
                    // whose grouped high-low range contains the line price, and that candle's time
                    // is written to coord_time2. If no candle touches the price, the band runs to
                    // the right edge and coord_time2 is left unchanged.
                    if (HorizontalLine_Until_Chart)
                    {
                        int x = IDX() + 1;
                        int i = ii + 1;
                        while (i <= IDX())
                        {
                            var kvp = CANDLES.ElementAt(i);
                            if (GroupPriceValue(kvp.Value.high) >= GroupPriceValue(MyObjects[k].coord_price1) && GroupPriceValue(MyObjects[k].coord_price1) >= GroupPriceValue(kvp.Value.low))
                            {
                                x = i;
                                break;
                            }
                            if (x <= IDX()) break;
                            i++;
                        }

                        x2 = x * Workspace.BAR_CLUSTER_WIDTH - Workspace.OffsetX;
                        if (x > IDX()) x2 = Workspace.Width;

                        if (x <= IDX())
                        {
                            MyObjects[k].coord_time2 = CANDLES.ElementAt(x).Key;
                        }
                    }

                    // A band that ends at or left of the view's left edge is skipped.
                    if (x2 <= 0) continue;
                    if (x2 > Workspace.Width) x2 = Workspace.Width;

                    // The color starts from the first horizontal line color and is overridden by
                    // type. The types are distinct, so at most one override applies.
                    uint Horizontal_Line_Color1_;
                    Horizontal_Line_Color1_ = Horizontal_Line_Color1;

                    if (MyObjects[k].type == (int)Analyzer.Owner.SignalManager.MyType.TYPE_HORZ_LINE_1)
                    {
                        Horizontal_Line_Color1_ = Horizontal_Line_Color2;
                    }
                    if (MyObjects[k].type == (int)Analyzer.Owner.SignalManager.MyType.TYPE_HORZ_LINE_2)
                    {
                        Horizontal_Line_Color1_ = Horizontal_Line_Color3;
                    }
                    if (MyObjects[k].type == (int)Analyzer.Owner.SignalManager.MyType.TYPE_ASK_SIGNAL || MyObjects[k].type == 50)
                    {
                        Horizontal_Line_Color1_ = Imbalance_Color_ASK;
                    }
                    if (MyObjects[k].type == (int)Analyzer.Owner.SignalManager.MyType.TYPE_BID_SIGNAL || MyObjects[k].type == 52)
                    {
                        Horizontal_Line_Color1_ = Imbalance_Color_BID;
                    }
                    if (MyObjects[k].type == (int)Analyzer.Owner.SignalManager.MyType.TYPE_AlternativeImbalance_ASK_SIGNAL || MyObjects[k].type == 60)
                    {
                        Horizontal_Line_Color1_ = Alternative_Imbalance_Color_ASK;
                    }
                    if (MyObjects[k].type == (int)Analyzer.Owner.SignalManager.MyType.TYPE_AlternativeImbalance_BID_SIGNAL || MyObjects[k].type == 62)
                    {
                        Horizontal_Line_Color1_ = Alternative_Imbalance_Color_BID;
                    }

                    if ((y + Workspace.PRICE_HEIGHT) >= 0 && y < Workspace.Height && x1 < Workspace.Width)
                    {
                        ClusterGeneratedBitmap.FillRectangle(x1, y, x2, y + Workspace.PRICE_HEIGHT + 1, BorderColor_HorizontalLine.ToColor());
                        ClusterGeneratedBitmap.FillRectangle(x1 + 1, y + 1, x2, y + Workspace.PRICE_HEIGHT, Horizontal_Line_Color1_.ToColor());
                    }
                }
                if (MyObjects[k].type == (int)Analyzer.Owner.SignalManager.MyType.TYPE_VERT_LINE || MyObjects[k].type == (int)Analyzer.Owner.SignalManager.MyType.TYPE_VERT_LINE_1 || MyObjects[k].type == (int)Analyzer.Owner.SignalManager.MyType.TYPE_VERT_LINE_2)
                {
                    // Finds the column for the line's time: an exact candle key, or the candle
                    // whose start is before it while the next candle's start is after it, or the
                    // last candle (IDX()) when the time lies beyond the data.
                    DateTime time1 = MyObjects[k].coord_time1;
                    int ii = 0;
                    foreach (KeyValuePair<DateTime, Candle> kvp in CANDLES)
                    {
                        if (time1 == kvp.Key) break;
                        if (kvp.Key < time1)
                        {
                            if (ii == IDX()) break;
                            if (time1 < CANDLES.ElementAt(ii + 1).Key) break;
                        }
                        ii++;
                    }

                    int x1 = ii * Workspace.BAR_CLUSTER_WIDTH - Workspace.OffsetX;
                    {
                        uint Vertical_Line_Color1_;
                        Vertical_Line_Color1_ = Vertical_Line_Color1;
                        if (MyObjects[k].type == (int)Analyzer.Owner.SignalManager.MyType.TYPE_VERT_LINE_1) Vertical_Line_Color1_ = Vertical_Line_Color2;

                        if (MyObjects[k].type == (int)Analyzer.Owner.SignalManager.MyType.TYPE_VERT_LINE_2) Vertical_Line_Color1_ = Vertical_Line_Color3;

                        // The column is one candle wide and full height, drawn only if part of it
                        // is on screen. The border is drawn first, then a fill inset by one pixel.
                        if (((x1 + Workspace.BAR_CLUSTER_WIDTH) > 0) && x1 < Workspace.Width)
                        {
                            ClusterGeneratedBitmap.FillRectangle(x1, 0, x1 + Workspace.BAR_CLUSTER_WIDTH + 1, Workspace.Height, BorderColor_VerticalLine.ToColor());
                            ClusterGeneratedBitmap.FillRectangle(x1 + 1, 0, x1 + Workspace.BAR_CLUSTER_WIDTH, Workspace.Height, Vertical_Line_Color1_.ToColor());
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Toggles horizontal-line mode and turns off the other two modes. When switched on, it
        /// starts a new line at the mouse over Bg. If the mouse is not at positive coordinates
        /// there, it uses the fallback point (0, PRICE_HEIGHT).
        /// </summary>
        private void HorizLine_Button_Click(object sender, RoutedEventArgs e)
        {
            horzline_process = !horzline_process;

            vertline_process = false;
            destroyline_process = false;
            if (horzline_process)
            {
                prevPos.X = 0;
                prevPos.Y = Workspace.PRICE_HEIGHT;

                var q = Mouse.GetPosition(Bg).X;
                var w = Mouse.GetPosition(Bg).Y;
                if (q > 0 && w > 0)
                {
                    prevPos.X = q;
                    prevPos.Y = w;
                }
                NewObjectHorizontalLine(prevPos.X, prevPos.Y);
            }
            // Turning the mode off while a preview object exists clears its image and the
            // object_create flag.
            if ((object_create == true) && (horzline_process == false))
            {
                imgobj.Source = null;
                object_create = false;
            }
        }
        /// <summary>
        /// Toggles vertical-line mode and turns off the other modes. The stored X is taken relative
        /// to TopPanel, while the new line is placed using the mouse X over Bg.
        /// </summary>
        private void VertLine_Button_Click(object sender, RoutedEventArgs e)
        {
            horzline_process = false;
            vertline_process = !vertline_process;
            destroyline_process = false;
            if (vertline_process)
            {
                prevPos.X = Mouse.GetPosition(TopPanel).X;
                prevPos.Y = 0;
                NewObjectVerticalLine(Mouse.GetPosition(Bg).X, 0);
            }
            if ((object_create == true) && (vertline_process == false))
            {
                imgobj.Source = null;
                object_create = false;
            }
        }

        /// <summary>
        /// Toggles delete mode and turns off the line modes. It starts the delete marker at the
        /// mouse over Bg, or at (0, PRICE_HEIGHT) when the mouse is outside. Leaving the mode
        /// clears any preview image.
        /// </summary>
        private void RemoveLine_Button_Click(object sender, RoutedEventArgs e)
        {
            horzline_process = false;
            vertline_process = false;
            destroyline_process = !destroyline_process;

            if (destroyline_process)
            {
                prevPos.X = 0;
                prevPos.Y = Workspace.PRICE_HEIGHT;

                var q = Mouse.GetPosition(Bg).X;
                var w = Mouse.GetPosition(Bg).Y;
                if (q > 0 && w > 0)
                {
                    prevPos.X = q;
                    prevPos.Y = w;
                }
                NewDestroyObject(prevPos.X, prevPos.Y);
            }
            if ((object_create == true) && (destroyline_process == false))
            {
                imgobj.Source = null;
                object_create = false;
            }
        }
    }

}
