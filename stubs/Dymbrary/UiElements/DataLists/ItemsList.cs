// Stand-in for Dymbrary.UiElements.DataLists.ItemsList of the maker's library: a plain list of items.
using System.Windows.Controls;

namespace Dymbrary.UiElements.DataLists
{
    public class ItemsList : ListBox
    {
    }
}
