// Stand-in for Dymbrary.Extensions of the maker's library: the extension methods the player calls.
using System.Windows;

namespace Dymbrary.Extensions
{
    public static class Extensions
    {
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// Whether the element, grown by <paramref name="growth"/> (to the right and down when
        /// positive, to the left and up when negative), passes the container's bounds; the
        /// correction is by how much it does, to subtract from its offset.
        /// </summary>
        public static bool IsPastBoundaryNoTolerance(this FrameworkElement element, FrameworkElement container, out Vector correction, Vector growth)
        {
            var topLeft = element.TranslatePoint(new Point(0, 0), container);
            correction = new Vector(
                Past(topLeft.X + System.Math.Min(0, growth.X), topLeft.X + element.ActualWidth + System.Math.Max(0, growth.X), container.ActualWidth),
                Past(topLeft.Y + System.Math.Min(0, growth.Y), topLeft.Y + element.ActualHeight + System.Math.Max(0, growth.Y), container.ActualHeight));
            return correction != new Vector(0, 0);
        }

        private static double Past(double start, double end, double size)
        {
            if (end > size)
                return end - size;
            return start < 0 ? start : 0;
        }
    }
}
