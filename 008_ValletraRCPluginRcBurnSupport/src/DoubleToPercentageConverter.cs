/*
 * Turns a double on a 0–100 scale into a whole-number percent string: 42.6 becomes 0.426 and, with
 * P0, is shown rounded to 43 percent. It uses the thread's current culture, not the culture
 * argument. Non-double values give an empty string, and ConvertBack throws.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Valletra.RCPlugin.RcBurnSupport
{
   public class DoubleToPercentageConverter : IValueConverter
   {
      #region IValueConverter Members

      public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
         if (value is double)
         {
            return string.Format("{0:P0}", (double)value / 100.0);
         }
         return string.Empty;
      }

      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      {
         throw new Exception("ConvertBack should never be called.");
      }

      #endregion IValueConverter Members
   }
}
