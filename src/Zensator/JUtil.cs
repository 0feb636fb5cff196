using System;
using UnityEngine;

namespace Zensator
{
    public static class JUtil
    {
        /// <summary>
        /// The "stage" parameter of the launch address, or 0 when it is absent or not a number.
        /// </summary>
        public static int GetStageInUrl()
        {
            return int.TryParse(GetParameterInUrl("stage"), out var stage) ? stage : 0;
        }

        /// <summary>
        /// The decoded value of a query parameter of Application.absoluteURL, or null when absent.
        /// </summary>
        public static string GetParameterInUrl(string name)
        {
            var url = Application.absoluteURL;
            if (url.IsEmpty())
            {
                return null;
            }

            var start = url.IndexOf('?');
            if (start < 0)
            {
                return null;
            }

            var query = url.Substring(start + 1);
            var end = query.IndexOf('#');
            if (end >= 0)
            {
                query = query.Substring(0, end);
            }

            foreach (var pair in query.Split('&'))
            {
                var eq = pair.IndexOf('=');
                var key = eq < 0 ? pair : pair.Substring(0, eq);
                if (Uri.UnescapeDataString(key) == name)
                {
                    return eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
                }
            }
            return null;
        }
    }
}
