// Stand-in for Unity's Renderer, MeshRenderer and Material: holders of what the code sets (nothing is
// drawn). As in Unity, reading material (or materials) gives the renderer its own copy of what it was
// given (a blank material if none) on first use. A material holds its shader properties by name; "_Color"
// (color, white at first) and "_MainTex" (mainTexture) are always there.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private MaterialSet _Set;

        public bool enabled { get; set; } = true;

        /// <summary>This renderer's own copy of its first material, made on first use.</summary>
        public Material material
        {
            get
            {
                MaterialSet set = Set();
                if (set.materials.Length == 0)
                {
                    set.materials = new Material[] { new Material() };
                    set.instanced[0] = true;
                }
                else if (!set.instanced[0])
                {
                    set.materials[0] = set.materials[0] == null ? new Material() : new Material(set.materials[0]);
                    set.instanced[0] = true;
                }
                return set.materials[0];
            }
            set
            {
                MaterialSet set = Set();
                if (set.materials.Length == 0)
                {
                    set.materials = new Material[1];
                }
                set.materials[0] = value;
                set.instanced[0] = true;
            }
        }

        /// <summary>This renderer's own copies of its materials, made on first use.</summary>
        public Material[] materials
        {
            get
            {
                _ = material;
                MaterialSet set = Set();
                for (int i = 1; i < set.materials.Length; i++)
                {
                    if (!set.instanced[i] && set.materials[i] != null)
                    {
                        set.materials[i] = new Material(set.materials[i]);
                    }
                    set.instanced[i] = true;
                }
                return (Material[])set.materials.Clone();
            }
            set
            {
                MaterialSet set = Set();
                set.materials = value == null ? new Material[0] : (Material[])value.Clone();
                for (int i = 0; i < set.materials.Length; i++)
                {
                    set.instanced[i] = true;
                }
            }
        }

        /// <summary>
        /// The materials belong to this renderer; a copy made by Instantiate starts from the same
        /// materials and makes its own copies on first use.
        /// </summary>
        private MaterialSet Set()
        {
            if (_Set == null || _Set.owner != this)
            {
                MaterialSet set = new MaterialSet(this);
                if (_Set != null)
                {
                    set.materials = (Material[])_Set.materials.Clone();
                }
                _Set = set;
            }
            return _Set;
        }

        private sealed class MaterialSet
        {
            internal readonly Renderer owner;
            private Material[] _Materials = new Material[0];

            internal MaterialSet(Renderer owner)
            {
                this.owner = owner;
            }

            internal Material[] materials
            {
                get { return _Materials; }
                set
                {
                    _Materials = value;
                    instanced = new bool[value.Length];
                }
            }

            internal bool[] instanced { get; private set; } = new bool[0];
        }
    }

    public sealed class MeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        private const string ColorProperty = "_Color";
        private const string TextureProperty = "_MainTex";

        private readonly Dictionary<string, object> _Properties = new Dictionary<string, object>();

        public Material()
        {
            _Properties[ColorProperty] = Color.white;
            _Properties[TextureProperty] = null;
        }

        internal Material(Material source)
        {
            _Properties = new Dictionary<string, object>(source._Properties);
            name = source.name;
        }

        public Color color
        {
            get { return _Properties[ColorProperty] is Color c ? c : Color.white; }
            set { SetColor(ColorProperty, value); }
        }

        public Texture mainTexture
        {
            get { return _Properties[TextureProperty] as Texture; }
            set { _Properties[TextureProperty] = value; }
        }

        public void SetColor(string propertyName, Color color)
        {
            _Properties[propertyName] = color;
        }

        public void SetFloat(string propertyName, float value)
        {
            _Properties[propertyName] = value;
        }

        /// <summary>Kept as the texture property's "_Offset" entry, beside the texture itself.</summary>
        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            _Properties[propertyName + "_Offset"] = offset;
            if (!_Properties.ContainsKey(propertyName))
            {
                _Properties[propertyName] = null;
            }
        }

        /// <summary>True for "_Color", "_MainTex" and every property set on this material.</summary>
        public bool HasProperty(string propertyName)
        {
            return propertyName != null && _Properties.ContainsKey(propertyName);
        }
    }
}
