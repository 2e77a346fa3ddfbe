/*
 * Handles Up and Down keys on a data chart to zoom its horizontal view in or out. Each press
 * changes the horizontal scale by 0.01 and moves the window rectangle by 0.005 while keeping its
 * right edge in place.
 */
using System;
using System.Windows.Input;
using Infragistics.Controls.Charts;
using TuningLibrary.BL.Factories.Tuning;

namespace TuningLibrary.BL.Methods
{
    public class LoggerMethods
    {
        public static void AdjustChartZoom(XamDataChart chart, KeyEventArgs e)
        {
            try
            {
                // Keys other than Up and Down pass through with Handled left false.
                switch (e.Key)
                {
                    case Key.Up:
                        {
                            // The requested scale is first reset to the scale the chart actually
                            // shows, then lowered by 0.01 but not below 0.01.
                            if (chart.ActualWindowScaleHorizontal >= 1)
                            {
                                chart.WindowScaleHorizontal = 1;
                            }
                            chart.WindowScaleHorizontal = chart.ActualWindowScaleHorizontal;

                            chart.WindowScaleHorizontal = Math.Max(chart.WindowScaleHorizontal - 0.01, 0.01);

                            var windowRect = chart.WindowRect;

                            Double endPosition = windowRect.Width - 0.005;

                            if (endPosition > 0)
                            {
                                // The left edge moves right by 0.005 and the width shrinks by the
                                // same amount, so the right edge stays put. For example, a window
                                // at 0.2 with width 0.8 becomes 0.205 with width 0.795.
                                chart.WindowRect = new System.Windows.Rect(chart.ActualWindowPositionHorizontal + 0.005, 0, endPosition, 1);
                            }


                            // Marking the key as handled keeps handlers further along the route
                            // from acting on it.
                            e.Handled = true;
                            break;
                        }
                    case Key.Down:
                        {
                            if (chart.ActualWindowScaleHorizontal <= 0)
                            {
                                chart.WindowScaleHorizontal = 0;
                            }

                            chart.WindowScaleHorizontal = chart.ActualWindowScaleHorizontal;

                            // Zooming out raises the scale by 0.01, stopping at 1.
                            chart.WindowScaleHorizontal = Math.Min(chart.WindowScaleHorizontal + 0.01, 1);

                            var windowRect = chart.WindowRect;

                            Double endPosition = windowRect.Width + 0.005;


                            if (endPosition > 0)
                            {
                                // Mirror of Up: the left edge moves left by 0.005 and the width
                                // grows by 0.005, keeping the right edge fixed, but the window
                                // stops at the chart's left edge and full width.
                                chart.WindowRect = new System.Windows.Rect(Math.Max(chart.ActualWindowPositionHorizontal - 0.005, 0), 0, Math.Min(endPosition, 1), 1);
                            }
                            e.Handled = true;
                            break;

                        }
                }

            }
            catch (Exception ex)
            {
                // Chart errors are logged rather than rethrown, so a key press never escapes with
                // an exception.
                TuningFactory.LogError(ex.ToString());
            }

        }
    }
}
