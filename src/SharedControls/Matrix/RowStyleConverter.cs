/*
 * Maps a grid record to a highlight code for row styling: 0 for none, 1 or 2 for the active row,
 * and 3 for the last tuned row. It takes five bound values in this order: active row index, last
 * tuned index, an increase flag, a mode and the record itself.
 */
using Infragistics.Controls.Charts;
using Infragistics.Windows.DataPresenter;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace TuningLibrary.BL.SharedControls.Matrix
{
    /// <summary>
    /// Converter that returns the highlight state of a grid record from the active and last tuned row
    /// </summary>
    public class RowStyleConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // While any binding is still unresolved the row gets code 0. Fewer than five
                // values throws, which is caught and also gives 0.
                if (values[0] == DependencyProperty.UnsetValue || 
                    values[1] == DependencyProperty.UnsetValue || 
                    values[2] == DependencyProperty.UnsetValue || 
                    values[3] == DependencyProperty.UnsetValue || 
                    values[4] == DependencyProperty.UnsetValue)
                {
                    return 0;
                }
                
                int activeRowIndex = (int)values[0];
                int lastTunedIndex = (int)values[1];
                bool lastTunedIsIncrease = (bool)values[2];
                int mode = (int)values[3];

                // Example: with active 5, last tuned -1 and increase true, record 5 gets 2. With
                // last tuned 3 and mode 1, record 3 gets 3 and record 7 gets 0. Anything that is
                // not a DataRecord gets 0.
                return values[4] is DataRecord row
                            ? row.Index == activeRowIndex
                                ? lastTunedIndex == -1 
                                    ? lastTunedIsIncrease 
                                        ? 2 
                                        : 1 
                                      : 1 
                                : mode == 1
                                    ? row.Index == lastTunedIndex && lastTunedIndex > -1
                                        ? 3
                                        : row.Index == activeRowIndex && lastTunedIndex > -1
                                            ? 1
                                            : 0
                                    : 0
                            : 0;
            }
            catch
            {
                // A value of the wrong type fails its cast and ends up here, so the row is not
                // highlighted.
                return 0;
            }            
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
