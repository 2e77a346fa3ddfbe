// Stand-in for the event arguments of Infragistics' XamDataGrid
// (Infragistics.Windows.DataPresenter.Events), which is not served on NuGet.
using System;

namespace Infragistics.Windows.DataPresenter.Events
{
    public class EditModeEndingEventArgs : EventArgs
    {
        public EditModeEndingEventArgs(Cell cell)
        {
            this.Cell = cell;
        }

        public Cell Cell { get; private set; }
        public bool Cancel { get; set; }
    }

    public class EditModeEndedEventArgs : EventArgs
    {
        public EditModeEndedEventArgs(Cell cell)
        {
            this.Cell = cell;
        }

        public Cell Cell { get; private set; }
    }

    public class SelectedItemsChangedEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }
}
