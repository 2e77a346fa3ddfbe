using System.ComponentModel;

namespace TuningLibrary.BL.Models
{
    /// <summary>
    /// Base of the models that views bind to.
    /// </summary>
    public abstract class ObservableModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
