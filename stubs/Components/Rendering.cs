// Stand-in for Unity's rendering components and assets (UnityEngine.Renderer, MeshRenderer,
// Material, Texture, RenderTexture, Sprite). It renders nothing: it only keeps what the scripts
// tell it (materials, colours, enabled flags, texture sizes) so they can be read back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private bool isEnabled = true;
        private Material shared;
        // True once this renderer made (or was given by a read of `material`) its own instance.
        private bool ownsMaterial;

        // Whether the object is drawn. Kept only.
        public bool enabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }

        // The material as assigned, shared with whatever else uses it.
        public Material sharedMaterial
        {
            get { return shared; }
            set
            {
                shared = value;
                ownsMaterial = false;
            }
        }

        // Like Unity: the first read gives this renderer its own copy of the shared material
        // (named "<name> (Instance)") and keeps using that copy; changing it leaves the shared
        // material and other renderers untouched. A renderer with no material gets a blank one.
        public Material material
        {
            get
            {
                if (shared == null)
                {
                    shared = new Material("Default-Material");
                    ownsMaterial = true;
                }
                else if (!ownsMaterial)
                {
                    Material copy = new Material(shared);
                    copy.name = shared.name + " (Instance)";
                    shared = copy;
                    ownsMaterial = true;
                }
                return shared;
            }
            set
            {
                shared = value;
                ownsMaterial = false;
            }
        }

        // A clone never shares its own material instance with the original.
        internal override void AfterClone()
        {
            base.AfterClone();
            if (ownsMaterial && shared != null)
            {
                Material copy = new Material(shared);
                copy.name = shared.name;
                shared = copy;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        private Dictionary<string, Color> colors = new Dictionary<string, Color>();

        // A blank material (the host's placeholder for missing art): white "_Color".
        public Material(string name)
        {
            this.name = name;
            colors["_Color"] = new Color(1f, 1f, 1f, 1f);
        }

        // Unity's copy constructor: same name and the same property values.
        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
        }

        // The main colour, the "_Color" property.
        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        // A colour property as last set; one never set reads as clear (0, 0, 0, 0).
        public Color GetColor(string name)
        {
            Color c;
            return colors.TryGetValue(name, out c) ? c : new Color(0f, 0f, 0f, 0f);
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        // Object.Instantiate(material) gives a copy with its own property values.
        internal override void AfterClone()
        {
            base.AfterClone();
            colors = new Dictionary<string, Color>(colors);
        }
    }

    public class Texture : Object
    {
        private int textureWidth;
        private int textureHeight;

        public Texture()
        {
        }

        // A blank placeholder texture of the given name.
        public Texture(string name)
        {
            this.name = name;
        }

        public virtual int width
        {
            get { return textureWidth; }
            set { textureWidth = value; }
        }

        public virtual int height
        {
            get { return textureHeight; }
            set { textureHeight = value; }
        }
    }

    public class RenderTexture : Texture
    {
        private int depthBits;

        // As the scripts call it: a render target of width x height pixels with a depth buffer of
        // `depth` bits (0, 16, 24 or 32). Nothing is allocated.
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            depthBits = depth;
        }

        public int depth
        {
            get { return depthBits; }
            set { depthBits = value; }
        }
    }

    public class Sprite : Object
    {
        public Sprite()
        {
        }

        // A blank placeholder sprite of the given name.
        public Sprite(string name)
        {
            this.name = name;
        }
    }
}
