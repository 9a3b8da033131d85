// Stand-in for Dymbrary.Utils.UI of the maker's library: animates a translation.
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Dymbrary.Utils
{
    public static class UI
    {
        /// <summary>Moves <paramref name="target"/> to the offset of <paramref name="to"/> in the given seconds, then calls <paramref name="completed"/>.</summary>
        public static void AnimateTranslation(TranslateTransform target, TranslateTransform to, double seconds, IEasingFunction easing, FrameworkElement owner, Action completed)
        {
            var duration = TimeSpan.FromSeconds(seconds);
            var x = new DoubleAnimation(to.X, duration) { EasingFunction = easing, FillBehavior = FillBehavior.Stop };
            var y = new DoubleAnimation(to.Y, duration) { EasingFunction = easing, FillBehavior = FillBehavior.Stop };
            x.Completed += (sender, args) => completed?.Invoke();
            target.BeginAnimation(TranslateTransform.XProperty, x);
            target.BeginAnimation(TranslateTransform.YProperty, y);
        }
    }
}
