/*
 * Lookless selection pin whose visuals come entirely from the default style keyed by its type.
 */
using System.Windows;
using System.Windows.Controls;

namespace MediaScene.Lite.Views.UiElements
{
    public class SelectionPin:Control
    {
        static SelectionPin()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SelectionPin), new FrameworkPropertyMetadata(typeof(SelectionPin)));
        }
    }
}
