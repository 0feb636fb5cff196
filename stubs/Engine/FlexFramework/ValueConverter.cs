// Replaces FlexFramework.Excel's ValueConverter: converts a cell's text to a number, string, bool or enum.
using System;
using System.Globalization;

namespace FlexFramework.Excel
{
    public static class ValueConverter
    {
        public static T Convert<T>(string input)
        {
            Type type = typeof(T);
            if (type == typeof(string))
            {
                return (T)(object)input;
            }
            if (type.IsEnum)
            {
                return (T)Enum.Parse(type, input.Trim(), true);
            }
            return (T)System.Convert.ChangeType(input.Trim(), type, CultureInfo.InvariantCulture);
        }
    }
}
