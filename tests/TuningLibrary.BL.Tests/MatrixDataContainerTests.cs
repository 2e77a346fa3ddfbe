/*
 * Checks how MatrixDataContainer turns a 9 by 9 map's grid points into plot coordinates and
 * updates their heights. It also checks how the container builds the overlay point sets for row
 * and column indicators and for a selection. MapPoints lays out the grid in the order each mode
 * uses, with each point's Z equal to its index, so every expected Z can be read straight from the
 * index. A mode 0 container puts the 500 step on X and spreads 100 over the rows; mode 1 swaps the
 * axes.
 */
using System.Collections.Generic;
using System.Linq;
using TuningLibrary.BL.Entities.MatrixData;
using Xunit;

namespace TuningLibrary.BL.Tests
{
    public class MatrixDataContainerTests
    {
        /// <summary>
        /// The map is square, Size columns by Size rows, and the containers below are given Size as
        /// their grid size.
        /// </summary>
        private const int Size = 9;

        // The map's points as Matrix.CreateDataPoints makes them from the table bytes (value = index here).
        private static List<DataPoint3D> MapPoints(int mode)
        {
            List<DataPoint3D> points = new List<DataPoint3D>();
            // Mode 0 walks each column from row 8 down to row 0 before moving on, so index 10 is
            // column 2, row 7. Mode 1 walks each row across columns 1 to 9 before moving to the
            // next lower row number, so index 1 is column 2, row 8.
            int row = Size - 1;
            int column = 1;
            for (int index = 0; index < Size * Size; index++)
            {
                // The arguments are column, row, Z and index, and the Z is the index itself.
                points.Add(new DataPoint3D(column, row, index, index));
                if (mode == 0)
                {
                    if (--row < 0) { row = Size - 1; column++; }
                }
                else if (++column > Size)
                {
                    column = 1;
                    row--;
                }
            }
            return points;
        }

        private static DataPoint3D Point(IEnumerable<DataPoint3D> points, int index)
        {
            // Single throws if an index is missing or repeated, so each lookup also checks that
            // the container keeps exactly one point per index.
            return points.Single(p => p.Index == index);
        }

        [Fact]
        public void PlotCoordinatesFollowTheModeAndUpdateChangesZ()
        {
            MatrixDataContainer loadRpm = new MatrixDataContainer(MapPoints(0), 500, 100, true, Size, 0);
            Assert.Equal(500, loadRpm.xInterval);
            // Spreading 100 over Size - 1 = 8 steps gives a row step of 100 / 8 = 12.5, while 500
            // is used as the column step as given.
            Assert.Equal(12.5, loadRpm.yInterval);
            Assert.Equal(Size * Size, loadRpm.DataPoints.Count);
            DataPoint3D p10 = Point(loadRpm.DataPoints, 10);
            // Point 10 is column 2, row 7, which plots at X (2 - 1) × 500 = 500 and Y (8 - 7) ×
            // 12.5 = 12.5, keeping Z 10.
            Assert.Equal((500.0, 12.5, 10.0), (p10.X, p10.Y, p10.Z));
            DataPoint3D p80 = Point(loadRpm.DataPoints, 80);
            // The last point, column 9, row 0, lands at the far corner: 8 × 500 = 4000 and 8 ×
            // 12.5 = 100.
            Assert.Equal((4000.0, 100.0), (p80.X, p80.Y));

            MatrixDataContainer rpmLoad = new MatrixDataContainer(MapPoints(1), 500, 100, true, Size, 1);
            // Mode 1 swaps the steps, putting 12.5 on X and 500 on Y, so point 10 at column 2, row
            // 7 plots at (12.5, 500).
            Assert.Equal(12.5, rpmLoad.xInterval);
            Assert.Equal(500, rpmLoad.yInterval);
            DataPoint3D q10 = Point(rpmLoad.DataPoints, 10);
            Assert.Equal((12.5, 500.0, 10.0), (q10.X, q10.Y, q10.Z));

            // Updating by index changes only that point's Z, and its neighbour 11 keeps 11.
            loadRpm.Update(10, 99.5);
            Assert.Equal(99.5, Point(loadRpm.DataPoints, 10).Z);
            Assert.Equal(11, Point(loadRpm.DataPoints, 11).Z);

            // Points are matched by Index, and each matched point takes the given Z.
            rpmLoad.Update(new List<DataPoint3D> { new DataPoint3D(0, 0, 7.25, 10), new DataPoint3D(0, 0, 8.5, 20) });
            Assert.Equal(7.25, Point(rpmLoad.DataPoints, 10).Z);
            Assert.Equal(8.5, Point(rpmLoad.DataPoints, 20).Z);
        }

        [Fact]
        public void IndicatorsAndSelectionHoldTheirPointsLiftedInZ()
        {
            MatrixDataContainer container = new MatrixDataContainer(MapPoints(0), 500, 100, true, Size, 0);

            // Column 2 is the band from X 500 to 1000: the map's columns 2 and 3.
            container.SetXIndicator(2);
            // Enumerable.Range(9, 18) is indices 9 to 26, which in mode 0 are the nine points of
            // column 2 and the nine of column 3, plotted at X 500 and 1000.
            Assert.Equal(Enumerable.Range(9, 18), container.IndicatorXPoints.Select(p => p.Index).OrderBy(i => i));
            // Indicator points sit 0.00001 above the surface value of the same index, and
            // precision 9 allows only floating-point noise.
            Assert.All(container.IndicatorXPoints, p => Assert.Equal(p.Index + 0.00001, p.Z, 9));

            // Row 1 counts from the top: Y 87.5 to 100, the map's rows 1 and 0.
            container.SetYIndicator(1, Size);
            // The band covers two rows of nine points each.
            Assert.Equal(2 * Size, container.IndicatorYPoints.Count);
            // In mode 0, an index's remainder by 9 is 8 minus its row, so remainders 7 and 8 are
            // rows 1 and 0, which plot at Y 87.5 and 100.
            Assert.All(container.IndicatorYPoints, p => Assert.True(p.Y >= 87.5 && p.Y <= 100 && p.Index % Size >= Size - 2));
            Assert.All(container.IndicatorYPoints, p => Assert.Equal(p.Index + 0.00001, p.Z, 9));

            container.SetSelected(new List<int> { 1, 2, 10, 11 });
            Assert.Equal(new[] { 1, 2, 10, 11 }, container.SelectedPoints.Select(p => p.Index).OrderBy(i => i));
            // Selected points are raised 0.00002, twice as far as the indicator points.
            Assert.All(container.SelectedPoints, p => Assert.Equal(p.Index + 0.00002, p.Z, 9));

            // Fewer than four cells show no selection.
            container.SetSelected(new List<int> { 1, 2 });
            Assert.Empty(container.SelectedPoints);

            // The surface's own points are not lifted, and an update carries the overlays along.
            Assert.All(container.DataPoints, p => Assert.Equal(p.Index, p.Z));
            // After Update(10, 50), the indicator point for index 10 follows at 50.00001, while
            // the surface point holds exactly 50.
            container.Update(10, 50);
            Assert.Equal(50.00001, Point(container.IndicatorXPoints, 10).Z, 9);
            Assert.Equal(50, Point(container.DataPoints, 10).Z);
        }

        [Fact]
        public void GetPointReturnsTheNearestGridCorner()
        {
            MatrixDataContainer container = new MatrixDataContainer(MapPoints(0), 500, 100, true, Size, 0);

            // GetPoint takes the nearest grid line in each direction. 740 is 240 from 500 but 260
            // from 1000, and 20 is 5 from 25 but 7.5 from 12.5, so the answer is column 2, row 6,
            // index 11.
            Assert.Equal(11, container.GetPoint(740, 20).Index);   // left, top: (500, 25)
            // 760 goes to 1000 and 15 goes to 12.5, giving column 3, row 7, index 19.
            Assert.Equal(19, container.GetPoint(760, 15).Index);   // right, bottom: (1000, 12.5)
            Assert.Equal(0, container.GetPoint(100, 5).Index);     // first cell: (0, 0)
            // X 5000 lies past the last column at 4000, so there is no point and the result is
            // null.
            Assert.Null(container.GetPoint(5000, 50));              // beyond the last column

            // RPM on Y: X is not rounded, so with a step of 1.88 the sixth column is at 5 * 1.88,
            // just under 9.4.
            MatrixDataContainer rpmLoad = new MatrixDataContainer(MapPoints(1), 500, 15, true, Size, 1);
            // 9.6 is nearer the sixth column than the seventh at 6 × 1.88 = 11.28. Y 1000 is row
            // 6, which mode 1 numbers from index 18, so the sixth column is index 18 + 5 = 23.
            Assert.Equal(23, rpmLoad.GetPoint(9.6, 1000)?.Index);   // left, bottom: (9.4, 1000)
        }
    }
}
