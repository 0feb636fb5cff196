using UnityEngine;

namespace Zensator
{
    public enum eLogColor
    {
        CLEAR,
        RED,
        GREEN,
        BLUE,
        YELLOW,
    }

    /// <summary>
    /// Writes to the engine's log.
    /// </summary>
    public static class JLogger
    {
        public static void Write(string text)
        {
            Debug.Log(text);
        }

        public static void WriteError(string text)
        {
            Debug.LogError(text);
        }

        /// <summary>
        /// CLEAR writes the text as it is; other colors wrap it in a rich-text color tag.
        /// </summary>
        public static void ColorWrite(eLogColor color, string text)
        {
            if (color == eLogColor.CLEAR)
            {
                Debug.Log(text);
            }
            else
            {
                Debug.Log($"<color={color.ToString().ToLowerInvariant()}>{text}</color>");
            }
        }
    }
}
