// Stand-in for Dymbrary.Extensions of the maker's library: the extension methods the player calls.
// IsPastBoundaryNoTolerance reads its vector as the growth of the element beyond its own box when
// it opens, in the element's coordinates: to the right when X is positive (to the left when
// negative), down when Y is positive (up when negative). PoiView hands it (2 × width, −2.5 × height):
// opened, a POI takes three times its box's width and 3.5 times its height, up and to the right.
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
        /// Whether the element, grown by <paramref name="growth"/>, passes the container's bounds;
        /// the correction is by how much it does, in the element's coordinates (a container turned
        /// round turns it back), to subtract from its offset.
        /// </summary>
        public static bool IsPastBoundaryNoTolerance(this FrameworkElement element, FrameworkElement container, out Vector correction, Vector growth)
        {
            var grown = new Rect(System.Math.Min(0, growth.X), System.Math.Min(0, growth.Y),
                element.ActualWidth + System.Math.Abs(growth.X), element.ActualHeight + System.Math.Abs(growth.Y));
            var bounds = element.TransformToVisual(container).TransformBounds(grown);
            var past = new Point(Past(bounds.Left, bounds.Right, container.ActualWidth), Past(bounds.Top, bounds.Bottom, container.ActualHeight));
            var back = container.TransformToVisual(element);
            correction = back.Transform(past) - back.Transform(new Point(0, 0));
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
