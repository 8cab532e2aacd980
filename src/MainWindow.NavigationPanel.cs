/*
 * Draws the chart's navigation strip, the box that marks the current view on it, and the user's
 * line objects on the main chart, and handles the toolbar buttons that place new lines.
 * NavigatePanel paints a compressed candle per cluster into NavImage and records the width it drew
 * at in Workspace.NavPanelWidth. NavigatePanelMove reads that width and the scroll offsets to
 * place the view box, and scrolls and redraws the strip when the view leaves it. DrawObjects and
 * DrawImbalanceObjects paint the stored MyObjects into ClusterGeneratedBitmap using the same
 * OffsetX/OffsetY-to-pixel mapping. The three button handlers switch between placement modes so
 * that at most one is on. NewObjectHorizontalLine and NewObjectVerticalLine draw a preview into
 * imgobj while filling BuildingObject.
 */
#pragma warning disable 1591

namespace SolreRa
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Shapes;
    using Xceed.Wpf.Toolkit;

    public partial class MainWindow : Window, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// Redraws the box over the navigation strip that marks which clusters and which price rows
        /// the main chart shows, and places it with a left margin on NavImageActiveBox; it may
        /// first move the strip's start index and call NavigatePanel(1).
        /// </summary>
        public void NavigatePanelMove()
        {
            if (Workspace.MINIMIZED_MODE)
            {
                return;
            }

            // The box is not drawn until OffsetNavIDX holds a non-negative index.
            if (Workspace.OffsetNavIDX == -1)
            {
                return;
            }

            if (IDX == -1)
            {
                return;
            }

            // Every later step divides by BAR_CLUSTER_WIDTH, so a zero width stops here.
            if (Workspace.BAR_CLUSTER_WIDTH == 0)
            {
                return;
            }

            // OffsetX / BAR_CLUSTER_WIDTH is the first visible cluster. When it lies left of the
            // strip start, the strip restarts at floor((OffsetX + 1) / W) - 1. For example, with W
            // = 10 and OffsetX = 55 the strip starts at 4 while cluster 5 is the first visible.
            // The redraw with 1 forces NavigatePanel to repaint even though its width has not
            // changed.
            if (Workspace.OffsetX / Workspace.BAR_CLUSTER_WIDTH < Workspace.OffsetNavIDX)
            {
                Workspace.OffsetNavIDX = (Workspace.OffsetX - Workspace.BAR_CLUSTER_WIDTH + 1) / Workspace.BAR_CLUSTER_WIDTH;
                NavigatePanel(1);
            }

            // The strip holds (NavPanelWidth - 1) / 4 clusters and the view holds Width / W
            // clusters. This fires when the view runs past the strip's right end. For example,
            // with NavPanelWidth 401 (100 clusters), Width 300 and W 10 (30 clusters),
            // OffsetNavIDX 0 and OffsetX 750, 75 > 70, so the new start is 74 + 30 - 100 = 4.
            if (Workspace.OffsetX / Workspace.BAR_CLUSTER_WIDTH > Workspace.OffsetNavIDX + (Workspace.NavPanelWidth - 1) / 4 - Workspace.Width / Workspace.BAR_CLUSTER_WIDTH)
            {
                Workspace.OffsetNavIDX = (Workspace.OffsetX - Workspace.BAR_CLUSTER_WIDTH + 1) / Workspace.BAR_CLUSTER_WIDTH + Workspace.Width / Workspace.BAR_CLUSTER_WIDTH - (Workspace.NavPanelWidth - 1) / 4;

                // Clamp for when the strip can hold more clusters than lie before the view.
                if (Workspace.OffsetNavIDX < 0)
                {
                    Workspace.OffsetNavIDX = 0;
                }

                NavigatePanel(1);
            }

            // Rink is one cluster past the last cluster that fits in the view width.
            Workspace.NavIDX = (int)(Workspace.OffsetX / Workspace.BAR_CLUSTER_WIDTH);
            int Rink = Workspace.NavIDX + Workspace.Width / Workspace.BAR_CLUSTER_WIDTH + 1;

            // Each cluster takes 4 strip pixels, and the box starts one pixel before the first
            // visible cluster's column. With NavIDX 75, OffsetNavIDX 4 and Rink 106, NavLeft is
            // 283, NavRight is 408 and the width is 126.
            int NavLeft = -1 + (Workspace.NavIDX - Workspace.OffsetNavIDX) * 4;
            int NavRight = (Rink - Workspace.OffsetNavIDX) * 4;
            int NavActiveBoxWidth = NavRight - NavLeft + 1;

            // These clamps run in order. First the box slides left with its width kept (in the
            // example, NavRight 401 and NavLeft 276). Then it is pinned at 0 with its width kept.
            // Only if it is still wider than the panel is the width cut.
            if (NavRight > Workspace.NavPanelWidth)
            {
                NavRight = Workspace.NavPanelWidth;
                NavLeft = NavRight - NavActiveBoxWidth + 1;
            }
            if (NavLeft < 0)
            {
                NavLeft = 0;
                NavRight = NavActiveBoxWidth + NavLeft - 1;
            }
            if (NavRight > Workspace.NavPanelWidth)
            {
                NavRight = Workspace.NavPanelWidth;
                NavActiveBoxWidth = NavRight - NavLeft + 1;
            }
            // A floor of one strip cluster, so the bitmap below never gets a zero or negative
            // width.
            if (NavActiveBoxWidth < 4)
            {
                NavActiveBoxWidth = 4;
            }

            int NavHeight = Workspace.NavPanelHeight;

            DrawingVisual ActiveBox = new DrawingVisual();
            DrawingContext dc = ActiveBox.RenderOpen();

            // The whole box gets a fixed base colour first; the price band below paints over part
            // of it.
            FillRectangle(ref dc, 0, 0, NavActiveBoxWidth - 1, NavHeight - 1, UInt32.Parse("7700406F", System.Globalization.NumberStyles.AllowHexSpecifier));

            // Price shading needs a positive highest price, room for at least one row inside a
            // one-pixel top and bottom border, and a nonzero price row height to divide by.
            if (Workspace.HighestPrice >= 0.00001 && Workspace.NavPanelHeight > 2 && Workspace.PRICE_HEIGHT > 0)
            {
                // Price per strip pixel over the rows between the border pixels, after
                // NormalizeDouble with 4. If it comes out zero or negative, only the outline is
                // drawn.
                double NavPriceRange = NormalizeDouble((GroupPriceValue(Workspace.HighestPrice) - GroupPriceValue(Workspace.LowestPrice)) / (double)(Workspace.NavPanelHeight - 2), 4);

                if (NavPriceRange > 0)
                {
                    // OffsetY / PRICE_HEIGHT ticks times ticksize is the price at the top of the
                    // view. Its distance from the highest price, in strip pixels, gives the top
                    // row; the bottom row uses OffsetY + Height in the same way. The rows are
                    // shifted by 1 and -1 to stay inside the border.
                    int NavTop = 1 + (int)MathRound((GroupPriceValue(Workspace.HighestPrice) - GroupPriceValue(Workspace.HighestPrice - Workspace.OffsetY * ticksize / Workspace.PRICE_HEIGHT)) / NavPriceRange);
                    int NavBottom = -1 + (int)MathRound((GroupPriceValue(Workspace.HighestPrice) - GroupPriceValue(Workspace.HighestPrice - (Workspace.OffsetY + Workspace.Height) * ticksize / Workspace.PRICE_HEIGHT)) / NavPriceRange);

                    // Clamp so a view that reaches past the charted price range still shades
                    // within the box.
                    if (NavTop < 1)
                    {
                        NavTop = 1;
                    }
                    if (NavBottom > NavHeight - 1)
                    {
                        NavBottom = NavHeight - 1;
                    }

                    // The rows above and below the view get the strip's background colour, and the
                    // rows in view get the active colour, over the base fill.
                    FillRectangle(ref dc, 0, 0, NavActiveBoxWidth - 1, NavTop - 1, Workspace.BackgroundColor_NavWindow);
                    FillRectangle(ref dc, 0, NavBottom + 1, NavActiveBoxWidth - 1, NavHeight - 1, Workspace.BackgroundColor_NavWindow);
                    FillRectangle(ref dc, 0, NavTop, NavActiveBoxWidth - 1, NavBottom, Workspace.ActiveWindowColor_NavWindow);
                }

                Rectangle(ref dc, 0, 0, NavActiveBoxWidth - 1, NavHeight - 1, Workspace.ActiveWindowRect_NavWindow);
            }

            // The DrawingContext must be closed before Render, or the bitmap gets none of the
            // commands above.
            dc.Close();

            // At 96 dpi the bitmap's pixels match device-independent units, so NavLeft can be used
            // as the margin without scaling.
            RenderTargetBitmap NavigatePanelActiveBox = new RenderTargetBitmap(NavActiveBoxWidth, NavHeight, 96, 96, PixelFormats.Pbgra32);
            NavigatePanelActiveBox.Render(ActiveBox);
            NavImageActiveBox.Source = NavigatePanelActiveBox;

            NavImageActiveBox.Margin = new Thickness(NavLeft, 0, 0, 0);
            return;
        }

        /// <summary>
        /// Paints the compressed strip with one 4-pixel column per cluster, starting after
        /// OffsetNavIDX. Pass redraw &gt; 0 to force a repaint; otherwise it only repaints when the
        /// available width has changed.
        /// </summary>
        public void NavigatePanel(int redraw = 0)
        {
            if (Workspace.MINIMIZED_MODE)
            {
                return;
            }

            if (IDX == -1)
            {
                return;
            }

            int ListPosition = 0;
            int Height = Workspace.NavPanelHeight;
            DateTime HistoryStart = DateTime.MinValue;
            DateTime HistoryStop = DateTime.MinValue;

            for (; ListPosition <= IDX; ListPosition++)
            {
                if (HistoryStart > Clusters[ListPosition].opentime || HistoryStart == DateTime.MinValue)
                {
                    HistoryStart = Clusters[ListPosition].opentime;
                }

                if (HistoryStop < Clusters[ListPosition].opentime || HistoryStop == DateTime.MinValue)
                {
                    HistoryStop = Clusters[ListPosition].opentime;
                }
            }
            // The strip background is kept 3 pixels taller than the drawn panel.
            NavBg.Height = Workspace.NavPanelHeight + 3;
            // NavBg's width minus 140 pixels is the width the strip may use.
            int NowWidth = (int)NavBg.ActualWidth - 140;
            if (redraw > 0 || Workspace.NavPanelWidth != NowWidth)
            {
                DrawingVisual NavigatePanelDrawingVisual = new DrawingVisual();
                DrawingContext dc = NavigatePanelDrawingVisual.RenderOpen();
                // Storing the width here is what later calls compare against, and what
                // NavigatePanelMove uses for its bounds.
                Workspace.NavPanelWidth = NowWidth;

                FillRectangle(ref dc, 0, 0, Workspace.NavPanelWidth - 1, Height - 1, Workspace.BackgroundColor_NavPanel);

                ListPosition = 0;
                double NavPriceRange = 0;

                // With 3 rows or fewer, NavPriceRange stays 0 and only the background is drawn.
                if (Height > 3)
                {
                    NavPriceRange = NormalizeDouble((GroupPriceValue(Workspace.HighestPrice) - GroupPriceValue(Workspace.LowestPrice)) / (double)(Height - 2), 4);
                }

                // The number of clusters that fit at 4 pixels each; the same formula is used in
                // NavigatePanelMove.
                int NavWidth = (Workspace.NavPanelWidth - 1) / 4;

                if (NavPriceRange > 0)
                {
                    ListPosition = Workspace.OffsetNavIDX;

                    // ListPosition is raised before use, so clusters OffsetNavIDX + 1 through
                    // OffsetNavIDX + NavWidth are drawn, stopping early past IDX.
                    while (ListPosition < Workspace.OffsetNavIDX + NavWidth)
                    {
                        ListPosition++;

                        if (IDX < ListPosition)
                        {
                            break;
                        }

                        // Rows count down from the highest price. OpenCluster is the row of the
                        // cluster's high, CloseCluster of its low, Low of its close, and High of
                        // its open.
                        int OpenCluster = (int)MathRound((GroupPriceValue(Workspace.HighestPrice) - GroupPriceValue(Clusters[ClusterINDEX(ListPosition)].high)) / NavPriceRange);
                        int CloseCluster = (int)MathRound((GroupPriceValue(Workspace.HighestPrice) - GroupPriceValue(Clusters[ClusterINDEX(ListPosition)].low)) / NavPriceRange);
                        int Low = (int)MathRound((GroupPriceValue(Workspace.HighestPrice) - GroupPriceValue(Clusters[ClusterINDEX(ListPosition)].close)) / NavPriceRange);
                        int High = (int)MathRound((GroupPriceValue(Workspace.HighestPrice) - GroupPriceValue(Clusters[ClusterINDEX(ListPosition)].open)) / NavPriceRange);

                        // Each column is 4 pixels: a 3-pixel body at NavOffsetBar..+2 with the
                        // wick on the middle pixel.
                        int NavOffsetBar = (ListPosition - Workspace.OffsetNavIDX) * 4;

                        if (NavOffsetBar >= 0)
                        {
                            // When close is at or above open, an outlined body runs from the close
                            // row to the open row, with wicks from the high to the close and from
                            // the open to the low. Otherwise the body is filled and the wicks go
                            // from the high to the open and from the close to the low.
                            if (Clusters[ListPosition].close >= Clusters[ListPosition].open)
                            {
                                Rectangle(ref dc, NavOffsetBar, Low, NavOffsetBar + 2, High, Workspace.ChartColor_NavPanel);
                                LineVertical(ref dc, NavOffsetBar + 1, OpenCluster, NavOffsetBar + 1, Low, Workspace.ChartColor_NavPanel, 0, 0);
                                LineVertical(ref dc, NavOffsetBar + 1, High, NavOffsetBar + 1, CloseCluster, Workspace.ChartColor_NavPanel, 0, 0);
                            }
                            else
                            {
                                FillRectangle(ref dc, NavOffsetBar, Low, NavOffsetBar + 2, High, Workspace.ChartColor_NavPanel);
                                LineVertical(ref dc, NavOffsetBar + 1, OpenCluster, NavOffsetBar + 1, High, Workspace.ChartColor_NavPanel, 0, 0);
                                LineVertical(ref dc, NavOffsetBar + 1, Low, NavOffsetBar + 1, CloseCluster, Workspace.ChartColor_NavPanel, 0, 0);
                            }

                            if (ListPosition > 0)
                            {
                                // A marker at the bottom is drawn where the day-of-month text
                                // changes from the previous cluster, but only when
                                // CURRENT_TIMEFRAME's numeric value is below 1440.
                                if (Clusters[ClusterINDEX(ListPosition)].opentime.ToString("dd") != Clusters[ClusterINDEX(ListPosition - 1)].opentime.ToString("dd")
                                    && StringToInteger(Workspace.CURRENT_TIMEFRAME) < 1440)
                                {
                                    FillRectangle(ref dc, NavOffsetBar + 1, Height - 10, NavOffsetBar, Height - 1, UInt32.Parse("FFFFFF00", System.Globalization.NumberStyles.AllowHexSpecifier));
                                }
                                else
                                {
                                    // Otherwise, including every daily-or-longer timeframe, a
                                    // dotted 6-pixel tick marks a change in the "hh" hour text,
                                    // and only for timeframes below 30.
                                    if (Clusters[ClusterINDEX(ListPosition)].opentime.ToString("hh") != Clusters[ClusterINDEX(ListPosition - 1)].opentime.ToString("hh"))
                                    {
                                        if (StringToInteger(Workspace.CURRENT_TIMEFRAME) < 30)
                                        {
                                            LineDot(ref dc, NavOffsetBar, Height - 6, NavOffsetBar, Height - 1, UInt32.Parse("FFFFFF00", System.Globalization.NumberStyles.AllowHexSpecifier));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                dc.Close();

                RenderTargetBitmap NavigatePanel = new RenderTargetBitmap(Workspace.NavPanelWidth, Height, 96, 96, PixelFormats.Pbgra32);
                NavigatePanel.Render(NavigatePanelDrawingVisual);
                // The bitmap is kept in Workspace.NavigatePanel and shown through ResourceCreate
                // at the panel's width.
                Workspace.NavigatePanel = NavigatePanel;

                NavPanel.Width = Workspace.NavPanelWidth;
                NavImage.Source = ResourceCreate(Workspace.NavigatePanel, (int)NavPanel.Width, Height, 0, 0);
            }
        }

        /// <summary>
        /// Picks the status icon. A server message starting with "Alert" or "Warni" wins over any
        /// date. After that, no date (DateTime.MinValue) gives blue, a date within two days from
        /// now or already past gives orange, and a later date gives green.
        /// </summary>
        public void ExpirationIcon(DateTime ExpDate)
        {
            if (Workspace.MINIMIZED_MODE)
            {
                return;
            }
            if (ExpImage == null)
            {
                return;
            }

            int PricePanelWidth = Workspace.PricePanelWidth;
            int ShiftX = (PricePanelWidth - 24) / 2;

            // Only the first five characters are compared, so "Warning" and "Warni" both match.
            if (StringSubstr(FirstStringFromServer, 0, 5) == "Alert" || StringSubstr(FirstStringFromServer, 0, 5) == "Warni")
            {
                ExpImage.Source = new BitmapImage(new Uri("pack://application:,,,/Resources/iconred.png"));
            }
            else
            {
                if (ExpDate != DateTime.MinValue)
                {
                    DateTime ChangeStop = Convert.ToDateTime(ExpDate);
                    // The cutoff is two days from now. An expiry one day out gives orange; three
                    // days out gives green.
                    DateTime ChangeStart = DateTime.Now.AddDays(2);

                    if (ChangeStop <= ChangeStart)
                    {
                        ExpImage.Source = new BitmapImage(new Uri("pack://application:,,,/Resources/iconorange.png"));
                    }
                    else
                    {
                        ExpImage.Source = new BitmapImage(new Uri("pack://application:,,,/Resources/icongreen.png"));
                    }

                }
                else
                {
                    ExpImage.Source = new BitmapImage(new Uri("pack://application:,,,/Resources/iconblue.png"));
                }
            }
        }

        /// <summary>
        /// Paints the band for each line object of types 30, 32, 40 and 42 into
        /// ClusterGeneratedBitmap from its cluster to the right edge of the view. It runs only when
        /// one of the two show flags and one of the two line flags are set.
        /// </summary>
        public void DrawImbalanceObjects()
        {
            if (IDX == -1)
            {
                return;
            }

            // The ticksize guard protects the division in the row formula below.
            if (ticksize == 0)
            {
                return;
            }

            if (Workspace.MINIMIZED_MODE)
            {
                return;
            }

            if (!Imbalance_Show_onTheChart && !Alternative_Imbalance_Show)
            {
                return;
            }

            if (!Imbalance_Line && !Alternative_Imbalance_Line)
            {
                return;
            }

            int i = ArraySize(MyObjects);

            if (i == 0)
            {
                return;
            }

            for (int c = 0; c < i; c++)
            {
                if (MyObjects[c].type == 30 || MyObjects[c].type == 32 || MyObjects[c].type == 40 || MyObjects[c].type == 42)
                {
                    // The pixel row is the number of ticks below HighestPrice times PRICE_HEIGHT,
                    // minus the vertical scroll. For example, with HighestPrice 100, price 99.5,
                    // ticksize 0.25 and PRICE_HEIGHT 12, that is 2 ticks, or row 24 minus OffsetY.
                    int y = (int)(Workspace.PRICE_HEIGHT * MathRound(NormalizeDouble(Workspace.HighestPrice - MyObjects[c].coord_price1, DigitsAfterComa) / ticksize)) - Workspace.OffsetY;

                    DateTime Time = MyObjects[c].coord_time1;
                    int temp = 0;

                    // Finds the first cluster whose open time is at or after the object's time; if
                    // there is none, temp ends at IDX + 1.
                    for (temp = 0; temp <= IDX; temp++)
                    {
                        if (Time <= Clusters[ClusterINDEX(temp)].opentime)
                        {
                            break;
                        }
                    }

                    // The band starts at the right edge of that cluster, one column later than
                    // DrawObjects starts the same types.
                    int x1 = (temp + 1) * Workspace.BAR_CLUSTER_WIDTH - Workspace.OffsetX;

                    if (x1 < 0)
                    {
                        x1 = 0;
                    }

                    int x2 = Workspace.Width;

                    if (x2 > 0)
                    {
                        if (x2 > Workspace.Width)
                        {
                            x2 = Workspace.Width;
                        }

                        uint cl = Horizontal_Line_Color1;
                        if (MyObjects[c].type == 30)
                        {
                            cl = Imbalance_Color_ASK;
                        }
                        if (MyObjects[c].type == 32)
                        {
                            cl = Imbalance_Color_BID;
                        }
                        if (MyObjects[c].type == 40)
                        {
                            cl = Alternative_Imbalance_Color_ASK;
                        }
                        if (MyObjects[c].type == 42)
                        {
                            cl = Alternative_Imbalance_Color_BID;
                        }

                        // Drawn only if the band overlaps the view vertically and starts left of
                        // its right edge.
                        if (y + Workspace.PRICE_HEIGHT >= 0 && y < Workspace.Height && x1 < Workspace.Width)
                        {
                            // The border colour fills the whole band, then the fill colour is
                            // inset by one pixel on the left and top, leaving a border on the
                            // left, top and bottom.
                            ClusterGeneratedBitmap.FillRectangle(x1, y, x2, y + Workspace.PRICE_HEIGHT + 1, BorderColor_HorizontalLine.ToColor());
                            ClusterGeneratedBitmap.FillRectangle(x1 + 1, y + 1, x2, y + Workspace.PRICE_HEIGHT, cl.ToColor());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Paints every stored object into ClusterGeneratedBitmap. Types 10–12, 30, 32, 40, 42, 50,
        /// 52, 60 and 62 become horizontal bands one price row high; types 20–22 become vertical
        /// columns one cluster wide.
        /// </summary>
        public void DrawObjects()
        {
            if (IDX == -1)
            {
                return;
            }

            if (ticksize == 0)
            {
                return;
            }

            if (Workspace.MINIMIZED_MODE)
            {
                return;
            }

            int i = ArraySize(MyObjects);

            if (i == 0)
            {
                return;
            }

            for (int c = 0; c < i; c++)
            {
                if ((MyObjects[c].type >= 10 && MyObjects[c].type <= 12)
                || MyObjects[c].type == 30
                || MyObjects[c].type == 32
                || MyObjects[c].type == 40
                || MyObjects[c].type == 42
                || MyObjects[c].type == 50
                || MyObjects[c].type == 52
                || MyObjects[c].type == 60
                || MyObjects[c].type == 62
                )
                {
                    // Same row mapping as DrawImbalanceObjects: ticks below HighestPrice times
                    // PRICE_HEIGHT, minus OffsetY.
                    int y = (int)(Workspace.PRICE_HEIGHT * MathRound(NormalizeDouble(Workspace.HighestPrice - MyObjects[c].coord_price1, DigitsAfterComa) / ticksize)) - Workspace.OffsetY;

                    DateTime Time = MyObjects[c].coord_time1;
                    int temp = 0;

                    for (temp = 0; temp <= IDX; temp++)
                    {
                        if (Time <= Clusters[ClusterINDEX(temp)].opentime)
                        {
                            break;
                        }
                    }

                    // Unlike the imbalance method, the band starts at the left edge of the first
                    // cluster at or after the object's time.
                    int x1 = temp * Workspace.BAR_CLUSTER_WIDTH - Workspace.OffsetX;

                    if (x1 < 0)
                    {
                        x1 = 0;
                    }

                    int x2 = Workspace.Width;
                    int timeCounter;

                    // When set, the band ends at the first later cluster whose price list holds
                    // the object's grouped price. If no such cluster is found, timeCounter stays
                    // IDX + 1 and the band runs to the view's right edge.
                    if (HorizontalLine_Until_Chart == true)
                    {
                        timeCounter = IDX + 1;

                        for (int l = temp + 1; l <= IDX; l++)
                        {
                            int cI = ClusterINDEX(l);
                            int pSize = ArraySize(Clusters[cI].prices);

                            int i2;
                            for (i2 = 0; i2 < pSize; i2++)
                            {
                                if (GroupPriceValue(MyObjects[c].coord_price1) == GroupPriceValue(Clusters[cI].prices[i2]))
                                {
                                    timeCounter = l;
                                    break;
                                }
                            }

                            if (timeCounter <= IDX)
                            {
                                break;
                            }
                        }

                        x2 = (timeCounter) * Workspace.BAR_CLUSTER_WIDTH - Workspace.OffsetX;

                        if (timeCounter > IDX)
                        {
                            x2 = Workspace.Width;
                        }

                        if (timeCounter <= IDX)
                        {
                            // This writes the ending cluster's open time back into the object
                            // while drawing.
                            MyObjects[c].coord_time2 = Clusters[ClusterINDEX(timeCounter)].opentime;
                        }
                    }

                    // A band that ends left of the view is skipped.
                    if (x2 <= 0)
                    {
                        continue;
                    }

                    if (x2 > Workspace.Width)
                    {
                        x2 = Workspace.Width;
                    }

                    // Types 10, 11 and 12 pick the three horizontal line colours. The pairs 30/50,
                    // 32/52, 40/60 and 42/62 share the ask, bid, alternative ask and alternative
                    // bid imbalance colours.
                    uint cl = Horizontal_Line_Color1;
                    if (MyObjects[c].type == 11)
                    {
                        cl = Horizontal_Line_Color2;
                    }
                    if (MyObjects[c].type == 12)
                    {
                        cl = Horizontal_Line_Color3;
                    }
                    if (MyObjects[c].type == 30 || MyObjects[c].type == 50)
                    {
                        cl = Imbalance_Color_ASK;
                    }
                    if (MyObjects[c].type == 32 || MyObjects[c].type == 52)
                    {
                        cl = Imbalance_Color_BID;
                    }
                    if (MyObjects[c].type == 40 || MyObjects[c].type == 60)
                    {
                        cl = Alternative_Imbalance_Color_ASK;
                    }
                    if (MyObjects[c].type == 42 || MyObjects[c].type == 62)
                    {
                        cl = Alternative_Imbalance_Color_BID;
                    }

                    if (y + Workspace.PRICE_HEIGHT >= 0 && y < Workspace.Height && x1 < Workspace.Width)
                    {
                        ClusterGeneratedBitmap.FillRectangle(x1, y, x2, y + Workspace.PRICE_HEIGHT + 1, BorderColor_HorizontalLine.ToColor());
                        ClusterGeneratedBitmap.FillRectangle(x1 + 1, y + 1, x2, y + Workspace.PRICE_HEIGHT, cl.ToColor());
                    }
                }

                if (MyObjects[c].type >= 20 && MyObjects[c].type <= 22)
                {
                    int temp = 0;

                    // Stops at the cluster whose open time equals the object's time, or whose span
                    // up to the next cluster's open time contains it; the last cluster takes any
                    // later time. If none matches, temp ends at IDX + 1.
                    for (temp = 0; temp <= IDX; temp++)
                    {
                        if (MyObjects[c].coord_time1 == Clusters[ClusterINDEX(temp)].opentime
                        || (Clusters[ClusterINDEX(temp)].opentime < MyObjects[c].coord_time1 &&
                            (temp == IDX || MyObjects[c].coord_time1 < Clusters[ClusterINDEX(temp + 1)].opentime)))
                        {
                            break;
                        }
                    }

                    int x2 = temp * Workspace.BAR_CLUSTER_WIDTH - Workspace.OffsetX;
                    uint cl = Vertical_Line_Color1;
                    if (MyObjects[c].type == 21)
                    {
                        cl = Vertical_Line_Color2;
                    }
                    if (MyObjects[c].type == 22)
                    {
                        cl = Vertical_Line_Color3;
                    }

                    // Drawn when any part of the column overlaps the view. The border colour spans
                    // the full column and the fill is inset one pixel from the left.
                    if (x2 + Workspace.BAR_CLUSTER_WIDTH > 0 && x2 < Workspace.Width)
                    {
                        ClusterGeneratedBitmap.FillRectangle(x2, 0, x2 + Workspace.BAR_CLUSTER_WIDTH + 1, Workspace.Height, BorderColor_VerticalLine.ToColor());
                        ClusterGeneratedBitmap.FillRectangle(x2 + 1, 0, x2 + Workspace.BAR_CLUSTER_WIDTH, Workspace.Height, cl.ToColor());
                    }
                }
            }
        }

        private void HorizLine_Button_Click(object sender, RoutedEventArgs e)
        {
            // Toggles horizontal placement and turns off the other two modes, so at most one is
            // active.
            horzline_process = horzline_process == false;
            vertline_process = false;
            destroyline_process = false;
            if (horzline_process)
            {
                // If the mouse is not inside Bg with positive coordinates, the preview starts at x
                // 0 on the first price row.
                prevPos.X = 0;
                prevPos.Y = Workspace.PRICE_HEIGHT;
                Point p = Mouse.GetPosition(Bg);
                if (p.X > 0 && p.Y > 0)
                {
                    prevPos.X = p.X;
                    prevPos.Y = p.Y;
                }
                NewObjectHorizontalLine(prevPos.X, prevPos.Y);
            }

            // When the mode is turned off, any preview is cleared and object_create is reset.
            if (object_create && !horzline_process)
            {
                imgobj.Source = null;
                object_create = false;
            }
        }

        private void VertLine_Button_Click(object sender, RoutedEventArgs e)
        {
            horzline_process = false;
            vertline_process = vertline_process == false;
            destroyline_process = false;

            if (vertline_process)
            {
                // prevPos.X is taken relative to TopPanel, while the preview is placed from the X
                // position over Bg.
                prevPos.X = Mouse.GetPosition(TopPanel).X;
                prevPos.Y = 0;
                NewObjectVerticalLine(Mouse.GetPosition(Bg).X, 0);
            }

            if (object_create && !vertline_process)
            {
                imgobj.Source = null;
                object_create = false;
            }
        }

        private void RemoveLine_Button_Click(object sender, RoutedEventArgs e)
        {
            horzline_process = false;
            vertline_process = false;
            destroyline_process = destroyline_process == false;

            // Same defaults as the horizontal button: x 0 and the first price row unless the mouse
            // is inside Bg.
            if (destroyline_process)
            {
                prevPos.X = 0;
                prevPos.Y = Workspace.PRICE_HEIGHT;
                Point p = Mouse.GetPosition(Bg);
                if (p.X > 0 && p.Y > 0)
                {
                    prevPos.X = p.X;
                    prevPos.Y = p.Y;
                }
                NewDestroyObject(prevPos.X, prevPos.Y);
            }

            if (object_create && !destroyline_process)
            {
                imgobj.Source = null;
                object_create = false;
            }
        }

        /// <summary>
        /// Shows a one-row preview band at the price under (x, y) and records that price in
        /// BuildingObject. It does nothing unless horizontal placement mode is on.
        /// </summary>
        public void NewObjectHorizontalLine(double x, double y)
        {
            if (IDX == -1) { return; }
            if (Workspace.MINIMIZED_MODE) { return; }
            if (Workspace.PRICE_HEIGHT == 0) { return; }

            if (!horzline_process)
            {
                return;
            }
            // Marks that a preview is in imgobj, so the button handlers know to clear it.
            object_create = true;

            if (x < 0)
            {
                x = 0;
            }
            // x past the right edge snaps to one cluster inside it, and y outside the view snaps
            // to the first or last row.
            if (x > Workspace.Width)
            {
                x = Workspace.Width - Workspace.BAR_CLUSTER_WIDTH + 1;
            }
            if (y < 0)
            {
                y = Workspace.PRICE_HEIGHT;
            }
            if (y > Workspace.Height)
            {
                y = Workspace.Height - Workspace.PRICE_HEIGHT + 1;
            }

            // The row under y is floor((OffsetY + y - 1) / PRICE_HEIGHT) ticks below HighestPrice.
            // For example, with HighestPrice 100, ticksize 0.25, PRICE_HEIGHT 10, OffsetY 0 and y
            // 25, that is floor(24/10) = 2, giving 99.5.
            BuildingObject.coord_price1 = NormalizeDouble(Workspace.HighestPrice - ticksize * Math.Floor((Workspace.OffsetY + y - 1) / Workspace.PRICE_HEIGHT), DigitsAfterComa);
            // yy is that row's unscrolled pixel top (20 in the example). The margin subtracts
            // OffsetY so the preview lines up with the row.
            int yy = (int)(Workspace.PRICE_HEIGHT * MathRound(NormalizeDouble(Workspace.HighestPrice - BuildingObject.coord_price1, DigitsAfterComa) / ticksize));

            // Snaps to the left edge of the cluster under x in view pixels. For example, OffsetX
            // 35, x 20 and W 10 give floor(55/10)·10 - 35 = 15.
            int x1 = (int)Math.Floor((Workspace.OffsetX + x) / Workspace.BAR_CLUSTER_WIDTH) * Workspace.BAR_CLUSTER_WIDTH - Workspace.OffsetX;

            BuildingObject.type = 1;

            DrawingVisual LineObject = new DrawingVisual();
            DrawingContext dc = LineObject.RenderOpen();

            // The bitmap is two rows tall. The first row holds the band from x1 to the right edge,
            // outlined on its top, left and bottom. The second row holds the price label near the
            // right edge.
            FillRectangle(ref dc, 0, 0, Workspace.Width - 1, Workspace.PRICE_HEIGHT * 2 - 1, 0);
            FillRectangle(ref dc, x1, 0, Workspace.Width - 1, Workspace.PRICE_HEIGHT - 1, UInt32.Parse("77777777", System.Globalization.NumberStyles.AllowHexSpecifier));

            LineHorizontal(ref dc, x1, 0, Workspace.Width - 1, 0, UInt32.Parse("FF888888", System.Globalization.NumberStyles.AllowHexSpecifier), 0, 0);
            LineVertical(ref dc, x1, 0, x1, Workspace.PRICE_HEIGHT, UInt32.Parse("FF888888", System.Globalization.NumberStyles.AllowHexSpecifier), 0, 0);
            LineHorizontal(ref dc, x1, Workspace.PRICE_HEIGHT, Workspace.Width - 1, Workspace.PRICE_HEIGHT, UInt32.Parse("FF888888", System.Globalization.NumberStyles.AllowHexSpecifier), 0, 0);

            string obj = DoubleToString(BuildingObject.coord_price1, DigitsAfterComa);
            TextOut(ref dc, CalibriNormal, obj, Workspace.Width - 4, Workspace.PRICE_HEIGHT + 1, 6, UInt32.Parse("FFCCCCCC", System.Globalization.NumberStyles.AllowHexSpecifier));
            dc.Close();

            System.Windows.Media.TextOptions.SetTextRenderingMode(LineObject, System.Windows.Media.TextRenderingMode.ClearType);

            RenderTargetBitmap ObjectImage = new RenderTargetBitmap(Workspace.Width, Workspace.PRICE_HEIGHT * 2, 96, 96, PixelFormats.Pbgra32);
            ObjectImage.Render(LineObject);
            imgobj.Source = ObjectImage;

            imgobj.Margin = new Thickness(0, yy - Workspace.OffsetY, 0, 0);
        }

        public void NewObjectVerticalLine(double x, double y)
        {
            if (IDX == -1) { return; }
            if (Workspace.MINIMIZED_MODE) { return; }
            if (Workspace.BAR_CLUSTER_WIDTH == 0) { return; }

            if (!vertline_process)
            {
                return;
            }
            object_create = true;
            if (x < 0)
            {
                x = 0;
            }
            if (x > Workspace.Width)
            {
                x = Workspace.Width;
            }
            if (y < 0)
            {
                y = Workspace.PRICE_HEIGHT;
            }
            if (y > Workspace.Height)
            {
                y = Workspace.Height;
            }

            // The cluster index under x, capped at IDX so coord_time1 always comes from an
            // existing cluster.
            int NearestIDX = (int)Math.Floor((Workspace.OffsetX + x) / Workspace.BAR_CLUSTER_WIDTH);

            if (NearestIDX > IDX)
            {
                NearestIDX = IDX;
            }

            BuildingObject.coord_time1 = Clusters[ClusterINDEX(NearestIDX)].opentime;
            BuildingObject.type = 2;

            DrawingVisual LineObject = new DrawingVisual();
            DrawingContext dc = LineObject.RenderOpen();

            // One cluster wide and the full view height, with outlines on both edges. The bitmap
            // is one pixel wider to hold the right edge line.
            FillRectangle(ref dc, 0, 0, Workspace.BAR_CLUSTER_WIDTH, Workspace.Height - 1, UInt32.Parse("77777777", System.Globalization.NumberStyles.AllowHexSpecifier));

            LineVertical(ref dc, 0, 0, 0, Workspace.Height - 1, UInt32.Parse("FF888888", System.Globalization.NumberStyles.AllowHexSpecifier), 0, 0);
            LineVertical(ref dc, Workspace.BAR_CLUSTER_WIDTH, 0, Workspace.BAR_CLUSTER_WIDTH, Workspace.Height - 1, UInt32.Parse("FF888888", System.Globalization.NumberStyles.AllowHexSpecifier), 0, 0);

            dc.Close();

            System.Windows.Media.TextOptions.SetTextRenderingMode(LineObject, System.Windows.Media.TextRenderingMode.ClearType);

            RenderTargetBitmap ObjectImage = new RenderTargetBitmap(Workspace.BAR_CLUSTER_WIDTH + 1, Workspace.Height - 1, 96, 96, PixelFormats.Pbgra32);
            ObjectImage.Render(LineObject);
            imgobj.Source = ObjectImage;

            // Snaps the preview to the chosen cluster's left edge with the same formula as the
            // horizontal preview. For example, OffsetX 35, x 20 and W 10 give 15.
            int xx = (int)Math.Floor((Workspace.OffsetX + x) / Workspace.BAR_CLUSTER_WIDTH) * Workspace.BAR_CLUSTER_WIDTH - Workspace.OffsetX;

            imgobj.Margin = new Thickness(xx, 0, 0, 0);
        }
    }
}
