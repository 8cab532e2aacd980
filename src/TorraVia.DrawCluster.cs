/*
 * Renders the candle clusters that fall in the visible viewport into one shared WriteableBitmap
 * shown by MainImage. DrawCluster first refreshes session maxima and the top-value statistics in
 * Workspace, then regenerates the images of visible bars flagged need_redraw. It then clips each
 * visible bar's image to the viewport and copies its pixels into the bitmap between Lock and
 * Unlock. DrawObjects runs before the bars on a full redraw, and DrawImbalanceObjects runs after
 * them.
 */
using System.Net.Sockets;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Collections.Generic;


using Microsoft.Win32;
using System.Net.NetworkInformation;
using System.Threading;

using System.Linq;
using System.Net.Http;

namespace SolreRa
{
    /// <summary>
	/// The main GUI interface window for order flow cluster visualization software.
	/// </summary>
	
	public partial class TorraVia : Window
    {
		/// <summary>
		/// This is the main drawing function that draws the clusters as is.
		/// </summary>
        public void DrawCluster(int onlyOne = 0)
		{
			// The TickMultiplier check matters because the y and finalY formulas below divide by
			// it.
			if (IDX() < 0) return;
			if (Workspace.MINIMIZED_MODE) return;
			if (Workspace.TickMultiplier == 0) return;

			int I = 0;

			if (onlyOne == 0 || MaxValues.Count() == 0) {
				Recalculate_Session_MaxValues();
			}
			// top_count is TopValue_koef percent of all candles, at least 1; e.g. 200 candles with
			// a koef of 5 gives 10, so TopValueVolume averages the 10 largest max_volume_size
			// values.
			int top_count = Convert.ToInt32(Math.Round(((double)CANDLES.Count() * (double)TopValue_koef) / 100.0));
			if (top_count == 0) top_count = 1;
				
			Workspace.TopValueVolumeSize	= CANDLES.Max(o => o.Value.max_volume_size);
			Workspace.TopValueDeltaSize		= CANDLES.Max(o => o.Value.max_delta_size);
			Workspace.TopValueAsk			= CANDLES.Max(o => o.Value.max_ask);
			Workspace.TopValueBid			= CANDLES.Max(o => o.Value.max_bid);				
			Workspace.TopValueVolume = CANDLES.OrderByDescending(o => o.Value.max_volume_size).Take(top_count).Sum(l => l.Value.max_volume_size) / top_count;
			Workspace.TopValueDelta = CANDLES.OrderByDescending(o => o.Value.max_delta_size).Take(top_count).Sum(l => l.Value.max_delta_size) / top_count;
			
			int FirstVisibleBarIDX = -1;

			int CANVAS_LEFT		= Workspace.OffsetX - Workspace.BAR_CLUSTER_WIDTH;
			int CANVAS_RIGHT	= Workspace.OffsetX + Workspace.Width;
			int CANVAS_UP			= Workspace.OffsetY;
			int CANVAS_DOWN		= (Workspace.OffsetY + Workspace.Height);

			var CurrentBar = new KeyValuePair<DateTime, Candle>();
			int x = 0, y = 0, finalY = 0, x_start = 0, x_end = 0;
			
			/// Only draw the candles actually displayed using the following 2 checks
			/// This makes everything much faster
			int from = (int)((double)Workspace.OffsetX / (double)Workspace.BAR_CLUSTER_WIDTH) - 5;
			// With OffsetX 1000, BAR_CLUSTER_WIDTH 50 and Width 800, from is 20-5=15 and to is
			// 36+4=40; both are then clamped to the candle index range.
			int to = (int)((double)(Workspace.OffsetX + Workspace.Width) / (double)Workspace.BAR_CLUSTER_WIDTH) + 4;
			if (from < 0) from = 0;
			if (to > IDX()) to = IDX();
			for (I = from; I <= to; I++) {				
				try {
					CurrentBar = CANDLES.ElementAt(I);
					// Any exception while fetching or regenerating a bar is swallowed, so that bar
					// keeps its previous image.
					if (CurrentBar.Value.need_redraw) GenerateClusterImage(CurrentBar.Key, I);
				} catch { };													
			}
			// This return comes before Lock, so the bitmap is never left locked.
			if (onlyOne > 0 && onlyOne > to) return; /// if onlyOne is set, but is no longer displayed, no need to redraw
			if (Workspace.Height < 1) Workspace.Height = 1;
			
			if (ClusterGeneratedBitmap == null) {
				///create the image at first
				ClusterGeneratedBitmap = new WriteableBitmap(Workspace.Width + 1, Workspace.Height, 96, 96, PixelFormats.Pbgra32, null);
				MainImage.Source = (System.Windows.Media.ImageSource)ClusterGeneratedBitmap;
				ClusterGeneratedBitmap.Lock();
				ClusterGeneratedBitmap.Clear(Workspace.BackgroundColor.ToColor());
				
			} else {
				// The bitmap is one pixel wider than Workspace.Width, which is why the width is
				// compared with Width + 1.
				if (Workspace.Width + 1 != ClusterGeneratedBitmap.Width || Workspace.Height != ClusterGeneratedBitmap.Height) {

					/// recreate the image only if size has changed
					ClusterGeneratedBitmap = new WriteableBitmap(Workspace.Width + 1, Workspace.Height, 96, 96, PixelFormats.Pbgra32, null);
					MainImage.Source = (System.Windows.Media.ImageSource)ClusterGeneratedBitmap;
					ClusterGeneratedBitmap.Lock();
					ClusterGeneratedBitmap.Clear(Workspace.BackgroundColor.ToColor());
				} else {
					ClusterGeneratedBitmap.Lock();
					// A single-bar redraw skips the clear, so bars from the last full redraw stay
					// under the new pixels.
					if (onlyOne == 0) {
						///clear it on each redraw
						ClusterGeneratedBitmap.Clear(Workspace.BackgroundColor.ToColor());
					}
				}
			}			
			int bottom_window_position = Convert.ToInt32(Workspace.CURRENT_TIMEFRAME);
		
			BitmapSource res_rect;			
			if (onlyOne == 0) {
				I = from;
				DrawObjects();
			}
			else I = onlyOne;
			while (I <= to) {
				CurrentBar = CANDLES.ElementAt(I);
				x = I * TorraVia.Workspace.BAR_CLUSTER_WIDTH;
				y = TorraVia.Workspace.PRICE_HEIGHT * (int)Math.Round((double)(GroupPriceValue(TorraVia.Workspace.HighestPrice) - GroupPriceValue(CurrentBar.Value.high)) / (double)TorraVia.Workspace.TickMultiplier);
				// finalY adds one tick so it marks the bottom edge of the low row; with
				// PRICE_HEIGHT 12, ticks of 1, highest 100, high 97 and low 95, y is 36 and finalY
				// is 72.
				finalY = TorraVia.Workspace.PRICE_HEIGHT * (int)Math.Round((double)(GroupPriceValue(TorraVia.Workspace.HighestPrice) - GroupPriceValue(CurrentBar.Value.low) + TorraVia.Workspace.TickMultiplier) / (double)TorraVia.Workspace.TickMultiplier);				
					
				if (x < CANVAS_LEFT || x >= CANVAS_RIGHT) {
					I++;
					continue;
				}
				if (finalY <= CANVAS_UP || y >= CANVAS_DOWN) {
					I++;
					continue;
				}				
				if (FirstVisibleBarIDX < 0) FirstVisibleBarIDX = I;
				x_start = 0;
				x_end = 0;
				// RIGHT and BOTTOM corrections are the copied width and height, LEFT and TOP are
				// the destination position in the viewport, and x_start and x_end are the source
				// column and row offsets into the bar image.
				int RIGHT_correction = CurrentBar.Value.width;
				int BOTTOM_correction = CurrentBar.Value.height;
				int LEFT_correction = x - TorraVia.Workspace.OffsetX;
				int TOP_correction = y - TorraVia.Workspace.OffsetY;
				if (x < CANVAS_LEFT + TorraVia.Workspace.BAR_CLUSTER_WIDTH + 1) {
					// With OffsetX 1000 and x 980, the first 20 columns are cut and the rest lands
					// at column 0.
					x_start = (CANVAS_LEFT + TorraVia.Workspace.BAR_CLUSTER_WIDTH) - x;
					RIGHT_correction -= x_start;
					LEFT_correction = 0;
				}
				if (x >= CANVAS_RIGHT - TorraVia.Workspace.BAR_CLUSTER_WIDTH) RIGHT_correction = CANVAS_RIGHT - x;
				if (y < CANVAS_UP && finalY > CANVAS_UP && finalY < CANVAS_DOWN) {
					x_end = CANVAS_UP - y;
					BOTTOM_correction = (finalY - CANVAS_UP) + 1;
					TOP_correction = 0;
				}
				if (y > CANVAS_UP && y < CANVAS_DOWN && finalY >= CANVAS_DOWN) {
					BOTTOM_correction = CANVAS_DOWN - y;
				}
				// A bar taller than the viewport is cut at both edges and fills the full height.
				if (y <= CANVAS_UP && finalY >= CANVAS_DOWN) {
					x_end = CANVAS_UP - y;
					BOTTOM_correction = (CANVAS_DOWN - CANVAS_UP);
					TOP_correction = 0;
				}
				if (RIGHT_correction == 0 || BOTTOM_correction == 0) {
					I++;
					continue;
				}
				res_rect = (BitmapSource)ResourceCreate(CurrentBar.Value.Img, RIGHT_correction, BOTTOM_correction, x_start, x_end);
				if (res_rect != null) {					
					if ((LEFT_correction + RIGHT_correction) <= ClusterGeneratedBitmap.Width && (TOP_correction + BOTTOM_correction) <= ClusterGeneratedBitmap.Height) {
						int bytesPerPixel = PixelFormats.Pbgra32.BitsPerPixel;
						// BitsPerPixel is 32, so the stride works out to four bytes per copied
						// column.
						int stride = (RIGHT_correction * bytesPerPixel + 31) / 32 * 4;
						Array pixels = new byte[stride * BOTTOM_correction * 4];
						res_rect.CopyPixels(pixels, stride, 0);
						ClusterGeneratedBitmap.WritePixels(new Int32Rect(LEFT_correction, TOP_correction, RIGHT_correction, BOTTOM_correction), pixels, stride, 0);
					}					
				}
				I++;
			}
			ClusterGeneratedBitmap.Unlock();
			if (Workspace.NavIDX == -1) {
				// NavIDX is only seeded when it is -1, taking the first bar that passed the
				// visibility checks in this call.
				Workspace.NavIDX = FirstVisibleBarIDX;
			}
            DrawImbalanceObjects();
        }
	}
}
