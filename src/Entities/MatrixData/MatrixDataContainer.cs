/*
 * Builds a plotted grid of 3D points from raw matrix cells and keeps three highlight sets in step
 * with it: the points of one X column, the points of one Y row, and a selected group. The
 * constructor fixes the axis steps, fills DataPoints through CreateData, and only then places both
 * indicators, because the indicators query DataPoints. Each Update changes DataPoints and then
 * rebuilds the indicators and the selection from the indexes stored by the previous calls.
 * GetPoint maps a plot position back to the nearest grid point.
 */
using Infragistics.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Media3D;
using TuningLibrary.BL.Entities.ChartData;
using TuningLibrary.BL.Models;

namespace TuningLibrary.BL.Entities.MatrixData
{
    public class MatrixDataContainer : ObservableModel
    {
        /// <summary>
        /// Plot distance between neighbouring grid lines on each axis, set by the constructor.
        /// CreateData, both indicators and GetPoint all depend on these values.
        /// </summary>
        public double xInterval { get; set; }
        public double yInterval { get; set; }
        public int xIndicatorIndex { get; set; }
        public int yIndicatorIndex { get; set; }
        public List<int> SelectedPointIndexes { get; set; }
        public int MatrixSize { get; set; }
        public int MatrixMode { get; set; }
        public List<DataPoint3D> MatrixData { get; set; }

        public DataCollection DataPoints { get; set; }
        public DataCollection IndicatorXPoints { get; set; }
        public DataCollection IndicatorYPoints { get; set; }
        public DataCollection SelectedPoints { get; set; }
        public MatrixDataContainer()
        {

        }

        /// <summary>
        /// The collections stay null after the parameterless constructor, so only this constructor
        /// produces a usable container.
        /// </summary>
        public MatrixDataContainer(List<DataPoint3D> matrixData,
            double rpmInterval, double maxValue, bool isMetric, int matrixSize, int matrixMode)
        {
            MatrixData = matrixData;
            MatrixSize = matrixSize;
            MatrixMode = matrixMode;

            this.DataPoints = new DataCollection();
            this.IndicatorXPoints = new DataCollection();
            this.IndicatorYPoints = new DataCollection();
            this.SelectedPoints = new DataCollection();

            // In mode 0, X steps by rpmInterval and Y splits maxValue over matrixSize - 1 gaps.
            // For example, a maxValue of 100 with a size of 11 gives a step of 10. Any other mode
            // swaps the two axes. A size of 1 divides by zero and gives an infinite step.
            if (matrixMode == 0)
            {
                xInterval = rpmInterval;
                yInterval = Math.Round(maxValue / Convert.ToDouble(matrixSize - 1), 2);
            }
            else
            {
                xInterval = Math.Round(maxValue / Convert.ToDouble(matrixSize - 1), 2);
                yInterval = rpmInterval;
            }

            // The indicators start at column 1 and row 1. The Y row is counted from the opposite
            // end, as SetYIndicator shows.
            CreateData(matrixData, isMetric, matrixSize, matrixMode);
            SetXIndicator(1);
            SetYIndicator(1, matrixSize);
        }//eoc

        /// <summary>
        /// Appends to DataPoints without clearing it first, so calling this again adds a second
        /// copy of the grid.
        /// </summary>
        public void CreateData(List<DataPoint3D> matrixData, bool isMetric, int matrixSize, int matrixMode)
        {
            if (matrixMode == 0)
            {
                foreach (DataPoint3D point in matrixData)
                {
                    DataPoint3D newPoint = new DataPoint3D();

                    // Cell X is shifted down by one and scaled. With a step of 500, cell X 1 plots
                    // at 0 and cell X 3 plots at 1000.
                    newPoint.X = (Math.Abs(point.X - 1) * xInterval);

                    // Y is flipped so that cell Y 0 plots at the top. With a size of 11 and a step
                    // of 10, cell Y 2 plots at 100 - 20 = 80. Mode 0 rounds the result to 2
                    // decimals.
                    newPoint.Y = Math.Round(((matrixSize - 1) * yInterval)
                        - (yInterval * point.Y), 2);
                    newPoint.Z = point.Z;
                    newPoint.Index = point.Index;
                    this.DataPoints.Add(newPoint);
                }
            }
            else
            {
                foreach (DataPoint3D point in matrixData)
                {
                    DataPoint3D newPoint = new DataPoint3D();

                    newPoint.X = Math.Abs(point.X - 1) * xInterval;

                    // Same flip as mode 0, except that Y is left unrounded here.
                    newPoint.Y = ((matrixSize - 1) * yInterval)
                        - (yInterval * point.Y);
                    newPoint.Z = point.Z;
                    newPoint.Index = point.Index;
                    this.DataPoints.Add(newPoint);
                }
            }
        }//eom

        /// <summary>
        /// After the point change, both indicators and the selection are rebuilt from the stored
        /// indexes so that they match the new values.
        /// </summary>
        public void Update(int index, double val)
        {

            this.DataPoints.BeginUpdate();
            this.DataPoints.Update(index, val);
            this.DataPoints.EndUpdate();

            SetXIndicator(this.xIndicatorIndex);
            SetYIndicator(this.yIndicatorIndex, MatrixSize);
            SetSelected(SelectedPointIndexes);
        }

        public void Update(List<DataPoint3D> newPoints)
        {
            this.DataPoints.BeginUpdate();
            this.DataPoints.Update(newPoints);
            this.DataPoints.EndUpdate();

            SetXIndicator(this.xIndicatorIndex);
            SetYIndicator(this.yIndicatorIndex, MatrixSize);
            SetSelected(SelectedPointIndexes);
        }

        /// <summary>
        /// xIndex is 1-based. For example, index 3 with a step of 500 becomes 2, which selects the
        /// X range from 1000 to 1500. Any exception is caught and discarded, so callers receive no
        /// error.
        /// </summary>
        public void SetXIndicator(int xIndex)
        {
            try
            {
                this.xIndicatorIndex = xIndex;
                this.IndicatorXPoints.BeginUpdate();
                this.IndicatorXPoints.Clear();

                xIndex--;
                double xMin = xIndex * this.xInterval;
                double xMax = (xIndex * this.xInterval) + this.xInterval;

                List<DataPoint3D> newPoints = DataPoints.ListXIndexPoints(xMin, xMax);
                // Indicator points are raised by 0.00001 in Z. Selected points are raised by
                // 0.00002, so they sit one step above the indicators.
                newPoints.ForEach(p => p.Z += 0.00001);
                this.IndicatorXPoints.SetPoints(newPoints);
                this.IndicatorXPoints.EndUpdate();
            }
            catch { }

        }//eom

        public void SetYIndicator(int yIndex, int matrixSize)
        {

            try
            {
                this.yIndicatorIndex = yIndex;
                this.IndicatorYPoints.BeginUpdate();
                this.IndicatorYPoints.Clear();

                // The row is counted from the far end to match CreateData's flip. With a size of
                // 11, index 1 becomes 11 - 1 - 1 = 9, which with a step of 10 gives the range from
                // 90 to 100.
                yIndex = matrixSize - yIndex;
                yIndex--;

                double yMin = yIndex * this.yInterval;
                double yMax = (yIndex * this.yInterval) + this.yInterval;

                // The bounds are rounded to 2 decimals, matching the rounded Y values that
                // CreateData produces in mode 0.
                List<DataPoint3D> newPoints = DataPoints.ListYIndexPoints(Math.Round(yMin, 2), Math.Round(yMax, 2));
                newPoints.ForEach(p => p.Z += 0.00001);
                this.IndicatorYPoints.SetPoints(newPoints);
                this.IndicatorYPoints.EndUpdate();
            }
            catch { }
        }//eom

        public void SetSelected(List<int> indexes)
        {
            try
            {
                // The indexes are stored even when null, so later Update calls reuse them.
                this.SelectedPointIndexes = indexes;

                if (this.SelectedPoints != null)
                {
                    this.SelectedPoints.BeginUpdate();
                    this.SelectedPoints.Clear();

                    // Fewer than 4 indexes, or null, leaves the selection empty after the Clear
                    // call.
                    if (this.SelectedPointIndexes != null && this.SelectedPointIndexes.Count >= 4)
                    {
                        List<DataPoint3D> newPoints = DataPoints.ListSelectedPoints(this.SelectedPointIndexes);
                        newPoints.ForEach(p => p.Z += 0.00002);
                        this.SelectedPoints.SetPoints(newPoints);
                    }

                    this.SelectedPoints.EndUpdate();
                }
            }
            catch { }
        }//eom

        public DataPoint3D GetPoint(double useX, double useY)
        {
            double minX = 0; double minY = 0;

            // Floors to the lower grid line: a step of 500 with useX 1234 gives 1000. At or below
            // one step the floor stays 0. Convert.ToInt32 throws OverflowException outside the int
            // range. X is not rounded, as CreateData leaves the points' X unrounded.
            if (useX > this.xInterval)
                minX = Convert.ToDouble(Convert.ToInt32(Math.Truncate(useX / this.xInterval))) * this.xInterval;

            // Y uses the same floor as X but is rounded to 2 decimals, matching the rounded Y
            // values from mode 0.
            if (useY > this.yInterval)
                minY = Math.Round(Convert.ToDouble(Convert.ToInt32(Math.Truncate(useY / this.yInterval))) * this.yInterval, 2);

            // Each corner is the first point in DataPoints order that lies on the matching side of
            // (useX, useY) and at or above the floors. Only a lower bound is applied, so the point
            // found depends on the collection's order.
            var lowerLeft = DataPoints.FirstOrDefault(p => p.X <= useX && p.X >= minX && p.Y <= useY && p.Y >= minY);
            var lowerRight = DataPoints.FirstOrDefault(p => p.X >= useX && p.X >= minX && p.Y <= useY && p.Y >= minY);
            var upperLeft = DataPoints.FirstOrDefault(p => p.X <= useX && p.X >= minX && p.Y >= useY && p.Y >= minY);
            var upperRight = DataPoints.FirstOrDefault(p => p.X >= useX && p.X >= minX && p.Y >= useY && p.Y >= minY);

            if (lowerLeft != null && lowerRight != null && upperLeft != null && upperRight != null)
            {
                bool left = true;
                bool top = false;

                // Picks whichever corner lies nearer, using the midpoints between corners. For
                // example, with corners at X 1000 and 1500, a useX of 1300 is past 1250, so the
                // right-hand corner is chosen. If any corner is missing, the method returns null.
                if (useX > (((lowerRight.X - lowerLeft.X) / 2) + lowerLeft.X))
                {
                    left = false;
                }

                if (useY > (((upperLeft.Y - lowerLeft.Y) / 2) + lowerLeft.Y))
                {
                    top = true;
                }


                if (left && top)
                {
                    return upperLeft;
                }
                else if (left && !top)
                {
                    return lowerLeft;
                }
                else if (!left && top)
                {
                    return upperRight;
                }
                else if (!left && !top)
                {
                    return lowerRight;
                }
                else return null;
            }
            else return null;
        }

    }
}
