/*
 * Handles interactive placement of chart drawing objects in the TorraVia window and the setup of
 * three indicator panels. While a placement flag is set, NewObjectMove follows the mouse and
 * renders a preview bitmap into imgobj for a horizontal level, a vertical bar marker or a delete
 * cursor, each snapped to the price-row and bar-cluster grid. A mouse-up on imgobj calls
 * NewObjectSet, which turns the cursor position into a price and a candle time, then adds,
 * advances or removes an entry in MyObjects, clears the flags and preview, and redraws the chart.
 * BuildingObject.type selects the path: 1 horizontal, 2 vertical, -1 delete. The remaining methods
 * clamp imbalance and unfinished-auction settings, copy them into the indicators window, and track
 * which sides of those studies are applied.
 */
using System;
using System.Collections.Generic;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Xml.Linq;
using static SolreRa.TorraVia;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using Xceed.Wpf.Toolkit;
using Brushes = System.Windows.Media.Brushes;
using System.Windows.Threading;

namespace SolreRa
{
    /// <summary>
    /// Логика взаимодействия для TorraVia.xaml
    /// </summary>
    public partial class TorraVia : Window
    {
        /// <summary>
        /// Renders the preview of a horizontal level under the cursor. It snaps the cursor to a
        /// price row and a bar column, stores the snapped price in BuildingObject.coord_price1 for
        /// NewObjectSet, and positions imgobj over that row.
        /// </summary>
        public void NewObjectHorizontalLine(double x, double y)
        {
            //защита от диапазонов
            if (IDX() == -1) return;
            // PRICE_HEIGHT is the divisor of the decimal price computation below, so zero must
            // stop here before the division is attempted.
            if (Workspace.MINIMIZED_MODE) return;
            if (Workspace.PRICE_HEIGHT == 0) return;
            // The preview is drawn only while horizontal placement is active, so a late mouse move
            // after the flag is cleared draws nothing.
            if (!horzline_process) return;
            object_create = true;


            // Pulls cursor positions outside the workspace back onto it so the computed row and
            // bar stay inside the chart.
            if (x < 0) x = 0;
            if (x > Workspace.Width) x = Workspace.Width - Workspace.BAR_CLUSTER_WIDTH + 1;
            if (y < 0) y = Workspace.PRICE_HEIGHT;
            if (y > Workspace.Height) y = Workspace.Height - Workspace.PRICE_HEIGHT + 1;



            //определение цены и приведение цены к шагу mintick
            BuildingObject.coord_price1 = Math.Round(Workspace.HighestPrice -
                ticksize *
                Math.Floor((((decimal)Workspace.OffsetY + (decimal)y - 1) / (decimal)Workspace.PRICE_HEIGHT)), DigitsAfterComa);

            //теперь высчитываем режим снэпа случае если режим был выключен
            int Pos_Y = (int)((decimal)Workspace.PRICE_HEIGHT * Math.Round((Math.Round(Workspace.HighestPrice
                - BuildingObject.coord_price1, DigitsAfterComa) / ticksize)));
            // Each price row is PRICE_HEIGHT pixels tall. For example, with HighestPrice 100,
            // ticksize 0.25, PRICE_HEIGHT 10, OffsetY 0 and y 25, floor(24/10) is 2, so the price
            // is 99.5 and Pos_Y is 10*round(0.5/0.25) = 20. Pos_X rounds the scrolled x down to a
            // bar boundary and then removes the scroll again.
            int Pos_X = (int)Math.Floor(((double)Workspace.OffsetX + x) / Workspace.BAR_CLUSTER_WIDTH) * Workspace.BAR_CLUSTER_WIDTH 
                - Workspace.OffsetX;




            // Recording type 1 makes NewObjectMove keep calling this method and makes NewObjectSet
            // take its horizontal branch.
            int Type = 1; BuildingObject.type = Type;

            // создаем объекты
            DrawingVisual drawingVisual = new DrawingVisual();
            // The bitmap is two rows tall. The top row holds the translucent band from the snapped
            // bar to the right edge, and the second row holds the price label.
            DrawingContext dc = drawingVisual.RenderOpen();

            //обнуление
            FillRectangle(ref dc, 0, 0, Workspace.Width - 1, Workspace.PRICE_HEIGHT * 2 - 1, 0x00000000);

            FillRectangle(ref dc, (int)Pos_X, 0, Workspace.Width - 1,
                Workspace.PRICE_HEIGHT - 1, 0x77777777);

            LineHorizontal(ref dc, (int)Pos_X, 0, Workspace.Width - 1,
                0, 0xFF888888);

            LineVertical(ref dc, (int)Pos_X, 0, (int)Pos_X,
                Workspace.PRICE_HEIGHT, 0xFF888888);
            LineHorizontal(ref dc, (int)Pos_X, Workspace.PRICE_HEIGHT, Workspace.Width - 1,
                Workspace.PRICE_HEIGHT, 0xFF888888);

            // Fixed-point format with DigitsAfterComa decimals, with any comma replaced by a dot,
            // so the label uses a dot whatever the current culture.
            string line_price = BuildingObject.coord_price1.ToString("F" + DigitsAfterComa.ToString()).Replace(',', '.');

            TextOut(ref dc, CalibriNormal, line_price, Workspace.Width - 4,
                Workspace.PRICE_HEIGHT + 1, 6, 0xFFCCCCCC, Workspace.FontSize);


            dc.Close();
            TextOptions.SetTextRenderingMode(drawingVisual, TextRenderingMode.ClearType);
            // At 96 dpi one device-independent unit equals one pixel, so the bitmap size matches
            // the drawn coordinates exactly.
            RenderTargetBitmap rtBitmap = new RenderTargetBitmap(Workspace.Width, Workspace.PRICE_HEIGHT * 2, 96, 96, PixelFormats.Pbgra32);
            rtBitmap.Render(drawingVisual);



            imgobj.Source = rtBitmap;
            // Only the top margin moves the preview, placing the band at the snapped row's
            // position after subtracting the vertical scroll.
            imgobj.Margin = new Thickness(0, Pos_Y - Workspace.OffsetY, 0, 0);

        }

        /// <summary>
        /// Renders the preview of a vertical marker spanning one bar column at the cursor, and
        /// stores that bar's candle time in BuildingObject.coord_time1.
        /// </summary>
        public void NewObjectVerticalLine(double x, double y)
        {
            if (IDX() == -1) return;
            if (Workspace.MINIMIZED_MODE) return;
            // BAR_CLUSTER_WIDTH divides the decimal bar index below, so zero must return before
            // the computation.
            if (Workspace.BAR_CLUSTER_WIDTH == 0) return;
            if (!vertline_process) return;

            object_create = true;


            if (x < 0) x = 0;
            if (x > Workspace.Width) x = Workspace.Width;
            if (y < 0) y = Workspace.PRICE_HEIGHT;
            if (y > Workspace.Height) y = Workspace.Height;


            // Bar index from scrolled x. For example, with OffsetX 35, x 20 and width 10,
            // floor(55/10) gives bar 5. Indexes beyond the last candle are clamped to IDX() so
            // ElementAt stays in range.
            int bar_pos = (int)Math.Floor(((decimal)Workspace.OffsetX + (decimal)x) / Workspace.BAR_CLUSTER_WIDTH);
            if (bar_pos > IDX()) bar_pos = IDX();
            BuildingObject.coord_time1 = CANDLES.ElementAt<KeyValuePair<DateTime, Candle>>(bar_pos).Key;


            // Type 2 routes later moves here and selects NewObjectSet's vertical branch.
            int Type = 2; BuildingObject.type = Type;

            // создаем объекты
            DrawingVisual drawingVisual = new DrawingVisual();
            DrawingContext dc = drawingVisual.RenderOpen();

            FillRectangle(ref dc, 0, 0, Workspace.BAR_CLUSTER_WIDTH,
                Workspace.Height - 1, 0x77777777);

            LineVertical(ref dc, 0, 0, 0,
                Workspace.Height - 1, 0xFF888888);
            LineVertical(ref dc, Workspace.BAR_CLUSTER_WIDTH, 0, Workspace.BAR_CLUSTER_WIDTH,
                Workspace.Height - 1, 0xFF888888);


            dc.Close();
            TextOptions.SetTextRenderingMode(drawingVisual, TextRenderingMode.ClearType);
            // One pixel wider than the column so the right border line drawn at x =
            // BAR_CLUSTER_WIDTH falls inside the bitmap.
            RenderTargetBitmap rtBitmap = new RenderTargetBitmap(Workspace.BAR_CLUSTER_WIDTH + 1, Workspace.Height - 1, 96, 96, PixelFormats.Pbgra32);
            rtBitmap.Render(drawingVisual);

            imgobj.Source = rtBitmap;

            // The same snap as bar_pos, expressed in screen pixels. With OffsetX 35, x 20 and
            // width 10, the result is 50 - 35 = 15, so the column is drawn from 15.
            int bar_pos_offset = (int)Math.Floor(((double)Workspace.OffsetX + x) / Workspace.BAR_CLUSTER_WIDTH) * Workspace.BAR_CLUSTER_WIDTH
                - Workspace.OffsetX;
            imgobj.Margin = new Thickness(bar_pos_offset, 0, 0, 0);

        }

        /// <summary>
        /// Renders the delete cursor: a single price-row by bar-column cell with a red cross,
        /// snapped with the same price and bar arithmetic as the horizontal preview.
        /// </summary>
        public void NewDestroyObject(double x, double y)
        {
            //защита от диапазонов
            if (IDX() == -1) return;
            if (Workspace.MINIMIZED_MODE) return;
            if (Workspace.PRICE_HEIGHT == 0) return;
            if (!destroyline_process) return;
            object_create = true;


            if (x < 0) x = 0;
            if (x > Workspace.Width) x = Workspace.Width - Workspace.BAR_CLUSTER_WIDTH + 1;
            if (y < 0) y = Workspace.PRICE_HEIGHT;
            if (y > Workspace.Height) y = Workspace.Height - Workspace.PRICE_HEIGHT + 1;



            //определение цены и приведение цены к шагу mintick
            BuildingObject.coord_price1 = Math.Round(Workspace.HighestPrice -
                ticksize *
                Math.Floor(((decimal)Workspace.OffsetY + (decimal)y - 1) / (decimal)Workspace.PRICE_HEIGHT), DigitsAfterComa);

            //теперь высчитываем режим снэпа случае если режим был выключен
            int Pos_Y = (int)((decimal)Workspace.PRICE_HEIGHT * Math.Round((Math.Round(Workspace.HighestPrice
                - BuildingObject.coord_price1, DigitsAfterComa) / ticksize)));
            int Pos_X = (int)Math.Floor(((double)Workspace.OffsetX + x) / Workspace.BAR_CLUSTER_WIDTH) * Workspace.BAR_CLUSTER_WIDTH
                - Workspace.OffsetX;





            // Type -1 makes NewObjectSet call TryRemoveObject for this cell.
            int Type = -1; BuildingObject.type = Type;

            // создаем объекты
            DrawingVisual drawingVisual = new DrawingVisual();
            DrawingContext dc = drawingVisual.RenderOpen();

            //обнуление
            FillRectangle(ref dc, 0, 0, Workspace.Width,
                Workspace.PRICE_HEIGHT, 0x00000000);

            // Draws a grey outer cell, then a translucent inner cell inset by one pixel, then two
            // red bars through the centre that form the cross.
            FillRectangle(ref dc, (int)Pos_X, 0, (int)Pos_X + Workspace.BAR_CLUSTER_WIDTH,
                Workspace.PRICE_HEIGHT - 1, 0xFFAAAAAA);

            FillRectangle(ref dc, (int)Pos_X + 1, 1, (int)Pos_X + Workspace.BAR_CLUSTER_WIDTH - 1,
                Workspace.PRICE_HEIGHT - 2, 0x77777777);

            FillRectangle(ref dc, (int)Pos_X + Workspace.BAR_CLUSTER_WIDTH / 2 - 1, 1, (int)Pos_X + 1 + Workspace.BAR_CLUSTER_WIDTH / 2,
                Workspace.PRICE_HEIGHT - 2, 0xFFAA0000);

            FillRectangle(ref dc, (int)Pos_X + 1, (int)Workspace.PRICE_HEIGHT / 2 - 1, (int)Pos_X + Workspace.BAR_CLUSTER_WIDTH - 1,
               (int)Workspace.PRICE_HEIGHT / 2 + 1, 0xFFAA0000);


            dc.Close();
            TextOptions.SetTextRenderingMode(drawingVisual, TextRenderingMode.ClearType);
            // Only one row tall, because this cursor carries no price label.
            RenderTargetBitmap rtBitmap = new RenderTargetBitmap(Workspace.Width, Workspace.PRICE_HEIGHT, 96, 96, PixelFormats.Pbgra32);
            rtBitmap.Render(drawingVisual);

            imgobj.Source = rtBitmap;
            imgobj.Margin = new Thickness(0, Pos_Y - Workspace.OffsetY, 0, 0);
        }

        /// <summary>
        /// Refreshes whichever preview is active at the current mouse position. It does nothing
        /// unless one of the three placement flags is set.
        /// </summary>
        public void NewObjectMove()
        {
            if (!vertline_process && !horzline_process && !destroyline_process) return;

            // Positions are relative to Bg. A negative coordinate reuses the last non-negative
            // position kept in prevPos, so the preview does not jump when the pointer leaves the
            // top or left edge.
            Point Pos = Mouse.GetPosition(Bg);
            if (Pos.X >= 0 && Pos.Y >= 0) prevPos = Pos;
            if (Pos.X < 0 || Pos.Y < 0) Pos = prevPos;

            // Dispatches on the type set by the preview methods. Type 0, the reset state, draws
            // nothing.
            if (BuildingObject.type == 1) NewObjectHorizontalLine(Pos.X, Pos.Y);
            if (BuildingObject.type == 2) NewObjectVerticalLine(Pos.X, Pos.Y);
            if (BuildingObject.type == -1) NewDestroyObject(Pos.X, Pos.Y);

        }

        /// <summary>
        /// Deletes both a horizontal object at the clicked price and bar and a vertical object at
        /// the clicked bar. Setting type before each call selects the branch, and DeleteObj 1 makes
        /// each branch return early, before the reset and redraw in NewObjectSet.
        /// </summary>
        public void TryRemoveObject(double x, double y)
        {
            BuildingObject.type = 1;
            NewObjectSet(x,y,1);

            BuildingObject.type = 2;
            NewObjectSet(x,y,1);
        }



        /// <summary>
        /// A mouse-up on the preview image commits the current object at the pointer position
        /// relative to Bg.
        /// </summary>
        private void imgobj_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Point Pos = Mouse.GetPosition(Bg);
            NewObjectSet(Pos.X, Pos.Y);
        }

        /// <summary>
        /// Commits the object chosen by BuildingObject.type at (x, y). DeleteObj above zero turns
        /// the call into a removal and skips the final reset. Otherwise it ends by clearing
        /// placement state and redrawing the chart.
        /// </summary>
        public void NewObjectSet(double x, double y, int DeleteObj = 0)
        {
            if (Workspace.MINIMIZED_MODE) return;
            if (Workspace.PRICE_HEIGHT == 0) return;
            if (Workspace.BAR_CLUSTER_WIDTH == 0) return;


            int i;

            // Horizontal branch. A click on a price and time already covered by a known line
            // advances that line's type; otherwise it adds a new line of type 10.
            if (BuildingObject.type == 1)
            {

                // Clicks outside the workspace change nothing here but still reach the reset
                // below, which cancels placement.
                if (x >= 0 && x < Workspace.Width && y >= 0 && y < Workspace.Height)
                {
                    //определение цены и приведение цены к шагу mintick
                    decimal price_pos = Math.Round(Workspace.HighestPrice -
                        ticksize *
                        Math.Floor((decimal)(Workspace.OffsetY + y - 1) / (decimal)Workspace.PRICE_HEIGHT), DigitsAfterComa);

                    // Same bar snap as the vertical preview, clamped to the last candle.
                    int bar_pos = (int)Math.Floor((Workspace.OffsetX + x) / Workspace.BAR_CLUSTER_WIDTH);
                    if (bar_pos > IDX()) bar_pos = IDX();
                    DateTime candle_key = CANDLES.ElementAt<KeyValuePair<DateTime, Candle>>(bar_pos).Key;

                    int MyObjSize = ArraySize(MyObjects);
                    int Action = 10;

                    // Scans from the newest entry backward (r counts down). A match needs the same
                    // grouped price and a candle time within [coord_time1, coord_time2]. A
                    // coord_time2 of DateTime.MinValue means the object has no end.
                    for (i = 0; i < MyObjSize; i++)
                    {
                        int r = MyObjSize - i - 1;
                        if (GroupPriceValue(MyObjects[r].coord_price1) == GroupPriceValue(price_pos))
                        if (candle_key >= MyObjects[r].coord_time1)
                        if (candle_key <= MyObjects[r].coord_time2 || MyObjects[r].coord_time2 == DateTime.MinValue)
                        {
                            //Остановка луча
                            if (MyObjects[r].type == 10) { i = r; Action = 11; break; }
                            //Остановка отрезка
                            if (MyObjects[r].type == 11) { i = r; Action = 12; break; }
                            //Удаление основных линий
                            if (MyObjects[r].type == 12) { i = r; Action = -1; break; }

                            //Остановка тренд линии (луч)
                            if (MyObjects[r].type == 50) { i = r; Action = 11; break; }
                            //Остановка тренд линии (отрезок)
                            if (MyObjects[r].type == 52) { i = r; Action = 12; break; }

                            //Остановка тренд линии (луч)
                            if (MyObjects[r].type == 60) { i = r; Action = 11; break; }
                            //Остановка тренд линии (отрезок)
                            if (MyObjects[r].type == 62) { i = r; Action = 12; break; }

                                //Остановка кластерной плиты (луч)
                                if (MyObjects[r].type == 30) { i = r; Action = 11; break; }
                                //Остановка кластерной плиты (отрезок)
                                if (MyObjects[r].type == 32) { i = r; Action = 12; break; }

                            //Остановка кластерной плиты (луч)
                            if (MyObjects[r].type == 40) { i = r; Action = 11; break; }
                            //Остановка кластерной плиты (отрезок)
                            if (MyObjects[r].type == 42) { i = r; Action = 12; break; }

                        }
                    }

                     // A delete request overrides the action found by the scan.
                     if (DeleteObj > 0) Action = -1;


                    // Removal puts the last entry into slot i and shrinks the array by one, so
                    // entry order is not preserved. If nothing matched, i equals MyObjSize and
                    // nothing is removed.
                    if (Action == -1 && MyObjSize > 0 && i < MyObjSize)
                    {     
                       
                        MyObjects[i] = MyObjects[MyObjSize - 1];
                        Array.Resize(ref MyObjects, MyObjSize - 1);

                    }
                    else if (Action != -1)
                    {
                        // If the scan ran to the end without a match, a new open-ended entry is
                        // appended at the clicked price and candle.
                        if (i == MyObjSize)
                        {
                            Array.Resize(ref MyObjects, (int)MyObjSize + 1);
                            MyObjects[i].coord_price1 = price_pos;
                            MyObjects[i].coord_time1 = candle_key;
                            MyObjects[i].coord_time2 = DateTime.MinValue;
                        }

                        // Advances the found or new entry. For example, repeated clicks on one
                        // level go 10 → 11 → 12, and the next click removes it through Action -1.
                        MyObjects[i].type = Action;
                
                    }

                }

                // A delete call stops here, so the vertical branch and the reset do not run for
                // this call.
                if (DeleteObj != 0) return;
            }


            // Vertical branch. It toggles a marker of type 20–22 at the clicked bar through 20 →
            // 21 → 22 → removed.
            if (BuildingObject.type == 2)
            {
                if (x >= 0 && x < Workspace.Width && y >= 0 && y < Workspace.Height)
                {
                    int bar_pos = (int)Math.Floor((Workspace.OffsetX + x) / Workspace.BAR_CLUSTER_WIDTH);
                    if (bar_pos > IDX()) bar_pos = IDX();
                    DateTime candle_key = CANDLES.ElementAt<KeyValuePair<DateTime, Candle>>(bar_pos).Key;

                    int MyObjSize = ArraySize(MyObjects);
                    int Action = 20;
                    int insert_pos = -1;

                    // Looks for a vertical object at exactly this candle time, or one stored later
                    // than this candle but before the next candle's time. On the last bar, any
                    // later time counts.
                    for (i = 0; i < MyObjSize; i++)
                    {

                        if (MyObjects[i].coord_time1 == candle_key)
                        if (MyObjects[i].type >= 20 && MyObjects[i].type <= 22)
                        { insert_pos = i; break; }

                        if (candle_key < MyObjects[i].coord_time1)
                        if (MyObjects[i].type >= 20 && MyObjects[i].type <= 22)
                        {
                            if (bar_pos == IDX()) { insert_pos = i; break; }
                            else if (MyObjects[i].coord_time1 <
                                CANDLES.ElementAt<KeyValuePair<DateTime, Candle>>(bar_pos + 1).Key)
                            { insert_pos = i; break; }
                        }

                    }

                    if (DeleteObj != 0) Action = -1;

                    if (Action == -1 && insert_pos > -1)
                    {
                        i = insert_pos;
                    }
                   
                    // When a vertical object is found, a non-delete click takes its type plus one
                    // and keeps its stored time. For example, 21 becomes 22, while 22 becomes 23,
                    // which is turned into -1.
                    if (i < MyObjSize && ((MyObjects[i].type >= 20 && MyObjects[i].type <= 22)))
                    {
                        if (Action != -1)
                        {
                            if (MyObjects[i].type >= 20 || MyObjects[i].type <= 22)
                            {
                                Action = MyObjects[i].type + 1;
                                candle_key = MyObjects[i].coord_time1;
                            }
                        }
                        if (Action == 23) Action = -1;

                        // The found entry is always swap-removed here. A non-delete action re-adds
                        // it below with the advanced type.
                        MyObjects[i] = MyObjects[MyObjSize - 1];
                        Array.Resize(ref MyObjects, (int)MyObjSize - 1);

                    }

                    // Size is reread because the removal above may have shrunk the array before
                    // the new entry is appended.
                    if (Action != -1)
                    {
                        MyObjSize = ArraySize(MyObjects);
                        Array.Resize(ref MyObjects, (int)MyObjSize + 1);
                        MyObjects[MyObjSize].coord_time1 = candle_key;
                        MyObjects[MyObjSize].type = Action;
                    }

                }
                if (DeleteObj != 0) return;
            }

            // Delete mode removes both object kinds under the cursor. The type changes inside
            // TryRemoveObject do not re-enter the branches above, because they were already
            // tested.
            if (BuildingObject.type == -1)
            {           
                TryRemoveObject(x, y);
            }

            // Ends placement: no preview type, no pending object, empty preview image and all
            // three flags off, then a full redraw.
            BuildingObject.type = 0;
            object_create = false;
            imgobj.Source = null;
            horzline_process = false; vertline_process = false; destroyline_process = false;

            ReDrawChart(true);
        }

        /// <summary>
        /// Clamps the unfinished-auction minor and major thresholds to their minimums and to at
        /// least 1, then raises the custom maximum to cover both. If the indicators window exists,
        /// it pushes the values to its sliders.
        /// </summary>
        public void UnfinishedAuction_Init_Indicator()
        {
            if (Unfinished_Auction_CustomMinor_Value < Unfinished_Auction_Min_Minor_Value)
                Unfinished_Auction_CustomMinor_Value = Unfinished_Auction_Min_Minor_Value;

            if (Unfinished_Auction_CustomMajor_Value < Unfinished_Auction_Min_Major_Value)
                Unfinished_Auction_CustomMajor_Value = Unfinished_Auction_Min_Major_Value;

            if (Unfinished_Auction_CustomMinor_Value < 1)
                Unfinished_Auction_CustomMinor_Value = 1;

            if (Unfinished_Auction_CustomMajor_Value < 1)
                Unfinished_Auction_CustomMajor_Value = 1;

            // The maximum is raised after the floors are applied, so it is never below either
            // threshold.
            if (Unfinished_Auction_CustomMax_Value < Unfinished_Auction_CustomMinor_Value)
                Unfinished_Auction_CustomMax_Value = Unfinished_Auction_CustomMinor_Value;

            if (Unfinished_Auction_CustomMax_Value < Unfinished_Auction_CustomMajor_Value)
                Unfinished_Auction_CustomMax_Value = Unfinished_Auction_CustomMajor_Value;


            if (indicators != null)
            {

                // The Maximum values are assigned before the Values because a WPF slider coerces
                // Value into its range, and a smaller old maximum would clip the new values.
                indicators.UnfMinorSlider.Maximum = Unfinished_Auction_CustomMax_Value;
                indicators.UnfMajorSlider.Maximum = Unfinished_Auction_CustomMax_Value;
                indicators.UnfMinorSlider.Value = Unfinished_Auction_CustomMinor_Value;
                indicators.UnfMajorSlider.Value = Unfinished_Auction_CustomMajor_Value;
                // The labels are read back from the sliders, so they show the value after any
                // coercion, rounded to whole numbers.
                indicators.UnfMinorValue.Text =  Math.Round(indicators.UnfMinorSlider.Value, 0).ToString();
                indicators.UnfMajorValue.Text = Math.Round(indicators.UnfMajorSlider.Value, 0).ToString();


                indicators.UnfMajorValue_Check();

            }

        }

        /// <summary>
        /// Clamps the imbalance ratio to [1.5, 10] and the minor threshold to [0,
        /// Imbalance_Major_LowestValue], and keeps the major threshold at or above that bound, then
        /// mirrors everything to the indicators window.
        /// </summary>
        public void Imbalance_Init_Indicator()
        {
            if (Imbalance_Current_RatioK < 1.5) Imbalance_Current_RatioK = 1.5;
            if (Imbalance_Current_RatioK > 10) Imbalance_Current_RatioK = 10;
            if (ImbalanceMinorValue < 0) ImbalanceMinorValue = 0;
            if (ImbalanceMinorValue > Imbalance_Major_LowestValue) ImbalanceMinorValue = Imbalance_Major_LowestValue;
            if (ImbalanceMajorValue < Imbalance_Major_LowestValue) ImbalanceMajorValue = Imbalance_Major_LowestValue;

            if (indicators != null)
            {
                indicators.MinorSlider.Value = ImbalanceMinorValue;
                indicators.MinorSlider.Minimum = Imbalance_Minor_LowestValue;
                indicators.MinorSlider.Maximum = Imbalance_Major_LowestValue;
                indicators.MajorSlider.Minimum = Imbalance_Major_LowestValue;
                indicators.MajorSlider.Maximum = Imbalance_CustomMaxStrike;
                // The major slider is capped at Imbalance_CustomMaxStrike for display, but
                // ImbalanceMajorValue itself is left unchanged.
                indicators.MajorSlider.Value = ImbalanceMajorValue > Imbalance_CustomMaxStrike ? Imbalance_CustomMaxStrike : ImbalanceMajorValue;
                indicators.MinorValue.Text = Math.Round(indicators.MinorSlider.Value, 0).ToString();
                indicators.MajorValue.Text = Math.Round(indicators.MajorSlider.Value, 0).ToString();

                indicators.RatioSlider.Value = Imbalance_Current_RatioK;
                // The ratio label keeps one decimal, unlike the whole-number threshold labels.
                indicators.RatioValue.Text = Math.Round(indicators.RatioSlider.Value, 1).ToString();

                indicators.ImbalanceMajorValue_Check();

            }
        }

        /// <summary>
        /// Same clamping and slider setup as Imbalance_Init_Indicator for the alternative
        /// imbalance, except that the ratio may go up to 30.
        /// </summary>
        public void Alternative_Imbalance_Init_Indicator()
        {
            if (Alternative_Imbalance_Current_RatioK < 1.5) Alternative_Imbalance_Current_RatioK = 1.5;
            if (Alternative_Imbalance_Current_RatioK > 30) Alternative_Imbalance_Current_RatioK = 30;
            if (Alternative_ImbalanceMinorValue < 0) Alternative_ImbalanceMinorValue = 0;
            if (Alternative_ImbalanceMinorValue > Alternative_Imbalance_Major_LowestValue) Alternative_ImbalanceMinorValue = Alternative_Imbalance_Major_LowestValue;
            if (Alternative_ImbalanceMajorValue < Alternative_Imbalance_Major_LowestValue) Alternative_ImbalanceMajorValue = Alternative_Imbalance_Major_LowestValue;

            if (indicators != null)
            {
                indicators.AltMinorSlider.Value = Alternative_ImbalanceMinorValue;
                indicators.AltMinorSlider.Minimum = Alternative_Imbalance_Minor_LowestValue;
                indicators.AltMinorSlider.Maximum = Alternative_Imbalance_Major_LowestValue;
                indicators.AltMajorSlider.Minimum = Alternative_Imbalance_Major_LowestValue;
                indicators.AltMajorSlider.Maximum = Alternative_Imbalance_CustomMaxStrike;
                indicators.AltMajorSlider.Value = Alternative_ImbalanceMajorValue > Alternative_Imbalance_CustomMaxStrike ? Alternative_Imbalance_CustomMaxStrike : Alternative_ImbalanceMajorValue;
                indicators.AltMinorValue.Text = Math.Round(indicators.AltMinorSlider.Value, 0).ToString();
                indicators.AltMajorValue.Text = Math.Round(indicators.AltMajorSlider.Value, 0).ToString();

                indicators.AltRatioSlider.Value = Alternative_Imbalance_Current_RatioK;
                indicators.AltRatioValue.Text = Math.Round(indicators.AltRatioSlider.Value, 1).ToString();

                indicators.AltImbalanceMajorValue_Check();
            }
        }

        /// <summary>
        /// These queries call the setters with code 0, which changes nothing and returns the
        /// current ask-plus-bid sum.
        /// </summary>
        public int Is_Imbalance_Applied()
        {
            return Imbalance_Set(0);
        }
        public int Is_Alternative_Imbalance_Applied()
        {
            return Alternative_Imbalance_Set(0);
        }
        public int Is_UnfinishedAuction_Applied()
        {
            return UnfinishedAuction_Set(0);
        }
        /// <summary>
        /// Code 1 stores imb_val as the ask value and code 2 as the bid value; any other code only
        /// reads. It returns the sum of both.
        /// </summary>
        public int Imbalance_Set(int imb_set, int imb_val = 0)
        {
            // While the study is hidden, set requests are ignored and 0 is reported.
            if (!Imbalance_Show_onTheChart) return 0;

            if (imb_set == 1) imbalance_ask = imb_val;
            if (imb_set == 2) imbalance_bid = imb_val;

            return imbalance_ask + imbalance_bid;

        }

        /// <summary>
        /// Same contract as Imbalance_Set for the alternative imbalance, gated by
        /// Alternative_Imbalance_Show.
        /// </summary>
        public int Alternative_Imbalance_Set(int imb_set, int imb_val = 0)
        {
            if (!Alternative_Imbalance_Show) return 0;

            if (imb_set == 1) alt_imbalance_ask = imb_val;
            if (imb_set == 2) alt_imbalance_bid = imb_val;

            return alt_imbalance_ask + alt_imbalance_bid;

        }

        /// <summary>
        /// Same contract for unfinished auctions, gated by Unfinished_Auctions_Show: 1 sets ask, 2
        /// sets bid, and it returns their sum.
        /// </summary>
        public int UnfinishedAuction_Set(int ua_set, int ua_val = 0)
        {
            if (!Unfinished_Auctions_Show) return 0;

            if (ua_set == 1) ua_ask = ua_val;
            if (ua_set == 2) ua_bid = ua_val;

            return ua_ask + ua_bid;

        }

    }
}
