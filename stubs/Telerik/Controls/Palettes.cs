// Stand-in for Telerik UI for WPF: the theme palettes whose colours the application reads.
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Each palette here holds one or two fixed colours that nothing restyles from, whereas a
    /// Telerik palette holds many more colours and a change to one restyles the themed controls.
    /// </summary>
    public class Office2013Palette
    {
        public static Office2013Palette Palette { get; } = new Office2013Palette();

        public Color AccentColor { get; set; } = Color.FromRgb(0x00, 0x72, 0xC6);
    }

    public class Office2016Palette
    {
        public static Office2016Palette Palette { get; } = new Office2016Palette();

        public Color AccentColor { get; set; } = Color.FromRgb(0x2B, 0x57, 0x9A);
    }

    public class Office2016TouchPalette
    {
        public static Office2016TouchPalette Palette { get; } = new Office2016TouchPalette();

        public Color AccentColor { get; set; } = Color.FromRgb(0x2B, 0x57, 0x9A);
    }

    public class GreenPalette
    {
        public static GreenPalette Palette { get; } = new GreenPalette();

        public Color BasicColor { get; set; } = Color.FromRgb(0x4C, 0x4C, 0x4C);

        public Color PrimaryColor { get; set; } = Color.FromRgb(0x1D, 0x1E, 0x21);
    }

    public class MaterialPalette
    {
        public static MaterialPalette Palette { get; } = new MaterialPalette();

        public Color PrimaryNormalColor { get; set; } = Color.FromRgb(0xFF, 0xFF, 0xFF);
    }

    public class FluentPalette
    {
        public static FluentPalette Palette { get; } = new FluentPalette();

        public Color BasicColor { get; set; } = Color.FromRgb(0xE6, 0xE6, 0xE6);

        public Color PrimaryColor { get; set; } = Color.FromRgb(0xF2, 0xF2, 0xF2);
    }

    public class Windows8Palette
    {
        public static Windows8Palette Palette { get; } = new Windows8Palette();

        public Color AccentColor { get; set; } = Color.FromRgb(0x25, 0xA0, 0xDA);
    }

    public class Windows8TouchPalette
    {
        public static Windows8TouchPalette Palette { get; } = new Windows8TouchPalette();

        public Color InvertedColor { get; set; } = Color.FromRgb(0x00, 0x00, 0x00);
    }
}
