// Replaces FlexFramework.Excel's ValueConverter: converts a cell's text to a number, string, bool or enum.
using System;
using System.Globalization;

namespace FlexFramework.Excel
{
    public static class ValueConverter
    {
        public static T Convert<T>(string input)
        {
            return (T)Convert(typeof(T), input);
        }

        public static object Convert(Type type, string input)
        {
            if (type == typeof(string))
            {
                return input;
            }
            if (input == null)
            {
                throw new FormatException("Cannot convert null to " + type.Name);
            }
            CultureInfo inv = CultureInfo.InvariantCulture;
            string text = input.Trim();
            if (type == typeof(int))
            {
                return int.Parse(text, NumberStyles.Integer, inv);
            }
            if (type == typeof(long))
            {
                return long.Parse(text, NumberStyles.Integer, inv);
            }
            if (type == typeof(float))
            {
                return float.Parse(text, NumberStyles.Float, inv);
            }
            if (type == typeof(double))
            {
                return double.Parse(text, NumberStyles.Float, inv);
            }
            if (type == typeof(decimal))
            {
                return decimal.Parse(text, NumberStyles.Float, inv);
            }
            if (type == typeof(bool))
            {
                string lower = text.ToLowerInvariant();
                if (lower == "true" || lower == "1")
                {
                    return true;
                }
                if (lower == "false" || lower == "0")
                {
                    return false;
                }
                throw new FormatException("Cannot convert '" + input + "' to Boolean");
            }
            if (type.IsEnum)
            {
                object value;
                if (text.Length > 0 && Enum.TryParse(type, text, true, out value))
                {
                    return value;
                }
                throw new FormatException("Cannot convert '" + input + "' to " + type.Name);
            }
            throw new NotSupportedException("No conversion to " + type.Name);
        }
    }
}
