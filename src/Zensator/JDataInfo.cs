using System;

namespace Zensator
{
    /// <summary>
    /// Base of a data table row.
    /// </summary>
    [Serializable]
    public class JDataInfo
    {
    }
}
