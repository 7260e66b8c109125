// Stand-in for PTV xServer .NET (Ptv.XServer.Controls.Map): map symbols, drawn as plain WPF
// shapes in their colour.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Ptv.XServer.Controls.Map.Symbols
{
    public abstract class SymbolBase : ContentControl
    {
        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(Color), typeof(SymbolBase), new PropertyMetadata(Colors.Blue, OnColorChanged));

        protected SymbolBase()
        {
            this.Content = this.CreateShape();
            ((Shape)this.Content).Fill = new SolidColorBrush(this.Color);
        }

        public Color Color
        {
            get { return (Color)this.GetValue(ColorProperty); }
            set { this.SetValue(ColorProperty, value); }
        }

        protected abstract Shape CreateShape();

        private static void OnColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Shape)((SymbolBase)d).Content).Fill = new SolidColorBrush((Color)e.NewValue);
        }
    }

    public class Pin : SymbolBase
    {
        protected override Shape CreateShape()
        {
            return new Path { Data = Geometry.Parse("M 5,0 A 5,5 0 1 1 4.99,0 Z M 5,10 L 5,20"), Stretch = Stretch.Uniform };
        }
    }

    public class Ball : SymbolBase
    {
        protected override Shape CreateShape()
        {
            return new Ellipse();
        }
    }

    public class TriangleUp : SymbolBase
    {
        protected override Shape CreateShape()
        {
            return new Polygon { Points = new PointCollection { new Point(0, 1), new Point(0.5, 0), new Point(1, 1) }, Stretch = Stretch.Fill };
        }
    }
}
