// Stand-in for the Unity engine: UnityEngine renderers (Renderer, MeshRenderer, SkinnedMeshRenderer, SpriteRenderer, SpriteMask).
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material m_SharedMaterial;

        // The copy made for this renderer by the material getter; a clone makes its own.
        [NonSerialized] private Material m_Instance;

        public Material sharedMaterial
        {
            get { return m_SharedMaterial; }
            set
            {
                m_SharedMaterial = value;
                m_Instance = null;
            }
        }

        // As in Unity: the first read copies the shared material for this renderer and uses the copy from then on.
        public Material material
        {
            get
            {
                if (m_SharedMaterial == null)
                {
                    return null;
                }
                if (!ReferenceEquals(m_Instance, m_SharedMaterial))
                {
                    m_Instance = new Material(m_SharedMaterial);
                    m_Instance.name = m_SharedMaterial.name + " (Instance)";
                    m_SharedMaterial = m_Instance;
                }
                return m_Instance;
            }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        private Color m_Color = Color.white;

        public Sprite sprite
        {
            set { }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    public class SpriteMask : Renderer
    {
        public Sprite sprite
        {
            set { }
        }
    }
}
