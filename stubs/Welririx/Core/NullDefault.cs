// Stand-in for the platform's "null" values (Welririx.Core.NullDefault) and its type conversions
// (Welririx.Core.Converter).
using System;
using System.Globalization;

namespace Welririx.Core
{
    public static class NullDefault
    {
        public const string StringDefault = "";
        public const int IntDefault = 0;
        public const short ShortDefault = 0;
        public const bool BoolDefault = false;
        public const decimal DecimalDefault = 0m;
        public const double DoubleDefault = 0d;
        public static readonly DateTime DateTimeDefault = DateTime.MinValue;
    }

    public static class Converter
    {
        public static int CastToInt(object value)
        {
            if (value == null || value is DBNull) return NullDefault.IntDefault;
            if (value is Enum) return Convert.ToInt32(value);
            int result;
            if (value is string)
                return int.TryParse((string)value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : NullDefault.IntDefault;
            try
            {
                return Convert.ToInt32(value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return NullDefault.IntDefault;
            }
        }

        public static string CastToString(object value)
        {
            if (value == null || value is DBNull) return NullDefault.StringDefault;
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static decimal ConvertToDecimal(object value)
        {
            if (value == null || value is DBNull) return NullDefault.DecimalDefault;
            decimal result;
            if (value is string)
                return decimal.TryParse((string)value, NumberStyles.Number, CultureInfo.InvariantCulture, out result) ? result : NullDefault.DecimalDefault;
            return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        }

        public static bool StringToBoolean(string value)
        {
            if (string.IsNullOrEmpty(value)) return NullDefault.BoolDefault;
            string text = value.Trim().ToUpperInvariant();
            return text == "TRUE" || text == "Y" || text == "YES" || text == "1" || text == "ON";
        }
    }
}
