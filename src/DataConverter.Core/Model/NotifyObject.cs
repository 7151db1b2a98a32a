/*
 * Base class for bindable settings. Property setters call OnPropertyChanged, which takes the
 * property name from the caller and raises PropertyChanged only when there are subscribers.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DataConverter.Core.Model
{
    /// <summary>
    /// 属性变更通知，供界面绑定
    /// </summary>
    public abstract class NotifyObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
