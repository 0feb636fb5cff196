// Stand-in for the Unity engine: UnityEngine.Networking.IMultipartFormSection and MultipartFormDataSection.
using System.Text;

namespace UnityEngine.Networking
{
    public interface IMultipartFormSection
    {
        string sectionName { get; }

        byte[] sectionData { get; }

        string contentType { get; }
    }

    public class MultipartFormDataSection : IMultipartFormSection
    {
        private readonly string m_Name;
        private readonly byte[] m_Data;

        public MultipartFormDataSection(string name, string data)
        {
            m_Name = name;
            m_Data = Encoding.UTF8.GetBytes(data ?? "");
        }

        public string sectionName
        {
            get { return m_Name; }
        }

        public byte[] sectionData
        {
            get { return m_Data; }
        }

        public string contentType
        {
            get { return "text/plain; charset=utf-8"; }
        }
    }
}
