// Stand-in for the Unity engine: UnityEngine.UI graphics (Graphic, Text, Image), plain data without layout.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        // Set by the host: where the graphic lies on the screen, in pixels. Empty (never hit) by default.
        public Rect screenRect;

        public virtual Color color
        {
            set { }
        }

        public virtual bool raycastTarget
        {
            get { return true; }
        }
    }

    public class Text : Graphic
    {
        private string m_Text = "";
        private int m_FontSize = 14;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }
    }

    public class Image : Graphic
    {
        private Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }
    }
}
