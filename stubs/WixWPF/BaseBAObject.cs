// Stand-in of the WixWPF library, written from what this project calls.
using System.ComponentModel;

namespace WixWPF
{
    /// <summary>
    /// Base of the view models: raises PropertyChanged for the names it is given.
    /// </summary>
    public class BaseBAObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected void OnPropertiesChanged(params string[] propertyNames)
        {
            foreach (string propertyName in propertyNames)
            {
                this.OnPropertyChanged(propertyName);
            }
        }
    }
}
