/*
 * Draws the footer strip under each chart column and works out how its rows are laid out.
 * Recalculate_Footer_Coordinates reads the Footer_* flags (1 means on), PRICE_HEIGHT and the
 * histogram heights, and stacks the enabled sections into Y positions and heights. It also sets
 * Workspace.FooterPanelHeight and footer_indicator_draw. FooterPanelCluster reads those fields to
 * draw one column n: shaded cells and bars from the cluster's ask and bid totals, cumulative delta
 * and delta extremes, then the numbers as text on top. The layout has to be recalculated after a
 * flag, a histogram height or PRICE_HEIGHT changes, or the drawing lands on stale rows.
 */
using System.Windows;
using System.Windows.Media;


namespace SolreRa
{
	public partial class MainWindow : Window
	{
		/// <summary>
		/// Draws column n, which runs from x = n*BAR_CLUSTER_WIDTH - left_edge + 1 to
		/// (n+1)*BAR_CLUSTER_WIDTH - left_edge. With width 20, n 3 and left_edge 15 that is 46 to
		/// 65. The cluster's data comes from Clusters[ClusterINDEX(n)]. maxV, maxD, minCd/maxCd and
		/// minVD/maxVD are the scale limits the caller supplies, and time is the label text. All
		/// shapes are drawn first and the text last, so labels sit on top.
		/// </summary>
		public void FooterPanelCluster(ref DrawingContext dc, int n, int left_edge, long maxV, long maxD, long minCd, long maxCd,
										long maxVD, long minVD, string time)
		{
			// In minimized mode nothing is drawn, not even the top strip.
			if (Workspace.MINIMIZED_MODE) return;
			// FILLA PANEL CLUSTER BACKGROUND
			if (Workspace.FooterPanelHeight > 4)
			{
				// Clears rows 0 to 4 of the column, but only when the panel is taller than 4 rows.
				// The stacked sections start at row 1, so whatever is drawn after this covers the
				// strip.
				MainWindow.FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, 0,
				(1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, 4,
				Workspace.BackgroundColor);
				MainWindow.LineHorizontal(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, 0, (1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, 4,
					0xFFA0A0A0u, 0, 0);
			}

			// These are filled in after all shapes are drawn and are used only by the text block
			// at the end.
			long total, deltav, cd, deltaMin, deltaMax;

			// FILLA VOLUMEN INDICATOR
			if (Footer_Volume == 1)
			{
				// The shade follows the cluster's ask + bid volume over a range from 0 to
				// TopPercent percent of maxV. With maxV 1000 and TopPercent 80 the upper limit is
				// 800.
				uint color = MainWindow.find_gradient_color(Workspace.PanelVolumeBG, Workspace.PanelVolumeMaxBG
															, 0, (int)(1 * maxV * Workspace.TopPercent / 100.0)
															, (int)(Clusters[ClusterINDEX(n)].total_ask + Clusters[ClusterINDEX(n)].total_bid));

				// The fill stops at Y+H-2 and leaves the cell's last row free for the bottom
				// separator.
				MainWindow.FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, Footer_VolumeIndicator_Yposition,
				(1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_VolumeIndicator_Yposition + Footer_VolumeIndicator_Height - 2,
				color);
				// The vertical separator sits on the column's last x, which the fill also covers,
				// so it has to be drawn after the fill to stay visible. The same
				// fill-then-separators pattern repeats in every indicator cell below.
				MainWindow.LineVertical(ref dc, (1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_VolumeIndicator_Yposition,
				(1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_VolumeIndicator_Yposition + Footer_VolumeIndicator_Height - 1,
				Workspace.PanelVDSeparator, 0, 0);
				MainWindow.LineHorizontal(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, Footer_VolumeIndicator_Yposition + Footer_VolumeIndicator_Height - 1,
				(1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_VolumeIndicator_Yposition + Footer_VolumeIndicator_Height - 1,
				Workspace.PanelVDSeparator, 0, 0);
			}

			// FILLA VOLUMEN HISTOGRAM
			if (Footer_Volume_Histogram == 1)
			{
				// Same volume scaling as the indicator, with its own color pair. Behind the bar
				// the cell gets the fixed PanelVolumeHistBgColor.
				uint color = MainWindow.find_gradient_color(Workspace.PanelVolumeHistBackground, Workspace.PanelVolumeHistMaxBackground
															, 0, (int)(1 * maxV * Workspace.TopPercent / 100.0)
															, (int)(Clusters[ClusterINDEX(n)].total_ask + Clusters[ClusterINDEX(n)].total_bid));
				// Bar height is scaled so that a volume of maxV reaches 90% of the usable height.
				// With height 52, volume 250 and maxV 1000 this is 0.9*50*250/1000 = 11.25,
				// truncated to 11. The bar then rises from row Y+50 up to Y+39.
				int volumeh = (int)(0.9 * (Footer_VolumeHistogram_Height - 2) * (Clusters[ClusterINDEX(n)].total_ask + Clusters[ClusterINDEX(n)].total_bid) / maxV);

				// background
				MainWindow.FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, Footer_VolumeHistogram_Yposition,
				(1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_VolumeHistogram_Yposition + Footer_VolumeHistogram_Height - 2,
				Workspace.PanelVolumeHistBgColor);
				// BAR
				MainWindow.FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, Footer_VolumeHistogram_Yposition + (Footer_VolumeHistogram_Height - 2) - volumeh,
				(1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_VolumeHistogram_Yposition + (Footer_VolumeHistogram_Height - 2),
				color);
				// separator
				MainWindow.LineVertical(ref dc, (1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_VolumeHistogram_Yposition + (Footer_VolumeHistogram_Height - 2) - volumeh,
				(1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_VolumeHistogram_Yposition + Footer_VolumeHistogram_Height - 1,
				Workspace.PanelVDSeparator, 0, 0);
				MainWindow.LineHorizontal(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, Footer_VolumeHistogram_Yposition + Footer_VolumeHistogram_Height - 1,
				(1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_VolumeHistogram_Yposition + Footer_VolumeHistogram_Height - 1,
				Workspace.PanelVDSeparator, 0, 0);
			}

			// FILLA DELTA HISTOGRAM
			if (Footer_Delta_Histogram == 1)
			{
				// find delta color based on increment of color
				uint Detlacolorp = MainWindow.find_gradient_color(Workspace.PanelDeltaPosHistBackground, Workspace.PanelDeltaPosHistMaxBackground
															, 0, (int)(1 * maxD * Workspace.TopPercent / 100.0)
															, (int)MathAbs(Clusters[ClusterINDEX(n)].total_ask - Clusters[ClusterINDEX(n)].total_bid));

				// Both shades are computed from |ask - bid|, and the delta's sign later picks one.
				// A delta of zero counts as positive.
				uint Detlacolorav = MainWindow.find_gradient_color(Workspace.PanelDeltaNegHistBackground, Workspace.PanelDeltaNegHistMaxBackground
															, 0, (int)(1 * maxD * Workspace.TopPercent / 100.0)
															, (int)MathAbs(Clusters[ClusterINDEX(n)].total_ask - Clusters[ClusterINDEX(n)].total_bid));

				// Signed bar height: at |delta| = maxD it is 45% of the usable height, which keeps
				// the bar inside its half. With height 42, delta -300 and maxD 600 it is
				// 40*0.45*-300/600 = -9.
				int height_bar = (int)(((Footer_DeltaHistogram_Height - 2) * 0.45) * (Clusters[ClusterINDEX(n)].total_ask - Clusters[ClusterINDEX(n)].total_bid) / maxD);
				// This is the zero line. In the example center_y is Y+20, so delta -300 gives
				// corners Y+29 and Y+20 in reverse order, below the line, while a positive delta
				// sits above it. The bar stops one pixel short of the column's right edge.
				int center_y = Footer_DeltaHistogram_Yposition + (int)(((Footer_DeltaHistogram_Height - 2) / 2));

				// background 
				MainWindow.FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, Footer_DeltaHistogram_Yposition,
				(1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_DeltaHistogram_Yposition + Footer_DeltaHistogram_Height - 2,
				Workspace.PanelDeltaHistBgColor);
				// BAR

				MainWindow.FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, center_y - height_bar,
				(1 + n) * Workspace.BAR_CLUSTER_WIDTH - 1 - left_edge, center_y,
				(Clusters[ClusterINDEX(n)].total_ask - Clusters[ClusterINDEX(n)].total_bid) >= 0 ? Detlacolorp : Detlacolorav);
				// separator
				MainWindow.LineHorizontal(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, Footer_DeltaHistogram_Yposition + Footer_DeltaHistogram_Height - 1,
				(1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_DeltaHistogram_Yposition + Footer_DeltaHistogram_Height - 1,
				Workspace.PanelVDSeparator, 0, 0);

			}

			// FILLA DELTA INDICATOR
			if (Footer_Delta == 1)
			{
				// find delta color based on increment of color
				uint Detlacolorp = MainWindow.find_gradient_color(Workspace.PanelDeltaPosBG, Workspace.PanelDeltaPosMaxBG
															, 0, (int)(1 * maxD * Workspace.TopPercent / 100.0)
															, (int)MathAbs(Clusters[ClusterINDEX(n)].total_ask - Clusters[ClusterINDEX(n)].total_bid));

				uint Detlacolorav = MainWindow.find_gradient_color(Workspace.PanelDeltaNegBG, Workspace.PanelDeltaNegMaxBG
															, 0, (int)(1 * maxD * Workspace.TopPercent / 100.0)
															, (int)MathAbs(Clusters[ClusterINDEX(n)].total_ask - Clusters[ClusterINDEX(n)].total_bid));

				// The indicator uses the delta histogram's sign rule but shades the whole cell
				// instead of drawing a bar.
				MainWindow.FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, Footer_DeltaIndicator_Yposition,
				(1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_DeltaIndicator_Yposition + Footer_DeltaIndicator_Height - 2,
				(Clusters[ClusterINDEX(n)].total_ask - Clusters[ClusterINDEX(n)].total_bid) >= 0 ? Detlacolorp : Detlacolorav);
				MainWindow.LineVertical(ref dc, (1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_DeltaIndicator_Yposition,
				(1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_DeltaIndicator_Yposition + Footer_DeltaIndicator_Height - 1,
				Workspace.PanelVDSeparator, 0, 0);
				MainWindow.LineHorizontal(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, Footer_DeltaIndicator_Yposition + Footer_DeltaIndicator_Height - 1,
				(1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_DeltaIndicator_Yposition + Footer_DeltaIndicator_Height - 1,
				Workspace.PanelVDSeparator, 0, 0);
			}

			// FILLA CUMULATIVE DELTA HISTOGRAM
			if (Footer_CumDelta_Histogram == 1)
			{
				// Full span of cumulative delta on the scale. It is forced to 1 when max equals
				// min, because the scaling below uses long integer division and a zero divisor
				// would throw.
				int mid_cumdel = (int)(maxCd - minCd);
				if (mid_cumdel == 0) mid_cumdel = 1;
				long delta = Clusters[ClusterINDEX(n)].total_ask - Clusters[ClusterINDEX(n)].total_bid;
				long cellDeltaMax = Clusters[ClusterINDEX(n)].delta_max;
				long cellDeltaMin = Clusters[ClusterINDEX(n)].delta_min;
				long cellCumDelta = Clusters[ClusterINDEX(n)].cumdelta;
				// Cumulative delta before this cluster is the closing cumdelta minus the cluster's
				// own delta. Adding delta_max and delta_min to it gives a high and a low, as in a
				// candle.
				long cumDeltaOpen = cellCumDelta - delta;
				long cumDeltaHigh = cumDeltaOpen + cellDeltaMax;
				long cumDeltaLow = cumDeltaOpen + cellDeltaMin;

				// Values map onto 0 to 90% of the usable height and are truncated by the integer
				// division. Example: height 52 (gFactor 45), minCd -500, maxCd 1500, cumdelta 700,
				// delta 200, delta_max 300, delta_min -100. That gives open 500, high 800 and low
				// 400, and scaled close, open, high and low of 27, 22, 29 and 20.
				int gFactor = (int)(0.9 * (Footer_CumDeltaHistogram_Height - 2));
				int newy1 = (int)(gFactor * (cellCumDelta - minCd) / mid_cumdel); // cumdelta Close value
				int cumDeltaOpen2 = (int)(gFactor * (cumDeltaOpen - minCd) / mid_cumdel);
				int newyMax = (int)(gFactor * (cumDeltaHigh - minCd) / mid_cumdel);
				int newyMin = (int)(gFactor * (cumDeltaLow - minCd) / mid_cumdel);

				// The baseline lies 95% of the usable height below the section top, 47 rows for
				// height 52. Scaled values are subtracted from it, so larger values sit higher. In
				// the example the high-low span covers rows Y+18 to Y+27 and the body Y+20 to
				// Y+25.
				int offset_Y = Footer_CumDeltaHistogram_Yposition + (int)((Footer_CumDeltaHistogram_Height - 2) * 0.95);

				MainWindow.FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, Footer_CumDeltaHistogram_Yposition,
				(1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_CumDeltaHistogram_Yposition + Footer_CumDeltaHistogram_Height - 2,
				Workspace.PanelCumDeltaHistBgColor);

				// The high-low span is drawn with Rectangle, then the open-close body with
				// FillRectangle in the same color, both one pixel narrower on the right than the
				// background. The bull color is chosen only when the scaled close is above the
				// scaled open, so equal values get the bear color.
				Rectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, offset_Y - newyMax,
								(1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge - 1, offset_Y - newyMin,
								newy1 > cumDeltaOpen2 ? Workspace.PanelCumDeltaBullHistBackground : Workspace.PanelCumDeltaBearHistBackground);


				MainWindow.FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, offset_Y - newy1,
				(1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge - 1, offset_Y - cumDeltaOpen2,
				newy1 > cumDeltaOpen2 ? Workspace.PanelCumDeltaBullHistBackground : Workspace.PanelCumDeltaBearHistBackground);

				// Only a bottom separator is drawn here; this section has no vertical line.
				MainWindow.LineHorizontal(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, Footer_CumDeltaHistogram_Yposition + Footer_CumDeltaHistogram_Height - 1,
				(1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_CumDeltaHistogram_Yposition + Footer_CumDeltaHistogram_Height - 1,
				Workspace.PanelVDSeparator, 0, 0);
			}

			// FILLA CUMULATIVE DELTA INDICATOR
			if (Footer_CumDelta == 1)
			{
				// delta indicator
				int mid_cumdel = (int)((maxCd - minCd) / 2);

				// find cumdelta color based on increment of color
				uint color;
				// mid_cumdel is half the cumulative delta span, and the value is the distance of
				// cumdelta from the middle of that span. Both ends of the span give the largest
				// value and the middle gives 0. With minCd -500, maxCd 1500 and cumdelta 700 the
				// limit is 1000 and the value is |1000 - 1200| = 200; cumdelta 500 gives 0.
				color = MainWindow.find_gradient_color(Workspace.PanelCumDeltaBG, Workspace.PanelCumDeltaMaxBG
															, 0, mid_cumdel
															, (int)MathAbs(mid_cumdel - (Clusters[ClusterINDEX(n)].cumdelta - minCd))); // se invirtio porque esta ranking en el lado opuesto

				MainWindow.FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, Footer_CumDeltaIndicator_Yposition,
				(1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_CumDeltaIndicator_Yposition + Footer_CumDeltaIndicator_Height - 2,
				color);
				MainWindow.LineVertical(ref dc, (1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_CumDeltaIndicator_Yposition,
				(1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_CumDeltaIndicator_Yposition + Footer_CumDeltaIndicator_Height - 1,
				Workspace.PanelVDSeparator, 0, 0);
				MainWindow.LineHorizontal(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, Footer_CumDeltaIndicator_Yposition + Footer_CumDeltaIndicator_Height - 1,
				(1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_CumDeltaIndicator_Yposition + Footer_CumDeltaIndicator_Height - 1,
				Workspace.PanelVDSeparator, 0, 0);
			}

			// FILLA DELTA MIN & MAX INDICATOR
			if (Footer_DeltaMinMax == 1)
			{
				// The min shade follows |delta_min| against |minVD|, and the max shade follows
				// delta_max against maxVD, both limits scaled by TopPercent.
				uint color1 = MainWindow.find_gradient_color(
					Workspace.PanelMinDeltaBG, Workspace.PanelMinDeltaMaxBG
					, 0, (int)MathAbs(minVD * Workspace.TopPercent / 100)
					, (int)MathAbs(Clusters[ClusterINDEX(n)].delta_min));

				uint color2 = MainWindow.find_gradient_color(
					Workspace.PanelMaxDeltaBG, Workspace.PanelMaxDeltaMaxBG
					, 0, (int)(maxVD * Workspace.TopPercent / 100)
					, (int)Clusters[ClusterINDEX(n)].delta_max);

				// The max shade fills the top half, rows Y to Y+H/2-1, and the min shade fills
				// Y+H/2 to Y+H-2. With height 34 the split is at row 17.
				MainWindow.FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1,
										Footer_MinMaxIndicator_Yposition,
										(1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge,
										Footer_MinMaxIndicator_Yposition + (Footer_MinMaxIndicator_Height / 2) - 1,
										color2);
				MainWindow.FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1,
										Footer_MinMaxIndicator_Yposition + (Footer_MinMaxIndicator_Height / 2),
										(1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge,
										Footer_MinMaxIndicator_Yposition + Footer_MinMaxIndicator_Height - 2,
										color1);
				MainWindow.LineVertical(ref dc, (1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge,
				Footer_MinMaxIndicator_Yposition,
				(1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge,
				Footer_MinMaxIndicator_Yposition + Footer_MinMaxIndicator_Height - 1,
				Workspace.PanelVDSeparator, 0, 0);
				MainWindow.LineHorizontal(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1,
				Footer_MinMaxIndicator_Yposition + Footer_MinMaxIndicator_Height - 1,
				(1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge,
				Footer_MinMaxIndicator_Yposition + Footer_MinMaxIndicator_Height - 1,
				Workspace.PanelVDSeparator, 0, 0);
			}

			// DATE & TIME indicator
			if (Footer_Time == 1)
			{
				// The time cell is filled down to its last row, Y+H-1, and gets only a right
				// separator. It is the last section in the stack, and
				// Recalculate_Footer_Coordinates counts its height in full.
				MainWindow.FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, Footer_TimeIndicator_Yposition,
					(1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_TimeIndicator_Yposition + Footer_TimeIndicator_Height - 1,
				Workspace.BackgroundColor_TimePanel);
				MainWindow.LineVertical(ref dc, (1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_TimeIndicator_Yposition,
				(1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, Footer_TimeIndicator_Yposition + Footer_TimeIndicator_Height - 1,
				Workspace.Separators_TimePanel, 0, 0);
			}

			total = (Clusters[ClusterINDEX(n)].total_ask + Clusters[ClusterINDEX(n)].total_bid); // volume indicator
			deltav = (Clusters[ClusterINDEX(n)].total_ask - Clusters[ClusterINDEX(n)].total_bid); // delta indicator
			cd = Clusters[ClusterINDEX(n)].cumdelta; //cumulative Delta
			deltaMin = Clusters[ClusterINDEX(n)].delta_min; // min delta indicator
			deltaMax = Clusters[ClusterINDEX(n)].delta_max; // max delta indicator

			// Volume & Delta values over the Footer Panel
			if (Workspace.FontSize > 0)
			{
				if (Footer_Volume == 1)
				{
					// Labels go at x = (n+1)*BAR_CLUSTER_WIDTH - left_edge - 2, two pixels left of
					// the column's separator, and near the vertical middle of their cell.
					MainWindow.TextOut(ref dc, CalibriLightNormal, total,
							1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + Workspace.BAR_CLUSTER_WIDTH - 3,
							Footer_VolumeIndicator_Yposition - 1 + (Footer_VolumeIndicator_Height / 2),
							18, Workspace.PanelVolumeColor);
					// When volume reaches TopPercent percent of maxV, the same label is written a
					// second time at the same spot and in the same color.
					if ((Clusters[ClusterINDEX(n)].total_ask + Clusters[ClusterINDEX(n)].total_bid) >= (maxV * Workspace.TopPercent / 100))
					{
						MainWindow.TextOut(ref dc, CalibriLightNormal, total,
							1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + Workspace.BAR_CLUSTER_WIDTH - 3,
							Footer_VolumeIndicator_Yposition - 1 + (Footer_VolumeIndicator_Height / 2),
							18, Workspace.PanelVolumeColor);
					}
				}

				if (Footer_Delta == 1)
				{
					// The label color follows the delta's sign, and zero takes the positive color.
					if (Clusters[ClusterINDEX(n)].total_ask - Clusters[ClusterINDEX(n)].total_bid >= 0)
					{
						MainWindow.TextOut(ref dc, CalibriLightNormal, deltav,
							1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + Workspace.BAR_CLUSTER_WIDTH - 3,
							Footer_DeltaIndicator_Yposition - 1 + (Footer_DeltaIndicator_Height / 2),
							18, Workspace.PanelDeltaPositiveColor);

						if ((Clusters[ClusterINDEX(n)].total_ask - Clusters[ClusterINDEX(n)].total_bid) >= (maxD * Workspace.TopPercent / 100))
						{
							MainWindow.TextOut(ref dc, CalibriLightNormal, deltav,
								1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + Workspace.BAR_CLUSTER_WIDTH - 3,
								Footer_DeltaIndicator_Yposition - 1 + (Footer_DeltaIndicator_Height / 2),
								18, Workspace.PanelDeltaPositiveColor);
						}
					}
					else
					{
						MainWindow.TextOut(ref dc, CalibriLightNormal, deltav,
							1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + Workspace.BAR_CLUSTER_WIDTH - 3,
							Footer_DeltaIndicator_Yposition - 1 + (Footer_DeltaIndicator_Height / 2),
							18, Workspace.PanelDeltaNegativeColor);

						if ((Clusters[ClusterINDEX(n)].total_ask - Clusters[ClusterINDEX(n)].total_bid) >= (maxD * Workspace.TopPercent / 100))
						{
							MainWindow.TextOut(ref dc, CalibriLightNormal, deltav,
								1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + Workspace.BAR_CLUSTER_WIDTH - 3,
								Footer_DeltaIndicator_Yposition - 1 + (Footer_DeltaIndicator_Height / 2),
								18, Workspace.PanelDeltaNegativeColor);
						}
					}
				}

				if (Footer_CumDelta == 1)
				{
					// The cumulative delta label takes its color from its own sign, with zero
					// again positive.
					if (Clusters[ClusterINDEX(n)].cumdelta >= 0)
					{
						MainWindow.TextOut(ref dc, CalibriLightNormal, cd,
							1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + Workspace.BAR_CLUSTER_WIDTH - 3,
							Footer_CumDeltaIndicator_Yposition - 1 + (Footer_CumDeltaIndicator_Height / 2),
							18, Workspace.PanelDeltaPositiveColor);
					}
					else
					{
						MainWindow.TextOut(ref dc, CalibriLightNormal, cd,
							1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + Workspace.BAR_CLUSTER_WIDTH - 3,
							Footer_CumDeltaIndicator_Yposition - 1 + (Footer_CumDeltaIndicator_Height / 2),
							18, Workspace.PanelDeltaNegativeColor);
					}
				}

				// The max label sits a quarter of the way down the cell, over the max shade, and
				// the min label three quarters down, over the min shade.
				if (Footer_DeltaMinMax == 1)
				{
					// MAX
					MainWindow.TextOut(ref dc, CalibriLightNormal, deltaMax,
						1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + Workspace.BAR_CLUSTER_WIDTH - 3,
						Footer_MinMaxIndicator_Yposition + Footer_MinMaxIndicator_Height / 4,
						18, Workspace.PanelDeltaPositiveColor);

					// MIN
					MainWindow.TextOut(ref dc, CalibriLightNormal, deltaMin,
						1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + Workspace.BAR_CLUSTER_WIDTH - 3,
						Footer_MinMaxIndicator_Yposition - 1 + (Footer_MinMaxIndicator_Height * 3 / 4),
						18, Workspace.PanelDeltaNegativeColor);
				}

				if (Footer_Time == 1)
				{
					// The time label uses the bold font, centred at 1 + n*BAR_CLUSTER_WIDTH -
					// left_edge + BAR_CLUSTER_WIDTH/2.
					MainWindow.TextOut(ref dc, CalibriBold, time,
						1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + (Workspace.BAR_CLUSTER_WIDTH / 2),
						Footer_TimeIndicator_Yposition + (Footer_TimeIndicator_Height / 2),
						24, Workspace.PanelVolumeColor);
				}
			}
		}

		/// <summary>
		/// Stacks enabled sections from row 1 downward. Each Y is the previous Y plus that
		/// section's height minus 1 when the section is on, so neighbours share one row: the
		/// earlier section's separator row. Only indicator heights are set here; histogram heights
		/// are read as they are. Example: PRICE_HEIGHT 16, a 40-row volume histogram, volume and
		/// delta indicators on, the rest off. The positions come out as 1, 40, 56 and 56, then 72
		/// for every later Y and for FooterPanelHeight.
		/// </summary>
		public void Recalculate_Footer_Coordinates()
		{
			Footer_VolumeIndicator_Height = (Footer_Volume == 1 ? Workspace.PRICE_HEIGHT + 1 : 0);
			Footer_DeltaIndicator_Height = (Footer_Delta == 1 ? Workspace.PRICE_HEIGHT + 1 : 0);
			Footer_CumDeltaIndicator_Height = (Footer_CumDelta == 1 ? Workspace.PRICE_HEIGHT + 1 : 0);
			// The min/max cell holds two halves, max over min, so it gets twice PRICE_HEIGHT plus
			// 2.
			Footer_MinMaxIndicator_Height = (Footer_DeltaMinMax == 1 ? Workspace.PRICE_HEIGHT + Workspace.PRICE_HEIGHT + 2 : 0);
			Footer_DateIndicator_Height = (Footer_Date == 1 ? Workspace.PRICE_HEIGHT + 1 : 0);
			// The time cell gets PRICE_HEIGHT without the extra row, and since nothing follows it,
			// its height is added to the panel height in full.
			Footer_TimeIndicator_Height = (Footer_Time == 1 ? Workspace.PRICE_HEIGHT : 0);

			// Historgrams Stacked Position from Start to end
			Footer_VolumeHistogram_Yposition =
				1;
			// Sections are ordered here as volume histogram, volume, delta histogram, delta,
			// cumulative delta histogram, cumulative delta, min/max, date and time. A section that
			// is off adds nothing and leaves the next one at the same Y.
			Footer_VolumeIndicator_Yposition =
				Footer_VolumeHistogram_Yposition + (Footer_Volume_Histogram == 1 ? Footer_VolumeHistogram_Height - 1 : 0);

			Footer_DeltaHistogram_Yposition =
				Footer_VolumeIndicator_Yposition + (Footer_Volume == 1 ? Footer_VolumeIndicator_Height - 1 : 0);
			Footer_DeltaIndicator_Yposition =
				Footer_DeltaHistogram_Yposition + (Footer_Delta_Histogram == 1 ? Footer_DeltaHistogram_Height - 1 : 0);

			Footer_CumDeltaHistogram_Yposition =
				Footer_DeltaIndicator_Yposition + (Footer_Delta == 1 ? Footer_DeltaIndicator_Height - 1 : 0);
			Footer_CumDeltaIndicator_Yposition =
				Footer_CumDeltaHistogram_Yposition + (Footer_CumDelta_Histogram == 1 ? Footer_CumDeltaHistogram_Height - 1 : 0);

			Footer_MinMaxIndicator_Yposition =
				Footer_CumDeltaIndicator_Yposition + (Footer_CumDelta == 1 ? Footer_CumDeltaIndicator_Height - 1 : 0);

			Footer_DateIndicator_Yposition =
				Footer_MinMaxIndicator_Yposition + (Footer_DeltaMinMax == 1 ? Footer_MinMaxIndicator_Height - 1 : 0);

			Footer_TimeIndicator_Yposition =
				Footer_DateIndicator_Yposition + (Footer_Date == 1 ? Footer_DateIndicator_Height - 1 : 0);

			Workspace.FooterPanelHeight =
				Footer_TimeIndicator_Yposition + (Footer_Time == 1 ? Footer_TimeIndicator_Height : 0);

			// With every section off, all positions stay at 1 and the height comes out as 1. That
			// is turned into 0 so no empty footer row is reserved, and footer_indicator_draw then
			// becomes false.
			if (Workspace.FooterPanelHeight == 1) Workspace.FooterPanelHeight = 0;

			footer_indicator_draw = (Workspace.FooterPanelHeight > 1 ? true : false);
		}
	}
}
