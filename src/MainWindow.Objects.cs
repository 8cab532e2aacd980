/*
 * Handles the chart's line-drawing and delete tools and computes per-price-level flags for three
 * volume indicators. While a tool is active, NewObjectMove reads the mouse and passes it to the
 * preview routine for the current BuildingObject.type; for the delete tool, NewDestroyObject
 * renders a one-row marker bitmap into imgobj. A mouse-up on that image calls NewObjectSet, which
 * adds, advances or removes an entry in MyObjects, clears the tool flags, preview image and
 * building type, and redraws. The Init_Indicator methods clamp settings and copy them to the
 * indicators window's sliders when it exists. Indicators_Initialize tests one price level and
 * stores side flags through the *_Set methods; the Is_*_Applied methods read those flags back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SolreRa
{
    public partial class MainWindow
    {
        /// <summary>
        /// Draws the delete-tool marker. It snaps the pointer to the price row and cluster column
        /// under it, paints a bitmap one row high with a framed cell crossed by two thin bars in
        /// that column, and moves imgobj onto that row. It does nothing unless bars exist, the
        /// chart is not minimized, the row height is non-zero and the delete tool is active.
        /// </summary>
        public void NewDestroyObject(double x, double y)
        {
            if (IDX == -1)
            {
                return;
            }
            if (Workspace.MINIMIZED_MODE == true)
            {
                return;
            }
            if (Workspace.PRICE_HEIGHT == 0)
            {
                return;
            }
            if (destroyline_process == false)
            {
                return;
            }

            // Marks that a tool object is being built. NewObjectSet sets this back to false when
            // the tool is committed.
            object_create = true;
            {
                // Clamps the pointer into the chart. A negative y becomes PRICE_HEIGHT, which the
                // -1 in the row formula below still maps to the first visible row when OffsetY is
                // a whole number of rows. Likewise, an x past the right edge lands in the last
                // visible column.
                if (x < 0)
                {
                    x = 0;
                }
                if (x > Workspace.Width)
                {
                    x = Workspace.Width - Workspace.BAR_CLUSTER_WIDTH + 1;
                }

                if (y < 0)
                {
                    y = Workspace.PRICE_HEIGHT;
                }

                // A y past the bottom becomes Height - PRICE_HEIGHT + 1. When Height and OffsetY
                // are whole multiples of the row height, this falls in the last visible row.
                if (y > Workspace.Height)
                {
                    y = Workspace.Height - Workspace.PRICE_HEIGHT + 1;
                }
                // Converts the pixel row to a price. Example: HighestPrice 100.00, ticksize 0.25,
                // PRICE_HEIGHT 10, OffsetY 35, y 20 gives floor(54 / 10) = 5 rows down, so the
                // price is 98.75.
                BuildingObject.coord_price1 = NormalizeDouble(Workspace.HighestPrice - ticksize * Math.Floor((Workspace.OffsetY + y - 1) / Workspace.PRICE_HEIGHT), DigitsAfterComa);
                // Converts the price back to the top of its row in content pixels; rounding
                // absorbs floating-point error. In the example above, (100.00 - 98.75) / 0.25 = 5,
                // so destroy_Y is 50.
                int destroy_Y = (int)(Workspace.PRICE_HEIGHT * MathRound(NormalizeDouble(Workspace.HighestPrice - BuildingObject.coord_price1, DigitsAfterComa) / ticksize));
                // Snaps x to the left edge of its cluster column in screen pixels. Example:
                // OffsetX 30, x 47, width 20 gives floor(77 / 20) = 3, so 60 - 30 = 30.
                int destroy_X = (int)(Math.Floor((double)(Workspace.OffsetX + x) / Workspace.BAR_CLUSTER_WIDTH) * Workspace.BAR_CLUSTER_WIDTH) - Workspace.OffsetX;

                // Type -1 is the value that NewObjectMove and NewObjectSet treat as the delete
                // tool.
                BuildingObject.type = -1;
                DrawingVisual drawingVisual2 = new DrawingVisual();
                DrawingContext drawingContext2 = drawingVisual2.RenderOpen();
                // Fills the whole strip with colour value 0 before the marker cell is drawn over
                // it.
                FillRectangle(ref drawingContext2, 0, 0, Workspace.Width, Workspace.PRICE_HEIGHT, 0);

                // Draws the cell frame first, then an inner fill inset by one pixel on every side,
                // so the frame stays visible around it.
                FillRectangle(ref drawingContext2, destroy_X, 0, destroy_X + Workspace.BAR_CLUSTER_WIDTH, Workspace.PRICE_HEIGHT - 1, 0xFFAAAAAA);
                FillRectangle(ref drawingContext2, destroy_X + 1, 1, destroy_X + Workspace.BAR_CLUSTER_WIDTH - 1, Workspace.PRICE_HEIGHT - 2, 0x77777777);

                // A bar about two pixels wide runs down the middle of the column, and the next
                // call adds one across the middle of the row; together they form a cross.
                FillRectangle(ref drawingContext2, destroy_X + Workspace.BAR_CLUSTER_WIDTH / 2 - 1, 1, destroy_X + 1 + Workspace.BAR_CLUSTER_WIDTH / 2, Workspace.PRICE_HEIGHT - 2, 0xFFAA0000);
                FillRectangle(ref drawingContext2, destroy_X + 1, Workspace.PRICE_HEIGHT / 2 - 1, destroy_X + Workspace.BAR_CLUSTER_WIDTH - 1, Workspace.PRICE_HEIGHT / 2 + 1, 0xFFAA0000);


                // The drawing context must be closed before the visual is rendered, or its content
                // is not committed.
                drawingContext2.Close();
                System.Windows.Media.TextOptions.SetTextRenderingMode(drawingVisual2, System.Windows.Media.TextRenderingMode.ClearType);
                // The bitmap is exactly one row tall and as wide as the chart. At 96 DPI, one
                // layout unit equals one pixel.
                System.Windows.Media.Imaging.RenderTargetBitmap targetBitmap2 = new System.Windows.Media.Imaging.RenderTargetBitmap(Workspace.Width, Workspace.PRICE_HEIGHT, 96d, 96d, System.Windows.Media.PixelFormats.Pbgra32);
                targetBitmap2.Render(drawingVisual2);
                imgobj.Source = targetBitmap2;

                // Only the top margin moves the strip. Subtracting OffsetY turns the content row
                // into screen space; in the example, 50 - 35 = 15.
                imgobj.Margin = new Thickness(0, destroy_Y - Workspace.OffsetY, 0, 0);
            }
        }

        /// <summary>
        /// Reads the mouse relative to Bg and passes it to the preview routine for the current
        /// BuildingObject.type. It returns at once when no tool is active.
        /// </summary>
        public void NewObjectMove()
        {
            if (vertline_process == false && horzline_process == false && destroyline_process == false)
            {
                return;
            }
            Point pos = System.Windows.Input.Mouse.GetPosition(Bg);

            // Remembers the last position where both coordinates are non-negative. If either
            // coordinate is negative, both are replaced by that remembered position, so the
            // preview stays where it last was.
            if (pos.X >= 0 && pos.Y >= 0)
            {
                prevPos = pos;
            }
            if (pos.X < 0 || pos.Y < 0)
            {
                pos = prevPos;
            }

            // Type 1 is the horizontal tool, 2 the vertical tool and -1 the delete tool; any other
            // type draws no preview.
            if (BuildingObject.type == 1)
            {
                NewObjectHorizontalLine(pos.X, pos.Y);
            }
            if (BuildingObject.type == 2)
            {
                NewObjectVerticalLine(pos.X, pos.Y);
            }
            if (BuildingObject.type == -1)
            {
                NewDestroyObject(pos.X, pos.Y);
            }

        }

        /// <summary>
        /// Removes the horizontal object and the vertical line under (x, y) by running NewObjectSet
        /// in delete mode once for each kind. In delete mode, NewObjectSet returns right after its
        /// type block and skips the reset, so its caller does the reset after both passes.
        /// BuildingObject.type is left at 2.
        /// </summary>
        public void TryRemoveObject(double x, double y)
        {
            BuildingObject.type = 1;
            NewObjectSet(x, y, 1);

            BuildingObject.type = 2;
            NewObjectSet(x, y, 1);

        }

        /// <summary>
        /// Commits the active tool at the pointer position when the mouse is released over the
        /// preview image.
        /// </summary>
        private void imgobj_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            Point pos = System.Windows.Input.Mouse.GetPosition(Bg);
            NewObjectSet(pos.X, pos.Y);
        }
        /// <summary>
        /// Commits the active tool at (x, y) and then ends it. With DeleteObj non-zero, it only
        /// removes the matching object of the current type and returns without resetting. It
        /// returns untouched when the chart is minimized or the row or column size is zero, because
        /// both are used as divisors.
        /// </summary>
        public void NewObjectSet(double x, double y, int DeleteObj = 0)
        {
            if (Workspace.MINIMIZED_MODE == true)
            {
                return;
            }
            if (Workspace.PRICE_HEIGHT == 0)
            {
                return;
            }
            if (Workspace.BAR_CLUSTER_WIDTH == 0)
            {
                return;
            }

            int idx;

            // Horizontal objects are keyed by grouped price plus a time span.
            if (BuildingObject.type == 1)
            {
                // A click outside the chart leaves MyObjects unchanged, but the tool is still
                // cleared further down.
                if (x >= 0 && x < Workspace.Width && y >= 0 && y < Workspace.Height)
                {
                    // Uses the same row-to-price formula as NewDestroyObject, so the committed
                    // price matches the previewed row.
                    double PRICEH = NormalizeDouble(Workspace.HighestPrice - ticksize * Math.Floor((Workspace.OffsetY + y - 1) / Workspace.PRICE_HEIGHT), DigitsAfterComa);
                    int cc = (int)(Math.Floor((double)(Workspace.OffsetX + x) / Workspace.BAR_CLUSTER_WIDTH));
                    // A column past the last bar is clamped to the last bar, so opentime always
                    // comes from an existing cluster.
                    if (cc > IDX) cc = IDX;

                    DateTime opentime = Clusters[ClusterINDEX(cc)].opentime;

                    int ArraySz = ArraySize(MyObjects);

                    // j holds the type to write back: 10 for a new object, the next stage for a
                    // found one, or -1 for removal.
                    int j = 10;
                    // Scans from the end of the array, so the most recently placed match wins. A
                    // match needs an equal grouped price and the cluster time inside the object's
                    // span; a coord_time2 of DateTime.MinValue means the span has no end. Types
                    // outside the chain do not stop the scan. Stages run 10 → 11 → 12 → removed;
                    // 30, 40, 50 and 60 go to 11, while 32, 42, 52 and 62 go to 12.
                    for (idx = 0; idx < ArraySz; idx++)
                    {
                        int RevertIdx = ArraySz - idx - 1;
                        if (GroupPriceValue(MyObjects[RevertIdx].coord_price1) == GroupPriceValue(PRICEH))
                            if (opentime >= MyObjects[RevertIdx].coord_time1 && (opentime <= MyObjects[RevertIdx].coord_time2 || MyObjects[RevertIdx].coord_time2 == DateTime.MinValue))
                                if ((MyObjects[RevertIdx].type == 10)) { idx = RevertIdx; j = 11; break; }
                                else if ((MyObjects[RevertIdx].type == 11)) { idx = RevertIdx; j = 12; break; }
                                else if ((MyObjects[RevertIdx].type == 12)) { idx = RevertIdx; j = -1; break; }
                                else if ((MyObjects[RevertIdx].type == 50)) { idx = RevertIdx; j = 11; break; }
                                else if ((MyObjects[RevertIdx].type == 52)) { idx = RevertIdx; j = 12; break; }
                                else if ((MyObjects[RevertIdx].type == 60)) { idx = RevertIdx; j = 11; break; }
                                else if ((MyObjects[RevertIdx].type == 62)) { idx = RevertIdx; j = 12; break; }
                                else if ((MyObjects[RevertIdx].type == 30)) { idx = RevertIdx; j = 11; break; }
                                else if ((MyObjects[RevertIdx].type == 32)) { idx = RevertIdx; j = 12; break; }
                                else if ((MyObjects[RevertIdx].type == 40)) { idx = RevertIdx; j = 11; break; }
                                else if ((MyObjects[RevertIdx].type == 42)) { idx = RevertIdx; j = 12; break; }

                    }
                    // Delete mode forces removal whatever stage the found object is at.
                    if (DeleteObj > 0) j = -1;

                    // Removes by moving the last entry into the freed slot and shrinking, so order
                    // is not kept. With three objects, removing index 0 moves index 2 there. When
                    // nothing matched, idx equals ArraySz and nothing is removed.
                    if (j == -1 && ArraySz > 0 && idx < ArraySz) { MyObjects[idx] = MyObjects[ArraySz - 1]; Array.Resize(ref MyObjects, ArraySz - 1); }
                    else if (j != -1)
                    {
                        // No match was found, so a new entry is appended with the price, the
                        // cluster time and an open end. Only these fields and type are written;
                        // other fields keep their default values.
                        if (idx == ArraySz) { Array.Resize(ref MyObjects, ArraySz + 1); MyObjects[idx].coord_price1 = PRICEH; MyObjects[idx].coord_time1 = opentime; MyObjects[idx].coord_time2 = DateTime.MinValue; }
                        MyObjects[idx].type = j;
                    }

                }
                // In delete mode, stop here so TryRemoveObject can run the vertical pass and leave
                // the reset to its caller.
                if (DeleteObj != 0) return;
            }

            // Vertical lines are keyed by time only and use stages 20 to 22.
            if (BuildingObject.type == 2)
            {
                if (x >= 0 && x < Workspace.Width && y >= 0 && y < Workspace.Height)
                {

                    int cc = (int)(Math.Floor((double)(Workspace.OffsetX + x) / Workspace.BAR_CLUSTER_WIDTH));
                    if (cc > IDX) cc = IDX;
                    DateTime opentime = Clusters[ClusterINDEX(cc)].opentime;

                    int ArraySz = ArraySize(MyObjects);
                    int j = 20;

                    // idx0 records a line found inside the clicked cluster's time span.
                    int idx0 = -1;
                    // Scans from the start and stops on an exact time match, or on a vertical line
                    // that is later than the cluster's open but earlier than the next cluster's
                    // open. For the last cluster, any later time counts. Example: a cluster
                    // opening at 10:00 with the next at 10:05 matches a line at 10:02. If nothing
                    // matches, idx ends equal to ArraySz.
                    for (idx = 0; idx < ArraySz; idx++)
                    {
                        if (MyObjects[idx].coord_time1 == opentime && MyObjects[idx].type >= 20 && MyObjects[idx].type <= 22) break;
                        if (opentime < MyObjects[idx].coord_time1 && MyObjects[idx].type >= 20 && MyObjects[idx].type <= 22)
                        {
                            if (cc == IDX)
                            {
                                idx0 = idx; break;
                            }
                            else
                            if (MyObjects[idx].coord_time1 < Clusters[ClusterINDEX(cc + 1)].opentime)
                            {
                                idx0 = idx; break;
                            }
                        }
                    }

                    if (j == -1) idx0 = idx;

                    // Delete mode turns the found line into a plain removal.
                    if (DeleteObj != 0) j = -1;
                    if (j == -1 && idx0 > -1) idx = idx0;

                    // A found vertical line is always taken out. When not deleting, its next stage
                    // is re-added below with the line's own time, so a line found inside a cluster
                    // keeps its exact time.
                    if (idx < ArraySz && (MyObjects[idx].type >= 20 && MyObjects[idx].type <= 22))
                    {
                        if (j != -1)
                            if (MyObjects[idx].type >= 20 || MyObjects[idx].type <= 22)
                            {
                                j = MyObjects[idx].type + 1;
                                opentime = MyObjects[idx].coord_time1;
                            }
                        // Stage 23 does not exist, so advancing past 22 removes the line.
                        if (j == 23) j = -1;


                        // Uses the same swap-with-last removal as the horizontal path.
                        MyObjects[idx] = MyObjects[ArraySz - 1];
                        Array.Resize(ref MyObjects, ArraySz - 1);
                    }
                    // Appends a new line at stage 20 or the advanced stage. The size is read again
                    // because the removal may have shrunk the array. Example: a 21 at index 0 of
                    // three entries is removed (size 2) and re-added as 22 at index 2.
                    if (j != -1)
                    {
                        ArraySz = ArraySize(MyObjects);
                        Array.Resize(ref MyObjects, ArraySz + 1);
                        MyObjects[ArraySz].coord_time1 = opentime;
                        MyObjects[ArraySz].type = j;
                    }
                }
                // Same early return for delete mode as in the horizontal path.
                if (DeleteObj != 0) return;
            }

            // Committing the delete tool removes both kinds of object under the point.
            if (BuildingObject.type == -1)
            {
                TryRemoveObject(x, y);
            }


            // This reset ends the tool whether or not MyObjects changed, and the redraw then shows
            // the current objects.
            BuildingObject.type = 0;
            object_create = false;
            imgobj.Source = null;
            horzline_process = false;
            vertline_process = false;
            destroyline_process = false;

            ReDrawChart(1);
        }


        /// <summary>
        /// Clamps the unfinished-auction settings. Minor and major are raised to their minimums and
        /// to at least 1, and the maximum is raised to cover both. Example: with minor 0 and a
        /// minimum minor of 2, minor becomes 2; with major 5 and max 3, max becomes 5.
        /// </summary>
        public void UnfinishedAuction_Init_Indicator()
        {
            #region Unfinished Auction
            if (Unfinished_Auction_CustomMinor_Value < Unfinished_Auction_Min_Minor_Value)
            {
                Unfinished_Auction_CustomMinor_Value = Unfinished_Auction_Min_Minor_Value;
            }
            if (Unfinished_Auction_CustomMajor_Value < Unfinished_Auction_Min_Major_Value)
            {
                Unfinished_Auction_CustomMajor_Value = Unfinished_Auction_Min_Major_Value;
            }

            if (Unfinished_Auction_CustomMinor_Value < 1)
            {
                Unfinished_Auction_CustomMinor_Value = 1;
            }
            if (Unfinished_Auction_CustomMajor_Value < 1)
            {
                Unfinished_Auction_CustomMajor_Value = 1;
            }

            if (Unfinished_Auction_CustomMax_Value < Unfinished_Auction_CustomMinor_Value)
            {
                Unfinished_Auction_CustomMax_Value = Unfinished_Auction_CustomMinor_Value;
            }
            if (Unfinished_Auction_CustomMax_Value < Unfinished_Auction_CustomMajor_Value)
            {
                Unfinished_Auction_CustomMax_Value = Unfinished_Auction_CustomMajor_Value;
            }

            // indicators can be null; the settings are still clamped so later tests use valid
            // values.
            if (indicators != null)
            {
                // Maximum is set before Value so the WPF slider does not coerce the new value down
                // to an older, smaller maximum.
                indicators.UnfMinorSlider.Maximum = Unfinished_Auction_CustomMax_Value;
                indicators.UnfMajorSlider.Maximum = Unfinished_Auction_CustomMax_Value;

                indicators.UnfMinorSlider.Value = Unfinished_Auction_CustomMinor_Value;
                indicators.UnfMajorSlider.Value = Unfinished_Auction_CustomMajor_Value;

                // The labels show the slider value after any coercion, rounded to whole numbers.
                indicators.UnfMinorValue.Text = Math.Round(indicators.UnfMinorSlider.Value, 0).ToString();
                indicators.UnfMajorValue.Text = Math.Round(indicators.UnfMajorSlider.Value, 0).ToString();
                indicators.UnfMajorValue_Check();
            }
            #endregion
        }

        /// <summary>
        /// Clamps the imbalance settings. The ratio is held to [1.5, 10], so 0.8 becomes 1.5 and 12
        /// becomes 10. The minor strike is held to [0, Major_LowestValue], and the min strike is
        /// raised to at least Major_LowestValue, so minor ≤ major floor ≤ min strike.
        /// </summary>
        public void Imbalance_Init_Indicator()
        {
            if (Imbalance_Current_RatioK < 1.5)
            {
                Imbalance_Current_RatioK = 1.5;
            }
            if (Imbalance_Current_RatioK > 10.0)
            {
                Imbalance_Current_RatioK = 10.0;
            }

            if (Imbalance_CustomMinorStrike < 0)
            {
                Imbalance_CustomMinorStrike = 0;
            }
            if (Imbalance_CustomMinorStrike > Imbalance_Major_LowestValue)
            {
                Imbalance_CustomMinorStrike = Imbalance_Major_LowestValue;
            }
            if (Imbalance_CustomMinStrike < Imbalance_Major_LowestValue)
            {
                Imbalance_CustomMinStrike = Imbalance_Major_LowestValue;
            }

            if (indicators != null)
            {
                // Value is set before the range. The WPF slider re-coerces Value whenever Minimum
                // or Maximum changes, so the shown value ends up inside the new range.
                indicators.MinorSlider.Value = Imbalance_CustomMinorStrike;
                indicators.MinorSlider.Minimum = Imbalance_Minor_LowestValue;
                indicators.MinorSlider.Maximum = Imbalance_Major_LowestValue;
                indicators.MajorSlider.Minimum = Imbalance_Major_LowestValue;
                indicators.MajorSlider.Maximum = Imbalance_CustomMaxStrike;

                // The shown major value is capped at CustomMaxStrike without changing the stored
                // setting.
                indicators.MajorSlider.Value = Imbalance_CustomMinStrike > Imbalance_CustomMaxStrike ? Imbalance_CustomMaxStrike : Imbalance_CustomMinStrike;

                indicators.MinorValue.Text = Math.Round(indicators.MinorSlider.Value, 0).ToString();
                indicators.MajorValue.Text = Math.Round(indicators.MajorSlider.Value, 0).ToString();

                indicators.RatioSlider.Value = Imbalance_Current_RatioK;
                // Counts are shown as whole numbers and the ratio to one decimal place.
                indicators.RatioValue.Text = Math.Round(indicators.RatioSlider.Value, 1).ToString();
                indicators.ImbalanceMajorValue_Check();
            }
        }

        /// <summary>
        /// Same clamping and slider update as Imbalance_Init_Indicator, but on the alternative
        /// settings and controls, and with a ratio ceiling of 30 instead of 10.
        /// </summary>
        public void Alternative_Imbalance_Init_Indicator()
        {
            if (Alternative_Imbalance_Current_RatioK < 1.5)
            {
                Alternative_Imbalance_Current_RatioK = 1.5;
            }
            if (Alternative_Imbalance_Current_RatioK > 30.0)
            {
                Alternative_Imbalance_Current_RatioK = 30.0;
            }

            if (Alternative_Imbalance_CustomMinorStrike < 0)
            {
                Alternative_Imbalance_CustomMinorStrike = 0;
            }
            if (Alternative_Imbalance_CustomMinorStrike > Alternative_Imbalance_Major_LowestValue)
            {
                Alternative_Imbalance_CustomMinorStrike = Alternative_Imbalance_Major_LowestValue;
            }
            if (Alternative_Imbalance_CustomMinStrike < Alternative_Imbalance_Major_LowestValue)
            {
                Alternative_Imbalance_CustomMinStrike = Alternative_Imbalance_Major_LowestValue;
            }

            if (indicators != null)
            {
                indicators.AltMinorSlider.Value = Alternative_Imbalance_CustomMinorStrike;
                indicators.AltMinorSlider.Minimum = Alternative_Imbalance_Minor_LowestValue;
                indicators.AltMinorSlider.Maximum = Alternative_Imbalance_Major_LowestValue;
                indicators.AltMajorSlider.Minimum = Alternative_Imbalance_Major_LowestValue;
                indicators.AltMajorSlider.Maximum = Alternative_Imbalance_CustomMaxStrike;

                indicators.AltMajorSlider.Value = Alternative_Imbalance_CustomMinStrike > Alternative_Imbalance_CustomMaxStrike ? Alternative_Imbalance_CustomMaxStrike : Alternative_Imbalance_CustomMinStrike;

                indicators.AltMinorValue.Text = Math.Round(indicators.AltMinorSlider.Value, 0).ToString();
                indicators.AltMajorValue.Text = Math.Round(indicators.AltMajorSlider.Value, 0).ToString();

                indicators.AltRatioSlider.Value = Alternative_Imbalance_Current_RatioK;
                indicators.AltRatioValue.Text = Math.Round(indicators.AltRatioSlider.Value, 1).ToString();
                indicators.AltImbalanceMajorValue_Check();
            }
        }


        /// <summary>
        /// Passing 0 changes neither side, so these return the current sum of the side flags. Since
        /// Indicators_Initialize stores 1 or 0 for the ask side and 2 or 0 for the bid side, the
        /// sum is 0 for none, 1 for ask, 2 for bid and 3 for both. They return 0 whenever the
        /// indicator is hidden.
        /// </summary>
        public int Is_Imbalance_Applied()
        {
            int SrcVolume = Imbalance_Set(0);
            return SrcVolume;
        }
        public int Is_Alternative_Imbalance_Applied()
        {
            int SrcVolume = Alternative_Imbalance_Set(0);
            return SrcVolume;
        }
        public int Is_UnfinishedAuction_Applied()
        {
            int SrcVolume = UnfinishedAuction_Set(0);
            return SrcVolume;
        }

        /// <summary>
        /// imb_set 1 stores the ask flag, 2 stores the bid flag, and any other value only reads; it
        /// returns the sum of both. While the indicator is hidden, nothing is stored and 0 is
        /// returned, so earlier flags stay in the fields.
        /// </summary>
        public int Imbalance_Set(int imb_set, int imb_val = 0)
        {
            if (Imbalance_Show_onTheChart == false)
            {
                return 0;
            }
            if (imb_set == 1)
            {
                imbalance_ask = imb_val;
            }
            if (imb_set == 2)
            {
                imbalance_bid = imb_val;
            }
            int imbs;
            imbs = imbalance_ask + imbalance_bid;
            return imbs;
        }

        /// <summary>
        /// Same store-and-sum behaviour as Imbalance_Set, on the alternative imbalance flags.
        /// </summary>
        public int Alternative_Imbalance_Set(int imb_set, int imb_val = 0)
        {
            if (Alternative_Imbalance_Show == false)
            {
                return 0;
            }
            if (imb_set == 1)
            {
                alt_imbalance_ask = imb_val;
            }
            if (imb_set == 2)
            {
                alt_imbalance_bid = imb_val;
            }
            int imbs;
            imbs = alt_imbalance_ask + alt_imbalance_bid;
            return imbs;
        }

        /// <summary>
        /// Same store-and-sum behaviour as Imbalance_Set, on the unfinished-auction flags.
        /// </summary>
        public int UnfinishedAuction_Set(int ua_set, int ua_val = 0)
        {
            if (Unfinished_Auctions_Show == false)
            {
                return 0;
            }
            if (ua_set == 1)
            {
                ua_ask = ua_val;
            }
            if (ua_set == 2)
            {
                ua_bid = ua_val;
            }
            int uas;
            uas = ua_ask + ua_bid;
            return uas;
        }

        /// <summary>
        /// Tests one price level, _k of _PriceNUM, against the three indicators and stores their
        /// side flags. _AskCumulate and _BidCumulate are the two sides' volumes, and
        /// _LastAskCumulate replaces the ask side when a calculate mode is 1.
        /// </summary>
        public void Indicators_Initialize(long _AskCumulate, long _BidCumulate, long _LastAskCumulate, long _LastBidCumulate,
            int _k,
            int _PriceNUM,
            int _max_volume,
            double groupprice)
        {
            // The strike maxima only ever grow, up to the largest volume seen, and the open
            // sliders' maxima follow so larger values can be chosen. This runs even when there are
            // no bars.
            if (Imbalance_CustomMaxStrike < _max_volume)
            {
                Imbalance_CustomMaxStrike = _max_volume;
                if (indicators != null && indicators.MajorSlider.Maximum < Imbalance_CustomMaxStrike)
                {
                    indicators.MajorSlider.Maximum = Imbalance_CustomMaxStrike;
                }
            }
            if (Alternative_Imbalance_CustomMaxStrike < _max_volume)
            {
                Alternative_Imbalance_CustomMaxStrike = _max_volume;
                if (indicators != null && indicators.AltMajorSlider.Maximum < Alternative_Imbalance_CustomMaxStrike)
                {
                    indicators.AltMajorSlider.Maximum = Alternative_Imbalance_CustomMaxStrike;
                }
            }
            if (Unfinished_Auction_CustomMax_Value < _max_volume)
            {
                Unfinished_Auction_CustomMax_Value = _max_volume;
            }

            // With no bars, every flag keeps its earlier value.
            if (IDX == -1)
            {
                return;
            }

            #region Unfinished_Auctions
            if (Unfinished_Auctions_Show == true)
            {
                // Both flags are cleared first so a level that fails the test does not keep the
                // previous level's flags.
                UnfinishedAuction_Set(1, 0);
                UnfinishedAuction_Set(2, 0);
                // Both sides must have volume. The ask flag is possible only on level 0 and the
                // bid flag only on the last level. Example: with minor 2 and major 5, level 0 with
                // ask 7 and bid 3 sets the ask flag to 1.
                if (_AskCumulate > 0 && _BidCumulate > 0)
                {
                    UnfinishedAuction_Set(1,
                        _BidCumulate >= Unfinished_Auction_CustomMinor_Value && _AskCumulate >= Unfinished_Auction_CustomMajor_Value && _k == 0 ?
                        1 : 0);
                    UnfinishedAuction_Set(2,
                        _AskCumulate >= Unfinished_Auction_CustomMinor_Value && _BidCumulate >= Unfinished_Auction_CustomMajor_Value && _k == _PriceNUM - 1 ?
                        2 : 0);
                }
            }
            #endregion

            #region Imbalance_Cluster
            if (Imbalance_Show_onTheChart == true)
            {
                // Clears both imbalance flags so each level starts unflagged.
                Imbalance_Set(1, 0);
                Imbalance_Set(2, 0);

                if (Source_Data == 0) //Bid/Ask
                {
                    // The first and last levels are skipped unless Imbalance_OnPeaks is set.
                    if ((_k > 0 && _k < _PriceNUM - 1) || Imbalance_OnPeaks == true)
                    {
                        if (Calculatemode == 0) //Last trade volume
                        {
                            // Sets the ask flag when ask/bid reaches the ratio, ask meets the min
                            // strike and bid meets the minor strike. The bid > 0 guard avoids
                            // dividing by zero. Example: ratio 3, ask 90, bid 25 gives 3.6, so the
                            // flag is set if 90 ≥ MinStrike and 25 ≥ MinorStrike.
                            if (_BidCumulate > 0)
                                Imbalance_Set(1,
                                    ((double)_AskCumulate / _BidCumulate) >= Imbalance_Current_RatioK &&
                                    _AskCumulate >= Imbalance_CustomMinStrike &&
                                    _BidCumulate >= Imbalance_CustomMinorStrike ? 1 : 0);

                            if (_AskCumulate > 0)
                                Imbalance_Set(2,
                                    ((double)_BidCumulate / _AskCumulate) >= Imbalance_Current_RatioK &&
                                    _BidCumulate >= Imbalance_CustomMinStrike &&
                                    _AskCumulate >= Imbalance_CustomMinorStrike ? 2 : 0);

                            // An empty opposite side counts only when the minor strike is 0; then
                            // only the min strike is checked.
                            if (_BidCumulate == 0 && Imbalance_CustomMinorStrike == 0)
                                Imbalance_Set(1,
                                    _AskCumulate >= Imbalance_CustomMinStrike ? 1 : 0);

                            if (_AskCumulate == 0 && Imbalance_CustomMinorStrike == 0)
                                Imbalance_Set(2,
                                    _BidCumulate >= Imbalance_CustomMinStrike ? 2 : 0);
                        }
                        // Same tests as mode 0, but with _LastAskCumulate as the ask side; the bid
                        // side is unchanged.
                        if (Calculatemode == 1) // Last price volume
                        {
                            if (_BidCumulate > 0)
                                Imbalance_Set(1,
                                    ((double)_LastAskCumulate / _BidCumulate) >= Imbalance_Current_RatioK &&
                                    _LastAskCumulate >= Imbalance_CustomMinStrike &&
                                    _BidCumulate >= Imbalance_CustomMinorStrike ? 1 : 0);

                            if (_LastAskCumulate > 0)
                                Imbalance_Set(2, ((double)_BidCumulate / _LastAskCumulate) >= Imbalance_Current_RatioK &&
                                    _BidCumulate >= Imbalance_CustomMinStrike &&
                                    _LastAskCumulate >= Imbalance_CustomMinorStrike ? 2 : 0);

                            if (_BidCumulate == 0 && Imbalance_CustomMinorStrike == 0)
                                Imbalance_Set(1,
                                    _LastAskCumulate >= Imbalance_CustomMinStrike ? 1 : 0);

                            if (_LastAskCumulate == 0 && Imbalance_CustomMinorStrike == 0)
                                Imbalance_Set(2,
                                    _BidCumulate >= Imbalance_CustomMinStrike ? 2 : 0);
                        }

                    }
                }
                // For trade data there is no ratio test; only one-sided levels, with one side zero
                // and the other non-zero, can be flagged. The ask flag needs bid 0, ask ≥
                // MinStrike and a level other than 0. The bid flag needs ask 0, bid ≥ MinStrike
                // and a level other than the last.
                if (Source_Data == 1) //Trades
                {
                    if ((_k > 0 && _k < _PriceNUM - 1) || Imbalance_OnPeaks == true)
                    {
                        if (Calculatemode == 0) //Last trade volume
                        {
                            if (_AskCumulate == 0 || _BidCumulate == 0)
                            {
                                if (_AskCumulate + _BidCumulate != 0)
                                {
                                    Imbalance_Set(1,
                                        _BidCumulate == 0 && _AskCumulate >= Imbalance_CustomMinStrike && _k > 0 ? 1 : 0);
                                    Imbalance_Set(2,
                                        _AskCumulate == 0 && _BidCumulate >= Imbalance_CustomMinStrike && _k < _PriceNUM - 1 ? 2 : 0);
                                }
                            }

                        }
                        // Same as mode 0 with _LastAskCumulate as the ask side; here only the ask
                        // flag has a level-position test.
                        if (Calculatemode == 1) // Last price volume
                        {
                            if (_LastAskCumulate == 0 || _BidCumulate == 0)
                            {
                                if (_LastAskCumulate + _BidCumulate != 0)
                                {
                                    Imbalance_Set(1,
                                        _BidCumulate == 0 && _LastAskCumulate >= Imbalance_CustomMinStrike && _k > 0 ? 1 : 0);
                                    Imbalance_Set(2,
                                        _LastAskCumulate == 0 && _BidCumulate >= Imbalance_CustomMinStrike ? 2 : 0);
                                }
                            }
                        }
                    }
                }

            }
            #endregion

            #region Alternative_Imbalance_Cluster
            // Repeats the imbalance logic with the Alternative_* settings and stores results in
            // separate flags, so the two imbalance indicators are independent.
            if (Alternative_Imbalance_Show == true)
            {
                Alternative_Imbalance_Set(1, 0);
                Alternative_Imbalance_Set(2, 0);

                if (Alternative_Source_Data == 0) //Bid/ASk
                {
                    if ((_k > 0 && _k < _PriceNUM - 1) || Alternative_Imbalance_OnPeaks == true)
                    {
                        if (Alternative_Imbalance_Calculate_Mode == 0) //Last trade volume
                        {

                            if (_BidCumulate > 0)
                                Alternative_Imbalance_Set(1,
                                    (double)_AskCumulate / _BidCumulate >= Alternative_Imbalance_Current_RatioK &&
                                    _AskCumulate >= Alternative_Imbalance_CustomMinStrike &&
                                    _BidCumulate >= Alternative_Imbalance_CustomMinorStrike ? 1 : 0);

                            if (_AskCumulate > 0)
                                Alternative_Imbalance_Set(2,
                                    (double)_BidCumulate / _AskCumulate >= Alternative_Imbalance_Current_RatioK &&
                                    _BidCumulate >= Alternative_Imbalance_CustomMinStrike &&
                                    _AskCumulate >= Alternative_Imbalance_CustomMinorStrike ? 2 : 0);

                            // As in the main block, an empty opposite side counts only when the
                            // alternative minor strike is 0.
                            if (_BidCumulate == 0 && Alternative_Imbalance_CustomMinorStrike == 0)
                                Alternative_Imbalance_Set(1,
                                    _AskCumulate >= Alternative_Imbalance_CustomMinStrike ? 1 : 0);

                            if (_AskCumulate == 0 && Alternative_Imbalance_CustomMinorStrike == 0)
                                Alternative_Imbalance_Set(2,
                                    _BidCumulate >= Alternative_Imbalance_CustomMinStrike ? 2 : 0);
                        }
                        // Mode 1 substitutes _LastAskCumulate for the ask side in every test
                        // below.
                        if (Alternative_Imbalance_Calculate_Mode == 1) // Last price volume
                        {

                            if (_BidCumulate > 0)
                                Alternative_Imbalance_Set(1,
                                (double)_LastAskCumulate / _BidCumulate >= Alternative_Imbalance_Current_RatioK &&
                                _LastAskCumulate >= Alternative_Imbalance_CustomMinStrike &&
                                _BidCumulate >= Alternative_Imbalance_CustomMinorStrike ? 1 : 0);

                            if (_LastAskCumulate > 0)
                                Alternative_Imbalance_Set(2,
                                (double)_BidCumulate / _LastAskCumulate >= Alternative_Imbalance_Current_RatioK &&
                                _BidCumulate >= Alternative_Imbalance_CustomMinStrike &&
                                _LastAskCumulate >= Alternative_Imbalance_CustomMinorStrike ? 2 : 0);

                            if (_BidCumulate == 0 && Alternative_Imbalance_CustomMinorStrike == 0)
                                Alternative_Imbalance_Set(1,
                                    _LastAskCumulate >= Alternative_Imbalance_CustomMinStrike ? 1 : 0);

                            if (_LastAskCumulate == 0 && Alternative_Imbalance_CustomMinorStrike == 0)
                                Alternative_Imbalance_Set(2,
                                    _BidCumulate >= Alternative_Imbalance_CustomMinStrike ? 2 : 0);
                        }

                    }
                }
                // Trade data again flags only one-sided levels, checked against the alternative
                // min strike.
                if (Alternative_Source_Data == 1) //Trades
                {
                    if ((_k > 0 && _k < _PriceNUM - 1) || Alternative_Imbalance_OnPeaks == true)
                    {
                        if (Alternative_Imbalance_Calculate_Mode == 0) //Last trade volume
                        {
                            if (_AskCumulate == 0 || _BidCumulate == 0)
                            {
                                if (_AskCumulate + _BidCumulate != 0)
                                {
                                    Alternative_Imbalance_Set(1,
                                        _BidCumulate == 0 && _AskCumulate >= Alternative_Imbalance_CustomMinStrike && _k > 0 ? 1 : 0);
                                    Alternative_Imbalance_Set(2,
                                        _AskCumulate == 0 && _BidCumulate >= Alternative_Imbalance_CustomMinStrike && _k < _PriceNUM - 1 ? 2 : 0);
                                }
                            }
                        }
                        // With _LastAskCumulate as the ask side, only the ask flag here has a
                        // level-position test.
                        if (Alternative_Imbalance_Calculate_Mode == 1) // Last price volume
                        {
                            if (_LastAskCumulate == 0 || _BidCumulate == 0)
                            {
                                if (_LastAskCumulate + _BidCumulate != 0)
                                {
                                    Alternative_Imbalance_Set(1,
                                        _BidCumulate == 0 && _LastAskCumulate >= Alternative_Imbalance_CustomMinStrike && _k > 0 ? 1 : 0);
                                    Alternative_Imbalance_Set(2,
                                        _LastAskCumulate == 0 && _BidCumulate >= Alternative_Imbalance_CustomMinStrike ? 2 : 0);
                                }
                            }
                        }
                    }
                }
            }
            #endregion
        }
    }
}
