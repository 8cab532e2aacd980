/*
 * Turns the ask and bid totals passed in into indicator flags, paints those flags as cell
 * backgrounds, builds the volume and delta profile for a time window, and stacks the summary rows
 * under the chart. Indicators_Initialize stores its results through UnfinishedAuction_Set,
 * Imbalance_Set and Alternative_Imbalance_Set. Indicators_Background_Apply later reads them back
 * through the matching Is_..._Applied calls to choose colours and shapes. CalculateStartStopDate
 * fixes the MP_startdate to MP_stopdate window, and RecalculateLastLoadedProfile,
 * RecalculateMarketProfile and MarketProfileOnlineData only count candles or trades inside it.
 * RecalculateMarketProfile starts from the LastLoadedProfile totals, adds later candles, and then
 * derives the value area bounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using static SolreRa.TorraVia;


namespace SolreRa
{

    public partial class TorraVia
    {    
        //Initialize indicators -  recalculate proper value
        public void Indicators_Initialize(long _AskCumulate, long _BidCumulate, long _LastAskCumulate, bool candle_high, bool candle_low, int _max_volume)
        {
            //SET MAX STRIKE FOR INDICATORS
            if (Imbalance_CustomMaxStrike < _max_volume)
            {
                // Each custom maximum only ever grows here: a larger _max_volume raises it and a
                // smaller one leaves it alone. ResetIndicatorsData is where it drops back to the
                // major default.
                Imbalance_CustomMaxStrike = _max_volume;
                // indicators may be null, in which case only the stored maximum changes. The
                // slider maximum is also only raised, so a slider whose maximum is already higher
                // keeps it.
                if (indicators != null)
                    if (indicators.MajorSlider.Maximum < Imbalance_CustomMaxStrike)
                    {
                        indicators.MajorSlider.Maximum = Imbalance_CustomMaxStrike;
                    }
            }


            //SET MAX STRIKE FOR ALTERNATIVE INDICATORS
            if (Alternative_Imbalance_CustomMaxStrike < _max_volume)
            {
                Alternative_Imbalance_CustomMaxStrike = _max_volume;
                if (indicators != null)
                    if (indicators.AltMajorSlider.Maximum < Alternative_Imbalance_CustomMaxStrike)
                    {
                        indicators.AltMajorSlider.Maximum = Alternative_Imbalance_CustomMaxStrike;
                    }
            }

            //SET MAX STRIKE FOR UNFINISHED AUCTION
            if (Unfinished_Auction_CustomMax_Value < _max_volume)
                Unfinished_Auction_CustomMax_Value = _max_volume;


            // The early return comes after the maxima are updated, so the maxima track _max_volume
            // even when IDX() is -1, but no flag is set or cleared.
            if (IDX() == -1) return;

            if (Unfinished_Auctions_Show)
            {
                // Both flags are cleared first, so a level that no longer qualifies, or that has a
                // zero side, ends with no mark left over from an earlier call.
                UnfinishedAuction_Set(1, 0);
                UnfinishedAuction_Set(2, 0);
                if ((_AskCumulate > 0) && (_BidCumulate > 0))
                {
                    // Flag 1 needs both sides at or above the minor value, at least one side at or
                    // above the major value, and the level at the candle high. Flag 2 is the same
                    // test at the candle low. Example: minor 10, major 50, ask 60, bid 12 at the
                    // high gives 1.
                    UnfinishedAuction_Set(1, ((_BidCumulate >= Unfinished_Auction_CustomMinor_Value) && (_AskCumulate >= Unfinished_Auction_CustomMinor_Value) && ((_BidCumulate >= Unfinished_Auction_CustomMajor_Value) || (_AskCumulate >= Unfinished_Auction_CustomMajor_Value)) && (candle_high) ? 1 : 0));
                    UnfinishedAuction_Set(2, ((_AskCumulate >= Unfinished_Auction_CustomMinor_Value) && (_BidCumulate >= Unfinished_Auction_CustomMinor_Value) && ((_BidCumulate >= Unfinished_Auction_CustomMajor_Value) || (_AskCumulate >= Unfinished_Auction_CustomMajor_Value)) && (candle_low) ? 2 : 0));                    
                }
            }

            if (Imbalance_Show_onTheChart)
            {
                // As with unfinished auctions, both imbalance flags are cleared before being
                // recomputed, so every branch below only has to set them.
                Imbalance_Set(1, 0);
                Imbalance_Set(2, 0);
                if (Source_Data == 0)
                {
                    // Levels at the candle high or low are skipped unless Imbalance_OnPeaks is
                    // set. In that case both flags stay at 0.
                    if ((!candle_high && !candle_low) || Imbalance_OnPeaks)
                    {
                        if (Calculatemode == 0)
                        {
                            // Ask-side test, guarded so the ratio never divides by zero. Example:
                            // ask 300, bid 100, Imbalance_Current_RatioK 3, major 200, minor 50
                            // gives 3.0 >= 3, 300 >= 200 and 100 >= 50, so flag 1 is set.
                            if (_BidCumulate > 0)
                                Imbalance_Set(1, ((double)_AskCumulate / _BidCumulate >= Imbalance_Current_RatioK) && (_AskCumulate >= ImbalanceMajorValue) && (_BidCumulate >= ImbalanceMinorValue) ? 1 : 0);
                            if (_AskCumulate > 0)
                                Imbalance_Set(2, ((double)_BidCumulate / _AskCumulate >= Imbalance_Current_RatioK) && (_BidCumulate >= ImbalanceMajorValue) && (_AskCumulate >= ImbalanceMinorValue) ? 2 : 0);
                            // With a zero bid the ratio test above is skipped. When the minor
                            // value is 0, a one-sided level still counts if the ask alone reaches
                            // the major value, and this overwrites flag 1.
                            if ((_BidCumulate == 0) && ImbalanceMinorValue == 0)
                                Imbalance_Set(1, _AskCumulate >= ImbalanceMajorValue ? 1 : 0);
                            if ((_AskCumulate == 0) && ImbalanceMinorValue == 0)
                                Imbalance_Set(2, _BidCumulate >= ImbalanceMajorValue ? 2 : 0);
                        }
                        // Mode 1 runs the same four tests, but takes the ask total from
                        // _LastAskCumulate instead of _AskCumulate and compares it with
                        // _BidCumulate.
                        if (Calculatemode == 1)
                        {
                            if (_BidCumulate > 0)
                                Imbalance_Set(1, ((double)_LastAskCumulate / _BidCumulate >= Imbalance_Current_RatioK) && (_LastAskCumulate >= ImbalanceMajorValue) && (_BidCumulate >= ImbalanceMinorValue) ? 1 : 0);
                            if (_LastAskCumulate > 0)
                                Imbalance_Set(2, ((double)_BidCumulate / _LastAskCumulate >= Imbalance_Current_RatioK) && (_BidCumulate >= ImbalanceMajorValue) && (_LastAskCumulate >= ImbalanceMinorValue) ? 2 : 0);
                            if ((_BidCumulate == 0) && ImbalanceMinorValue == 0)
                                Imbalance_Set(1, _LastAskCumulate >= ImbalanceMajorValue ? 1 : 0);
                            if ((_LastAskCumulate == 0) && ImbalanceMinorValue == 0)
                                Imbalance_Set(2, _BidCumulate >= ImbalanceMajorValue ? 2 : 0);
                        }
                    }
                }
                // Source 1 ignores the ratio. It marks only levels where exactly one side is zero;
                // the sum check rules out the case where both are zero.
                if (Source_Data == 1)
                {
                    if ((!candle_high && !candle_low) || Imbalance_OnPeaks)
                    {
                        if (Calculatemode == 0)
                        {
                            if ((_AskCumulate == 0) | (_BidCumulate == 0))
                            {
                                if (_AskCumulate + _BidCumulate != 0)
                                {
                                    // A level with only ask volume gets flag 1 when the ask
                                    // reaches the major value and the level is not the candle
                                    // high. Flag 2 mirrors this for bid-only levels and the candle
                                    // low.
                                    Imbalance_Set(1, (_BidCumulate == 0) && (_AskCumulate >= ImbalanceMajorValue) && !candle_high ? 1 : 0);
                                    Imbalance_Set(2, (_AskCumulate == 0) && (_BidCumulate >= ImbalanceMajorValue) && !candle_low ? 2 : 0);
                                }
                            }
                        }
                        // Same one-sided test with _LastAskCumulate standing in for the ask total.
                        // Here the bid-only branch does not check candle_low.
                        if (Calculatemode == 1)
                        {
                            if ((_LastAskCumulate == 0) || (_BidCumulate == 0))
                            {
                                if (_LastAskCumulate + _BidCumulate != 0)
                                {
                                    Imbalance_Set(1, (_BidCumulate == 0) && (_LastAskCumulate >= ImbalanceMajorValue) && !candle_high ? 1 : 0);
                                    Imbalance_Set(2, (_LastAskCumulate == 0) && (_BidCumulate >= ImbalanceMajorValue) ? 2 : 0);
                                }
                            }
                        }
                    }
                }
            }

            // The alternative imbalance repeats the primary logic line for line. It uses its own
            // source, mode, ratio, thresholds and OnPeaks switch, so each set can be tuned apart
            // and drawn with its own colours.
            if (Alternative_Imbalance_Show)
            {
                Alternative_Imbalance_Set(1, 0);
                Alternative_Imbalance_Set(2, 0);
                if (Alternative_Source_Data == 0)
                {
                    if ((!candle_high && !candle_low) || Alternative_Imbalance_OnPeaks)
                    {
                        if (Alternative_Imbalance_Calculate_Mode == 0)
                        {
                            if (_BidCumulate > 0)
                                Alternative_Imbalance_Set(1, ((double)_AskCumulate / _BidCumulate >= Alternative_Imbalance_Current_RatioK) && (_AskCumulate >= Alternative_ImbalanceMajorValue) && (_BidCumulate >= Alternative_ImbalanceMinorValue) ? 1 : 0);
                            if (_AskCumulate > 0)
                                Alternative_Imbalance_Set(2, ((double)_BidCumulate / _AskCumulate >= Alternative_Imbalance_Current_RatioK) && (_BidCumulate >= Alternative_ImbalanceMajorValue) && (_AskCumulate >= Alternative_ImbalanceMinorValue) ? 2 : 0);
                            if ((_BidCumulate == 0) && Alternative_ImbalanceMinorValue == 0)
                                Alternative_Imbalance_Set(1, _AskCumulate >= Alternative_ImbalanceMajorValue ? 1 : 0);
                            if ((_AskCumulate == 0) && Alternative_ImbalanceMinorValue == 0)
                                Alternative_Imbalance_Set(2, _BidCumulate >= Alternative_ImbalanceMajorValue ? 2 : 0);
                        }
                        if (Alternative_Imbalance_Calculate_Mode == 1)
                        {
                            if (_BidCumulate > 0)
                                Alternative_Imbalance_Set(1, ((double)_LastAskCumulate / _BidCumulate >= Alternative_Imbalance_Current_RatioK) && (_LastAskCumulate >= Alternative_ImbalanceMajorValue) && (_BidCumulate >= Alternative_ImbalanceMinorValue) ? 1 : 0);
                            if (_LastAskCumulate > 0)
                                Alternative_Imbalance_Set(2, ((double)_BidCumulate / _LastAskCumulate >= Alternative_Imbalance_Current_RatioK) && (_BidCumulate >= Alternative_ImbalanceMajorValue) && (_LastAskCumulate >= Alternative_ImbalanceMinorValue) ? 2 : 0);
                            if ((_BidCumulate == 0) && Alternative_ImbalanceMinorValue == 0)
                                Alternative_Imbalance_Set(1, _LastAskCumulate >= Alternative_ImbalanceMajorValue ? 1 : 0);
                            if ((_LastAskCumulate == 0) && Alternative_ImbalanceMinorValue == 0)
                                Alternative_Imbalance_Set(2, _BidCumulate >= Alternative_ImbalanceMajorValue ? 2 : 0);
                        }
                    }
                }
                if (Alternative_Source_Data == 1)
                {
                    if ((!candle_high && !candle_low) || Alternative_Imbalance_OnPeaks)
                    {
                        if (Alternative_Imbalance_Calculate_Mode == 0)
                        {
                            // One-sided levels only, as in the primary source-1 branch, with the
                            // alternative major value as the single threshold.
                            if ((_AskCumulate == 0) | (_BidCumulate == 0))
                            {
                                if (_AskCumulate + _BidCumulate != 0)
                                {
                                    Alternative_Imbalance_Set(1, (_BidCumulate == 0) && (_AskCumulate >= Alternative_ImbalanceMajorValue) && !candle_high ? 1 : 0);
                                    Alternative_Imbalance_Set(2, (_AskCumulate == 0) && (_BidCumulate >= Alternative_ImbalanceMajorValue) && !candle_low ? 2 : 0);
                                }
                            }
                        }
                        if (Alternative_Imbalance_Calculate_Mode == 1)
                        {
                            if ((_LastAskCumulate == 0) | (_BidCumulate == 0))
                            {
                                if (_LastAskCumulate + _BidCumulate != 0)
                                {
                                    Alternative_Imbalance_Set(1, (_BidCumulate == 0) && (_LastAskCumulate >= Alternative_ImbalanceMajorValue) && !candle_high ? 1 : 0);
                                    Alternative_Imbalance_Set(2, (_LastAskCumulate == 0) && (_BidCumulate >= Alternative_ImbalanceMajorValue) ? 2 : 0);
                                }
                            }
                        }
                    }
                }
            }
        }


               

        /// <summary>
        /// Paints the stored indicator flags into the cell rectangle from (CX, SY) to (CX2, SY2).
        /// is_indicator_value reports whether any unfinished auction or imbalance mark applied to
        /// this cell, whether or not the cell type filter later stops the imbalance drawing.
        /// </summary>
        public void Indicators_Background_Apply(TorraVia.cell_values celltype, ref DrawingContext ClusterImg, int CX, int SY, int CX2, int SY2, ref bool is_indicator_value)
        {
            if (IDX() == -1) return;

            // The out flag is reset only after the IDX() check, so on that early return the
            // caller's value is left as it was.
            is_indicator_value = false;

            if (Unfinished_Auctions_Show)
                if (Is_UnfinishedAuction_Applied() != 0)
                {
                    is_indicator_value = true;
                    // Flag bit 1 picks the ask colour. Any other non-zero value, such as 2 from
                    // the low-side test, picks the bid colour. The fill is inset by one pixel on
                    // each side.
                    if ((Is_UnfinishedAuction_Applied() & 1) == 1)
                        FillRectangle(ref ClusterImg, CX + 1, SY + 1, CX2 - 1, SY2 - 1, UnfinishedAuction_Color_Ask);
                    else
                        FillRectangle(ref ClusterImg, CX + 1, SY + 1, CX2 - 1, SY2 - 1, UnfinishedAuction_Color_Bid);
                }

            // Either the primary or the alternative imbalance triggers the drawing. The primary
            // setting is taken first.
            if (((Is_Imbalance_Applied() != 0) && Imbalance_Show_onTheChart) || ((Is_Alternative_Imbalance_Applied() != 0) && Alternative_Imbalance_Show))//IMBALANCE BACKGROUND MARK
            {
                is_indicator_value = true;

                bool _is_ask = ((Is_Imbalance_Applied() & 1) == 1);
                uint _imb_color = _is_ask ? Imbalance_Color_ASK : Imbalance_Color_BID;
                int _slope = Calculatemode;

                // When the alternative imbalance applies and is shown, its side, colours and mode
                // replace the primary ones, so only one imbalance style is drawn per cell.
                if (((Is_Alternative_Imbalance_Applied() != 0) && Alternative_Imbalance_Show))//IMBALANCE BACKGROUND MARK
                {
                    _is_ask = ((Is_Alternative_Imbalance_Applied() & 1) == 1);
                    _imb_color = _is_ask ? Alternative_Imbalance_Color_ASK : Alternative_Imbalance_Color_BID;
                    _slope = Alternative_Imbalance_Calculate_Mode;
                }


                int start_border = 0;
                int stop_border = 0;
                int y_displacement = 0;
                int x_displacement = 0;
                

                // With a non-zero mode, ask marks shift up by Workspace.PRICE_HEIGHT, one price
                // row in screen coordinates. Bid marks and mode-0 marks stay in their own row.
                if ((_slope != 0) & _is_ask) y_displacement = Workspace.PRICE_HEIGHT;


                // The mark is drawn only on cells of its own side. Ask marks are dropped on bid
                // and negative-delta cells, and bid marks on ask and positive-delta cells. Cell
                // types not listed here are not filtered.
                if (((celltype == TorraVia.cell_values.bid_left) || (celltype == TorraVia.cell_values.bid_right)) & _is_ask)
                    return;
                if (((celltype == TorraVia.cell_values.delta_negative_left) || (celltype == TorraVia.cell_values.delta_negative_right)) & _is_ask)
                    return;
                if (((celltype == TorraVia.cell_values.ask_left) || (celltype == TorraVia.cell_values.ask_right)))
                    if (!_is_ask) return;
                if (((celltype == TorraVia.cell_values.delta_positive_left) || (celltype == TorraVia.cell_values.delta_positive_right)))
                    if (!_is_ask) return;

                // Empty cells only get a mark when Imbalance_Show_EmptyCell is set.
                if ((celltype == TorraVia.cell_values.no_value) && !Imbalance_Show_EmptyCell)
                    return;

                if (Imbalance_Mark)
                {
                    // n is a third of the cell height in pixels, from integer division. Example:
                    // SY 10, SY2 27 gives a height of 18, so n = 36 / 6 = 6. Each row j draws a
                    // line that shortens as j grows, which forms a small corner triangle.
                    int n = (SY2 - SY + 1) * 2 / 6;
                    for (int j = 0; j < n; j++)
                    {
                        // With a non-zero mode one corner is drawn. Ask marks sit at the bottom of
                        // the row, on the left edge for left-hand ask or positive-delta cells and
                        // on the right otherwise. Bid marks sit at the top, on the left only for
                        // bid_left cells.
                        if (_slope != 0)
                        {
                            if (_is_ask)
                            {
                                if ((celltype != TorraVia.cell_values.ask_left) && (celltype != TorraVia.cell_values.delta_positive_left))
                                    LineHorizontal(ref ClusterImg, CX2 - 1 + x_displacement, SY2 - j - 1 - y_displacement, CX2 - n + j + x_displacement, SY2 - j - 1 - y_displacement, _imb_color);
                                else
                                    LineHorizontal(ref ClusterImg, CX + 1 + x_displacement, SY2 - j - 1 - y_displacement, CX + 1 + n - j + x_displacement, SY2 - j - 1 - y_displacement, _imb_color);
                            }
                            else if (((celltype == TorraVia.cell_values.bid_left)))
                                LineHorizontal(ref ClusterImg, CX + 1 + x_displacement, SY + j + 1 - y_displacement, CX + 1 + n - j + x_displacement, SY + j + 1 - y_displacement, _imb_color);
                            else
                                LineHorizontal(ref ClusterImg, CX2 - 1 + x_displacement, SY + j + 1 - y_displacement, CX2 - n + j + x_displacement, SY + j + 1 - y_displacement, _imb_color);
                        }
                        else
                        {
                            // In mode 0 two triangles are drawn, at the top and bottom of the same
                            // edge. The edge is left for left-hand ask or positive-delta cells and
                            // right for every other cell type.
                            if ((celltype != TorraVia.cell_values.ask_left) && (celltype != TorraVia.cell_values.delta_positive_left))
                            {
                                LineHorizontal(ref ClusterImg, CX2 - 1 + x_displacement, SY2 - j - 1 - y_displacement, CX2 - n + j - 1 + x_displacement, SY2 - j - 1 - y_displacement, _imb_color);
                                LineHorizontal(ref ClusterImg, CX2 - 1 + x_displacement, SY + j + 1 - y_displacement, CX2 - n + j - 1 + x_displacement, SY + j + 1 - y_displacement, _imb_color);
                            }
                            else
                            {
                                LineHorizontal(ref ClusterImg, CX + 1 + x_displacement, SY2 - j - 1 - y_displacement, CX + n - j + x_displacement, SY2 - j - 1 - y_displacement, _imb_color);
                                LineHorizontal(ref ClusterImg, CX + 1 + x_displacement, SY + j + 1 - y_displacement, CX + n - j + x_displacement, SY + j + 1 - y_displacement, _imb_color);
                            }
                        }
                    }
                }

                // The outer border follows the cell edges and the inner one is inset by one pixel.
                // Both use the shifted rows and the chosen imbalance colour, so they can be drawn
                // along with the triangles.
                if (Imbalance_OutBorder)
                    Rectangle(ref ClusterImg, CX + start_border, SY - y_displacement, CX2 + stop_border, SY2 - y_displacement, _imb_color);
                if (Imbalance_InBorder)
                    Rectangle(ref ClusterImg, CX + 1 + start_border, SY + 1 - y_displacement, CX2 - 1 + stop_border, SY2 - 1 - y_displacement, _imb_color);
            }
        }



        /// <summary>
        /// Restores the imbalance thresholds to their defaults and reinitialises every indicator.
        /// The custom maxima restart at the major value, and Indicators_Initialize then raises them
        /// again as volumes come in.
        /// </summary>
        public void ResetIndicatorsData()
        {
            ImbalanceMinorValue = Imbalance_DefaultMinor_Value;
            ImbalanceMajorValue = Imbalance_DefaultMajor_Value;
            Imbalance_CustomMaxStrike = ImbalanceMajorValue;

            Alternative_ImbalanceMinorValue = Alternative_Imbalance_DefaultMinor_Value;
            Alternative_ImbalanceMajorValue = Alternative_Imbalance_DefaultMajor_Value;
            Alternative_Imbalance_CustomMaxStrike = Alternative_ImbalanceMajorValue;

            UnfinishedAuction_Init_Indicator();
            Imbalance_Init_Indicator();
            Alternative_Imbalance_Init_Indicator();


            MP_startdate = DateTime.Now;
            MP_startdate.AddHours(-MP_startdate.Hour + TMS);
            MP_startdate.AddMinutes(-MP_startdate.Minute);

            MP_stopdate = MP_startdate;
            MP_stopdate.AddDays(1);

            // The profile tip is cleared, and the profile widths are recomputed from the current
            // show switches.
            MarketProfileTip = null;
            MarketProfile_Init_Indicator();
        }

        /// <summary>
        /// Sets the width each profile occupies: zero when it is hidden, otherwise its configured
        /// width. Code that reads the actual widths therefore sees no space taken by hidden
        /// profiles.
        /// </summary>
        public void MarketProfile_Init_Indicator()
        {
            VolumeProfile_ActualWidth = 0;
            DeltaProfile_ActualWidth = 0;

            if (MarketProfile_Show_onTheChart) VolumeProfile_ActualWidth = VolumeProfile_width;
            if (DeltaProfile_Show_onTheChart) DeltaProfile_ActualWidth = DeltaProfile_width;



        }
        
        /// <summary>
        /// Sets the profile window from the candle keys according to ProfilePeriod. Values other
        /// than 1 to 5 leave the dates unchanged. CANDLES must be non-empty for these branches,
        /// since Enumerable.First and Last throw on an empty sequence.
        /// </summary>
        public void CalculateStartStopDate()
        {
            if (IDX() == -1) return;

            // Daily window: midnight of the last candle's day plus TMS hours, running for one day.
            // Example: last candle at 14:30 with TMS 2 gives 02:00 that day to 02:00 the next day.
            if (ProfilePeriod == 1)
            {
                DateTime last_date = CANDLES.Last().Key;
                MP_startdate = new DateTime(last_date.Year, last_date.Month, last_date.Day, 0, 0, 0);
                MP_startdate = MP_startdate.AddHours(TMS);
                MP_stopdate = MP_startdate.AddDays(1);
            }

            if (ProfilePeriod == 2)
            {
                DateTime last_date = CANDLES.Last().Key;
                MP_startdate = new DateTime(last_date.Year, last_date.Month, last_date.Day, 0, 0, 0);
                MP_startdate = MP_startdate.AddHours(TMS);
                MP_stopdate = MP_startdate.AddDays(1);

                // Weekly window back to Monday. Sunday's DayOfWeek of 0 is mapped to 7 so that
                // Sunday counts as the last day of the week. Example: Wednesday is 3, so the start
                // moves back 2 days, and the stop is 7 days after that.
                int _day_of_week = (int)last_date.DayOfWeek;
                if (_day_of_week == 0)
                    _day_of_week = 7;
                MP_startdate = MP_startdate.AddDays(0-(_day_of_week - 1));
                MP_stopdate = MP_startdate.AddDays(7);
            }


            if (ProfilePeriod == 4)
            {
                DateTime last_date = CANDLES.Last().Key;
                MP_startdate = new DateTime(last_date.Year, last_date.Month, last_date.Day, 0, 0, 0);
                MP_startdate = MP_startdate.AddHours(TMS);
                // The stop is set from the day start before the custom offset is added. The window
                // therefore runs from the custom hour and minute to the end of the TMS-shifted
                // day.
                MP_stopdate = MP_startdate.AddDays(1);

                MP_startdate = MP_startdate.AddHours(CustomStartHour).AddMinutes(CustomStartMin);
            }

            if (ProfilePeriod == 5)
            {
                DateTime last_date = CANDLES.Last().Key;
                // Dates are changed only when the current start lies after the last candle. The
                // new window runs from the first candle's day to the end of the last candle's day,
                // both shifted by TMS. Otherwise the existing dates are kept.
                if (MP_startdate > last_date)
                {
                    MP_stopdate = new DateTime(last_date.Year, last_date.Month, last_date.Day, 0, 0, 0);
                    MP_stopdate = MP_stopdate.AddHours(TMS + 24);

                    DateTime _first_candle = CANDLES.First().Key;
                    MP_startdate = new DateTime(_first_candle.Year, _first_candle.Month, _first_candle.Day, 0, 0, 0);
                    MP_startdate = MP_startdate.AddHours(TMS);
                }
            }


            if (ProfilePeriod == 3)
            {
                MP_startdate = CANDLES.First().Key;
                MP_stopdate = CANDLES.Last().Key;
                // The stop moves to hour 24 + TMS of the last candle's day, with minutes cleared.
                // Example: last candle 15:40 with TMS 0 adds 9 hours and takes off 40 minutes,
                // giving 00:00 the next day.
                MP_stopdate = MP_stopdate.AddHours(24 + TMS - MP_stopdate.Hour).AddMinutes(-MP_stopdate.Minute);
            }
            MarketProfilePoint_Tip();
        }


        /// <summary>
        /// Rebuilds LastLoadedProfile from the window's candles that come before last_loaded.
        /// RecalculateMarketProfile then uses it as its starting point. Nothing is cleared or
        /// rebuilt when both profiles are hidden.
        /// </summary>
        public void RecalculateLastLoadedProfile()
        {
            if (IDX() == -1) return;

            CalculateStartStopDate();

            if (!MarketProfile_Show_onTheChart && !DeltaProfile_Show_onTheChart) return;

            LastLoadedProfile.Clear();

            int _ask = 0;
            int _bid = 0;
            decimal price, _fprice;
            int _cellask = 0;
            int _cellbid = 0;
            DateTime candle_time, _fr_time;

            foreach (var item in CANDLES)
            {
                candle_time = item.Key;
                _fr_time = candle_time;
                if ((MP_startdate <= _fr_time) && (_fr_time < MP_stopdate))
                {
                    // The loop stops at the first candle at or after last_loaded. Candles are
                    // therefore assumed to come in ascending time order, or later window candles
                    // would be missed.
                    if (candle_time >= last_loaded) break;
                    decimal _high = item.Value.high;
                    decimal _low = item.Value.low;
                    price = _high;
                    // Prices are walked from the candle high down to its low in steps of
                    // EvraLor_TickSize.
                    while (price >= _low)
                    {
                        _ask = 0;
                        _bid = 0;
                        // Any exception from the cluster lookup, such as a candle with no cluster
                        // entry, is swallowed and leaves both sides at zero for this tick.
                        try
                        {
                            if (CLUSTERS[item.Key].ContainsKey(price))
                            {
                                _ask = CLUSTERS[item.Key][price].ask;
                                _bid = CLUSTERS[item.Key][price].bid;
                            }
                        } catch {}

                        _cellask += _ask;
                        _cellbid += _bid;
                        _fprice = Math.Round(price - EvraLor_TickSize, DigitsAfterComa);
                        // Ticks are added up until the next lower tick maps to a different
                        // GroupPriceValue key, or the low is reached, and then flushed into that
                        // key. If four ticks map to one key, their sums land in it together when
                        // the fifth maps elsewhere.
                        if ((GroupPriceValue(_fprice) != GroupPriceValue(price)) || (price == _low))
                        {
                            int _price = GroupPriceValue(price);
                            if (!LastLoadedProfile.ContainsKey(_price))
                                LastLoadedProfile[_price] = new Cluster
                                {
                                    ask = 0,
                                    bid = 0,
                                    volume = 0,
                                    delta = 0
                                };
                            LastLoadedProfile[_price].ask += _cellask;
                            LastLoadedProfile[_price].bid += _cellbid;
                            LastLoadedProfile[_price].volume += (_cellask + _cellbid);
                            LastLoadedProfile[_price].delta += (_cellask - _cellbid);
                            _cellask = 0;
                            _cellbid = 0;
                        }
                        price -= EvraLor_TickSize;
                    }
                }
            }
            // Records the cut-off used, so RecalculateMarketProfile knows where the stored totals
            // end.
            LastLoadedProfileTime = last_loaded;
        }

        /// <summary>
        /// Builds the full profile: the stored LastLoadedProfile totals, plus candles from
        /// last_loaded onward, then the value area high and low. The order matters: the copy below
        /// depends on the fresh rebuild and its LastLoadedProfileTime.
        /// </summary>
        public void RecalculateMarketProfile()
        {
            RecalculateLastLoadedProfile();


            CalculateStartStopDate();

            if (!MarketProfile_Show_onTheChart && !DeltaProfile_Show_onTheChart) return;

            if (IDX() == -1) return;

            MarketProfile.Clear();

            foreach (KeyValuePair<decimal, Cluster> _item in LastLoadedProfile)
            {
                // Only references are copied. Cluster is a class, as the += on indexer results
                // requires, so later additions to these MarketProfile entries also change the
                // matching LastLoadedProfile entries until that profile is rebuilt.
                MarketProfile[_item.Key] = _item.Value;
            }
            MarketProfileTime = LastLoadedProfileTime;


            int _ask = 0;
            int _bid = 0;
            decimal price, _fprice;
            int _cellask = 0;
            int _cellbid = 0;
            DateTime candle_time, _fr_time;
            foreach (var item in CANDLES)
            {
                candle_time = item.Key;
                // Candles already covered by LastLoadedProfile, and any before MarketProfileTime,
                // are skipped. MarketProfileTime then advances to each candle added.
                if (candle_time < last_loaded) continue;
                if (candle_time < MarketProfileTime) continue;
                _fr_time = candle_time;
                if ((MP_startdate <= _fr_time) && (_fr_time < MP_stopdate))
                {
                    MarketProfileTime = candle_time;
                    decimal _high = item.Value.high;
                    decimal _low = item.Value.low;
                    price = _high;
                    while (price >= _low)
                    {
                        _ask = 0;
                        _bid = 0;
                        try
                        {
                            if (CLUSTERS[item.Key].ContainsKey(price))
                            {
                                _ask = CLUSTERS[item.Key][price].ask;
                                _bid = CLUSTERS[item.Key][price].bid;
                            }
                        } catch { }
                        
                        _cellask += _ask;
                        _cellbid += _bid;
                        _fprice = Math.Round(price - EvraLor_TickSize, DigitsAfterComa);
                        // Same tick-grouping and flush rule as in RecalculateLastLoadedProfile,
                        // applied to MarketProfile.
                        if ((GroupPriceValue(_fprice) != GroupPriceValue(price)) || (price == _low))
                        {
                            int _price = GroupPriceValue(price);
                            if (!MarketProfile.ContainsKey(_price))
                                MarketProfile[_price] = new Cluster
                                {
                                    ask = 0,
                                    bid = 0,
                                    volume = 0,
                                    delta = 0
                                };
                            MarketProfile[_price].ask += _cellask;
                            MarketProfile[_price].bid += _cellbid;
                            MarketProfile[_price].volume += (_cellask + _cellbid);
                            MarketProfile[_price].delta += (_cellask - _cellbid);
                            _cellask = 0;
                            _cellbid = 0;
                        }
                        price -= EvraLor_TickSize;
                    }
                }
            }

            try
            {
                long _sum_clusters = MarketProfile.Sum((o) => { return (o.Value.volume); });
                // This total is the volume to trim from the tails, not half the sum. Example:
                // ValueAreaPercent 70 and total volume 1000 give (100 - 70) * 1000 / 100 = 300.
                long _half_sum_clusters = (int)Math.Round((double)(100 - MarketProfile_ValueAreaPercent) * _sum_clusters / 100d);

                int _ask_sum = 0;
                int _bid_sum = 0;

                decimal _max_price = MarketProfile.Keys.Max();
                decimal _min_price = MarketProfile.Keys.Min();

                // The loop trims one tick at a time from whichever tail has trimmed less so far.
                // _ask_sum holds what was trimmed from the top and _bid_sum what was trimmed from
                // the bottom. It stops once the trimmed volume reaches the target or the two
                // bounds meet, and those bounds become VAH and VAL.
                while ((_ask_sum + _bid_sum < _half_sum_clusters) && (_max_price > _min_price))
                {
                    if (_ask_sum <= _bid_sum)
                    {
                        if (MarketProfile.ContainsKey(_max_price))
                            _ask_sum += MarketProfile[_max_price].volume;
                        _max_price -= EvraLor_TickSize;
                    }
                    else
                    {
                        if (MarketProfile.ContainsKey(_min_price))
                            _bid_sum += MarketProfile[_min_price].volume;
                        _min_price += EvraLor_TickSize;
                    }
                }

                MarketProfileVAH = _max_price;
                MarketProfileVAL = _min_price;
            }
            catch { }
        }



        /// <summary>
        /// Adds live ask and bid increments to the grouped price entry when the trade's open time
        /// falls inside the current window. Nothing is added when both profiles are hidden or IDX()
        /// is -1.
        /// </summary>
        public void MarketProfileOnlineData(DateTime opentime, decimal price, int deltaAsk, int deltaBid)
        {
            if (IDX() == -1) return;
            if (!MarketProfile_Show_onTheChart && !DeltaProfile_Show_onTheChart) return;
            DateTime _fr_time = opentime;
            if ((MP_startdate <= _fr_time) && (_fr_time < MP_stopdate))
            {
                int _price = GroupPriceValue(price);
                if (!MarketProfile.ContainsKey(_price))
                    MarketProfile[_price] = new Cluster
                    {
                        ask = 0,
                        bid = 0,
                        volume = 0,
                        delta = 0
                    };
                MarketProfile[_price].ask += deltaAsk;
                MarketProfile[_price].bid += deltaBid;
                MarketProfile[_price].volume += (deltaAsk + deltaBid);
                MarketProfile[_price].delta += (deltaAsk - deltaBid);
            }
        }


        /// <summary>
        /// Stacks the enabled summary rows from the top. Each is summaryheight + 1 tall, or twice
        /// that for the min/max row, and zero when hidden. Each row starts one pixel before the
        /// previous one ends, so neighbours share a border line.
        /// </summary>
        public void Recalculate_Summary_Coordinates()
        {
            VolumeIndicator_Height = Summary_Volume == 1 ? summaryheight + 1 : 0;
            DeltaIndicator_Height = Summary_Delta == 1 ? summaryheight + 1 : 0;
            CumDeltaIndicator_Height = Summary_CumDelta == 1 ? summaryheight + 1 : 0;
            MinMaxIndicator_Height = Summary_DeltaMinMax == 1 ? 2 * summaryheight + 2 : 0;
            DateIndicator_Height = Summary_Date == 1 ? summaryheight + 1 : 0;
            TimeIndicator_Height = Summary_Time == 1 ? summaryheight + 1 : 0;

            VolumeIndicator_Yposition = 0;
            DeltaIndicator_Yposition = VolumeIndicator_Yposition + (VolumeIndicator_Height > 0 ? VolumeIndicator_Height - 1 : 0);
            CumDeltaIndicator_Yposition = DeltaIndicator_Yposition + (DeltaIndicator_Height > 0 ? DeltaIndicator_Height - 1 : 0);
            MinMaxIndicator_Yposition = CumDeltaIndicator_Yposition + (CumDeltaIndicator_Height > 0 ? CumDeltaIndicator_Height - 1 : 0);
            DateIndicator_Yposition = MinMaxIndicator_Yposition + (MinMaxIndicator_Height > 0 ? MinMaxIndicator_Height - 1 : 0);
            TimeIndicator_Yposition = DateIndicator_Yposition + (DateIndicator_Height > 0 ? DateIndicator_Height - 1 : 0);

            // The panel height is the time row's position plus its height. Example: summaryheight
            // 15 with only volume and delta shown puts delta at 15 and every later row at 30, so
            // TimePanelHeight is 30.
            Workspace.TimePanelHeight = TimeIndicator_Yposition + TimeIndicator_Height;

        }     
        
        
        

    }
}
