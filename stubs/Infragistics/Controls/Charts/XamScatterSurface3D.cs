// Stand-in for Infragistics' 3D surface chart (Infragistics.Controls.Charts), which is not served
// on NuGet and whose renderer can't be had: it draws nothing and holds the points, axes, zoom,
// aspect, rotation and colours the library gives it.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace Infragistics.Controls.Charts
{
    public class XamScatterSurface3D : Control
    {
        public static readonly DependencyProperty ScaleProperty = DependencyProperty.Register("Scale", typeof(double), typeof(XamScatterSurface3D), new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty AspectProperty = DependencyProperty.Register("Aspect", typeof(Vector3D), typeof(XamScatterSurface3D));
        public static readonly DependencyProperty RotationProperty = DependencyProperty.Register("Rotation", typeof(Rotation3D), typeof(XamScatterSurface3D));
        public static readonly DependencyProperty WireframeBrushProperty = DependencyProperty.Register("WireframeBrush", typeof(Brush), typeof(XamScatterSurface3D));
        public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register("Stroke", typeof(Brush), typeof(XamScatterSurface3D));
        public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register("StrokeThickness", typeof(double), typeof(XamScatterSurface3D));

        private LinearAxis xAxis;
        private LinearAxis yAxis;
        private LinearAxis zAxis;

        /// <summary>
        /// This stub draws no surface and so never raises this event. The chart raises it when a
        /// mouse button is released over the series.
        /// </summary>
        public event EventHandler<Chart3DMouseButtonEventArgs> SeriesMouseUp;

        public IEnumerable ItemsSource { get; set; }
        public ColorCollection SeriesColors { get; set; }

        public double Scale
        {
            get { return (double)this.GetValue(ScaleProperty); }
            set { this.SetValue(ScaleProperty, value); }
        }

        public Vector3D Aspect
        {
            get { return (Vector3D)this.GetValue(AspectProperty); }
            set { this.SetValue(AspectProperty, value); }
        }

        public Rotation3D Rotation
        {
            get { return (Rotation3D)this.GetValue(RotationProperty); }
            set { this.SetValue(RotationProperty, value); }
        }

        public Brush WireframeBrush
        {
            get { return (Brush)this.GetValue(WireframeBrushProperty); }
            set { this.SetValue(WireframeBrushProperty, value); }
        }

        public Brush Stroke
        {
            get { return (Brush)this.GetValue(StrokeProperty); }
            set { this.SetValue(StrokeProperty, value); }
        }

        public double StrokeThickness
        {
            get { return (double)this.GetValue(StrokeThicknessProperty); }
            set { this.SetValue(StrokeThicknessProperty, value); }
        }

        // The axes join the chart's logical tree, so their bindings see its DataContext.
        public LinearAxis XAxis
        {
            get { return this.xAxis; }
            set { this.xAxis = value; this.AddLogicalChild(value); }
        }

        public LinearAxis YAxis
        {
            get { return this.yAxis; }
            set { this.yAxis = value; this.AddLogicalChild(value); }
        }

        public LinearAxis ZAxis
        {
            get { return this.zAxis; }
            set { this.zAxis = value; this.AddLogicalChild(value); }
        }
    }

    public class LinearAxis : Axis
    {
        public double ActualMaximumValue
        {
            // This is just MaximumValue here, so it is 0 while no maximum is set. In the library,
            // it is the maximum the axis actually uses, worked out from the data when none is set.
            get { return this.MaximumValue; }
        }
    }

    public class ColorCollection : ObservableCollection<Color>
    {
    }

    public class Chart3DMouseButtonEventArgs : EventArgs
    {
        public Chart3DMouseButtonEventArgs(double x, double y)
        {
            this.X = x;
            this.Y = y;
        }

        public double X { get; private set; }
        public double Y { get; private set; }
        public bool Handled { get; set; }
    }
}
