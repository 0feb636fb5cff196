// Replaces FlexFramework.Excel's CustomConverter<T>: the base of converters from a cell's text.
namespace FlexFramework.Excel
{
    public abstract class CustomConverter<T>
    {
        public abstract T Convert(string input);

        protected string[] Split(string input, char separator)
        {
            return input.Split(separator);
        }
    }
}
