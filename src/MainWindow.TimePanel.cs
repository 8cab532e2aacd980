/*
 * Draws the time panel and footer indicator strips under the cluster chart into cached images,
 * then copies the visible slice onto the on-screen bitmaps. TimePanel first scans every cluster
 * for the time range and for the vertical scales of volume, delta, cumulative delta and in-cluster
 * delta. It then decides whether the cached strip, about two screens either side of the view, is
 * stale. A full pass draws into Workspace.TimePanelImg and FooterPanelImg. A pass with start_bar
 * draws from that bar to the last cluster into the interactive images, which are later overlaid on
 * the full ones. The timepanel_* and prev_* fields hold the state between calls.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Timers;
using System;
using System.Windows.Interop;
using System.Windows.Controls;
using System.Threading;
using static SolreRa.Languages;
using static SolreRa.Utils;
using Xceed.Wpf.Toolkit.PropertyGrid.Editors;
using System.Drawing;
using Color = System.Windows.Media.Color;

namespace SolreRa
{
	public partial class MainWindow : Window
    {
		/// <summary>
		/// With redraw equal to 1 the cached strip is rebuilt even if scroll and scale have not
		/// changed. A start_bar above 0 asks for a partial render from that bar up to the last
		/// cluster, stored as the interactive images. A start_bar of 0 means the normal full path.
		/// </summary>
		public void TimePanel(int redraw = 0, int start_bar = 0)
		{
			// Nothing is drawn in minimized mode. IDX is the index of the last cluster, so -1
			// means there are no clusters to show.
			if (Workspace.MINIMIZED_MODE) { return; }
			if (IDX == -1) { return; }

			int i = 0;
			// Summary and footer coordinates are recalculated before any band position is read
			// below.
			Recalculate_Summary_Coordinates();
			Recalculate_Footer_Coordinates();

			// DateTime.MinValue marks "not set yet", so the first cluster always sets both Min and
			// Max.
			DateTime Min = DateTime.MinValue;
			DateTime Max = DateTime.MinValue;

			long volume_max = 0;	// Параметры для масштабирования по вертикали гистограммы объема
			long delta_max = 0;		// Параметры для масштабирования по вертикали гистограммы дельты
			long min_delta = 0;		// Параметры для масштабирования по вертикали мин и макс дельты в кластере
			long max_delta = 0;
			// cumdelta is the running sum of each cluster's net delta. cumdelta_min and
			// cumdelta_max start at 0, so the cumulative range always includes zero; the same
			// holds for min_delta and max_delta above.
			long cumdelta = 0;
			long cumdelta_max = 0;
			long cumdelta_min = 0;

			long cluster_volume;
			long evralor;
			long cluster_min_delta;
			long cluster_max_delta;
			

			// One pass over every cluster, not only the visible ones, so the vertical scales do
			// not depend on where the view is scrolled.
			for (i = 0; i <= IDX; i++)
			{

				if (Min > Clusters[ClusterINDEX(i)].opentime || Min == DateTime.MinValue)
				{
					Min = Clusters[ClusterINDEX(i)].opentime;
				}
                if (Max < Clusters[ClusterINDEX(i)].opentime || Max == DateTime.MinValue)
                {
                    Max = Clusters[ClusterINDEX(i)].opentime;
                }

				// Volume is ask plus bid and the net delta (evralor) is ask minus bid. For
				// example, ask 700 and bid 500 give volume 1200 and delta 200.
				cluster_volume = Clusters[ClusterINDEX(i)].total_ask + Clusters[ClusterINDEX(i)].total_bid;
				evralor = Clusters[ClusterINDEX(i)].total_ask - Clusters[ClusterINDEX(i)].total_bid;
				cluster_min_delta = Clusters[ClusterINDEX(i)].delta_min;
				cluster_max_delta = Clusters[ClusterINDEX(i)].delta_max;
				// A cluster with no recorded in-cluster delta extremes (both 0) uses its net delta
				// for both, so it still counts towards the min/max and cumulative ranges.
				if (cluster_min_delta == 0 && cluster_max_delta == 0)
				{
					cluster_min_delta = evralor;
					cluster_max_delta = evralor;
				}

				cumdelta += evralor;
				if (volume_max < cluster_volume) { volume_max = cluster_volume; }
				if (MathAbs(evralor) > delta_max) { delta_max = MathAbs(evralor); }
				// cumdelta - evralor is the cumulative value before this cluster; adding the
				// in-cluster extremes gives the lowest and highest cumulative value reached inside
				// it. Example: a prior value of 100 with delta_min -30, delta_max 50 and net 20
				// gives cumdelta 120 and candidates 70 and 150.
				if (cumdelta_min > cumdelta - evralor + cluster_min_delta) { cumdelta_min = cumdelta - evralor + cluster_min_delta; }
				if (cumdelta_max < cumdelta - evralor + cluster_max_delta) { cumdelta_max = cumdelta - evralor + cluster_max_delta; }
				if (min_delta > cluster_min_delta) { min_delta = cluster_min_delta; }
				if (max_delta < cluster_max_delta) { max_delta = cluster_max_delta; }
			}

			Workspace.MinTime = Min;
			Workspace.MaxTime = Max;
			
			// Index of the first visible bar. For example, OffsetX 5000 with 10-pixel bars gives
			// bar 500.
			int start_bar_now = Workspace.OffsetX / Workspace.BAR_CLUSTER_WIDTH;

			// -1 is the sentinel meaning the cached strip is stale, and any of the checks below
			// may set it.
			if (start_bar_now - timepanel_start_bar < 0) { timepanel_start_bar = -1; } // Двигают экран в лево - перерисовываем индикаторы
			if ((2 + start_bar_now + Workspace.Width / Workspace.BAR_CLUSTER_WIDTH) > timepanel_end_bar) { timepanel_start_bar = -1; } // Правый конец видимой области стал больше - перерисовываем индикаторы

			if (redraw == 1) { timepanel_start_bar = -1; } // Если нужна перерисовка - меняем начальный бар индикаторов

			// Проверяем был ли максимум объема/дельты/кумдельты или мин/макс дельты выше/ниже, чем был прежде, если был выше/ниже - перерисовываем индикаторы
			if (prev_max_volume < volume_max && VolumeIndicator_Height > 0) { timepanel_start_bar = -1; }
			// Each scale check counts only when its band is shown (height above 0), so a hidden
			// indicator whose range grows does not force a rebuild.
			if (prev_max_delta < delta_max && DeltaIndicator_Height > 0) { timepanel_start_bar = -1; }
			if (prev_min_cumdelta > cumdelta_min && CumDeltaIndicator_Height > 0) { timepanel_start_bar = -1; }
			if (prev_max_cumdelta < cumdelta_max && CumDeltaIndicator_Height > 0) { timepanel_start_bar = -1; }
			// The min/max delta band is rescaled if either extreme widens.
			if (prev_minD > min_delta || prev_maxD < max_delta)
			{
				if (MinMaxIndicator_Height > 0)
				{
					timepanel_start_bar = -1;
				}
			}

			if (timepanel_start_bar == -1) // Если нужно перерисовать индикаторы
			{
				timepanel_start_bar = (Workspace.OffsetX - Workspace.Width * 2) / Workspace.BAR_CLUSTER_WIDTH; // Стартовый отображаемый бар на TimePanel (2 экрана назад)
				if (timepanel_start_bar < 0) { timepanel_start_bar = 0; }
				timepanel_end_bar = timepanel_start_bar + Workspace.Width * 4 / Workspace.BAR_CLUSTER_WIDTH + 8; // Конечный отображаемый бар на TimePanel (2 экрана вперед)

				// Example: Width 1000, 10-pixel bars and OffsetX 5000 give start bar 300 and end
				// bar 300 + 400 + 8 = 708. The strip is then (708 - 300 + 1) * 10 = 4090 pixels
				// wide, covering the on-screen bars 500..600 with two screens of margin on each
				// side.
				Workspace.TimePanelWidth = (timepanel_end_bar - timepanel_start_bar + 1) * Workspace.BAR_CLUSTER_WIDTH;

				// The prev_* values are the scale the cached strip was drawn with. They change
				// only here, so later calls compare against the scale actually on screen.
				timepanel_need_generate = true;
				prev_max_volume = volume_max;
				prev_max_delta = delta_max;
				prev_minD = min_delta;
				prev_maxD = max_delta;
				prev_min_cumdelta = cumdelta_min;
				prev_max_cumdelta = cumdelta_max;

				// A partial request that finds the cache stale is dropped and replaced by a full
				// rebuild. The recursive call with redraw 1 regenerates and composes everything,
				// and this call returns without doing anything else.
				if (redraw != 1 && start_bar > 0) { TimePanel(1,0); return; }
			}

			// DrawFrom and DrawTo are the chart-space pixel bounds of the strip. Every X drawn
			// below is shifted by -DrawFrom, so the strip's left edge is x 0. For example, bars
			// 300..708 at 10 px give 3000 and 7090.
			int DrawFrom = timepanel_start_bar * Workspace.BAR_CLUSTER_WIDTH;
			int DrawTo = (timepanel_end_bar + 1) * Workspace.BAR_CLUSTER_WIDTH;

			// The on-screen bitmaps are one pixel wider than the view. They are recreated only
			// when missing or when the width or panel height changed, and no bitmap is created for
			// a height of 1 or less.
			if (TimeGeneratedBitmap == null)
			{
				if (Workspace.TimePanelHeight > 1)
				{
					TimeGeneratedBitmap = new WriteableBitmap(Workspace.Width + 1, Workspace.TimePanelHeight, 96, 96, PixelFormats.Pbgra32, null);
					TimeImage.Source = TimeGeneratedBitmap;
				}
			}
			else if (Workspace.Width + 1 != TimeGeneratedBitmap.Width || Workspace.TimePanelHeight != TimeGeneratedBitmap.Height)
			{
				if (Workspace.TimePanelHeight > 1)
				{
					TimeGeneratedBitmap = new WriteableBitmap(Workspace.Width + 1, Workspace.TimePanelHeight, 96, 96, PixelFormats.Pbgra32, null);
					TimeImage.Source = TimeGeneratedBitmap;
				}
			}
			if (FooterIndicatorGeneratedBitmap == null)
			{
				if (Workspace.FooterPanelHeight > 1)
				{
					FooterIndicatorGeneratedBitmap = new WriteableBitmap(Workspace.Width + 1, Workspace.FooterPanelHeight, 96, 96, PixelFormats.Pbgra32, null);
					FooterIndicatorImage.Source = FooterIndicatorGeneratedBitmap;
				}
			}
			else if (Workspace.Width + 1 != FooterIndicatorGeneratedBitmap.Width || Workspace.FooterPanelHeight != FooterIndicatorGeneratedBitmap.Height)
			{
				if (Workspace.FooterPanelHeight > 1)
				{
					FooterIndicatorGeneratedBitmap = new WriteableBitmap(Workspace.Width + 1, Workspace.FooterPanelHeight, 96, 96, PixelFormats.Pbgra32, null);
					FooterIndicatorImage.Source = FooterIndicatorGeneratedBitmap;
				}
			}

			// Drawing happens only when the cache was marked stale or a partial render was
			// requested. Otherwise the existing cached images are just recomposed below.
			if (timepanel_need_generate || start_bar > 0)
			{
				int start = timepanel_start_bar;
				int end = timepanel_end_bar;
				// end is clamped to the last cluster, since the strip can extend past existing
				// data.
				if (end > IDX) { end = IDX; }
				
			
				DrawingVisual drawingVisual_timePanel = new DrawingVisual();
				DrawingContext drawingContext_timePanel = drawingVisual_timePanel.RenderOpen();

				DrawingVisual drawingVisual_footerindicator = new DrawingVisual();
				// The footer context stays null when footer drawing is off. The footer fills
				// before the loop and FooterPanelCluster are guarded by the same flag.
				DrawingContext drawingContext_footerindicator = null;
				if (footer_indicator_draw) { drawingContext_footerindicator = drawingVisual_footerindicator.RenderOpen(); }

				int _x = 0;
				int _y = 0;


				if (start_bar > 0)
				{
					// In a partial render the image starts at start_bar and ends after the last
					// cluster, so its x 0 is start_bar's left edge.
					DrawFrom = start_bar * Workspace.BAR_CLUSTER_WIDTH;
					DrawTo = (IDX + 1) * Workspace.BAR_CLUSTER_WIDTH;
				}


				// Backgrounds are filled only on a full rebuild; a partial image gets no
				// background fills.
				if (timepanel_need_generate)
				{
					if (Workspace.TimePanelHeight > 1)
					{
						// Заливка фона всей области времени
						FillRectangle(ref drawingContext_timePanel, 0, 0, DrawTo - DrawFrom, Workspace.TimePanelHeight - 1, Workspace.BackgroundColor_TimePanel);
					}

					// Заливка фона обл. объема
					if (VolumeIndicator_Height > 0)
					{
						// Each band fill stops at Yposition + Height - 2, leaving the band's last
						// row for the separator line drawn after the loop.
						FillRectangle(ref drawingContext_timePanel, 0, VolumeIndicator_Yposition, DrawTo - DrawFrom, VolumeIndicator_Yposition + VolumeIndicator_Height - 2, Workspace.PanelVolumeBG);
					}
					// Заливка фона обл. дельты
					if (DeltaIndicator_Height > 0)
					{
						FillRectangle(ref drawingContext_timePanel, 0, DeltaIndicator_Yposition, DrawTo - DrawFrom, DeltaIndicator_Yposition + DeltaIndicator_Height - 2, Workspace.PanelDeltaPosBG);
					}
					// Заливка фона обл. кумулятивной дельты
					if (CumDeltaIndicator_Height > 0)
					{
						FillRectangle(ref drawingContext_timePanel, 0, CumDeltaIndicator_Yposition, DrawTo - DrawFrom, CumDeltaIndicator_Yposition + CumDeltaIndicator_Height - 2, Workspace.PanelCumDeltaBG);
					}
					// Заливка фона обл. макс/мин дельты
					if (MinMaxIndicator_Height > 0)
					{
						// The min/max band is split in half. The upper half takes the max-delta
						// background and the lower half the min-delta one, with a dotted line
						// drawn on the midline after the loop.
						FillRectangle(ref drawingContext_timePanel, 0, MinMaxIndicator_Yposition, DrawTo - DrawFrom, MinMaxIndicator_Yposition + MinMaxIndicator_Height / 2 - 1, Workspace.PanelMaxDeltaBG);
						FillRectangle(ref drawingContext_timePanel, 0, MinMaxIndicator_Yposition + MinMaxIndicator_Height / 2, DrawTo - DrawFrom, MinMaxIndicator_Yposition + MinMaxIndicator_Height - 2, Workspace.PanelMinDeltaBG);
					}

					if (footer_indicator_draw)
					{
						// Footer fills follow the same layout as the time panel, each band only
						// when its Footer_* switch is 1.
						FillRectangle(ref drawingContext_footerindicator, 0, 0, DrawTo - DrawFrom, Workspace.FooterPanelHeight - 1, Workspace.BackgroundColor);
						LineHorizontal(ref drawingContext_footerindicator, 0, 0, DrawTo - DrawFrom, 0, 0xFFA0A0A0, 0, 0);
						if (Footer_Volume == 1) { FillRectangle(ref drawingContext_footerindicator, 0, Footer_VolumeIndicator_Yposition, DrawTo - DrawFrom, Footer_VolumeIndicator_Yposition + Footer_VolumeIndicator_Height - 2, Workspace.PanelVolumeBG); }
						if (Footer_Volume_Histogram == 1) { FillRectangle(ref drawingContext_footerindicator, 0, Footer_VolumeHistogram_Yposition, DrawTo - DrawFrom, Footer_VolumeHistogram_Yposition + Footer_VolumeHistogram_Height - 2, Workspace.PanelVolumeHistBgColor); }
						if (Footer_Delta == 1) { FillRectangle(ref drawingContext_footerindicator, 0, Footer_DeltaIndicator_Yposition, DrawTo - DrawFrom, Footer_DeltaIndicator_Yposition + Footer_DeltaIndicator_Height - 2, Workspace.PanelDeltaPosBG); }
						if (Footer_Delta_Histogram == 1) { FillRectangle(ref drawingContext_footerindicator, 0, Footer_DeltaHistogram_Yposition, DrawTo - DrawFrom, Footer_DeltaHistogram_Yposition + Footer_DeltaHistogram_Height - 2, Workspace.PanelDeltaHistBgColor); }
						if (Footer_CumDelta == 1) { FillRectangle(ref drawingContext_footerindicator, 0, Footer_CumDeltaIndicator_Yposition, DrawTo - DrawFrom, Footer_CumDeltaIndicator_Yposition + Footer_CumDeltaIndicator_Height - 2, Workspace.PanelCumDeltaBG); }
						if (Footer_CumDelta_Histogram == 1) { FillRectangle(ref drawingContext_footerindicator, 0, Footer_CumDeltaHistogram_Yposition, DrawTo - DrawFrom, Footer_CumDeltaHistogram_Yposition + Footer_CumDeltaHistogram_Height - 2, Workspace.PanelCumDeltaHistBgColor); }
						if (Footer_DeltaMinMax == 1)
						{
							FillRectangle(ref drawingContext_footerindicator, 0, Footer_MinMaxIndicator_Yposition, DrawTo - DrawFrom, Footer_MinMaxIndicator_Yposition + Footer_MinMaxIndicator_Height / 2 - 1, Workspace.PanelMaxDeltaBG);
							FillRectangle(ref drawingContext_footerindicator, 0, Footer_MinMaxIndicator_Yposition + Footer_MinMaxIndicator_Height / 2, DrawTo - DrawFrom, Footer_MinMaxIndicator_Yposition + Footer_MinMaxIndicator_Height - 2, Workspace.PanelMinDeltaBG);
						}
						if (Footer_Date == 1) { FillRectangle(ref drawingContext_footerindicator, 0, Footer_DateIndicator_Yposition, DrawTo - DrawFrom, Footer_DateIndicator_Yposition + Footer_DateIndicator_Height - 2, Workspace.BackgroundColor_TimePanel); }
						if (Footer_Time == 1) { FillRectangle(ref drawingContext_footerindicator, 0, Footer_TimeIndicator_Yposition, DrawTo - DrawFrom, Footer_TimeIndicator_Yposition + Footer_TimeIndicator_Height - 1, Workspace.BackgroundColor_TimePanel); }
					}
				}
				
				i = start;
				_x = 0;
				// last_date is the strip x of the last date label and prev_date_str is its day
				// string. Together they space the labels and trigger new ones.
				int last_date = 0;
				string date_str;
				string time_str = "";
				string prev_date_str = "";

				DateTime local_dt;
				DateTime Opentime;
				// This starting value only serves as the predecessor of the first drawn cluster in
				// the crossing tests for the profile markers.
				DateTime prev_cluster_time = DateTime.Parse("2020.01.01 00:00:00");
				while (i <= end)
				{
					// Перемотка до стартового кластера
					if (start_bar > 0 && Clusters[ClusterINDEX(i)].opentime < Clusters[ClusterINDEX(start_bar)].opentime)
					{
						i += 1;
						continue;
					}

					Opentime = Clusters[ClusterINDEX(i)].opentime;
					// Labels use the cluster open time shifted by GMT hours, while Opentime stays
					// unshifted for comparisons with the profile dates.
					local_dt = Clusters[ClusterINDEX(i)].opentime.AddHours((double)GMT);
					time_str = local_dt.ToString("HH:mm");
					date_str = local_dt.ToString("yyyy.MM.dd");

					// The per-cluster indicators get the scan's maxima, so each bar is scaled
					// against the whole series. time_str still holds the HH:mm label at this
					// point.
					VolumeDeltaPanelCluster(ref drawingContext_timePanel, i, DrawFrom, volume_max, delta_max, cumdelta_min, cumdelta_max, max_delta, min_delta, time_str);
					if (footer_indicator_draw) { FooterPanelCluster(ref drawingContext_footerindicator, i, DrawFrom, volume_max, delta_max, cumdelta_min, cumdelta_max, max_delta, min_delta, time_str); }


					// Метки времени под таймпанелью
					if (TimeIndicator_Height > 0)
					{
						// offset is the vertical inset step of the profile markers. For example,
						// PRICE_HEIGHT 14 gives 2, so the four lines are inset 2, 4, 6 and 8
						// pixels at each end.
						int offset = (Workspace.PRICE_HEIGHT + 2) / 8;
						bool profile_open_at_end = false;
						// Start marker: drawn on the cluster opening exactly at MP_startdate or,
						// in a full pass, on the first cluster opening after it when the previous
						// one opened before it. Its four lines step right from the bar edge and
						// get shorter, forming a wedge.
						if (Opentime == MP_startdate || (prev_cluster_time < MP_startdate && Opentime > MP_startdate && timepanel_need_generate))
						{
							if (MarketProfile_Show_onTheChart || DeltaProfile_Show_onTheChart)
							{
								for (int j = 1; j <= 4; j++) { LineVertical(ref drawingContext_timePanel, i * Workspace.BAR_CLUSTER_WIDTH - DrawFrom + j, TimeIndicator_Yposition + offset * j, i * Workspace.BAR_CLUSTER_WIDTH - DrawFrom + j, TimeIndicator_Yposition - offset * j + TimeIndicator_Height, ProfilePointer_Color, 0, 0); }
							}
						}
						// When the profile still runs past the last cluster's open, a mirrored
						// wedge is drawn just right of the last cluster, with lines growing taller
						// towards the right. profile_open_at_end then suppresses the stop check
						// for this cluster.
						if (Opentime < MP_stopdate && i == IDX)
						{
							if (MarketProfile_Show_onTheChart || DeltaProfile_Show_onTheChart)
							{
								if (timepanel_need_generate)
								{
									for (int j = 1; j <= 4; j++) { LineVertical(ref drawingContext_timePanel, j + 1 + (i + 1) * Workspace.BAR_CLUSTER_WIDTH - DrawFrom, TimeIndicator_Yposition + offset * (5 - j), j + 1 + (i + 1) * Workspace.BAR_CLUSTER_WIDTH - DrawFrom, TimeIndicator_Yposition - offset * (5 - j) + TimeIndicator_Height, ProfilePointer_Color, 0, 0); }
									profile_open_at_end = true; // Если это последний и не закрывает профиль
								}
							}
						}
						// Stop marker: same exact-or-crossing rule as the start, with lines placed
						// right to left so the tallest one sits at x + 4.
						if (!profile_open_at_end && (Opentime == MP_stopdate || (prev_cluster_time < MP_stopdate && Opentime > MP_stopdate && timepanel_need_generate)))
						{
							if (MarketProfile_Show_onTheChart || DeltaProfile_Show_onTheChart)
							{
								for (int j = 1; j <= 4; j++) { LineVertical(ref drawingContext_timePanel, i * Workspace.BAR_CLUSTER_WIDTH - DrawFrom + (5 - j), TimeIndicator_Yposition + offset * j, i * Workspace.BAR_CLUSTER_WIDTH - DrawFrom + (5 - j), TimeIndicator_Yposition - offset * j + TimeIndicator_Height, ProfilePointer_Color, 0, 0); }
							}
						}
					}

					// date_dist is the minimum spacing between repeated labels of the same day:
					// half the view width, or twice the time label width if that is larger. For
					// example, Width 1000 and a 30-pixel label give 500.
					TextGetSize(time_str, CalibriBold, ref _x, ref _y);
					int date_dist = Workspace.Width / 2 > _x * 2 ? Workspace.Width / 2 : _x * 2;
					if (Summary_Date == 1 || Footer_Date == 1)
					{
						// Date labels are drawn only on full rebuilds.
						if (timepanel_need_generate)
						{
							// A label is placed on a change of day, or after more than date_dist
							// pixels within the same day.
							if (((last_date + date_dist) < i * Workspace.BAR_CLUSTER_WIDTH - DrawFrom) || (date_str != prev_date_str))
							{
								// time_str is reused for the label text, reordering yyyy.MM.dd
								// into dd.MM.yyyy through substrings at positions 8, 5 and 0.
								time_str = StringSubstr(date_str, 8, 2) + "." + StringSubstr(date_str, 5, 2) + "." + StringSubstr(date_str, 0, 4);
								TextGetSize(time_str, CalibriBold, ref _x, ref _y);
								last_date = i * Workspace.BAR_CLUSTER_WIDTH - DrawFrom;

								// A label whose text would run past the strip's right end is not
								// drawn, though last_date and prev_date_str still advance.
								if ((last_date + 4 + _x + 2) < Workspace.TimePanelWidth)
								{
									// The separator and the background behind the label are drawn
									// only at a change of day; repeated same-day labels get text
									// only.
									if (date_str != prev_date_str)
									{
										if (Summary_Date == 1)
										{
											LineVertical(ref drawingContext_timePanel, i * Workspace.BAR_CLUSTER_WIDTH - DrawFrom, DateIndicator_Yposition - 1, i * Workspace.BAR_CLUSTER_WIDTH - DrawFrom, DateIndicator_Yposition - 1 + DateIndicator_Height, Workspace.Separators_TimePanel, 0, 0);
											FillRectangle(ref drawingContext_timePanel, i * Workspace.BAR_CLUSTER_WIDTH + 1 - DrawFrom, DateIndicator_Yposition, last_date + 4 + _x + 2, DateIndicator_Yposition - 1 + DateIndicator_Height, Workspace.BackgroundColor_TimePanel);
										}
										if (Footer_Date == 1)
										{
											LineVertical(ref drawingContext_footerindicator, i * Workspace.BAR_CLUSTER_WIDTH - DrawFrom, Footer_DateIndicator_Yposition - 1, i * Workspace.BAR_CLUSTER_WIDTH - DrawFrom, Footer_DateIndicator_Yposition - 1 + Footer_DateIndicator_Height, Workspace.Separators_TimePanel, 0, 0);
											FillRectangle(ref drawingContext_footerindicator, i * Workspace.BAR_CLUSTER_WIDTH + 1 - DrawFrom, Footer_DateIndicator_Yposition, last_date + 4 + _x + 2, Footer_DateIndicator_Yposition - 1 + Footer_DateIndicator_Height, Workspace.BackgroundColor_TimePanel);
										}
									}
									// A FontSize of 0 suppresses the label text but keeps the
									// separators.
									if (Workspace.FontSize > 0)
									{
										if (Summary_Date == 1) { TextOut(ref drawingContext_timePanel, CalibriBold, time_str, last_date + 4, DateIndicator_Yposition + 1 + (DateIndicator_Height - 1) / 2, 0x11, Workspace.FontColor_TimePanel); }
										if (Footer_Date == 1) { TextOut(ref drawingContext_footerindicator, CalibriBold, time_str, last_date + 4, Footer_DateIndicator_Yposition + 1 + (Footer_DateIndicator_Height - 1) / 2, 0x11, Workspace.FontColor_TimePanel); }
									}
								}
								prev_date_str = date_str;
							}
						}
					}

					// prev_cluster_time advances only for clusters that were actually drawn, which
					// the crossing tests above depend on.
					prev_cluster_time = Opentime;
					i += 1;
				}

				// Separators go on each band's last row, which the fills left free. They are drawn
				// after the clusters, so the per-cluster drawing does not cover them.
				if (Summary_Volume == 1) { LineHorizontal(ref drawingContext_timePanel, 0, VolumeIndicator_Yposition + VolumeIndicator_Height - 1, DrawTo - DrawFrom, VolumeIndicator_Yposition + VolumeIndicator_Height - 1, Workspace.PanelVDSeparator, 0, 0); }
				if (Summary_Delta == 1) { LineHorizontal(ref drawingContext_timePanel, 0, DeltaIndicator_Yposition + DeltaIndicator_Height - 1, DrawTo - DrawFrom, DeltaIndicator_Yposition + DeltaIndicator_Height - 1, Workspace.PanelVDSeparator, 0, 0); }
				if (Summary_CumDelta == 1) { LineHorizontal(ref drawingContext_timePanel, 0, CumDeltaIndicator_Yposition + CumDeltaIndicator_Height - 1, DrawTo - DrawFrom, CumDeltaIndicator_Yposition + CumDeltaIndicator_Height - 1, Workspace.PanelVDSeparator, 0, 0); }
				if (Summary_DeltaMinMax == 1)
				{
					LineDot(ref drawingContext_timePanel, 0, MinMaxIndicator_Yposition + MinMaxIndicator_Height / 2, DrawTo - DrawFrom, MinMaxIndicator_Yposition + MinMaxIndicator_Height / 2, Workspace.PanelVDSeparator);
					LineHorizontal(ref drawingContext_timePanel, 0, MinMaxIndicator_Yposition + MinMaxIndicator_Height - 1, DrawTo - DrawFrom, MinMaxIndicator_Yposition + MinMaxIndicator_Height - 1, Workspace.PanelVDSeparator, 0, 0);
				}
				if (Summary_Date == 1) { LineHorizontal(ref drawingContext_timePanel, 0, DateIndicator_Yposition + DateIndicator_Height - 1, DrawTo - DrawFrom, DateIndicator_Yposition + DateIndicator_Height - 1, Workspace.Separators_TimePanel, 0, 0); }
				if (Summary_Time == 1) { LineHorizontal(ref drawingContext_timePanel, 0, TimeIndicator_Yposition + TimeIndicator_Height - 1, DrawTo - DrawFrom, TimeIndicator_Yposition + TimeIndicator_Height - 1, Workspace.Separators_TimePanel, 0, 0); }
				if (Workspace.TimePanelHeight > 1)
				{
					LineHorizontal(ref drawingContext_timePanel, 0, Workspace.TimePanelHeight - 1, DrawTo - DrawFrom, Workspace.TimePanelHeight - 1, 0xFF707070, 0, 0);  // Чертим нижнюю границу
				}
				// The context must be closed before the visual is rendered. RenderTargetBitmap
				// then rasterizes the strip at 96 dpi, one pixel wider than DrawTo - DrawFrom.
				drawingContext_timePanel.Close();

				TextOptions.SetTextRenderingMode(drawingVisual_timePanel, TextRenderingMode.ClearType);
				RenderTargetBitmap rtb_TimePanel = null;
				if (Workspace.TimePanelHeight > 1)
				{
					rtb_TimePanel = new RenderTargetBitmap(DrawTo - DrawFrom + 1, Workspace.TimePanelHeight, 96, 96, PixelFormats.Pbgra32);
					rtb_TimePanel.Render(drawingVisual_timePanel);
				}

				RenderTargetBitmap rtb_footerindicator = null;
				if (Workspace.FooterPanelHeight > 1)
				{
					// Footer separators are added here, after the time panel is rendered but
					// before the footer context is closed.
					if (Footer_Volume_Histogram == 1) { LineHorizontal(ref drawingContext_footerindicator, 0, Footer_VolumeHistogram_Yposition + Footer_VolumeHistogram_Height - 1, DrawTo - DrawFrom, Footer_VolumeHistogram_Yposition + Footer_VolumeHistogram_Height - 1, Workspace.PanelVDSeparator, 0, 0); }
					if (Footer_Delta_Histogram == 1) { LineHorizontal(ref drawingContext_footerindicator, 0, Footer_DeltaHistogram_Yposition + Footer_DeltaHistogram_Height - 1, DrawTo - DrawFrom, Footer_DeltaHistogram_Yposition + Footer_DeltaHistogram_Height - 1, Workspace.PanelVDSeparator, 0, 0); }
					if (Footer_CumDelta_Histogram == 1) { LineHorizontal(ref drawingContext_footerindicator, 0, Footer_CumDeltaHistogram_Yposition + Footer_CumDeltaHistogram_Height - 1, DrawTo - DrawFrom, Footer_CumDeltaHistogram_Yposition + Footer_CumDeltaHistogram_Height - 1, Workspace.PanelVDSeparator, 0, 0); }
					if (Footer_Volume == 1) { LineHorizontal(ref drawingContext_footerindicator, 0, Footer_VolumeIndicator_Yposition + Footer_VolumeIndicator_Height - 1, DrawTo - DrawFrom, Footer_VolumeIndicator_Yposition + Footer_VolumeIndicator_Height - 1, Workspace.PanelVDSeparator, 0, 0); }
					if (Footer_Delta == 1) { LineHorizontal(ref drawingContext_footerindicator, 0, Footer_DeltaIndicator_Yposition + Footer_DeltaIndicator_Height - 1, DrawTo - DrawFrom, Footer_DeltaIndicator_Yposition + Footer_DeltaIndicator_Height - 1, Workspace.PanelVDSeparator, 0, 0); }
					if (Footer_CumDelta == 1) { LineHorizontal(ref drawingContext_footerindicator, 0, Footer_CumDeltaIndicator_Yposition + Footer_CumDeltaIndicator_Height - 1, DrawTo - DrawFrom, Footer_CumDeltaIndicator_Yposition + Footer_CumDeltaIndicator_Height - 1, Workspace.PanelVDSeparator, 0, 0); }
					if (Footer_DeltaMinMax == 1)
					{
						LineDot(ref drawingContext_footerindicator, 0, Footer_MinMaxIndicator_Yposition + Footer_MinMaxIndicator_Height / 2, DrawTo - DrawFrom, Footer_MinMaxIndicator_Yposition + Footer_MinMaxIndicator_Height / 2, Workspace.PanelVDSeparator);
						LineHorizontal(ref drawingContext_footerindicator, 0, Footer_MinMaxIndicator_Yposition + Footer_MinMaxIndicator_Height - 1, DrawTo - DrawFrom, Footer_MinMaxIndicator_Yposition + Footer_MinMaxIndicator_Height - 1, Workspace.PanelVDSeparator, 0, 0);
					}
					if (Footer_Date == 1) { LineHorizontal(ref drawingContext_footerindicator, 0, Footer_DateIndicator_Yposition + Footer_DateIndicator_Height - 1, DrawTo - DrawFrom, Footer_DateIndicator_Yposition + Footer_DateIndicator_Height - 1, Workspace.PanelVDSeparator, 0, 0); }
					drawingContext_footerindicator.Close();

					TextOptions.SetTextRenderingMode(drawingVisual_footerindicator, TextRenderingMode.ClearType);
					rtb_footerindicator = new RenderTargetBitmap(DrawTo - DrawFrom + 1, Workspace.FooterPanelHeight, 96, 96, PixelFormats.Pbgra32);
					rtb_footerindicator.Render(drawingVisual_footerindicator);
				}

				// A full pass replaces the cached images; a partial pass stores the interactive
				// images, which are overlaid on them during composition.
				if (start_bar == 0)
				{
					if (Workspace.TimePanelHeight > 1) { Workspace.TimePanelImg = rtb_TimePanel; }
					if (Workspace.FooterPanelHeight > 1) { Workspace.FooterPanelImg = rtb_footerindicator; }
				}
				else
				{
					if (Workspace.TimePanelHeight > 1) { Workspace.TimePanelInteractiveImg = rtb_TimePanel; }
					if (Workspace.FooterPanelHeight > 1) { Workspace.FooterPanelInteractiveImg = rtb_footerindicator; }

					// When the partial image starts at a new bar, the full images are rebuilt
					// first and then the new start is recorded; the composition below uses the
					// recorded start.
					if (Workspace.start_interactive_bar != start_bar)
					{
						TimePanel(1, 0);
						Workspace.start_interactive_bar = start_bar;
					}
				}
				// Cleared after either pass, so the next call draws only if a check marks the
				// cache stale again.
				timepanel_need_generate = false;
			}

			if (Workspace.TimePanelImg != null && Workspace.TimePanelHeight > 1)
			{
				TimeGeneratedBitmap.Lock();

				// P3b is the view's offset into the cached strip. For example, OffsetX 5000 with
				// strip start bar 300 at 10 px gives 2000. P3w covers the view plus one pixel.
				int P3w = Workspace.Width + 1;
				int P3b = Workspace.OffsetX - timepanel_start_bar * Workspace.BAR_CLUSTER_WIDTH;

				BitmapSource image = ResourceCreate(Workspace.TimePanelImg, P3w, Workspace.TimePanelHeight, P3b, 0);
				// Row stride in bytes, rounded up to a 4-byte multiple. With 32-bit pixels it
				// equals P3w * 4, for example 4004 for 1001 pixels.
				var stride = (P3w * PixelFormats.Pbgra32.BitsPerPixel + 31) / 32 * 4;
				Array wholeimage = new byte[stride * Workspace.TimePanelHeight * 4];
				image.CopyPixels(wholeimage, stride, 0);
				TimeGeneratedBitmap.WritePixels(new Int32Rect(0, 0, P3w, Workspace.TimePanelHeight), wholeimage, stride, 0);

				// The interactive image is laid over the freshly copied full slice at its own
				// screen position.
				if (Workspace.TimePanelInteractiveImg != null)
				{
					// An interactive image of a different height, for example after the panel was
					// resized, is discarded instead of copied.
					if (Workspace.TimePanelInteractiveImg.PixelHeight == Workspace.TimePanelHeight)
					{
						P3w = Workspace.TimePanelInteractiveImg.PixelWidth;
						// start_offset is the screen x where the interactive image begins.
						int start_offset = Workspace.start_interactive_bar * Workspace.BAR_CLUSTER_WIDTH - Workspace.OffsetX;
						P3b = 1;
						// If the image begins left of the view, the source offset skips the hidden
						// part and the width shrinks. For example, start_offset -30 and width 200
						// give source offset 31, width 170 and start_offset 0.
						if (start_offset < 0) { P3b = 0 - start_offset + 1; P3w += start_offset; start_offset = 0; }
						// An image that reaches past the right edge is cut to end at Width.
						if ((start_offset + P3w) > (Workspace.Width) && start_offset < Workspace.Width) { P3w = (Workspace.Width) - start_offset; }

						if (P3w > 2 && start_offset < Workspace.Width) // Если даже 1 пиксель
						{
							// Only the rows above the time and date rows are copied, so those
							// bottom rows keep the full image's labels. The copy lands one column
							// in, at start_offset + 1.
							if (Workspace.TimePanelHeight - TimeIndicator_Height - DateIndicator_Height > 0)
							{
								BitmapSource image2 = ResourceCreate(Workspace.TimePanelInteractiveImg, P3w - 1, Workspace.TimePanelHeight - TimeIndicator_Height - DateIndicator_Height, P3b, 0);
								stride = (P3w * PixelFormats.Pbgra32.BitsPerPixel + 31) / 32 * 4;
								Array wholeimage2 = new byte[stride * (Workspace.TimePanelHeight - TimeIndicator_Height - DateIndicator_Height) * 4]; 
								image2.CopyPixels(wholeimage2, stride, 0);
								TimeGeneratedBitmap.WritePixels(new Int32Rect(start_offset + 1, 0, P3w - 1, Workspace.TimePanelHeight - TimeIndicator_Height - DateIndicator_Height), wholeimage2, stride, 0);
							}
						}
					}
					else { Workspace.TimePanelInteractiveImg = null; }
				}
				TimeGeneratedBitmap.Unlock();
			}

			if (Workspace.FooterPanelImg != null && Workspace.FooterPanelHeight > 1)
			{
				
				// The footer is composed exactly like the time panel, with the footer's time and
				// date heights excluded from the overlay.
				int wp = Workspace.Width + 1;
				int bp = Workspace.OffsetX - timepanel_start_bar * Workspace.BAR_CLUSTER_WIDTH;

				FooterIndicatorGeneratedBitmap.Lock();

				BitmapSource image3 = ResourceCreate(Workspace.FooterPanelImg, wp, Workspace.FooterPanelHeight, bp, 0);
				var stride = (wp * PixelFormats.Pbgra32.BitsPerPixel + 31) / 32 * 4;
				Array wholeimage3 = new byte[stride * Workspace.FooterPanelHeight * 4];
				image3.CopyPixels(wholeimage3, stride, 0);
				FooterIndicatorGeneratedBitmap.WritePixels(new Int32Rect(0, 0, wp, Workspace.FooterPanelHeight), wholeimage3, stride, 0);

				if (Workspace.FooterPanelInteractiveImg != null)
				{
					if (Workspace.FooterPanelInteractiveImg.PixelHeight == Workspace.FooterPanelHeight)
					{
						wp = Workspace.FooterPanelInteractiveImg.PixelWidth;
						int start_offset = Workspace.start_interactive_bar * Workspace.BAR_CLUSTER_WIDTH - Workspace.OffsetX;
						bp = 1;
						if (start_offset < 0) { bp = 0 - start_offset + 1; wp += start_offset; start_offset = 0; }
						if ((start_offset + wp) > (Workspace.Width) && start_offset < Workspace.Width) { wp = (Workspace.Width) - start_offset; }

						if (wp > 2 && start_offset < Workspace.Width) // Если даже 1 пиксель
						{
							if (Workspace.FooterPanelHeight - Footer_TimeIndicator_Height - Footer_DateIndicator_Height > 0)
							{
								BitmapSource image2 = ResourceCreate(Workspace.FooterPanelInteractiveImg, wp - 1, Workspace.FooterPanelHeight - Footer_TimeIndicator_Height - Footer_DateIndicator_Height, bp, 0);
								stride = (wp * PixelFormats.Pbgra32.BitsPerPixel + 31) / 32 * 4;
								Array wholeimage2 = new byte[stride * (Workspace.FooterPanelHeight - Footer_TimeIndicator_Height - Footer_DateIndicator_Height) * 4];
								image2.CopyPixels(wholeimage2, stride, 0);
								FooterIndicatorGeneratedBitmap.WritePixels(new Int32Rect(start_offset + 1, 0, wp - 1, Workspace.FooterPanelHeight - Footer_TimeIndicator_Height - Footer_DateIndicator_Height), wholeimage2, stride, 0);
							}
						}
					}
					else { Workspace.FooterPanelInteractiveImg = null; }
				}
				FooterIndicatorGeneratedBitmap.Unlock();
			}

			// The Image controls are set to the view size with no stretching, so bitmap pixels map
			// one to one.
			int _Width = Workspace.Width, _Height = Workspace.TimePanelHeight;
			if (Workspace.TimePanelHeight > 1)
			{
				TimeImage.Width = _Width;
				TimeImage.Height = _Height;
				TimeImage.Stretch = Stretch.None;
				TimeImage.Margin = new Thickness(0, 0, 0, 0);
			}
			if (TimeBg.Height != Workspace.TimePanelHeight) { TimeBg.Height = Workspace.TimePanelHeight; }

			if (Workspace.FooterPanelHeight > 1)
			{
				FooterIndicatorImage.Width = Workspace.Width;
				FooterIndicatorImage.Height = Workspace.FooterPanelHeight;
				FooterIndicatorImage.Stretch = Stretch.None;
				FooterIndicatorImage.Margin = new Thickness(0, 0, 0, 0);
			}
			// Footer visibility is updated only when its height changes; a height of 0 collapses
			// the footer image.
			if (FooterIndicators.Height != Workspace.FooterPanelHeight)
			{
				FooterIndicators.Height = Workspace.FooterPanelHeight;
				if (Workspace.FooterPanelHeight == 0) { FooterIndicatorImage.Visibility = Visibility.Collapsed;	} else { FooterIndicatorImage.Visibility = Visibility.Visible; }
			}
			
		}
	}
}
