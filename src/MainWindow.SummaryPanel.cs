/*
 * Paints one bar's column in the summary panels under the cluster chart: volume, delta, cumulative
 * delta, min/max delta and time. Each panel is drawn only when its height is positive; the fill
 * colour comes from find_gradient_color, scaled against chart-wide maxima passed in by the caller.
 * Numeric labels go on top of the fills when a font size is set. The cluster's modified flag is
 * cleared last, once the column is painted.
 */
using System.Windows;
using System.Windows.Media;

namespace SolreRa {
	public partial	class MainWindow : Window     {

        /// <summary>
        /// Cluster n spans the pixel columns n*BAR_CLUSTER_WIDTH - left_edge + 1 through
        /// (n+1)*BAR_CLUSTER_WIDTH - left_edge, so left_edge is the horizontal scroll offset. With
        /// width 20 and left_edge 30, cluster 3 covers x 31 to 50. The max and min arguments set
        /// the colour scales; time is the label for the time panel.
        /// </summary>
        public void VolumeDeltaPanelCluster(ref DrawingContext dc, int n, int left_edge, long maxV, long maxD, long minCd, long maxCd, long maxVD, long minVD, string time) {

            // In minimized mode nothing is drawn and the modified flag is left unchanged, because
            // the return comes before it is cleared.
            if (Workspace.MINIMIZED_MODE) {
                return;
            }

            // Indicators
            if (VolumeIndicator_Height > 0) {
				// The gradient runs from 0 up to TopPercent of the largest volume, not to the full
				// maximum. With maxV 1000 and TopPercent 80, the scale tops out at 800, and a
				// cluster with volume 400 is placed against 0..800.
				uint cVol7 = find_gradient_color(Workspace.PanelVolumeBG, Workspace.PanelVolumeMaxBG, 0, (int)(1.0 * maxV * Workspace.TopPercent / 100), (int)(Clusters[ClusterINDEX(n)].total_ask + Clusters[ClusterINDEX(n)].total_bid));
				// The fill stops at height - 2, so it does not cover the bottom separator row
				// drawn just below.
				FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, VolumeIndicator_Yposition, (1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, VolumeIndicator_Yposition + VolumeIndicator_Height - 2, cVol7);

                // The right-edge vertical line and the bottom horizontal line frame each cell and
                // separate it from its neighbours and from the next panel.
                LineVertical(ref dc, (1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, VolumeIndicator_Yposition, (1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, VolumeIndicator_Yposition + VolumeIndicator_Height - 1, Workspace.PanelVDSeparator);
                LineHorizontal(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, VolumeIndicator_Yposition + VolumeIndicator_Height - 1, (1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, VolumeIndicator_Yposition + VolumeIndicator_Height - 1, Workspace.PanelVDSeparator);
            }

            if (DeltaIndicator_Height > 0) {
                // Both gradients are computed from the absolute delta; the sign only picks which
                // of the two is used in the fill below.
                uint cBid6 = find_gradient_color(Workspace.PanelDeltaPosBG, Workspace.PanelDeltaPosMaxBG, 0, (int)(1.0 * maxD * Workspace.TopPercent / 100), (int)MathAbs(Clusters[ClusterINDEX(n)].total_ask - Clusters[ClusterINDEX(n)].total_bid));
                uint cAsk6 = find_gradient_color(Workspace.PanelDeltaNegBG, Workspace.PanelDeltaNegMaxBG, 0, (int)(1.0 * maxD * Workspace.TopPercent / 100), (int)MathAbs(Clusters[ClusterINDEX(n)].total_ask - Clusters[ClusterINDEX(n)].total_bid));

                // A delta of exactly zero counts as positive and gets the positive gradient.
                FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, DeltaIndicator_Yposition, (1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, DeltaIndicator_Yposition + DeltaIndicator_Height - 2, Clusters[ClusterINDEX(n)].total_ask - Clusters[ClusterINDEX(n)].total_bid >= 0 ? cBid6 : cAsk6);

                LineVertical(ref dc, (1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, DeltaIndicator_Yposition, (1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, DeltaIndicator_Yposition + DeltaIndicator_Height - 1, Workspace.PanelVDSeparator);
                LineHorizontal(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, DeltaIndicator_Yposition + DeltaIndicator_Height - 1, (1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, DeltaIndicator_Yposition + DeltaIndicator_Height - 1, Workspace.PanelVDSeparator);
            }

            if (CumDeltaIndicator_Height > 0) {
				// The cumulative delta colour measures distance from the middle of the min..max
				// range, not from zero. With minCd -200 and maxCd 600, half_scale is 400. A
				// cumdelta of 200 sits at offset 400, which gives distance 0, the base colour.
				// Cumdeltas of 600 or -200 both give distance 400, the max colour.
				int half_scale = (int)((maxCd - minCd) / 2);
				uint cCumDelta = find_gradient_color(Workspace.PanelCumDeltaBG, Workspace.PanelCumDeltaMaxBG, 0, half_scale, (int)MathAbs(half_scale - (Clusters[ClusterINDEX(n)].cumdelta - minCd)));
				FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, CumDeltaIndicator_Yposition, (1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, CumDeltaIndicator_Yposition + CumDeltaIndicator_Height - 2, cCumDelta);

                LineVertical(ref dc, (1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, CumDeltaIndicator_Yposition, (1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, CumDeltaIndicator_Yposition + CumDeltaIndicator_Height - 1, Workspace.PanelVDSeparator);
                LineHorizontal(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, CumDeltaIndicator_Yposition + CumDeltaIndicator_Height - 1, (1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, CumDeltaIndicator_Yposition + CumDeltaIndicator_Height - 1, Workspace.PanelVDSeparator);
            }

            // The panel is split in two: the top half shows the highest delta in the bar and the
            // bottom half the lowest.
            if (MinMaxIndicator_Height > 0) {
                // minVD and delta_min are made positive with MathAbs so the lowest delta can use
                // the same 0-based gradient as the highest.
                uint cMin = find_gradient_color(Workspace.PanelMinDeltaBG, Workspace.PanelMinDeltaMaxBG, 0, (int)MathAbs(minVD * Workspace.TopPercent / 100), (int)MathAbs(Clusters[ClusterINDEX(n)].delta_min));
                uint cMax = find_gradient_color(Workspace.PanelMaxDeltaBG, Workspace.PanelMaxDeltaMaxBG, 0, (int)(maxVD * Workspace.TopPercent / 100), (int)Clusters[ClusterINDEX(n)].delta_max);

                // The top fill ends at height/2 - 1 and the bottom fill starts at height/2,
                // leaving no overlap between the halves.
                FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, MinMaxIndicator_Yposition, (1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, MinMaxIndicator_Yposition + MinMaxIndicator_Height / 2 - 1, cMax);
                FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, MinMaxIndicator_Yposition + MinMaxIndicator_Height / 2, (1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, MinMaxIndicator_Yposition + MinMaxIndicator_Height - 2, cMin);

                LineVertical(ref dc, (1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, MinMaxIndicator_Yposition, (1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, MinMaxIndicator_Yposition + MinMaxIndicator_Height - 1, Workspace.PanelVDSeparator);
                LineHorizontal(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, MinMaxIndicator_Yposition + MinMaxIndicator_Height - 1, (1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, MinMaxIndicator_Yposition + MinMaxIndicator_Height - 1, Workspace.PanelVDSeparator);
            }

            if (TimeIndicator_Height > 0) {
                // The time cell gets a plain background with no gradient, and only a vertical
                // separator in its own colour.
                FillRectangle(ref dc, n * Workspace.BAR_CLUSTER_WIDTH - left_edge + 1, TimeIndicator_Yposition, (1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, TimeIndicator_Yposition + TimeIndicator_Height - 1, Workspace.BackgroundColor_TimePanel);
                LineVertical(ref dc, (1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, TimeIndicator_Yposition, (1 + n) * Workspace.BAR_CLUSTER_WIDTH - left_edge, TimeIndicator_Yposition + TimeIndicator_Height - 1, Workspace.Separators_TimePanel);
            }

            // text output
            long vol, delta, cumdelta, delta_min, delta_max;
            // The values are read once here for the labels below. Delta is ask minus bid, so
            // selling dominance gives a negative number.
            vol = Clusters[ClusterINDEX(n)].total_ask + Clusters[ClusterINDEX(n)].total_bid;
            delta = Clusters[ClusterINDEX(n)].total_ask - Clusters[ClusterINDEX(n)].total_bid;
            cumdelta = Clusters[ClusterINDEX(n)].cumdelta;
            delta_min = Clusters[ClusterINDEX(n)].delta_min;
            delta_max = Clusters[ClusterINDEX(n)].delta_max;

            // A font size of zero hides all labels, but the fills and separators above are still
            // drawn.
            if (Workspace.FontSize > 0) {
                if (VolumeIndicator_Height > 0) {
                    // Labels are placed 3 pixels in from the cell's right edge and at the panel's
                    // vertical middle.
                    TextOut(ref dc, CalibriLightNormal, vol, 1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + (Workspace.BAR_CLUSTER_WIDTH - 3), VolumeIndicator_Yposition - 1 + VolumeIndicator_Height / 2, 18, Workspace.PanelVolumeColor);
                    // When volume reaches the TopPercent threshold, the same label is drawn a
                    // second time with identical arguments.
                    if (Clusters[ClusterINDEX(n)].total_ask + Clusters[ClusterINDEX(n)].total_bid >= maxV * Workspace.TopPercent / 100)
                        TextOut(ref dc, CalibriLightNormal, vol, 1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + (Workspace.BAR_CLUSTER_WIDTH - 3), VolumeIndicator_Yposition - 1 + VolumeIndicator_Height / 2, 18, Workspace.PanelVolumeColor);
                }
                // The delta label colour follows its sign, matching the gradient choice used for
                // the fill.
                if (DeltaIndicator_Height > 0) {
                    // For positive deltas the threshold compares ask minus bid; the negative
                    // branch below compares bid minus ask. Either way the magnitude of delta is
                    // tested against TopPercent of maxD.
                    if (Clusters[ClusterINDEX(n)].total_ask - Clusters[ClusterINDEX(n)].total_bid >= 0) {
                        TextOut(ref dc, CalibriLightNormal, delta, 1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + (Workspace.BAR_CLUSTER_WIDTH - 3), DeltaIndicator_Yposition - 1 + DeltaIndicator_Height / 2, 18, Workspace.PanelDeltaPositiveColor);
                        if (Clusters[ClusterINDEX(n)].total_ask - Clusters[ClusterINDEX(n)].total_bid >= maxD * Workspace.TopPercent / 100)
                            TextOut(ref dc, CalibriLightNormal, delta, 1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + (Workspace.BAR_CLUSTER_WIDTH - 3), DeltaIndicator_Yposition - 1 + DeltaIndicator_Height / 2, 18, Workspace.PanelDeltaPositiveColor);
                    } else {
                        TextOut(ref dc, CalibriLightNormal, delta, 1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + (Workspace.BAR_CLUSTER_WIDTH - 3), DeltaIndicator_Yposition - 1 + DeltaIndicator_Height / 2, 18, Workspace.PanelDeltaNegativeColor);
                        if (Clusters[ClusterINDEX(n)].total_bid - Clusters[ClusterINDEX(n)].total_ask >= maxD * Workspace.TopPercent / 100)
                            TextOut(ref dc, CalibriLightNormal, delta, 1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + (Workspace.BAR_CLUSTER_WIDTH - 3), DeltaIndicator_Yposition - 1 + DeltaIndicator_Height / 2, 18, Workspace.PanelDeltaNegativeColor);
                    }
                }
                if (CumDeltaIndicator_Height > 0) {
                    // The cumulative delta is coloured by its own sign, unlike its fill, which
                    // depends on distance from the range midpoint.
                    if (Clusters[ClusterINDEX(n)].cumdelta >= 0) {
                        TextOut(ref dc, CalibriLightNormal, cumdelta, 1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + (Workspace.BAR_CLUSTER_WIDTH - 3), CumDeltaIndicator_Yposition - 1 + CumDeltaIndicator_Height / 2, 18, Workspace.PanelDeltaPositiveColor);
                    } else {
                        TextOut(ref dc, CalibriLightNormal, cumdelta, 1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + (Workspace.BAR_CLUSTER_WIDTH - 3), CumDeltaIndicator_Yposition - 1 + CumDeltaIndicator_Height / 2, 18, Workspace.PanelDeltaNegativeColor);
                    }
                }
                if (MinMaxIndicator_Height > 0) {
                    // The highest delta is centred in the top half (a quarter down) and the lowest
                    // in the bottom half (three quarters down), lining up with the two fills.
                    TextOut(ref dc, CalibriLightNormal, delta_max, 1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + (Workspace.BAR_CLUSTER_WIDTH - 3), MinMaxIndicator_Yposition + MinMaxIndicator_Height / 4, 18, Workspace.PanelDeltaPositiveColor);
                    TextOut(ref dc, CalibriLightNormal, delta_min, 1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + (Workspace.BAR_CLUSTER_WIDTH - 3), MinMaxIndicator_Yposition - 1 + MinMaxIndicator_Height * 3 / 4, 18, Workspace.PanelDeltaNegativeColor);
                }
                if (TimeIndicator_Height > 0) {
                    // Only the time label uses the bold font, and its x is the cell centre instead
                    // of the right edge, with a different placement argument.
                    TextOut(ref dc, CalibriBold, time, 1 + n * Workspace.BAR_CLUSTER_WIDTH - left_edge + Workspace.BAR_CLUSTER_WIDTH / 2, TimeIndicator_Yposition - 1 + TimeIndicator_Height / 2, 24, Workspace.PanelVolumeColor);
                }
            }

            // Clearing modified is the last step, so it happens only after every visible panel and
            // label for this cluster has been painted.
            Clusters[ClusterINDEX(n)].modified = (int)BoolValues.BOOL_FALSE;

        }

    }

}
