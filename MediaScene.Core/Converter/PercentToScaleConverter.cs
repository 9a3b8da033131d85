/*
 * Turns an integer percentage into a WPF scale factor. It can be used through the static Instance
 * or written inline in XAML, where the markup extension hands back the instance that XAML itself
 * created.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace MediaScene.Core.Converter
{
    /// <summary>
    /// A shared Instance that is also a markup extension, so XAML can use it inline without a
    /// resource declaration.
    /// </summary>
    public class PercentToScaleConverter : MarkupExtension, IValueConverter
    {
        #region Singleton

        private static readonly PercentToScaleConverter _instance = new PercentToScaleConverter();

        public static PercentToScaleConverter Instance
        {
            get { return _instance; }
        }

        public PercentToScaleConverter()
        {
        }

        #endregion

        #region MarkupExtension
        /// <summary>
        /// XAML calls this on the object built from the public constructor, so each inline use
        /// binds to that object and not to the static Instance.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
        #endregion

        #region IValueConverter

        /// <summary>
        /// Only a boxed Int32 is scaled, as 1 plus value divided by 100: 25 gives 1.25 and -50
        /// gives 0.5. Null, a double or any other type gives the boxed integer 1, not a double.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter,
                              CultureInfo culture)
        {
            if (value != null && value is Int32)
            {
                Console.WriteLine("zoom " + (1 + (System.Convert.ToDouble(value) / 100)));
                return 1 + (System.Convert.ToDouble(value) / 100);
            }
            return 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  CultureInfo culture)
        {
            return this;
        }

        #endregion
    }
}
