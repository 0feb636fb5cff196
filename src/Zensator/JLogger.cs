using UnityEngine;

namespace Zensator
{
    public enum eLogColor
    {
        CLEAR,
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
        /// CLEAR writes the text as it is.
        /// </summary>
        public static void ColorWrite(eLogColor color, string text)
        {
            Debug.Log(text);
        }
    }
}
