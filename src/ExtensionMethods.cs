using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SolreRa
{
    // The settings store colours as ARGB in one uint (A << 24 | R << 16 | G << 8 | B);
    // the chart is drawn into WriteableBitmaps.
    public static class ExtensionMethods
    {
        public static Color ToColor(this uint argb)
        {
            return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }

        public static uint FromColor(this Color color)
        {
            return (uint)color.A << 24 | (uint)color.R << 16 | (uint)color.G << 8 | color.B;
        }

        // A caption for a control that has none, from its name: "Settings_Cluster_Bull_Color" -> "Cluster Bull Color"
        public static string ToCaption(this string name)
        {
            foreach (string prefix in new[] { "Settings_", "ChartBuilder_" })
                if (name.StartsWith(prefix)) name = name.Substring(prefix.Length);
            if (name.EndsWith("Button") && name.Length > 6) name = name.Substring(0, name.Length - 6);
            return System.Text.RegularExpressions.Regex.Replace(name.Replace('_', ' '), "(?<=[a-z])(?=[A-Z])", " ").Trim();
        }

        public static void Clear(this WriteableBitmap bitmap, Color color)
        {
            bitmap.FillRectangle(0, 0, bitmap.PixelWidth, bitmap.PixelHeight, color);
        }

        // Fills x1..x2-1, y1..y2-1 (clipped to the bitmap) of a Pbgra32 bitmap
        public static void FillRectangle(this WriteableBitmap bitmap, int x1, int y1, int x2, int y2, Color color)
        {
            x1 = Math.Max(x1, 0); y1 = Math.Max(y1, 0);
            x2 = Math.Min(x2, bitmap.PixelWidth); y2 = Math.Min(y2, bitmap.PixelHeight);
            if (x1 >= x2 || y1 >= y2) return;

            int pixel = color.A << 24 | (color.R * color.A / 255) << 16 | (color.G * color.A / 255) << 8 | (color.B * color.A / 255);
            int[] row = new int[x2 - x1];
            Array.Fill(row, pixel);

            bitmap.Lock();
            for (int y = y1; y < y2; y++)
                Marshal.Copy(row, 0, bitmap.BackBuffer + y * bitmap.BackBufferStride + x1 * 4, row.Length);
            bitmap.AddDirtyRect(new Int32Rect(x1, y1, x2 - x1, y2 - y1));
            bitmap.Unlock();
        }
    }
}
