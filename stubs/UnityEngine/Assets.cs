// Stand-in for Unity's asset types (not Unity's code): Sprite, Texture, Texture2D, Material, Shader, AudioClip, TextAsset as blank data holders.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        [SerializeField] private int m_Width = 100;
        [SerializeField] private int m_Height = 100;

        protected Texture()
        {
        }

        public virtual int width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        public virtual int height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }
    }

    public class Texture2D : Texture
    {
        private Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>A blank sprite: a 100x100 texture, pivot at the centre (in pixels, as Unity gives it).</summary>
    public sealed class Sprite : Object
    {
        [SerializeField] private Texture2D m_Texture = new Texture2D(100, 100);

        private Sprite()
        {
        }

        public Texture2D texture => m_Texture;
        public Rect rect => new Rect(0f, 0f, m_Texture.width, m_Texture.height);
        public Rect textureRect => rect;
        public Vector2 pivot => new Vector2(m_Texture.width / 2f, m_Texture.height / 2f);
    }

    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        private Shader()
        {
        }

        /// <summary>
        /// Any name gives a shader here, created on first use and reused afterwards; Unity's
        /// Shader.Find returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            if (!found.TryGetValue(name, out Shader shader) || shader == null)
                found[name] = shader = new Shader { name = name };
            return shader;
        }
    }

    public class Material : Object
    {
        [SerializeField] private Shader m_Shader;
        private readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        private Material()
        {
        }

        public Material(Shader shader)
        {
            m_Shader = shader;
            name = shader == null ? "" : shader.name;
        }

        public Material(Material source)
        {
            m_Shader = source.m_Shader;
            name = source.name;
            foreach (KeyValuePair<string, int> p in source.ints)
                ints[p.Key] = p.Value;
        }

        public Shader shader => m_Shader;

        /// <summary>
        /// The value is dropped in this stub; Unity's Material stores it as a shader property on
        /// the material.
        /// </summary>
        public void SetFloat(string name, float value)
        {
        }

        public void SetInt(string name, int value)
        {
            ints[name] = value;
        }

        public int GetInt(string name)
        {
            return ints.TryGetValue(name, out int v) ? v : 0;
        }
    }

    public sealed class AudioClip : Object
    {
        private AudioClip()
        {
        }

        /// <summary>
        /// Always 0 in this stub; Unity gives the clip's length in seconds.
        /// </summary>
        public float length => 0f;
    }

    public class TextAsset : Object
    {
        [SerializeField] private string m_Text = "";

        public TextAsset()
        {
        }

        public TextAsset(string text)
        {
            m_Text = text ?? "";
        }

        public string text => m_Text;
    }
}
