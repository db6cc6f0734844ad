/*
 * Lets dependency objects also raise INotifyPropertyChanged events, so plain properties computed
 * from dependency values can notify bindings; with no subscriber, raising does nothing.
 */
using System.ComponentModel;
using System.Windows;

namespace SolraRex.IntervalChart
{
    public class DependencyObjectNotifier : DependencyObject, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
