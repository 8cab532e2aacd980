using System.Windows.Media;

namespace SolreRa
{
    // The settings store colours as ARGB in one uint (A << 24 | R << 16 | G << 8 | B).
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
    }
}
