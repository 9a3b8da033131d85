// Stand-in for Dymbrary.UiElements.BellatixMessageBox of the maker's library: hands on to WPF's MessageBox.
using System.Windows;

namespace Dymbrary.UiElements
{
    public static class BellatixMessageBox
    {
        public static MessageBoxResult Show(string message, string caption = "", MessageBoxButton button = MessageBoxButton.OK)
        {
            return MessageBox.Show(message, caption, button);
        }
    }
}
