// Stand-in for Dymbrary.UiElements.DataLists.LoopingListBox of the maker's library: a list box
// that slides its items sideways, round and round.
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Dymbrary.UiElements.DataLists
{
    public class LoopingListBox : ListBox
    {
        private readonly TranslateTransform _translate = new TranslateTransform();

        public LoopingListBox()
        {
            RenderTransform = _translate;
        }

        /// <summary>Slides through <paramref name="itemCount"/> items laid side by side in the given seconds.</summary>
        public void Translate(int itemCount, double seconds, RepeatBehavior repeatBehavior)
        {
            var distance = itemCount > 1 ? ActualWidth * (itemCount - 1) / itemCount : 0;
            _translate.BeginAnimation(TranslateTransform.XProperty,
                new DoubleAnimation(0, -distance, TimeSpan.FromSeconds(seconds)) { RepeatBehavior = repeatBehavior });
        }

        public void StopTranslate()
        {
            _translate.BeginAnimation(TranslateTransform.XProperty, null);
        }
    }
}
