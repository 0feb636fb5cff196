/*
 * Turns a string into an array of T by converting each piece Split yields for the '#' separator
 * with ValueConverter; null or empty input gives null.
 */
using System;
using System.Linq;

namespace FlexFramework.Excel
{
    public sealed class ArrayConverter<T> : CustomConverter<T[]>
    {
        public override T[] Convert(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return null;
            }
            return Split(input, '#').Select(p => ValueConverter.Convert<T>(p)).ToArray();
        }
    }
}
