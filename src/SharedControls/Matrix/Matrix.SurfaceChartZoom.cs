/*
 * Saves the 3D surface chart's zoom scale to settings whenever the mouse wheel is used over it.
 * The tunnelling preview handler saves the scale before the wheel event reaches the bubbling
 * handler. The bubbling handler then saves it again, first raising any scale below 0.4 to 0.4.
 * Both handlers ignore any exception.
 */
using Infragistics.Controls.Charts;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Collections;
using Newtonsoft.Json;
using System;
using System.IO.Compression;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Infragistics.Windows.Editors;
using Microsoft.Win32;
using System.Resources;
using System.Windows.Media.Media3D;

namespace TuningLibrary.BL.SharedControls.Matrix
{
    /// <summary>
    /// Interaction logic for Matrix.xaml
    /// </summary>
    public partial class Matrix
    {
        #region Matrix Grid 3D Methods
        private void MatrixSelectedSurfaceChart_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                double surfaceChartScale = matrixDataSurfaceChart.Scale;

                // A scale of 0.35, for example, is reset to 0.4 and stored as the literal "0.40".
                // The event is marked handled so it stops bubbling further.
                if (surfaceChartScale < 0.4)
                {
                    matrixDataSurfaceChart.Scale = .4;
                    TuningLibrary.BL.Methods.ConfigurationMethods.SaveSettings(MatrixScalePropertyName, "0.40");
                    e.Handled = true;
                    return;
                }
                else
                {
                    // N2 keeps two decimals in the current culture, so a scale of 1.256 is stored
                    // as "1.26".
                    TuningLibrary.BL.Methods.ConfigurationMethods.SaveSettings(MatrixScalePropertyName, surfaceChartScale.ToString("N2"));
                }
            }
            catch
            {

            }
        }
        private void MatrixSelectedSurfaceChart_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                double surfaceChartScale = matrixDataSurfaceChart.Scale;

                // Only a positive scale is stored; a zero or negative value leaves the saved
                // setting unchanged.
                if (surfaceChartScale > 0)
                {
                    TuningLibrary.BL.Methods.ConfigurationMethods.SaveSettings(MatrixScalePropertyName, surfaceChartScale.ToString("N2"));
                }
            }
            catch
            {

            }
        }
        #endregion
    }
}
