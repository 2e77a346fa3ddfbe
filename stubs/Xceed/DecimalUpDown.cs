// Stand-in for Xceed.Wpf.Toolkit.DecimalUpDown, which is not served on NuGet: a text box with up
// and down buttons over a nullable decimal Value. The buttons and the Up and Down keys step Value
// by Increment; typed text is parsed into Value as it changes (empty text gives null). Value is
// held within Minimum and Maximum and shown with FormatString.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Xceed.Wpf.Toolkit
{
    public class DecimalUpDown : UserControl
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(decimal?), typeof(DecimalUpDown),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnShownValueChanged, CoerceValue));
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(decimal?), typeof(DecimalUpDown),
            new PropertyMetadata(decimal.MinValue, OnLimitChanged));
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(decimal?), typeof(DecimalUpDown),
            new PropertyMetadata(decimal.MaxValue, OnLimitChanged));
        public static readonly DependencyProperty IncrementProperty = DependencyProperty.Register("Increment", typeof(decimal?), typeof(DecimalUpDown),
            new PropertyMetadata(1m));
        public static readonly DependencyProperty FormatStringProperty = DependencyProperty.Register("FormatString", typeof(string), typeof(DecimalUpDown),
            new PropertyMetadata(string.Empty, OnShownValueChanged));

        private readonly TextBox textBox = new TextBox();
        /// <summary>
        /// True while the text and Value are being matched, so neither change feeds back into the
        /// other.
        /// </summary>
        private bool updating;

        public DecimalUpDown()
        {
            RepeatButton upButton = new RepeatButton { Content = "\u25B2", FontSize = 7, Padding = new Thickness(3, 0, 3, 0), Focusable = false };
            RepeatButton downButton = new RepeatButton { Content = "\u25BC", FontSize = 7, Padding = new Thickness(3, 0, 3, 0), Focusable = false };
            upButton.Click += (sender, e) => this.Step(1);
            downButton.Click += (sender, e) => this.Step(-1);
            Grid.SetColumn(upButton, 1);
            Grid.SetColumn(downButton, 1);
            Grid.SetRow(downButton, 1);
            Grid.SetRowSpan(this.textBox, 2);

            this.textBox.VerticalContentAlignment = VerticalAlignment.Center;
            this.textBox.TextChanged += this.TextBox_TextChanged;
            this.textBox.PreviewKeyDown += this.TextBox_PreviewKeyDown;
            this.textBox.LostKeyboardFocus += (sender, e) => this.ShowValue();

            Grid grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition());
            grid.RowDefinitions.Add(new RowDefinition());
            grid.Children.Add(this.textBox);
            grid.Children.Add(upButton);
            grid.Children.Add(downButton);
            this.Content = grid;
            // Focus given to the control goes on to its text box; Tab stops at the text box only.
            this.Focusable = true;
            this.IsTabStop = false;
            this.GotKeyboardFocus += (sender, e) =>
            {
                if (e.NewFocus == this)
                {
                    this.textBox.Focus();
                }
            };
        }

        public decimal? Value
        {
            get { return (decimal?)this.GetValue(ValueProperty); }
            set { this.SetValue(ValueProperty, value); }
        }

        public decimal? Minimum
        {
            get { return (decimal?)this.GetValue(MinimumProperty); }
            set { this.SetValue(MinimumProperty, value); }
        }

        public decimal? Maximum
        {
            get { return (decimal?)this.GetValue(MaximumProperty); }
            set { this.SetValue(MaximumProperty, value); }
        }

        public decimal? Increment
        {
            get { return (decimal?)this.GetValue(IncrementProperty); }
            set { this.SetValue(IncrementProperty, value); }
        }

        public string FormatString
        {
            get { return (string)this.GetValue(FormatStringProperty); }
            set { this.SetValue(FormatStringProperty, value); }
        }

        /// <summary>
        /// Steps Value by Increment in the given direction; an empty box steps from 0. The result
        /// is held within the limits, and the text is shown again from it.
        /// </summary>
        private void Step(int direction)
        {
            this.Value = (this.Value ?? 0m) + direction * (this.Increment ?? 0m);
            this.ShowValue();
        }

        private void ShowValue()
        {
            this.updating = true;
            this.textBox.Text = this.Value.HasValue ? this.Value.Value.ToString(this.FormatString, CultureInfo.CurrentCulture) : string.Empty;
            this.updating = false;
        }

        /// <summary>
        /// Text that is not a number leaves Value as it was; the text is shown again from Value
        /// when the box loses focus.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.updating)
            {
                return;
            }
            decimal parsed;
            this.updating = true;
            if (this.textBox.Text.Trim() == string.Empty)
            {
                this.Value = null;
            }
            else if (decimal.TryParse(this.textBox.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out parsed))
            {
                this.Value = parsed;
            }
            this.updating = false;
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                this.Step(e.Key == Key.Up ? 1 : -1);
                e.Handled = true;
            }
        }

        private static void OnShownValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DecimalUpDown upDown = (DecimalUpDown)d;
            if (!upDown.updating)
            {
                upDown.ShowValue();
            }
        }

        private static void OnLimitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ValueProperty);
        }

        private static object CoerceValue(DependencyObject d, object baseValue)
        {
            DecimalUpDown upDown = (DecimalUpDown)d;
            decimal? value = (decimal?)baseValue;
            if (value < upDown.Minimum)
            {
                return upDown.Minimum;
            }
            if (value > upDown.Maximum)
            {
                return upDown.Maximum;
            }
            return value;
        }
    }
}
