/*
 * Holds one x/y chart point with an optional integer index. It raises PropertyChanged, carrying
 * the property's name, when X, Y or Index is set to a value different from its current one. The
 * public _X, _Y and _Index properties hold the actual values, and writing them directly changes a
 * value without raising any event.
 */
using System.ComponentModel;

namespace TuningLibrary.BL.Entities.ChartData
{
    public class ChartDataPoint : INotifyPropertyChanged
    {

        public ChartDataPoint()
        {

        }

        /// <summary>
        /// Both constructors assign through the notifying setters. No handler can be subscribed yet
        /// at that point, so construction raises no event.
        /// </summary>
        public ChartDataPoint(double x, double y)
        {
            this.X = x;
            this.Y = y;
        }

        public ChartDataPoint(double x, double y, int index)
        {
            this.X = x;
            this.Y = y;
            this.Index = index;
        }

        public double _X { get; set; }
        public double X
        {
            get { return this._X; }
            set
            {
                // Setting the current value again is silent. For example, with X at 2.5, setting
                // 2.5 does nothing, while setting 3.0 stores it and raises "X".
                if (this.X != value)
                {
                    this._X = value;
                    this.NotifyPropertyChanged("X");
                }
            }
        }

        public double _Y { get; set; }
        public double Y
        {
            get { return this._Y; }
            set
            {
                if (this.Y != value)
                {
                    this._Y = value;
                    this.NotifyPropertyChanged("Y");
                }
            }
        }

        public int _Index { get; set; }
        public int Index
        {
            get { return this._Index; }
            set
            {
                if (this.Index != value)
                {
                    this._Index = value;
                    this.NotifyPropertyChanged("Index");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// When nothing is subscribed, the handler is null and a change only stores the value.
        /// </summary>
        private void NotifyPropertyChanged(string info)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
