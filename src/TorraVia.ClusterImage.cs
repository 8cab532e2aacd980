/*
 * Renders one candle's footprint (cluster) view into a bitmap stored on that candle. It walks
 * every tick from high to low and sums ask and bid volume into grouped price rows. For each row it
 * draws per-cell values, colours, profile bars and indicators, and tracks the rows that bound the
 * candle body, the POC and VAH/VAL. It then draws the candle body and the border and renders the
 * visual into a RenderTargetBitmap. It shares MaxValues, PrevDatas, ControlValues, MyObjects and
 * the Workspace TopValue fields with other methods. When the autorange scale grows on recent
 * candles, it clears those caches and regenerates all clusters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TextOptions = System.Windows.Media.TextOptions;


namespace SolreRa
{
	public partial class TorraVia : Window
	{
		/// <summary>
		/// opentime must be a key of CLUSTERS, and CANDLES is then indexed with it directly.
		/// timeIdx is compared with IDX() to decide whether the autorange check runs (last three
		/// indices) and whether the current-price row is repainted (last index only).
		/// </summary>
		public void GenerateClusterImage(DateTime opentime, int timeIdx = 0)
		{
			// TickMultiplier is a divisor in price_cnt, and a zero tick size would stop the price
			// loop from ever moving down, so both cases return before anything is drawn.
			if (EvraLor_TickSize == 0 || Workspace.TickMultiplier == 0)
				return;
			// rysuje skrzynki (BidAsk / Delta) dla oznaczonej świecy
			if (!CLUSTERS.ContainsKey(opentime))
				return;
			// Holds per-price ask/bid volumes for this candle, keyed by raw tick price.
			Dictionary<decimal, Cluster> data = CLUSTERS[opentime];
			// Indexed without a ContainsKey check, so a candle must exist for every opentime that
			// has cluster data.
			Candle c = CANDLES[opentime];

			decimal price;
			decimal next_price = 0;
			// The bitmap is one pixel wider than the configured cluster width, and the candle's
			// recorded width matches it.
			int gBarClusterWidth = Workspace.BAR_CLUSTER_WIDTH + 1;
			// Number of grouped price rows, counting both ends. For example, grouped high minus
			// grouped low of 0.50 with TickMultiplier 0.25 gives 0.50 / 0.25 = 2, plus 1, so 3
			// rows.
			int price_cnt = 1 + (int)Math.Round((decimal)(GroupPriceValue(c.high) - GroupPriceValue(c.low)) / Workspace.TickMultiplier);
			// Index of the grouped row being drawn, which sets its y band: row n spans
			// n*PRICE_HEIGHT to (n+1)*PRICE_HEIGHT.
			int gCounter = 0;

			// Rozmiar obrazka
			int gCanvasHeight = Workspace.PRICE_HEIGHT * price_cnt + 1;

			// Set by the 5% autorange check. It is acted on only after this candle's bitmap has
			// been stored, at the end of the method.
			bool regenerate_needed = false;

			DrawingVisual visual = new DrawingVisual();
			// The context is closed just before rendering. Nothing may be drawn into the visual
			// after dc.Close().
			DrawingContext dc = visual.RenderOpen();
			// Chart-type settings are copied once, so every row and cell of this image uses the
			// same layout.
			bool grid_lines = CurrentChartType.grid_lines;
			bool border_lines = CurrentChartType.border_lines;
			bool profile_bg = CurrentChartType.profile_bg;
			int number_of_cells = CurrentChartType.number_of_cells;
			cell_candle indicator_area = CurrentChartType.indicator_area;

			// The candle's pixel size is recorded before drawing so callers can place the image.
			CANDLES[opentime].width = gBarClusterWidth;
			CANDLES[opentime].height = gCanvasHeight;

			int gPriceY_m1 = 0;
			int gPriceY_p1 = 0;
			// Imbalance-line objects are maintained only for the newest candle, which is the one
			// still changing.
			if (CANDLES.Last().Key == opentime)
			{
				if (Imbalance_Line || Alternative_Imbalance_Line)
				{
					// TYLKO NAJNOWSZE ŚWIECE
					int total = ArraySize(MyObjects);
					// Tracks whether any object was removed, which calls for a redraw through
					// DrawCluster.
					bool arrows_update_needed = false;
					for (int i = 0; i < total; i++)
					{
						// Types 30/32 are the objects added below for imbalance lines and 40/42
						// those for alternative imbalance lines. Other object types are left
						// alone.
						if (MyObjects[i].type == 30 || MyObjects[i].type == 32 || MyObjects[i].type == 40 || MyObjects[i].type == 42)
						{
							// While IDX() has not moved since the last call, the lines added by
							// that call are removed so they can be re-added from fresh data. They
							// are also removed when their keep flag is off. Removal moves the last
							// element into slot i and shrinks the array, so order is not kept, and
							// i-- makes the moved element get checked too.
							if (LastIDX == IDX() ||
								((MyObjects[i].type == 30 || MyObjects[i].type == 32) && !Keep_Imbalance_Lines) ||
								((MyObjects[i].type == 40 || MyObjects[i].type == 42) && !Keep_Alternative_Imbalance_Line))
							{
								MyObjects[i] = MyObjects[total - 1];
								Array.Resize(ref MyObjects, total - 1);
								arrows_update_needed = true;
								total--;
								i--;
							}
							else if (LastIDX != IDX())
							{
								// A new candle has started and the line should be kept.
								if ((MyObjects[i].type == 30 || MyObjects[i].type == 32) && Keep_Imbalance_Lines ||
									(MyObjects[i].type == 40 || MyObjects[i].type == 42) && Keep_Alternative_Imbalance_Line)
								{
									if ((MyObjects[i].type == 30) && Keep_Imbalance_Lines || (MyObjects[i].type == 40) && Keep_Alternative_Imbalance_Line ||
										(MyObjects[i].type == 32) && Keep_Imbalance_Lines || (MyObjects[i].type == 42) && Keep_Alternative_Imbalance_Line)
									{
										// Adding 20 turns 30/32/40/42 into 50/52/60/62. Those
										// values no longer match the removal filter above, so kept
										// lines outlive later calls.
										MyObjects[i].type += 20;
									}
								}
							}
						}
					}
					// Remembered so the next call for the same newest candle removes the lines
					// this call adds below.
					LastIDX = IDX();
					if (arrows_update_needed)
					{
						// Redraws so the removed line objects disappear from the chart.
						DrawCluster(0);
					}
				}

			}

			// Running sums for the current grouped row. They are reset after each row is drawn.
			int total_ask = 0;
			int total_bid = 0;
			// Ask total of the row drawn just before (the row above), passed to
			// Indicators_Initialize.
			int prev_ask = 0;

			// A row whose total volume equals this maximum is treated as the POC in the COT
			// drawing.
			long maxLevel = c.max_volume_size;
			decimal vah = c.vah_price;
			decimal val = c.val_price;

			// The session key is built from the session start returned by SessionIterator and the
			// moment 24 hours earlier.
			DateTime sp = SessionIterator(opentime);
			DateTime prev_datakey = sp.AddHours(-24);

			// 10080 minutes is one week. The window becomes the Sunday on or before the session
			// start (DayOfWeek Sunday is 0, so a Wednesday goes back 3 days) through 7 days later.
			if (Convert.ToInt32(Workspace.CURRENT_TIMEFRAME) == 10080) //weekly tylko
			{
				prev_datakey = sp.AddDays(-1 * (int)sp.DayOfWeek);
				sp = prev_datakey.AddDays(7);
			}
			// The key is the text form of both DateTimes, so it must be built the same way
			// wherever MaxValues and PrevDatas are filled.
			string key = prev_datakey.ToString() + " " + sp.ToString();
			// Session autorange: scale values come from the cached per-session maxima and are
			// computed on demand when missing. If the key is still absent after recalculation, the
			// Workspace TopValue fields keep their earlier values.
			if (MaxValues_Calculation_Period == 0 || MaxValues_Calculation_Period == max_values_calculation.previous_session)
			{
				if (MaxValues.ContainsKey(key) == false)
				{
					Recalculate_Session_MaxValues();
				}
				if (MaxValues.ContainsKey(key))
				{
					Workspace.TopValueVolumeSize = MaxValues[key].max_volume_size;
					Workspace.TopValueDeltaSize = MaxValues[key].max_delta_size;
					Workspace.TopValueAsk = MaxValues[key].max_ask;
					Workspace.TopValueBid = MaxValues[key].max_bid;
					Workspace.TopValueVolume = MaxValues[key].avetopvolume;
					Workspace.TopValueDelta = MaxValues[key].avetopdelta;
				}

				// porównujemy z poprzednią sesją i bierzemy większe wartości
				if (MaxValues_Calculation_Period == max_values_calculation.previous_session)
				{
					// PrevDatas maps a session key to the previous session's key. Each scale value
					// then becomes the larger of the two sessions. Delta sizes are compared as
					// signed values.
					if (PrevDatas.ContainsKey(key))
					{
						key = PrevDatas[key];

						if (MaxValues.ContainsKey(key))
						{
							Workspace.TopValueVolumeSize = (Workspace.TopValueVolumeSize > MaxValues[key].max_volume_size) ? Workspace.TopValueVolumeSize : MaxValues[key].max_volume_size;
							Workspace.TopValueDeltaSize = (Workspace.TopValueDeltaSize > MaxValues[key].max_delta_size) ? Workspace.TopValueDeltaSize : MaxValues[key].max_delta_size;
							if (Workspace.TopValueVolume < MaxValues[key].avetopvolume)
								Workspace.TopValueVolume = MaxValues[key].avetopvolume;
							if (Workspace.TopValueDelta < MaxValues[key].avetopdelta)
								Workspace.TopValueDelta = MaxValues[key].avetopdelta;
							if (Workspace.TopValueAsk < MaxValues[key].max_ask)
								Workspace.TopValueAsk = MaxValues[key].max_ask;
							if (Workspace.TopValueBid < MaxValues[key].max_bid)
								Workspace.TopValueBid = MaxValues[key].max_bid;
						}
					}
				}
			} // autorange


			// Runs only for the three newest indices. If any scale value exceeds the stored
			// control value by more than 5%, the stored values are replaced. For example, a
			// control max_volume_size of 1000 is exceeded by 1060 but not by 1040.
			if (timeIdx >= (IDX() - 2))
			{
				// sprawdzamy, czy nastąpiła zmiana +5% - tylko na ostatnich świecach
				if ((Workspace.TopValueVolumeSize > (ControlValues.max_volume_size * 1.05) ||
						Math.Abs(Workspace.TopValueDeltaSize) > (Math.Abs(ControlValues.total_delta) * 1.05) ||
						Math.Max(Workspace.TopValueAsk, Workspace.TopValueBid) > (Math.Max(ControlValues.max_ask, ControlValues.max_bid) * 1.05) ||
						Workspace.TopValueVolume > (ControlValues.avetopvolume * 1.05) ||
						Math.Abs(Workspace.TopValueDelta) > Math.Abs(ControlValues.avetopdelta * 1.05))
					)
				{
					// While ControlValues.total_volume is zero, the new values are only stored and
					// no full regeneration is requested.
					if (ControlValues.total_volume > 0)
						regenerate_needed = true;

					ControlValues.max_volume_size = Workspace.TopValueVolumeSize;
					ControlValues.max_delta_size = Workspace.TopValueDeltaSize;
					ControlValues.max_ask = Workspace.TopValueAsk;
					ControlValues.max_bid = Workspace.TopValueBid;
					ControlValues.avetopvolume = Workspace.TopValueVolume;
					ControlValues.avetopdelta = Workspace.TopValueDelta;
				}
			}

			int dynamic_width = 0;

			// Side spacing depends on the cluster width. From 20 px up it is a percentage of the
			// width (width 60 with Space20 gives 6 px per side), from 10 to 19 px it is 1 or 2 px,
			// and below 10 px it is zero. Any other spacing setting leaves it at zero.
			dynamic_width = Workspace.BAR_CLUSTER_WIDTH;
			int candle_spacing = 0;
			if (dynamic_width >= 20)
			{
				// dynamiczny spacing - liczymy jako 5%
				if (CurrentChartType.candle_spacing == cell_spacing.No_Candle_But_Space10)
					candle_spacing = (int)(dynamic_width * 0.05);

				// dynamiczny spacing - liczymy jako 10%
				if (CurrentChartType.candle_spacing == cell_spacing.No_Candle_But_Space20)
					candle_spacing = (int)(dynamic_width * 0.10);

				// dynamiczny spacing - liczymy jako 15%
				if (CurrentChartType.candle_spacing == cell_spacing.No_Candle_But_Space30)
					candle_spacing = (int)(dynamic_width * 0.15);
			}
			else if (dynamic_width >= 10)
			{
				if (CurrentChartType.candle_spacing == cell_spacing.No_Candle_But_Space10)
					candle_spacing = 1;

				if (CurrentChartType.candle_spacing == cell_spacing.No_Candle_But_Space20)
					candle_spacing = 1;

				if (CurrentChartType.candle_spacing == cell_spacing.No_Candle_But_Space30)
					candle_spacing = 2;
			}
			else
				candle_spacing = 0;


			// Drawable width once the spacing on both sides is removed.
			int candle_area = dynamic_width - (candle_spacing * 2);

			// Integer width per cell; the remainder goes to the third cell below. For example,
			// area 55 with 3 cells gives 18, 18 and 19.
			int candle_area_width = candle_area / number_of_cells;

			// The candle's horizontal span starts as the whole area and is narrowed per cell
			// according to indicator_area. Its vertical span is set when the open and close rows
			// are reached.
			int candle_posX_left = candle_spacing, candle_posX_right = candle_spacing + candle_area;
			int candle_posY_top = 0, candle_posY_bottom = 0;

			// Clears the image to the background colour before any cells are drawn.
			FillRectangle(ref dc, 0, 0, Workspace.BAR_CLUSTER_WIDTH, price_cnt * Workspace.PRICE_HEIGHT, Workspace.BackgroundColor);

			price = c.high;

			// Steps one raw tick at a time. Several ticks can fall into the same grouped row, and
			// their volumes accumulate until the group changes.
			while (price >= c.low)
			{
				#region Read_cluster_value

				int cl_ask, cl_bid;
				cl_ask = 0;
				cl_bid = 0;

				// A failed lookup counts as zero volume at that tick.
				try
				{
					if (data.ContainsKey(price))
					{
						cl_ask = data[price].ask;
						cl_bid = data[price].bid;
					}
				}
				catch
				{
					cl_ask = 0;
					cl_bid = 0;

				}


				total_ask += cl_ask;
				total_bid += cl_bid;

				// The next tick is rounded to DigitsAfterComa so decimal steps stay on exact tick
				// values. A row is drawn when the next tick maps to a different group, or at the
				// low. For example, if GroupPriceValue maps 100.25 and 100.00 to one value, both
				// ticks add into one row.
				next_price = Math.Round((price - EvraLor_TickSize), DigitsAfterComa);
				if ((GroupPriceValue(next_price) != GroupPriceValue(price)) || (price == c.low))
				{
					// Sets up indicator state for this row from its totals, the previous row's ask
					// total, whether it is the top or bottom group, and the POC volume.
					Indicators_Initialize(total_ask, total_bid, prev_ask, GroupPriceValue(price) == GroupPriceValue(c.high), GroupPriceValue(price) == GroupPriceValue(c.low), (int)maxLevel);

					// Repaint colouring applies only on the newest index and only to the row
					// containing CURRENT_PRICE.
					bool repaint = timeIdx == IDX() && GroupPriceValue(price) == GroupPriceValue(CURRENT_PRICE);

					// Each cell of the row takes its value and background settings from cell1,
					// cell2 or cell3 of the chart type.
					for (int cellcnt = 1; cellcnt <= number_of_cells; cellcnt++)
					{
						uint color_bg = 0;
						uint color_txt = 0;
						bool text_bold = false;
						cell_values cell_value = CurrentChartType.cell1_value;
						cell_background cell_bg = CurrentChartType.cell1_background;
						string valuestr = "";

						// Reset for every cell, because the third cell overwrites its local copy
						// with the remainder width.
						int _candle_area_width = candle_area_width;
						if (cellcnt == 2)
						{
							cell_value = CurrentChartType.cell2_value;
							cell_bg = CurrentChartType.cell2_background;

							// candle on right side of 1st cell
							if (indicator_area == cell_candle.cell_1)
								candle_posX_right = candle_spacing + _candle_area_width;

							// candle on left side of 2nd cell
							if (indicator_area == cell_candle.cell_2 || indicator_area == cell_candle.cell_2_and_3)
								candle_posX_left = candle_spacing + _candle_area_width;
						}
						if (cellcnt == 3)
						{
							cell_value = CurrentChartType.cell3_value;
							cell_bg = CurrentChartType.cell3_background;

							// candle on left side of 2nd cell
							if (indicator_area == cell_candle.cell_2_and_3)
								candle_posX_left = candle_spacing + _candle_area_width;

							// 3rd cell takes the rest of the area
							_candle_area_width = candle_area - (_candle_area_width * 2);
							if (indicator_area == cell_candle.cell_2 || indicator_area == cell_candle.cell_1_and_2)
								candle_posX_right = candle_spacing + candle_area - _candle_area_width;

							// candle on left side of 3rd cell
							if (indicator_area == cell_candle.cell_3)
								candle_posX_left = candle_spacing + candle_area - _candle_area_width;
						}

						bool is_high = false;
						// Fills the text to show and whether the value counts as high, which
						// affects _showvalue below.
						Get_CellValue(cell_value, total_ask, total_bid, ref valuestr, ref is_high);
						Get_CellColorScheme(cell_bg, total_ask, total_bid, repaint, ref color_bg, ref color_txt, ref text_bold);


						// Every cell's x start uses the base cell width, so the third cell starts
						// right after two full-width cells.
						var posX = candle_area_width * (cellcnt - 1) + candle_spacing;

						gPriceY_m1 = gCounter * Workspace.PRICE_HEIGHT;
						gPriceY_p1 = (gCounter + 1) * Workspace.PRICE_HEIGHT;


						Typeface typeface = CalibriLightNormal;
						if (text_bold)
							typeface = CalibriBold;

						bool _showvalue = (ValuesToShow == ValueToShow.all_values);
						// The value is shown for all_values, or for high values when the setting
						// allows high values.
						_showvalue |= is_high && (ValuesToShow == ValueToShow.indicator_and_high || ValuesToShow == ValueToShow.high_values_only);

						// Full-cell backgrounds fill the whole cell. The first cell starts one
						// pixel in, and later cells get a dotted vertical separator when grid
						// lines are on.
						if (cell_bg == cell_background.ask_full_cell || cell_bg == cell_background.ask_or_bid_full_cell ||
							cell_bg == cell_background.bid_full_cell || cell_bg == cell_background.delta_full_cell || cell_bg == cell_background.volumes_full_cell || cell_bg == cell_background.not_used)
						{
							FillRectangle(ref dc, posX + (cellcnt == 1 ? 1 : 0), gPriceY_m1 + 1, posX + (int)(_candle_area_width - 1), gPriceY_p1, color_bg);

							if (cellcnt >= 2 && number_of_cells > 1)
								if (grid_lines)
									LineVerticalDot(ref dc, posX, gPriceY_m1 + 1, gPriceY_p1, GridLineColor);
						}
						else
						{
							// Profile bar length is the cell width scaled by this row's value over
							// the session or candle maximum. For example, an 18-px cell with
							// volume 50 and max 200 gives 18*50/200 = 4 px. The divisor is at
							// least 1, and later matching branches override earlier ones.
							int cell_width = 0;
							if (cell_bg == cell_background.volume_profile_left || cell_bg == cell_background.volume_profile_right)
								cell_width = (int)(_candle_area_width * (total_ask + total_bid) / Math.Max(Profile_session_global ? Workspace.TopValueVolumeSize : c.max_volume_size, 1));
							if (cell_bg == cell_background.delta_profile_left || cell_bg == cell_background.delta_profile_right || cell_bg == cell_background.delta_negative_left || cell_bg == cell_background.delta_negative_right)
								if (total_ask - total_bid < 0)
									cell_width = (int)(_candle_area_width * Math.Abs(total_ask - total_bid) / Math.Max(Profile_session_global ? Workspace.TopValueDeltaSize : c.max_delta_size, 1));
							if (cell_bg == cell_background.delta_profile_left || cell_bg == cell_background.delta_profile_right || cell_bg == cell_background.delta_positive_left || cell_bg == cell_background.delta_positive_right)
								if (total_ask - total_bid > 0)
									cell_width = (int)(_candle_area_width * Math.Abs(total_ask - total_bid) / Math.Max(Profile_session_global ? Workspace.TopValueDeltaSize : c.max_delta_size, 1));
							// For ask_or_bid backgrounds the bar uses whichever side is larger,
							// and ask wins a tie.
							if (Math.Abs(total_ask) > 0)
								if (cell_bg == cell_background.ask_profile_left || cell_bg == cell_background.ask_profile_right || ((cell_bg == cell_background.ask_or_bid_left || cell_bg == cell_background.ask_or_bid_right) && Math.Abs(total_ask) >= Math.Abs(total_bid)))
									cell_width = (int)(_candle_area_width * Math.Abs(total_ask) / Math.Max(Profile_session_global ? Math.Max(Workspace.TopValueAsk, Workspace.TopValueBid) : Math.Max(c.max_ask, c.max_bid), 1));
							if (Math.Abs(total_bid) > 0)
								if (cell_bg == cell_background.bid_profile_left || cell_bg == cell_background.bid_profile_right || ((cell_bg == cell_background.ask_or_bid_left || cell_bg == cell_background.ask_or_bid_right) && Math.Abs(total_ask) < Math.Abs(total_bid)))
									cell_width = (int)(_candle_area_width * Math.Abs(total_bid) / Math.Max(Profile_session_global ? Math.Max(Workspace.TopValueAsk, Workspace.TopValueBid) : Math.Max(c.max_ask, c.max_bid), 1));


							if (cell_bg == cell_background.volume_profile_left || cell_bg == cell_background.volume_profile_right ||
								cell_bg == cell_background.delta_profile_left || cell_bg == cell_background.delta_profile_right ||
								cell_bg == cell_background.delta_negative_left || cell_bg == cell_background.delta_negative_right ||
								cell_bg == cell_background.delta_positive_left || cell_bg == cell_background.delta_positive_right ||
								cell_bg == cell_background.ask_or_bid_left || cell_bg == cell_background.ask_or_bid_right ||
								cell_bg == cell_background.ask_profile_left || cell_bg == cell_background.ask_profile_right ||
								cell_bg == cell_background.bid_profile_left || cell_bg == cell_background.bid_profile_right)
							{
								// Optionally shades the whole cell behind the bar, using the
								// value-area colour for rows between VAL and VAH.
								if (profile_bg == true) // tło profilu (cały prostokąt pod rozkładem volume)
								{
									if (GroupPriceValue(price) <= GroupPriceValue(vah) && Show_VAH_VAL_for_Profiles && GroupPriceValue(price) >= GroupPriceValue(val))
										FillRectangle(ref dc, posX + 1, gPriceY_m1 + 1, posX + (int)(_candle_area_width - 1), gPriceY_p1, VolumeProfileVAColor);
									else
										FillRectangle(ref dc, posX + 1, gPriceY_m1 + 1, posX + (int)(_candle_area_width - 1), gPriceY_p1, VolumeProfileBGColor);
								}
							}

							// indicator border right
							if (cell_bg == cell_background.volume_profile_right || cell_bg == cell_background.delta_negative_right ||
								cell_bg == cell_background.delta_positive_right || cell_bg == cell_background.ask_profile_right ||
								cell_bg == cell_background.bid_profile_right || cell_bg == cell_background.delta_profile_right ||
								cell_bg == cell_background.ask_or_bid_right)
							{
								// This bar grows rightward from the cell's left edge and is
								// widened to at least 3 px so small values stay visible.
								if (cell_width < 3) cell_width = 3;
								FillRectangle(ref dc, posX + 1, gPriceY_m1 + 1, posX + cell_width - 1, gPriceY_p1, color_bg);
								Rectangle(ref dc, posX, gPriceY_m1, posX + cell_width, gPriceY_p1, CellProfileStrokeColor);
							}

							// indicator border left
							if (cell_bg == cell_background.volume_profile_left || cell_bg == cell_background.delta_negative_left ||
								cell_bg == cell_background.delta_positive_left || cell_bg == cell_background.ask_profile_left ||
								cell_bg == cell_background.bid_profile_left || cell_bg == cell_background.delta_profile_left ||
								cell_bg == cell_background.ask_or_bid_left)
							{
								// This bar is anchored at the cell's right edge. It is drawn only
								// when its computed width is at least 2 px, then widened to at
								// least 3 px.
								if (posX + 1 + (_candle_area_width - cell_width) <= posX + (int)(_candle_area_width - 1))
								{
									if (cell_width < 3) cell_width = 3;
									FillRectangle(ref dc, posX + 1 + (_candle_area_width - cell_width), gPriceY_m1 + 1, posX + (int)(_candle_area_width - 1), gPriceY_p1, color_bg);
									Rectangle(ref dc, posX + (_candle_area_width - cell_width), gPriceY_m1, posX + (int)(_candle_area_width), gPriceY_p1, CellProfileStrokeColor);
								}
							}
						}

						bool indicator_applied = false;
						// Indicator backgrounds are applied only in the cells that indicator_area
						// assigns to the indicator.
						if (CurrentChartType.indicator_area == cell_candle.all_cells ||
							(CurrentChartType.indicator_area == cell_candle.cell_1 && cellcnt == 1) ||
							(CurrentChartType.indicator_area == cell_candle.cell_1_and_2 && cellcnt == 1) ||
							(CurrentChartType.indicator_area == cell_candle.cell_2 && cellcnt == 2) ||
							(CurrentChartType.indicator_area == cell_candle.cell_1_and_2 && cellcnt == 2) ||
							(CurrentChartType.indicator_area == cell_candle.cell_2_and_3 && cellcnt == 2) ||
							(CurrentChartType.indicator_area == cell_candle.cell_2_and_3 && cellcnt == 3) ||
							(CurrentChartType.indicator_area == cell_candle.cell_3 && cellcnt == 3))
							Indicators_Background_Apply(cell_value, ref dc, posX, gPriceY_m1, posX + _candle_area_width, gPriceY_p1, ref indicator_applied);

						// Cells where an indicator was applied show their value in the indicator
						// display modes.
						_showvalue |= indicator_applied && (ValuesToShow == ValueToShow.indicator_and_high || ValuesToShow == ValueToShow.indicator_only);

						if (COT)
						{
							// The POC row also shows its value in the indicator display modes when
							// COT is on.
							if (maxLevel == total_ask + total_bid)
							{
								_showvalue |= ValuesToShow == ValueToShow.indicator_and_high || ValuesToShow == ValueToShow.indicator_only;
							}
						}

						// Text needs a non-empty value, a positive font size and at least one
						// reason to be shown.
						if ((valuestr != "" && Workspace.FontSize > 0) && _showvalue)
						{
							if (cell_value == cell_values.ask_x_bid || cell_value == cell_values.bid_x_ask)
							{
								// Two numbers sit around the cell centre. The first is 2 px left
								// of centre with code 18 and the second 2 px right with code 17,
								// the same codes used below for right- and left-placed values.
								TextOut(ref dc, typeface, cell_value == cell_values.ask_x_bid ? total_ask.ToString() : total_bid.ToString(),
									posX + (int)(_candle_area_width / 2) - 2, gPriceY_m1 + Workspace.PRICE_HEIGHT / 2, 18, color_txt, Workspace.FontSize);

								TextOut(ref dc, typeface, cell_value == cell_values.ask_x_bid ? total_bid.ToString() : total_ask.ToString(),
									posX + (int)(_candle_area_width / 2) + 2, gPriceY_m1 + Workspace.PRICE_HEIGHT / 2, 17, color_txt, Workspace.FontSize);


							}
							else
							{
								if (cell_value == cell_values.volume_right || cell_value == cell_values.delta_right || cell_value == cell_values.ask_right || cell_value == cell_values.bid_right
									|| cell_value == cell_values.delta_positive_right || cell_value == cell_values.delta_negative_right || cell_value == cell_values.ask_or_bid_right)
									TextOut(ref dc, typeface, valuestr, posX + (int)(_candle_area_width) - 3, gPriceY_m1 + Workspace.PRICE_HEIGHT / 2, 18, color_txt, Workspace.FontSize);
								else
									TextOut(ref dc, typeface, valuestr, posX + 3, gPriceY_m1 + Workspace.PRICE_HEIGHT / 2, 17, color_txt, Workspace.FontSize);
							}

						}

						// A dotted separator goes under every row except the last. With
						// GridOnValuesOnly set, it is drawn only under cells that have a value.
						if (grid_lines)
							if (LinesBetweenCells)
								if (gCounter + 1 != price_cnt)
								{
									if ((int)cell_value != 0 && cell_value != cell_values.no_value || !GridOnValuesOnly)
										LineDot(ref dc, posX + 2, gPriceY_p1, posX + (int)(_candle_area_width - 2), gPriceY_p1, GridLineColor);
								}
					}

					gPriceY_m1 = gCounter * Workspace.PRICE_HEIGHT;
					gPriceY_p1 = (gCounter + 1) * Workspace.PRICE_HEIGHT;


					#region Candle Calculation

					// candle koloruj od open do close
					if (GroupPriceValue(price) >= GroupPriceValue(c.open) && GroupPriceValue(price) <= GroupPriceValue(c.close) ||
						GroupPriceValue(price) <= GroupPriceValue(c.open) && GroupPriceValue(price) >= GroupPriceValue(c.close))
					{
						// Rows between open and close (inclusive, in either direction) form the
						// body. The box styles draw a 2-px strip per body row near the candle's
						// left or right edge.
						if (CurrentChartType.candle_style == cell_style.boxes_on_left)
							FillRectangle(ref dc, candle_posX_left + 2, gPriceY_m1 + 2, candle_posX_left + 4, gPriceY_p1 - 2, c.close < c.open ? Workspace.BearColor : Workspace.BullColor);

						if (CurrentChartType.candle_style == cell_style.boxes_on_right)
							FillRectangle(ref dc, candle_posX_right - 4, gPriceY_m1 + 2, candle_posX_right - 2, gPriceY_p1 - 2, c.close < c.open ? Workspace.BearColor : Workspace.BullColor);

						// setting up for candles drawing
						if (CurrentChartType.candle_style == cell_style.None || CurrentChartType.candle_style == cell_style.candle_on_left || CurrentChartType.candle_style == cell_style.candle_on_right)
						{
							// For a bullish candle the body runs from the top of the close row to
							// the bottom of the open row; a bearish candle swaps the two. The
							// spans are used after the loop.
							if (GroupPriceValue(price) == GroupPriceValue(c.open) && c.close >= c.open)
								candle_posY_bottom = gPriceY_p1;

							if (GroupPriceValue(price) == GroupPriceValue(c.close) && c.close >= c.open)
								candle_posY_top = gPriceY_m1;

							if (GroupPriceValue(price) == GroupPriceValue(c.close) && c.close < c.open)
								candle_posY_bottom = gPriceY_p1;

							if (GroupPriceValue(price) == GroupPriceValue(c.open) && c.close < c.open)
								candle_posY_top = gPriceY_m1;
						}
					}

					#endregion


					// Outlines the POC row. The thicker border is drawn only when no imbalance
					// highlight will be drawn over it.
					if (COT && maxLevel == total_ask + total_bid)
					{
						// obrysuj POC
						Rectangle(ref dc, candle_posX_left + 1 + 1, gCounter * Workspace.PRICE_HEIGHT + 1 + 1, candle_posX_right - 1 - 1, (gCounter + 1) * Workspace.PRICE_HEIGHT - 2, COT_Color);
						if (COT_Bold)
							if (Is_Imbalance_Applied() == 0 || !Imbalance_Show_onTheChart)
								if (Is_Alternative_Imbalance_Applied() == 0 || !Alternative_Imbalance_Show)
									Rectangle(ref dc, candle_posX_left + 1, gCounter * Workspace.PRICE_HEIGHT + 1, candle_posX_right - 1, (gCounter + 1) * Workspace.PRICE_HEIGHT - 1, COT_Border);


						// highlight POC with imbalance
						if (COT_Bold && Is_Imbalance_Applied() != 0 && Imbalance_Show_onTheChart && Imbalance_Highlight_OnPOC)
						{
							Rectangle(ref dc, candle_posX_left + 3, gCounter * Workspace.PRICE_HEIGHT + 3, candle_posX_right - 3, (gCounter + 1) * Workspace.PRICE_HEIGHT - 3, Imbalance_Highlight_OnPOC_Color);
						}

						// highlight POC with alternative imbalance
						if (COT_Bold && Is_Alternative_Imbalance_Applied() != 0 && Alternative_Imbalance_Show && Alternative_Imbalance_Highlight_OnPOC)
						{
							Rectangle(ref dc, candle_posX_left + 3, gCounter * Workspace.PRICE_HEIGHT + 3, candle_posX_right - 3, (gCounter + 1) * Workspace.PRICE_HEIGHT - 3, Alternative_Imbalance_Highlight_OnPOC_Color);
						}
					}

					// VAH is marked by a 2-px bar at the top of its row, and VAL by one at the
					// bottom of its row.
					if (GroupPriceValue(price) == GroupPriceValue(vah) && Show_VAH_VAL)    // wiersz dla VAH
					{
						FillRectangle(ref dc, candle_posX_left + 1, gCounter * Workspace.PRICE_HEIGHT + 1, candle_posX_right - 1, gCounter * Workspace.PRICE_HEIGHT + 3, ValueArea_Color);
					}

					if (GroupPriceValue(price) == GroupPriceValue(val) && Show_VAH_VAL)    // wiersz dla VAL
					{
						FillRectangle(ref dc, candle_posX_left + 1, (gCounter + 1) * Workspace.PRICE_HEIGHT - 3, candle_posX_right - 1, (gCounter + 1) * Workspace.PRICE_HEIGHT - 1, ValueArea_Color);
					}

					// On the newest candle, a line object is appended at this row's price. Its
					// type is 30 or 32 (40 or 42 for the alternative type) by the low bit of the
					// applied value, and the alternative type wins when both apply. The next call
					// removes or re-types it (see the loop above).
					if (opentime == CANDLES.Last().Key)
						if (Imbalance_Show_onTheChart || Alternative_Imbalance_Show)
							if (Is_Imbalance_Applied() != 0 && Imbalance_Line && Imbalance_Show_onTheChart ||
								Is_Alternative_Imbalance_Applied() != 0 && Alternative_Imbalance_Line && Alternative_Imbalance_Show)
							{
								int total = ArraySize(MyObjects);
								// add the custom object
								Array.Resize(ref MyObjects, total + 1);

								MyObjects[total].coord_price1 = price;
								MyObjects[total].coord_time1 = opentime;

								if (Imbalance_Line && Is_Imbalance_Applied() != 0 && Imbalance_Show_onTheChart)
								{
									MyObjects[total].type = (Is_Imbalance_Applied() & 1) == 1 ? 30 : 32;
								}
								if (Alternative_Imbalance_Line && Is_Alternative_Imbalance_Applied() != 0 && Alternative_Imbalance_Show)
									MyObjects[total].type = (Is_Alternative_Imbalance_Applied() & 1) == 1 ? 40 : 42;
							}

					// Closes the row: its ask total becomes prev_ask for the next row down, the
					// sums are cleared and the row index advances.
					prev_ask = total_ask;
					total_ask = 0;
					total_bid = 0;
					gCounter++;
				}
				#endregion

				// Uses the unrounded decrement. Rounding is applied only to next_price for the
				// group comparison.
				price = price - EvraLor_TickSize;
			}


			// candle style - candle left or candle right
			if (CurrentChartType.candle_style == cell_style.None)
			{
				int border_gap = 0;
				if ((int)CurrentChartType.candle_spacing != 0)
					border_gap = CandleBorderWidth;

				for (int i = 0; i <= CandleBorderWidth; i++)
				{
					Rectangle(ref dc, candle_posX_left + i - border_gap, candle_posY_top + i + (candle_posY_top > 1 ? -1 : 0), candle_posX_right - i + border_gap, candle_posY_bottom - i + (candle_posY_bottom < price_cnt * Workspace.PRICE_HEIGHT - 1 ? 1 : 0), c.close < c.open ? Workspace.BearColor : Workspace.BullColor);
				}
			}


			if (CurrentChartType.candle_style == cell_style.candle_on_left || CurrentChartType.candle_style == cell_style.candle_on_right)
			{
				// The side candle is drawn only when the spacing gap is wider than 3 px. It is a
				// full-height wick line plus a body between the open and close rows.
				if (candle_spacing > 3)
				{
					int candle_left_gap = 0, candle_left = 1, candle_right = 2;
					if (CurrentChartType.candle_style == cell_style.candle_on_right)
					{
						candle_right = Workspace.BAR_CLUSTER_WIDTH - 1;
						candle_left = candle_right - 1;
						candle_left_gap = candle_right - 2;
					}

					// In wider gaps the candle sits 5 px inside the gap. With spacing 10 on the
					// left, the body runs from x 1 to 5 with the wick at 3. On the right with
					// width 200, the body runs from 194 to 198 with the wick at 196.
					if (candle_spacing > 8)
					{
						candle_right = candle_spacing - 5;
						candle_left = candle_right - 2;
						candle_left_gap = candle_right - 4;
						if (CurrentChartType.candle_style == cell_style.candle_on_right)
						{
							candle_left_gap = Workspace.BAR_CLUSTER_WIDTH - 1 -candle_spacing + 5;
							candle_left = candle_left_gap + 2;
							candle_right = candle_left_gap + 4;
						}
					}
					Line(ref dc, candle_left, 0, candle_left, price_cnt * Workspace.PRICE_HEIGHT, c.close < c.open ? Workspace.BearColor : Workspace.BullColor);
					FillRectangle(ref dc, candle_left_gap, candle_posY_top, candle_right, candle_posY_bottom, c.close < c.open ? Workspace.BearColor : Workspace.BullColor);
				}
			}


			// Frames only the candle area, leaving the spacing on both sides outside the frame.
			if (border_lines)
				Rectangle(ref dc, candle_spacing, 0, candle_spacing + candle_area, Workspace.PRICE_HEIGHT * price_cnt, BorderLineColor);


			dc.Close();

			TextOptions.SetTextRenderingMode(visual, TextRenderingMode.ClearType);
			// The bitmap matches the recorded candle size at 96 DPI, so one drawing unit is one
			// pixel.
			RenderTargetBitmap bmp_data = new RenderTargetBitmap(gBarClusterWidth, gCanvasHeight, 96, 96, PixelFormats.Pbgra32);
			bmp_data.Render(visual);

			CANDLES[opentime].Img = bmp_data;
			// Clearing need_redraw marks the stored image as current.
			CANDLES[opentime].need_redraw = false;

			// The scale grew, so every cached maximum and control value is discarded. All clusters
			// from index 0 to IDX() are then regenerated and the chart is redrawn.
			if (regenerate_needed)
			{
				MaxValues.Clear();
				PrevDatas.Clear();
				ClearControlValues();
				RegenerateClusters(0, IDX(), 0);
				DrawCluster(0);
			}
		}
	}
}
