// Stand-in for the Blend SDK's Microsoft.Expression.Drawing (not served by any package registry here):
// only the Arc shape that CicleBarControl's progress ring uses.
using System;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/drawing", "Microsoft.Expression.Shapes")]

namespace Microsoft.Expression.Shapes
{
    /// <summary>
    /// This stub defines only Pixel, while the Blend SDK's UnitType also has Percent, so XAML that
    /// sets ArcThicknessUnit to Percent fails to parse here.
    /// </summary>
    public enum UnitType
    {
        Pixel
    }

    public class Arc : Shape
    {
        public static readonly DependencyProperty StartAngleProperty = DependencyProperty.Register("StartAngle", typeof(double), typeof(Arc),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty EndAngleProperty = DependencyProperty.Register("EndAngle", typeof(double), typeof(Arc),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty ArcThicknessProperty = DependencyProperty.Register("ArcThickness", typeof(double), typeof(Arc),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty ArcThicknessUnitProperty = DependencyProperty.Register("ArcThicknessUnit", typeof(UnitType), typeof(Arc),
            new FrameworkPropertyMetadata(UnitType.Pixel, FrameworkPropertyMetadataOptions.AffectsRender));

        public double StartAngle
        {
            get { return (double)GetValue(StartAngleProperty); }
            set { SetValue(StartAngleProperty, value); }
        }

        public double EndAngle
        {
            get { return (double)GetValue(EndAngleProperty); }
            set { SetValue(EndAngleProperty, value); }
        }

        public double ArcThickness
        {
            get { return (double)GetValue(ArcThicknessProperty); }
            set { SetValue(ArcThicknessProperty, value); }
        }

        public UnitType ArcThicknessUnit
        {
            get { return (UnitType)GetValue(ArcThicknessUnitProperty); }
            set { SetValue(ArcThicknessUnitProperty, value); }
        }

        /// <summary>
        /// The ring segment from StartAngle to EndAngle (degrees, clockwise from 12 o'clock), ArcThickness pixels wide, inside the element's box.
        /// </summary>
        protected override Geometry DefiningGeometry
        {
            get
            {
                double outer = Math.Min(RenderSize.Width, RenderSize.Height) / 2;
                // ArcThicknessUnit is never read: ArcThickness is always taken as pixels, whereas
                // the Blend Arc can read it as a share of the radius when the unit is Percent.
                double inner = Math.Max(outer - ArcThickness, 0);
                double sweep = EndAngle - StartAngle;
                Point center = new Point(RenderSize.Width / 2, RenderSize.Height / 2);
                if (outer <= 0 || sweep == 0)
                {
                    return Geometry.Empty;
                }
                if (Math.Abs(sweep) >= 360)
                {
                    GeometryGroup ring = new GeometryGroup { FillRule = FillRule.EvenOdd };
                    ring.Children.Add(new EllipseGeometry(center, outer, outer));
                    ring.Children.Add(new EllipseGeometry(center, inner, inner));
                    return ring;
                }
                bool isLargeArc = Math.Abs(sweep) > 180;
                SweepDirection forward = sweep > 0 ? SweepDirection.Clockwise : SweepDirection.Counterclockwise;
                SweepDirection back = sweep > 0 ? SweepDirection.Counterclockwise : SweepDirection.Clockwise;
                StreamGeometry band = new StreamGeometry();
                using (StreamGeometryContext context = band.Open())
                {
                    context.BeginFigure(PointAt(center, outer, StartAngle), true, true);
                    context.ArcTo(PointAt(center, outer, EndAngle), new Size(outer, outer), 0, isLargeArc, forward, true, false);
                    context.LineTo(PointAt(center, inner, EndAngle), true, false);
                    context.ArcTo(PointAt(center, inner, StartAngle), new Size(inner, inner), 0, isLargeArc, back, true, false);
                }
                band.Freeze();
                return band;
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            Pen pen = Stroke == null ? null : new Pen(Stroke, StrokeThickness);
            drawingContext.DrawGeometry(Fill, pen, DefiningGeometry);
        }

        private static Point PointAt(Point center, double radius, double angle)
        {
            double radians = angle * Math.PI / 180;
            return new Point(center.X + radius * Math.Sin(radians), center.Y - radius * Math.Cos(radians));
        }
    }
}
