using System.Collections.Generic;
using System.Linq;

namespace TuningLibrary.BL.Entities.MatrixData
{
    /// <summary>
    /// The plot points of a map, with the lookups MatrixDataContainer draws its overlays from. The
    /// List methods return copies, so lifting them in Z leaves the surface's own points as they are.
    /// </summary>
    public class DataCollection : DataShape3D
    {
        public void Update(int index, double z)
        {
            DataPoint3D point = this.FirstOrDefault(p => p.Index == index);
            if (point != null)
            {
                point.Z = z;
            }
        }

        public void Update(List<DataPoint3D> newPoints)
        {
            foreach (DataPoint3D point in newPoints)
            {
                this.Update(point.Index, point.Z);
            }
        }

        public List<DataPoint3D> ListXIndexPoints(double min, double max)
        {
            return this.Where(p => p.X >= min && p.X <= max).Select(Copy).ToList();
        }

        public List<DataPoint3D> ListYIndexPoints(double min, double max)
        {
            return this.Where(p => p.Y >= min && p.Y <= max).Select(Copy).ToList();
        }

        public List<DataPoint3D> ListSelectedPoints(List<int> indexes)
        {
            return this.Where(p => indexes.Contains(p.Index)).Select(Copy).ToList();
        }

        public void SetPoints(List<DataPoint3D> points)
        {
            this.Clear();
            points.ForEach(this.Add);
        }

        private static DataPoint3D Copy(DataPoint3D point)
        {
            return new DataPoint3D(point.X, point.Y, point.Z, point.Index);
        }
    }
}
