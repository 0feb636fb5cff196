// Stand-in for the Unity engine: UnityEngine.Networking.IMultipartFormSection.
namespace UnityEngine.Networking
{
    public interface IMultipartFormSection
    {
        string sectionName { get; }

        byte[] sectionData { get; }

        string contentType { get; }
    }
}
