// Stand-in for Infragistics' XamDataChart and its series and axes (Infragistics.Controls.Charts),
// which are not served on NuGet. It draws nothing: it holds the series, axes and overlays with the
// values the library gives them, and the chart's zoom window.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Controls.Charts
{
    public class XamDataChart : Control
    {
        public XamDataChart()
        {
            this.Series = new SeriesCollection();
            this.Axes = new ObservableCollection<Axis>();
            this.WindowRect = new Rect(0, 0, 1, 1);
            // Series and axes join the chart's logical tree, so their bindings see its DataContext.
            this.Series.CollectionChanged += this.AddChildren;
            this.Axes.CollectionChanged += this.AddChildren;
        }

        public SeriesCollection Series { get; }
        public ObservableCollection<Axis> Axes { get; }

        private Rect windowRect;

        /// <summary>
        /// The visible part of the chart, in fractions of its whole width and height. It is kept
        /// inside the chart: the width is at most 1 and the left edge lies in 0..1 - width.
        /// </summary>
        public Rect WindowRect
        {
            get { return this.windowRect; }
            set
            {
                double width = System.Math.Min(value.Width, 1);
                this.windowRect = new Rect(System.Math.Min(System.Math.Max(value.X, 0), 1 - width), value.Y, width, value.Height);
            }
        }

        public double WindowScaleHorizontal
        {
            get { return this.WindowRect.Width; }
            set { this.WindowRect = new Rect(this.WindowRect.X, this.WindowRect.Y, System.Math.Max(0, value), this.WindowRect.Height); }
        }

        public double ActualWindowScaleHorizontal
        {
            get { return this.WindowRect.Width; }
        }

        public double ActualWindowPositionHorizontal
        {
            get { return this.WindowRect.X; }
        }

        private void AddChildren(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (object item in e.NewItems)
                {
                    this.AddLogicalChild(item);
                }
            }
        }
    }

    public class SeriesCollection : ObservableCollection<Series>
    {
        public Series this[string name]
        {
            get { return this.FirstOrDefault(s => s.Name == name); }
        }
    }

    public class Series : Control
    {
        public static readonly DependencyProperty BrushProperty = DependencyProperty.Register("Brush", typeof(Brush), typeof(Series));
        public static readonly DependencyProperty ThicknessProperty = DependencyProperty.Register("Thickness", typeof(double), typeof(Series));

        /// <summary>
        /// ItemsSource is a plain property in this stub, so a XAML binding cannot target it and
        /// setting it raises no change notice, unlike Infragistics, where Series.ItemsSource is a
        /// dependency property.
        /// </summary>
        public IEnumerable ItemsSource { get; set; }

        public Brush Brush
        {
            get { return (Brush)this.GetValue(BrushProperty); }
            set { this.SetValue(BrushProperty, value); }
        }

        public double Thickness
        {
            get { return (double)this.GetValue(ThicknessProperty); }
            set { this.SetValue(ThicknessProperty, value); }
        }
    }

    public class ScatterLineSeries : Series
    {
        public static readonly DependencyProperty MarkerBrushProperty = DependencyProperty.Register("MarkerBrush", typeof(Brush), typeof(ScatterLineSeries));
        public static readonly DependencyProperty MarkerSizeProperty = DependencyProperty.Register("MarkerSize", typeof(double), typeof(ScatterLineSeries));

        public Brush MarkerBrush
        {
            get { return (Brush)this.GetValue(MarkerBrushProperty); }
            set { this.SetValue(MarkerBrushProperty, value); }
        }

        public double MarkerSize
        {
            get { return (double)this.GetValue(MarkerSizeProperty); }
            set { this.SetValue(MarkerSizeProperty, value); }
        }
    }

    /// <summary>
    /// A line across the chart at Value on Axis.
    /// </summary>
    public class ValueOverlay : Series
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(ValueOverlay));

        /// <summary>
        /// Axis is a plain property in this stub, so it cannot be bound in XAML, unlike
        /// Infragistics, where ValueOverlay.Axis is a dependency property.
        /// </summary>
        public Axis Axis { get; set; }

        public double Value
        {
            get { return (double)this.GetValue(ValueProperty); }
            set { this.SetValue(ValueProperty, value); }
        }
    }

    public class Axis : FrameworkElement
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(Axis));
        public static readonly DependencyProperty IntervalProperty = DependencyProperty.Register("Interval", typeof(double), typeof(Axis));
        public static readonly DependencyProperty MinimumValueProperty = DependencyProperty.Register("MinimumValue", typeof(double), typeof(Axis));
        public static readonly DependencyProperty MaximumValueProperty = DependencyProperty.Register("MaximumValue", typeof(double), typeof(Axis));
        public static readonly DependencyProperty MajorStrokeProperty = DependencyProperty.Register("MajorStroke", typeof(Brush), typeof(Axis));
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(Axis));

        public string Title
        {
            get { return (string)this.GetValue(TitleProperty); }
            set { this.SetValue(TitleProperty, value); }
        }

        public double Interval
        {
            get { return (double)this.GetValue(IntervalProperty); }
            set { this.SetValue(IntervalProperty, value); }
        }

        public double MinimumValue
        {
            get { return (double)this.GetValue(MinimumValueProperty); }
            set { this.SetValue(MinimumValueProperty, value); }
        }

        public double MaximumValue
        {
            get { return (double)this.GetValue(MaximumValueProperty); }
            set { this.SetValue(MaximumValueProperty, value); }
        }

        public Brush MajorStroke
        {
            get { return (Brush)this.GetValue(MajorStrokeProperty); }
            set { this.SetValue(MajorStrokeProperty, value); }
        }

        /// <summary>
        /// The format of the axis labels, such as "{0:N1}".
        /// </summary>
        public string Label
        {
            get { return (string)this.GetValue(LabelProperty); }
            set { this.SetValue(LabelProperty, value); }
        }
    }

    public class NumericXAxis : Axis
    {
    }

    public class NumericYAxis : Axis
    {
    }
}
