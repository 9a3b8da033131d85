// Stand-in for Dymbrary.ViewModels.BaseViewModel of the maker's library: change notification.
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Dymbrary.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
