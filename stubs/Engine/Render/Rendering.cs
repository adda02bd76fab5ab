// Stand-in of Unity's rendering side (renderers, materials, render textures, camera settings, terrain, IMGUI, nav paths): values kept, nothing drawn.
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    // A placeholder asset: Resources.Load makes a blank one that carries its name.
    public class Material : Object
    {
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();
        /// <summary>
        /// The value is dropped rather than stored as Unity's Material.SetFloat does, so only
        /// textures set through SetTexture reach the copy made by Renderer.material.
        /// </summary>
        public void SetFloat(string name, float value) { }
        public void SetTexture(string name, Texture value) => values[name] = value;
    }

    public class MaterialPropertyBlock
    {
        public void SetFloat(string name, float value) { }
    }

    // Data files set "sharedMaterial" (a material resource path); without one the renderer holds a blank material.
    public class Renderer : Component
    {
        [SerializeField] internal Material[] m_Materials = { new Material { name = "Default-Material" } };
        bool instanced;

        public Material sharedMaterial { get => m_Materials.Length > 0 ? m_Materials[0] : null; set => m_Materials = new[] { value }; }
        public Material[] sharedMaterials { get => m_Materials; set => m_Materials = value; }

        // The first read gives the renderer its own copy of its material, as Unity does.
        public Material material
        {
            get
            {
                if (!instanced)
                {
                    instanced = true;
                    var copy = new Material { name = sharedMaterial?.name + " (Instance)" };
                    if (sharedMaterial != null) foreach (var v in sharedMaterial.values) copy.values[v.Key] = v.Value;
                    sharedMaterial = copy;
                }
                return sharedMaterial;
            }
        }

        /// <summary>
        /// The block is ignored here, whereas Unity applies its property values when drawing this
        /// renderer.
        /// </summary>
        public void SetPropertyBlock(MaterialPropertyBlock properties) { }
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
    }

    public class LODGroup : Component
    {
        public bool enabled = true;
    }

    public class ParticleSystem : Component
    {
    }

    public enum RenderTextureFormat { ARGB32 }

    public enum FilterMode { Point, Bilinear, Trilinear }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class RenderTexture : Texture
    {
        public bool useMipMap;
        public FilterMode filterMode = FilterMode.Bilinear;

        /// <summary>
        /// Width, height, depth and format are all ignored here, unlike Unity, which keeps them on
        /// the texture.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
        }

        public bool Create() => true;
        public void Release() { }
    }

    public partial class Camera
    {
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public bool useOcclusionCulling = true;
        public bool allowHDR = true;
        public bool allowMSAA = true;
        public bool allowDynamicResolution;
        public RenderTexture targetTexture;

        /// <summary>
        /// Unity would run the buffer at the given camera event; here it is neither stored nor run.
        /// </summary>
        public void AddCommandBuffer(CameraEvent evt, CommandBuffer buffer) { }
        public void RemoveCommandBuffer(CameraEvent evt, CommandBuffer buffer) { }
    }

    // A placeholder asset: a blank one has no trees.
    public class TerrainData : Object
    {
        public TreePrototype[] treePrototypes = new TreePrototype[0];
        public TreeInstance[] treeInstances = new TreeInstance[0];
        public Vector3 size;
    }

    public class TreePrototype
    {
        public GameObject prefab;
    }

    public struct TreeInstance
    {
        public Vector3 position;
        public float rotation;
        public int prototypeIndex;
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public float fixedWidth, fixedHeight;
    }

    // OnGUI is not called here; a label shows nothing.
    public static class GUILayout
    {
        public static void Label(string text, GUIStyle style)
        {
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum CameraEvent { BeforeImageEffects }

    public enum BuiltinRenderTextureType { CameraTarget }

    public struct RenderTargetIdentifier
    {
        public static implicit operator RenderTargetIdentifier(BuiltinRenderTextureType type) => default;
    }

    public class CommandBuffer
    {
        public string name = "";
        public void Blit(Texture source, RenderTargetIdentifier dest) { }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];
    }
}
