/*
 * Observable collection of DataPoint3D items, built on the Infragistics extended collection. Its
 * constructor calls BeginUpdate and then EndUpdate with no changes between the two calls.
 */
using System.Windows.Media.Media3D;
using Infragistics.Collections;

namespace TuningLibrary.BL.Entities.MatrixData
{
    public class DataShape3D : ObservableCollectionExtended<DataPoint3D>
    {
        public DataShape3D()
        {
            BeginUpdate();
            EndUpdate();
        }//eoc
    }
}
