using System;

namespace Zensator
{
    /// <summary>
    /// Base of data exchanged with the server.
    /// </summary>
    [Serializable]
    public class JNetData
    {
    }
}
