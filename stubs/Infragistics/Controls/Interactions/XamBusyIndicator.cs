// Stand-in for Infragistics' XamBusyIndicator and SpinnerBarsBusyAnimation, which are not served
// on NuGet: the indicator shows its Animation while IsBusy is true and hides it otherwise; the
// spinner animation is a plain indeterminate progress bar.
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Interactions
{
    public class XamBusyIndicator : Decorator
    {
        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register("IsBusy", typeof(bool), typeof(XamBusyIndicator),
            new PropertyMetadata(false, OnBusyChanged));
        public static readonly DependencyProperty AnimationProperty = DependencyProperty.Register("Animation", typeof(SpinnerBarsBusyAnimation), typeof(XamBusyIndicator),
            new PropertyMetadata(null, OnBusyChanged));

        public bool IsBusy
        {
            get { return (bool)this.GetValue(IsBusyProperty); }
            set { this.SetValue(IsBusyProperty, value); }
        }

        public SpinnerBarsBusyAnimation Animation
        {
            get { return (SpinnerBarsBusyAnimation)this.GetValue(AnimationProperty); }
            set { this.SetValue(AnimationProperty, value); }
        }

        private static void OnBusyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XamBusyIndicator indicator = (XamBusyIndicator)d;
            indicator.Child = indicator.IsBusy ? indicator.Animation : null;
        }
    }

    public class SpinnerBarsBusyAnimation : ProgressBar
    {
        public SpinnerBarsBusyAnimation()
        {
            this.IsIndeterminate = true;
            this.MinWidth = 120;
            this.Height = 12;
            this.VerticalAlignment = VerticalAlignment.Center;
        }
    }
}
