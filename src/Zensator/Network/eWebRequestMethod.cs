/*
 * Names the five HTTP methods that JWebClient has calls for.
 */
namespace Zensator.Network
{
    public enum eWebRequestMethod
    {
        Get,
        Post,
        Put,
        Patch,
        Delete,
    }
}
