/*
 * Lookless arrow control; its visuals come entirely from the default style keyed by its type.
 */
using System.Windows;
using System.Windows.Controls;

namespace MediaScene.Lite.Views.UiElements
{
    public class ArrowButton:Control
    {
        static ArrowButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ArrowButton), new FrameworkPropertyMetadata(typeof(ArrowButton)));
        }
    }
}
