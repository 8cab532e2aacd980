/*
 * Draws imbalance and unfinished-auction highlights inside chart cells, builds a volume profile
 * over a chosen time window, lays out the summary panels, renders the profile-period tip image,
 * and handles paging and vertical zoom. CalculateStartStopDate sets MP_startdate and MP_stopdate
 * from ProfilePeriod and the cluster at IDX, then redraws the tip through MarketProfilePoint_Tip.
 * RecalculateLastLoadedProfile sums clusters in that window that open before last_loaded into
 * LastLoadedProfile. RecalculateMarketProfile copies that, adds clusters from last_loaded onward,
 * and computes the value-area bounds, while MarketProfileOnlineData adds live volume deltas. Every
 * profile stores parallel prices/ask/bid arrays whose used rows end at the first zero price, and
 * IDX == -1 means no clusters are loaded.
 */
using System;
using System.Runtime;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SolreRa
{
    partial class MainWindow
    {
        /// <summary>
        /// Индикация незавершённых аукционов и имбалансов в ячейке кластера
        /// </summary>
        public void Indicators_Background_Apply(int celltype, ref DrawingContext ClusterImg, int CX, int SY, int CX2, int SY2, int foreground = 0)
        {
            // Without loaded clusters there is no cell data to test, so nothing is drawn.
            if (IDX == -1) return;
            // Is_UnfinishedAuction_Applied returns a bit mask for the current cell; any nonzero
            // value means an unfinished auction, and bit 1 then picks the ask color over the bid
            // color.
            if (Unfinished_Auctions_Show && (Is_UnfinishedAuction_Applied() != 0))
            {
                // The fill is inset one pixel on every side so the cell's own border lines stay
                // visible.
                if ((Is_UnfinishedAuction_Applied() & 1) == 1) FillRectangle(ref ClusterImg, CX + 1, SY + 1, CX2 - 1, SY2 - 1, UnfinishedAuction_Color_Ask);
                else FillRectangle(ref ClusterImg, CX + 1, SY + 1, CX2 - 1, SY2 - 1, UnfinishedAuction_Color_Bid);
            }
            // The alternative imbalance counts only while Alternative_Imbalance_Show is on,
            // whereas the main imbalance needs no show flag here.
            if (Is_Imbalance_Applied() != 0 || (Is_Alternative_Imbalance_Applied() != 0 && Alternative_Imbalance_Show))
            {
                // main is true for the ask side (bit 1 of the mask set) and false for the bid
                // side; it decides both the color and which cell types are skipped below.
                bool main = (Is_Imbalance_Applied() & 1) == 1 ? true : false;
                uint Imbalance_Color = main ? Imbalance_Color_ASK : Imbalance_Color_BID;
                int Calculation_Mode = Calculatemode;
                // When the alternative imbalance applies, it replaces the side, color and
                // calculation mode taken from the main one, so the alternative always wins if both
                // apply.
                if (Is_Alternative_Imbalance_Applied() != 0 && Alternative_Imbalance_Show)
                {
                    main = (Is_Alternative_Imbalance_Applied() & 1) == 1 ? true : false;
                    Imbalance_Color = main ? Alternative_Imbalance_Color_ASK : Alternative_Imbalance_Color_BID;
                    Calculation_Mode = Alternative_Imbalance_Calculate_Mode;
                }
                int ADD_Aw = 0;
                int ADD_Bw = 0;
                int ADD_OffsetY = 0;
                // Cell height counted inclusively, for example SY = 100 and SY2 = 114 give 15.
                int SY_Bottom = SY2 - SY + 1;
                // In a nonzero calculation mode, ask-side shapes are drawn one price row higher,
                // because every y coordinate below subtracts ADD_OffsetY; with PRICE_HEIGHT 15 a
                // border at SY 100 moves to 85.
                if (Calculation_Mode != 0 && main) ADD_OffsetY = Workspace.PRICE_HEIGHT;

                // Cell types 4/14 and 6/16 get no ask-side marks, and 3/13 and 5/15 get no
                // bid-side marks; type 0 (an empty cell) is marked only when
                // Imbalance_Show_EmptyCell is set.
                if ((celltype == 4 || celltype == 14) && main) return;
                if ((celltype == 6 || celltype == 16) && main) return;
                if ((celltype == 3 || celltype == 13) && !main) return;
                if ((celltype == 5 || celltype == 15) && !main) return;
                if (celltype == 0 && !Imbalance_Show_EmptyCell) return;

                /*Mark*/
                if (Imbalance_Mark)
                {
                    // The mark is a right triangle whose legs are a third of the cell height,
                    // using integer division: a height of 15 gives 15*2/6 = 5 rows.
                    int ImbHeight = (int)(SY_Bottom * 2 / 6);
                    // Each pass draws one row of the triangle, one pixel shorter than the one
                    // before, moving inward from the corner.
                    for (int i = 0; i < ImbHeight; i++)
                    {
                        // A nonzero calculation mode draws one triangle (ask side in the bottom
                        // corner, bid side in the top corner); mode 0 draws two, in the top and
                        // bottom corners of the same edge.
                        if (Calculation_Mode != 0)
                        {
                            if (main)
                            {
                                // Cell types 13 and 15 put the corner at the left edge of the
                                // cell; every other type uses the right edge.
                                switch (celltype)
                                {
                                    case 13:
                                    // Trace with CX = 0 and ImbHeight = 5: row i = 0 spans x 1 to
                                    // 6 at y SY2-1, and row i = 4 spans x 1 to 2 at y SY2-5.
                                    case 15: LineHorizontal(ref ClusterImg, CX + 1 + ADD_Aw, SY2 - i - 1 - ADD_OffsetY, CX + 1 + ImbHeight - i + ADD_Aw, SY2 - i - 1 - ADD_OffsetY, Imbalance_Color, 0, 0); break;
                                    default: LineHorizontal(ref ClusterImg, CX2 - 1 + ADD_Aw, SY2 - i - 1 - ADD_OffsetY, CX2 - ImbHeight + i + ADD_Aw, SY2 - i - 1 - ADD_OffsetY, Imbalance_Color, 0, 0); break;
                                }
                            }
                            else
                            {
                                // For the bid side, type 14 draws from the left edge and others
                                // from the right, starting at row SY+1 and going down.
                                if (celltype == 14) LineHorizontal(ref ClusterImg, CX + 1 + ADD_Aw, SY + i + 1 - ADD_OffsetY, CX + 1 + ImbHeight - i + ADD_Aw, SY + i + 1 - ADD_OffsetY, Imbalance_Color, 0, 0);
                                else LineHorizontal(ref ClusterImg, CX2 - 1 + ADD_Aw, SY + i + 1 - ADD_OffsetY, CX2 - ImbHeight + i + ADD_Aw, SY + i + 1 - ADD_OffsetY, Imbalance_Color, 0, 0);
                            }
                        }
                        else
                        {
                            // Mode 0 draws mirrored triangles at the top and bottom of the same
                            // edge, chosen by the same 13/15 rule.
                            switch (celltype)
                            {
                                case 13:
                                case 15:
                                    // These left-edge rows end one pixel short of the nonzero-mode
                                    // variant (CX + ImbHeight - i rather than CX + 1 + ImbHeight -
                                    // i).
                                    LineHorizontal(ref ClusterImg, CX + 1 + ADD_Aw, SY2 - i - 1 - ADD_OffsetY, CX + ImbHeight - i + ADD_Aw, SY2 - i - 1 - ADD_OffsetY, Imbalance_Color, 0, 0);
                                    LineHorizontal(ref ClusterImg, CX + 1 + ADD_Aw, SY + i + 1 - ADD_OffsetY, CX + ImbHeight - i + ADD_Aw, SY + i + 1 - ADD_OffsetY, Imbalance_Color, 0, 0);
                                    break;
                                default:
                                    // Right-edge rows in mode 0 also reach one pixel further left
                                    // than in the nonzero mode, because of the extra -1.
                                    LineHorizontal(ref ClusterImg, CX2 - 1 + ADD_Aw, SY2 - i - 1 - ADD_OffsetY, CX2 - ImbHeight + i - 1 + ADD_Aw, SY2 - i - 1 - ADD_OffsetY, Imbalance_Color, 0, 0);
                                    LineHorizontal(ref ClusterImg, CX2 - 1 + ADD_Aw, SY + i + 1 - ADD_OffsetY, CX2 - ImbHeight + i - 1 + ADD_Aw, SY + i + 1 - ADD_OffsetY, Imbalance_Color, 0, 0);
                                    break;
                            }
                        }
                    }
                }

                /*OutBorder */
                if (Imbalance_OutBorder) Rectangle(ref ClusterImg, CX + ADD_Aw, SY - ADD_OffsetY, CX2 + ADD_Bw, SY2 - ADD_OffsetY, Imbalance_Color);

                /*InBorder */
                if (Imbalance_InBorder) Rectangle(ref ClusterImg, CX + 1 + ADD_Aw, SY + 1 - ADD_OffsetY, CX2 - 1 + ADD_Bw, SY2 - 1 - ADD_OffsetY, Imbalance_Color);
            }
        }

        //
        // --- Init Indicator
        //
        public void ResetIndicatorsData()
        {
            // Each strike threshold is reset to its default; the max strike starts equal to the
            // major (min) default.
            Imbalance_CustomMinorStrike = Imbalance_DefaultMinor_Value;
            Imbalance_CustomMinStrike = Imbalance_DefaultMajor_Value;
            Imbalance_CustomMaxStrike = Imbalance_CustomMinStrike;

            Alternative_Imbalance_CustomMinorStrike = Alternative_Imbalance_DefaultMinor_Value;
            Alternative_Imbalance_CustomMinStrike = Alternative_Imbalance_DefaultMajor_Value;
            Alternative_Imbalance_CustomMaxStrike = Alternative_Imbalance_CustomMinStrike;

            // The three imbalance and auction indicators are reinitialised after their strike
            // values are reset, so they start from the defaults.
            UnfinishedAuction_Init_Indicator();
            Imbalance_Init_Indicator();
            Alternative_Imbalance_Init_Indicator();

            //MP
            MP_startdate = DateTime.Now;
            // Subtracting the hour and minute moves the start to midnight of today while keeping
            // seconds and fractions; 14:37:22 becomes 00:00:22.
            MP_startdate = MP_startdate.AddHours(-MP_startdate.Hour);
            MP_startdate = MP_startdate.AddMinutes(-MP_startdate.Minute);
            // The default window covers exactly one day from that start.
            MP_stopdate = MP_startdate;
            MP_stopdate = MP_stopdate.AddDays(1);
            // The old tip image is dropped here; MarketProfilePoint_Tip builds a new one.
            MarketProfileTip = null;
            // Profile widths follow the current show flags again after the reset.
            MarketProfile_Init_Indicator();
        }

        //
        // --- MP
        //
        public void MarketProfile_Init_Indicator()
        {
            // A hidden profile gets zero width, so no horizontal space is reserved for it on the
            // chart.
            VolumeProfile_ActualWidth = 0;
            DeltaProfile_ActualWidth = 0;
            if (MarketProfile_Show_onTheChart) VolumeProfile_ActualWidth = VolumeProfile_width;
            if (DeltaProfile_Show_onTheChart) DeltaProfile_ActualWidth = DeltaProfile_width;
        }

        //
        // Выбор начала и конца перриода открытия нового профиля
        //
        public void CalculateStartStopDate()
        {
            // Every period mode reads the cluster at IDX, so nothing changes without data.
            if (IDX == -1) return;

            int Index; DateTime tmp;
            // Period 1 is the calendar day of the bar at IDX, from midnight to the next midnight.
            if (ProfilePeriod == 1)
            {
                // ClusterINDEX maps a logical bar number to its slot in Clusters; it is used
                // everywhere Clusters is read.
                Index = ClusterINDEX(IDX);
                tmp = Clusters[Index].opentime;
                MP_startdate = new DateTime(tmp.Year, tmp.Month, tmp.Day, 0, 0, 0);
                MP_stopdate = MP_startdate.AddDays(1);
            }
            else
            if (ProfilePeriod == 2)
            {
                Index = ClusterINDEX(IDX);
                tmp = Clusters[Index].opentime;
                MP_startdate = new DateTime(tmp.Year, tmp.Month, tmp.Day, 0, 0, 0);
                MP_stopdate = MP_startdate.AddDays(1);

                // DayOfWeek numbers Sunday as 0; mapping it to 7 makes the week start on Monday. A
                // Wednesday (3) moves the start back 2 days, and the window spans 7 days.
                int number_of_day = (int)(tmp.DayOfWeek);
                if (number_of_day == 0) number_of_day = 7;
                MP_startdate = MP_startdate.AddDays(0 - (number_of_day - 1));
                MP_stopdate = MP_startdate.AddDays(7);
            }
            else
            if (ProfilePeriod == 4) // Пользовательский период времени
            {
                // Period 4 starts at the custom hour and minute on the bar's day and still ends at
                // the following midnight, so the window is shorter than a full day.
                Index = ClusterINDEX(IDX);
                tmp = Clusters[Index].opentime;
                MP_startdate = new DateTime(tmp.Year, tmp.Month, tmp.Day, 0, 0, 0);
                MP_stopdate = MP_startdate.AddDays(1);

                MP_startdate = MP_startdate.AddHours(CustomStartHour).AddMinutes(CustomStartMin);
            }
            else
            if (ProfilePeriod == 3)
            {
                    // Period 3 covers all loaded bars: from the first bar's open to the open of
                    // the bar at IDX plus one timeframe, CURRENT_TIMEFRAME read as minutes. Any
                    // other ProfilePeriod value leaves the dates unchanged.
                    Index = ClusterINDEX(0); MP_startdate = Clusters[Index].opentime;
                    Index = ClusterINDEX(IDX);
                    MP_stopdate = Clusters[Index].opentime;
                    MP_stopdate = MP_stopdate.AddMinutes(StringToInteger(Workspace.CURRENT_TIMEFRAME));
            }

            // The tip is redrawn after every calculation so it shows the new window bounds.
            MarketProfilePoint_Tip();
        }

        // Сетка для подсчета профиля на текущем периоде (сразу после открытия бара)
        public void RecalculateLastLoadedProfile()
        {
            if (IDX == -1) return;
            // Dates are recomputed even when both profiles are hidden, which keeps the tip up to
            // date.
            CalculateStartStopDate();

            if (!MarketProfile_Show_onTheChart && !DeltaProfile_Show_onTheChart) return;
            if (IDX == -1) return;

            int Index = 0, i = 0;
            // The profile is reset to 100 zeroed rows; a zero price marks the first unused row,
            // and every search below stops there.
            ArrayResize(ref LastLoadedProfile.prices, 100); ArrayFill(ref LastLoadedProfile.prices, 0, 100, 0); // Цена
            ArrayResize(ref LastLoadedProfile.ask, 100); ArrayFill(ref LastLoadedProfile.ask, 0, 100, 0); // Обьем покупок
            ArrayResize(ref LastLoadedProfile.bid, 100); ArrayFill(ref LastLoadedProfile.bid, 0, 100, 0); // Обьем продаж

            // opentime stays MinValue if the loop returns early because an index runs past
            // Clusters.
            LastLoadedProfile.opentime = DateTime.MinValue;
            int ask = 0, bid = 0;
            // Bars are scanned in logical order 0..IDX; i advances in each branch except the break
            // on last_loaded.
            while (i <= IDX)
            {
                Index = ClusterINDEX(i);
                if (Index >= Clusters.Length) return;

                // Number of tick levels in the bar, inclusive: a high of 1.2050, a low of 1.2040
                // and a tick of 0.0005 give 1 + 2 = 3 levels.
                int countprice = 1 + (int)MathRound(NormalizeDouble(Clusters[Index].high - Clusters[Index].low, DigitsAfterComa) / Workspace.TickSize);

                // Bars outside the [MP_startdate, MP_stopdate) window are skipped.
                if (Clusters[Index].opentime < MP_startdate || MP_stopdate <= Clusters[Index].opentime) i++;
                else
                {
                    // Bars from last_loaded onward are left for RecalculateMarketProfile, which
                    // adds them on top of this base.
                    if (Clusters[Index].opentime >= last_loaded) break; // мы не должны работать далее того, что уже выгружено на графикие

                    // Levels are walked from the high downward, one TickSize per step, with
                    // NormalizeDouble rounding off float drift.
                    double price = Clusters[Index].high;
                    long tmp_ask = 0, tmp_bid = 0;
                    for (int k = 0; k < countprice; k++)
                    {
                        // getVolumeByPrice writes the level's ask and bid volume into the ref
                        // variables, which are then added to the running group totals.
                        getVolumeByPrice(Index, price, ref ask, ref bid);
                        tmp_ask += ask;
                        tmp_bid += bid;
                        double newprice = NormalizeDouble(price - Workspace.TickSize, DigitsAfterComa);
                        // Volume is written out when the next level falls in a different price
                        // group or the bar ends, so ticks that GroupPriceValue merges add up in
                        // one row.
                        if (GroupPriceValue(newprice) != GroupPriceValue(price) || k == countprice - 1) // группируем
                        {
                            // Linear search for a row holding this group or for the first empty
                            // row, whichever comes first.
                            int total = ArraySize(LastLoadedProfile.prices);
                            int j = 0;
                            for (j = 0; j < total; j++)
                            {
                                if (LastLoadedProfile.prices[j] == GroupPriceValue(price))
                                {
                                    LastLoadedProfile.ask[j] += tmp_ask;
                                    LastLoadedProfile.bid[j] += tmp_bid;
                                    break;
                                }
                                else
                                if (LastLoadedProfile.prices[j] == 0) break;
                            }

                            // If every row is used, j equals the old size; the three arrays grow
                            // by 40 zeroed rows, so j becomes the first new empty row.
                            if (j >= total)
                            {
                                ArrayResize(ref LastLoadedProfile.prices, j + 40); ArrayResize(ref LastLoadedProfile.ask, j + 40); ArrayResize(ref LastLoadedProfile.bid, j + 40);
                                ArrayFill(ref LastLoadedProfile.prices, j, 40, 0);
                                ArrayFill(ref LastLoadedProfile.ask, j, 40, 0);
                                ArrayFill(ref LastLoadedProfile.bid, j, 40, 0);
                            }

                            // An empty row means the group is new to this profile, so it takes the
                            // group key and the current totals.
                            if (LastLoadedProfile.prices[j] == 0)
                            {
                                LastLoadedProfile.prices[j] = GroupPriceValue(price);
                                LastLoadedProfile.ask[j] = tmp_ask;
                                LastLoadedProfile.bid[j] = tmp_bid;
                            }

                            // Totals restart for the next group in the same bar.
                            tmp_ask = 0; tmp_bid = 0;
                        }
                        price = newprice;
                    }
                    i++;
                }
            }

            // opentime records last_loaded as the point where this base profile ends.
            LastLoadedProfile.opentime = last_loaded;
        }

        public void RecalculateMarketProfile()
        {
            // The base profile is rebuilt first because the live profile starts as a full copy of
            // it.
            RecalculateLastLoadedProfile();
            CalculateStartStopDate();
            if (!MarketProfile_Show_onTheChart && !DeltaProfile_Show_onTheChart) return;
            if (IDX == -1) return;

            int Index = 0, i = 0;
            // The live profile's arrays are resized and filled with the base rows, so they keep
            // the same zero-terminated layout.
            ArrayResize(ref MarketProfile.prices, ArraySize(LastLoadedProfile.prices)); Array.Copy(LastLoadedProfile.prices, MarketProfile.prices, ArraySize(LastLoadedProfile.prices));
            ArrayResize(ref MarketProfile.ask, ArraySize(LastLoadedProfile.ask));
            ArrayResize(ref MarketProfile.bid, ArraySize(LastLoadedProfile.bid));
            Array.Copy(LastLoadedProfile.ask, MarketProfile.ask, ArraySize(LastLoadedProfile.ask)); // Обьем покупок
            Array.Copy(LastLoadedProfile.bid, MarketProfile.bid, ArraySize(LastLoadedProfile.bid)); // Обьем продаж

            MarketProfile.opentime = LastLoadedProfile.opentime;

            int ask = 0, bid = 0;
            while (i <= IDX)
            {
                Index = ClusterINDEX(i);
                if (Index >= Clusters.Length) return;

                int countprice = 1 + (int)MathRound(NormalizeDouble(Clusters[Index].high - Clusters[Index].low, DigitsAfterComa) / Workspace.TickSize);

                // Bars before last_loaded are already in the base, and bars older than the last
                // added bar are skipped; the check is strict, so a bar with the same open time is
                // still added.
                if (Clusters[Index].opentime < last_loaded || Clusters[Index].opentime < MarketProfile.opentime) i++;
                else
                {
                    if (Clusters[Index].opentime < MP_startdate || MP_stopdate <= Clusters[Index].opentime) i++;
                    else
                    {
                        // opentime moves forward with each added bar and becomes the lower bound
                        // for the check above.
                        MarketProfile.opentime = Clusters[Index].opentime;

                        double price = Clusters[Index].high;
                        long tmp_ask = 0, tmp_bid = 0;
                        for (int k = 0; k < countprice; k++)
                        {
                            // The same level walk, grouping and row search as in
                            // RecalculateLastLoadedProfile, applied here to MarketProfile.
                            getVolumeByPrice(Index, price, ref ask, ref bid);
                            tmp_ask += ask;
                            tmp_bid += bid;
                            double newprice = NormalizeDouble(price - Workspace.TickSize, DigitsAfterComa);
                            if (GroupPriceValue(newprice) != GroupPriceValue(price) || k == countprice - 1) // группируем
                            {
                                int total = ArraySize(MarketProfile.prices);
                                int j = 0;
                                for (j = 0; j < total; j++)
                                {
                                    if (MarketProfile.prices[j] == GroupPriceValue(price))
                                    {
                                        MarketProfile.ask[j] += tmp_ask;
                                        MarketProfile.bid[j] += tmp_bid;
                                        break;
                                    }
                                    else
                                    if (MarketProfile.prices[j] == 0) break;
                                }

                                if (j >= total)
                                {
                                    ArrayResize(ref MarketProfile.prices, j + 40); ArrayResize(ref MarketProfile.ask, j + 40); ArrayResize(ref MarketProfile.bid, j + 40);
                                    ArrayFill(ref MarketProfile.prices, j, 40, 0);
                                    ArrayFill(ref MarketProfile.ask, j, 40, 0);
                                    ArrayFill(ref MarketProfile.bid, j, 40, 0);
                                }

                                if (MarketProfile.prices[j] == 0)
                                {
                                    MarketProfile.prices[j] = GroupPriceValue(price);
                                    MarketProfile.ask[j] = tmp_ask;
                                    MarketProfile.bid[j] = tmp_bid;
                                }

                                tmp_ask = 0; tmp_bid = 0;
                            }
                            price = newprice;
                        }
                        i++;
                    }
                }
            }

            // расчёт value area
            long all_volume = 0,
                 limit = 0,
                 up_vol = 0,
                 dn_vol = 0;
            // Value area: the first pass finds the highest and lowest group keys and the total
            // volume of the used rows.
            int Size = ArraySize(MarketProfile.prices);
            MarketProfile.high = 0; MarketProfile.low = 0;
            double upleft = 0, downleft = 0;
            for (int k = 0; k < Size; k++)
            {
                if (MarketProfile.prices[k] == 0) break;
                if (MarketProfile.high < MarketProfile.prices[k]) MarketProfile.high = MarketProfile.prices[k];
                if (MarketProfile.low > MarketProfile.prices[k] || MarketProfile.low == 0) MarketProfile.low = MarketProfile.prices[k];
                all_volume += MarketProfile.ask[k] + MarketProfile.bid[k];
            }
            // limit is the volume to trim away outside the value area; 70 percent of 1000 gives a
            // limit of 300.
            limit = (int)MathRound((100 - MarketProfile_ValueAreaPercent) * all_volume / 100);

            // The keys are handled as price divided by TickSize: multiplying by TickSize gives
            // prices, and the lookups below divide by it again.
            upleft = MarketProfile.high * Workspace.TickSize;
            downleft = MarketProfile.low * Workspace.TickSize;
            // The loop trims one level per pass from the top or the bottom until the trimmed
            // volume reaches limit or the level count m runs out.
            for (int m = 1 + (int)MathRound(NormalizeDouble(MarketProfile.high - MarketProfile.low, DigitsAfterComa) / Workspace.TickSize); ((up_vol + dn_vol) < limit) && (m > 0); m--)
            {
                // The side trimmed so far with less volume is trimmed next, and a tie goes to the
                // top. Keys 14..10 with volumes 50, 100, 400, 300, 150 and a limit of 300: trim 14
                // (50), then 10 (150), then 13 (100), and stop at 300.
                if (up_vol <= dn_vol)
                {
                    int k = 0;
                    // Levels with no row (gaps) are searched in vain, add nothing, and only move
                    // the edge.
                    for (k = 0; k < Size; k++) if (MarketProfile.prices[k] == MathRound(upleft / Workspace.TickSize) || MarketProfile.prices[k] == 0) break;
                    if (k < Size && MarketProfile.prices[k] != 0) up_vol += (MarketProfile.ask[k] + MarketProfile.bid[k]);
                    upleft = NormalizeDouble(upleft - Workspace.TickSize, DigitsAfterComa);
                }
                else
                {
                    int k = 0;
                    for (k = 0; k < Size; k++) if (MarketProfile.prices[k] == MathRound(downleft / Workspace.TickSize) || MarketProfile.prices[k] == 0) break;
                    if (k < Size && MarketProfile.prices[k] != 0) dn_vol += (MarketProfile.ask[k] + MarketProfile.bid[k]);
                    downleft = NormalizeDouble(downleft + Workspace.TickSize, DigitsAfterComa);
                }
                all_volume = up_vol + dn_vol;
            }
            // open holds the upper edge and close the lower edge of the value area; in the example
            // they are keys 12 and 11 times TickSize.
            MarketProfile.open = upleft;
            MarketProfile.close = downleft;
        }

        public void MarketProfileOnlineData(DateTime opentime, double price, long deltaAsk, long deltaBid)
        {
            if (IDX == -1) return;
            if (!MarketProfile_Show_onTheChart && !DeltaProfile_Show_onTheChart) return;
            // Live ticks outside the current profile window are ignored.
            if (opentime < MP_startdate || MP_stopdate <= opentime) return; // учитываем только цены на текущем таймфрейме

            int i = 0;
            int total = ArraySize(MarketProfile.prices);
            // Same search as the rebuild: it stops at a matching group row or the first empty row.
            // The value area is not recomputed here.
            for (i = 0; i < total; i++)
            {
                if (MarketProfile.prices[i] == GroupPriceValue(price))
                {
                    MarketProfile.ask[i] += deltaAsk;
                    MarketProfile.bid[i] += deltaBid;
                    break;
                }
                else
                if (MarketProfile.prices[i] == 0) break;
            }

            // The arrays grow by 40 zeroed rows when full, so index i is always a valid empty row
            // afterward.
            if (i >= total)
            {
                ArrayResize(ref MarketProfile.prices, i + 40); ArrayResize(ref MarketProfile.ask, i + 40); ArrayResize(ref MarketProfile.bid, i + 40);
                ArrayFill(ref MarketProfile.prices, i, 40, 0);
                ArrayFill(ref MarketProfile.ask, i, 40, 0);
                ArrayFill(ref MarketProfile.bid, i, 40, 0);
            }

            if (MarketProfile.prices[i] == 0) //С тем чтобы убедиться, что новичок маркет-профиля получает данные сразу же
            {
                MarketProfile.prices[i] = GroupPriceValue(price);
                MarketProfile.ask[i] = deltaAsk;
                MarketProfile.bid[i] = deltaBid;
            }
        }

        public void Recalculate_Summary_Coordinates()
        {
            // An enabled panel is one price row plus one pixel tall, and the delta min/max panel
            // is two rows; disabled panels get 0.
            VolumeIndicator_Height = (Summary_Volume == 1 ? Workspace.PRICE_HEIGHT + 1 : 0);
            DeltaIndicator_Height = (Summary_Delta == 1 ? Workspace.PRICE_HEIGHT + 1 : 0);
            CumDeltaIndicator_Height = (Summary_CumDelta == 1 ? Workspace.PRICE_HEIGHT + 1 : 0);
            MinMaxIndicator_Height = (Summary_DeltaMinMax == 1 ? 2 * Workspace.PRICE_HEIGHT + 2 : 0);
            DateIndicator_Height = (Summary_Date == 1 ? Workspace.PRICE_HEIGHT + 1 : 0);
            TimeIndicator_Height = (Summary_Time == 1 ? Workspace.PRICE_HEIGHT + 1 : 0);

            VolumeIndicator_Yposition = 0;
            // Each panel starts one pixel before the previous one ends, so neighbours share a
            // border line; with PRICE_HEIGHT 15, volume sits at 0 (height 16) and delta at 15.
            DeltaIndicator_Yposition = (VolumeIndicator_Yposition + (VolumeIndicator_Height > 0 ? VolumeIndicator_Height - 1 : 0));
            CumDeltaIndicator_Yposition = (DeltaIndicator_Yposition + (DeltaIndicator_Height > 0 ? DeltaIndicator_Height - 1 : 0));
            MinMaxIndicator_Yposition = (CumDeltaIndicator_Yposition + (CumDeltaIndicator_Height > 0 ? CumDeltaIndicator_Height - 1 : 0));
            DateIndicator_Yposition = (MinMaxIndicator_Yposition + (MinMaxIndicator_Height > 0 ? MinMaxIndicator_Height - 1 : 0));
            TimeIndicator_Yposition = (DateIndicator_Yposition + (DateIndicator_Height > 0 ? DateIndicator_Height - 1 : 0));
            // The total time-panel height is the bottom edge of the last panel, which is 0 when
            // all panels are off.
            Workspace.TimePanelHeight = TimeIndicator_Yposition + TimeIndicator_Height;
        }

        /// <summary>
        /// Обновляет подсказку с границами периода профиля объема
        /// </summary>
        public void MarketProfilePoint_Tip()
        {
            if (IDX == -1) return;

            // The tip is drawn into an off-screen DrawingVisual and then turned into a bitmap.
            DrawingVisual drawingVisual = new DrawingVisual();
            DrawingContext ClusterImg = drawingVisual.RenderOpen();
            FillRectangle(ref ClusterImg, 0, 0, 250, 36, Workspace.BackgroundColor_TimePanel);
            LineHorizontal(ref ClusterImg, 0, 3, 250, 3, Workspace.Separators_TimePanel, 0, 0);
            LineHorizontal(ref ClusterImg, 0, 18, 250, 18, Workspace.Separators_TimePanel, 0, 0);
            LineHorizontal(ref ClusterImg, 0, 33, 250, 33, Workspace.Separators_TimePanel, 0, 0);
            // The two boxes, each one default bar wide, stand for the start bar (left, from x 20)
            // and the stop bar (right, ending at x 220).
            Rectangle(ref ClusterImg, 220 - DEFAULT_BAR_CLUSTER_WIDTH, 18, 220, 33, Workspace.Separators_TimePanel);
            Rectangle(ref ClusterImg, 20, 18, 20 + DEFAULT_BAR_CLUSTER_WIDTH, 33, Workspace.Separators_TimePanel);
            String startTime = (MP_startdate.ToString("HH:mm"));
            String startDate = (MP_startdate.ToString("dd.MM.yyyy"));
            TextOut(ref ClusterImg, CalibriBold, startDate, 24, 10, 17, Workspace.FontColor_TimePanel);
            TextOut(ref ClusterImg, CalibriBold, startTime, 20 + DEFAULT_BAR_CLUSTER_WIDTH / 2, 25, 24, Workspace.FontColor_TimePanel);
            LineVertical(ref ClusterImg, 20, 3, 20, 18, Workspace.Separators_TimePanel, IW_Width, IW_Height);

            int tmpsize = 2;
            // Four vertical lines, each 2 pixels shorter at both ends, form the small pointer
            // marker next to the start box.
            LineVertical(ref ClusterImg, 21, 18 + tmpsize, 21, 33 - tmpsize, ProfilePointer_Color, 0, 0);
            LineVertical(ref ClusterImg, 22, 18 + tmpsize * 2, 22, 33 - tmpsize * 2, ProfilePointer_Color, 0, 0);
            LineVertical(ref ClusterImg, 23, 18 + tmpsize * 3, 23, 33 - tmpsize * 3, ProfilePointer_Color, 0, 0);
            LineVertical(ref ClusterImg, 24, 18 + tmpsize * 4, 24, 33 - tmpsize * 4, ProfilePointer_Color, 0, 0);

            String stopTime = (MP_stopdate.ToString("HH:mm"));
            String stopDate = (MP_stopdate.ToString("dd.MM.yyyy"));
            // The stop date is written only when it differs from the start date; the stop time is
            // always written.
            if (stopDate != startDate)
            {
                LineVertical(ref ClusterImg, 220 - DEFAULT_BAR_CLUSTER_WIDTH, 3, 220 - DEFAULT_BAR_CLUSTER_WIDTH, 18, Workspace.Separators_TimePanel, 0, 0);
                TextOut(ref ClusterImg, CalibriBold, stopDate, 224 - DEFAULT_BAR_CLUSTER_WIDTH, 10, 17, Workspace.FontColor_TimePanel);
            }
            TextOut(ref ClusterImg, CalibriBold, stopTime, 220 - DEFAULT_BAR_CLUSTER_WIDTH / 2, 25, 24, Workspace.FontColor_TimePanel);

            // When the window ends after the open of the bar at IDX, the stop pointer is drawn
            // past the right box; otherwise it is drawn just inside the box's left edge.
            if (MP_stopdate > Clusters[ClusterINDEX(IDX)].opentime)
            {
                LineVertical(ref ClusterImg, 222, 18 + tmpsize * 4, 222, 33 - tmpsize * 4, ProfilePointer_Color, 0, 0);
                LineVertical(ref ClusterImg, 223, 18 + tmpsize * 3, 223, 33 - tmpsize * 3, ProfilePointer_Color, 0, 0);
                LineVertical(ref ClusterImg, 224, 18 + tmpsize * 2, 224, 33 - tmpsize * 2, ProfilePointer_Color, 0, 0);
                LineVertical(ref ClusterImg, 225, 18 + tmpsize, 225, 33 - tmpsize, ProfilePointer_Color, 0, 0);
            }
            else
            {
                LineVertical(ref ClusterImg, 222 - DEFAULT_BAR_CLUSTER_WIDTH, 18 + tmpsize * 4, 222 - DEFAULT_BAR_CLUSTER_WIDTH, 33 - tmpsize * 4, ProfilePointer_Color, 0, 0);
                LineVertical(ref ClusterImg, 223 - DEFAULT_BAR_CLUSTER_WIDTH, 18 + tmpsize * 3, 223 - DEFAULT_BAR_CLUSTER_WIDTH, 33 - tmpsize * 3, ProfilePointer_Color, 0, 0);
                LineVertical(ref ClusterImg, 224 - DEFAULT_BAR_CLUSTER_WIDTH, 18 + tmpsize * 1 * 2, 224 - DEFAULT_BAR_CLUSTER_WIDTH, 33 - tmpsize * 2, ProfilePointer_Color, 0, 0);
                LineVertical(ref ClusterImg, 225 - DEFAULT_BAR_CLUSTER_WIDTH, 18 + tmpsize, 225 - DEFAULT_BAR_CLUSTER_WIDTH, 33 - tmpsize, ProfilePointer_Color, 0, 0);
            }

            // The DrawingContext must be closed before the visual is rendered, or its content is
            // not committed.
            ClusterImg.Close();
            // At 96 DPI one bitmap unit equals one drawing unit, so the coordinates above map
            // directly to pixels.
            var bmpCopy = new RenderTargetBitmap(250, 35, 96, 96, PixelFormats.Pbgra32);
            bmpCopy.Render(drawingVisual);
            MarketProfileTip = bmpCopy;
            // The indicators window may not exist yet; the bitmap is still kept in
            // MarketProfileTip.
            if (indicators is not null) indicators.MarketProfileTip.Source = MarketProfileTip;
        }

        /// <summary>
        /// Переход к первой свече
        /// </summary>
        public void ToFirstBar()
        {
            // ticksize is a divisor below, so zero means no chart is set up.
            if (ticksize == 0) return;
            int cluster = 0;
            Workspace.OffsetX = 0;
            // OffsetY centres the first bar's close vertically: the rows from HighestPrice down to
            // close plus one tick, times PRICE_HEIGHT, minus half the view height.
            Workspace.OffsetY = (int)(Workspace.PRICE_HEIGHT * MathRound(NormalizeDouble(Workspace.HighestPrice - Clusters[ClusterINDEX(cluster)].close + ticksize, DigitsAfterComa) / ticksize) - Workspace.Height / 2);
            Workspace.OffsetNavIDX = 0;
            if (Workspace.OffsetNavIDX < 0) Workspace.OffsetNavIDX = 0;
            ReDrawChart(1);
            // Moving away manually leaves live-follow mode: the AutoMode control is shown and
            // Online_Interactive is cleared.
            AutoMode.Visibility = Visibility.Visible;
            Online_Interactive = false;
        }

        /// <summary>
        /// Пролистывание графика на страницу влево
        /// </summary>
        public void Shift_PageUP()
        {
            if (ticksize == 0) return;
            // When less than a page remains before the start, OffsetX snaps to exactly one page so
            // the subtraction below lands on 0; Width 800 and OffsetX 300 give 800, then 0.
            if (Workspace.OffsetX - Workspace.Width < 0 && Workspace.OffsetX > 0) Workspace.OffsetX = Workspace.Width;
            if (Workspace.OffsetX - Workspace.Width >= 0)
            {
                Workspace.OffsetX -= Workspace.Width;
                PointToMiddleBar();
                ReDrawChart(0);
            }
            else
            {
                // Already at the left edge: LoadHistory asks for older data, and no redraw happens
                // here.
                Workspace.OffsetX = 0;
                LoadHistory = true;
            }
            AutoMode.Visibility = Visibility.Visible;
            Online_Interactive = false;
        }

        /// <summary>
        /// Центровка по вертикали для 1 бара в центре
        /// </summary>
        public void PointToMiddleBar()
        {
            if (ticksize == 0) return;
            if (IDX == -1) return;
            // The bar under the horizontal centre of the view; OffsetX 1000, Width 800 and a bar
            // width of 20 give (1000 + 400) / 20 = 70.
            int cluster = (Workspace.OffsetX + Workspace.Width / 2) / Workspace.BAR_CLUSTER_WIDTH;
            if (cluster > IDX) cluster = IDX;
            PricePanel(1);
            Workspace.OffsetY = (int)(Workspace.PRICE_HEIGHT * MathRound(NormalizeDouble(Workspace.HighestPrice - Clusters[ClusterINDEX(cluster)].close, DigitsAfterComa) / ticksize) - Workspace.Height / 2);
            // Live-follow mode is left only when the centred bar is not the last one.
            if (cluster != IDX)
            {
                AutoMode.Visibility = Visibility.Visible;
                Online_Interactive = false;
            }
        }

        /// <summary>
        /// перемещение графика вправо на страницу или на shift точек
        /// </summary>
        public void Shift_PageDown(int shift = 0)
        {
            if (ticksize == 0) return;
            if (IDX == -1) return;
            // The chart scrolls only while the last bar lies beyond the right edge of the view.
            if (Workspace.OffsetX + Workspace.Width < IDX * Workspace.BAR_CLUSTER_WIDTH)
            {
                // shift is in pixels; zero or negative means a full page.
                Workspace.OffsetX += (shift > 0 ? shift : Workspace.Width);
                // OffsetX is clamped so the last bar is never scrolled past the left edge.
                if (Workspace.OffsetX > IDX * Workspace.BAR_CLUSTER_WIDTH) Workspace.OffsetX = IDX * Workspace.BAR_CLUSTER_WIDTH;
                PointToMiddleBar();
                ReDrawChart(0);
                AutoMode.Visibility = Visibility.Visible;
                Online_Interactive = false;
            }
        }

        /// <summary>
        /// сжатие графика по вертикали (увеличение множителя тика)
        /// </summary>
        public void PressDown(bool use_current = false)
        {
            // The multiplier stops growing at 1000, and the whole method does nothing once it
            // reaches that value.
            if (Workspace.TickMultiplier < 1000)
            {
                if (!use_current)
                {
                    // Steps grow with size: +1 below 30, +10 from 30 to 99, +50 from 100; so 29
                    // becomes 30, 30 becomes 40, 90 becomes 100 and 100 becomes 150.
                    if (Workspace.TickMultiplier < 30) Workspace.TickMultiplier++;
                    else
                    if (Workspace.TickMultiplier >= 100) Workspace.TickMultiplier += 50;
                    else Workspace.TickMultiplier += 10;
                }
                int cluster = 0;
                if (IDX != -1)
                {
                    cluster = (Workspace.OffsetX + Workspace.Width / 2) / Workspace.BAR_CLUSTER_WIDTH;
                    // In live mode with the last bar inside the view, zooming stays anchored to
                    // the last bar instead of the centre bar.
                    if (Workspace.OffsetX < IDX * Workspace.BAR_CLUSTER_WIDTH && Workspace.OffsetX + Workspace.Width > IDX * Workspace.BAR_CLUSTER_WIDTH && Online_Interactive) cluster = IDX;
                    if (cluster > IDX) cluster = IDX;
                }
                // The label shows the new multiplier even when the guards below return before any
                // redraw.
                if (TickMultiplier_Label is not null) TickMultiplier_Label.Content = "Tick x " + Workspace.TickMultiplier.ToString();
                if (Workspace.PRICE_HEIGHT == 0) return;
                if (ticksize == 0) return;
                if (IDX == -1) return;
                // The working tick is the base TickSize times the multiplier; clusters and the
                // profile are rebuilt with it before anything is drawn.
                ticksize = NormalizeDouble(Workspace.TickSize * Workspace.TickMultiplier, DigitsAfterComa);
                RegenerateClusters(0, IDX, 0);
                RecalculateMarketProfile();
                DrawBG();
                PricePanel(1);

                // The chosen bar is placed at the horizontal centre, then clamped so the offset is
                // never negative.
                Workspace.OffsetX = cluster * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width / 2;// центрирование
                if (Workspace.OffsetX > IDX * Workspace.BAR_CLUSTER_WIDTH) Workspace.OffsetX = IDX * Workspace.BAR_CLUSTER_WIDTH - Workspace.Width / 2;
                if (Workspace.OffsetX < 0) Workspace.OffsetX = 0;

                // The vertical offset centres the chosen bar's close, using the new ticksize for
                // the row count.
                Workspace.OffsetY = (int)(Workspace.PRICE_HEIGHT * MathRound(NormalizeDouble(Workspace.HighestPrice - Clusters[ClusterINDEX(cluster)].close, DigitsAfterComa) / ticksize) - Workspace.Height / 2);

                ReDrawChart(1);
                if (cluster != IDX)
                {
                    AutoMode.Visibility = Visibility.Visible;
                    Online_Interactive = false;
                }
            }
        }
    }
}
