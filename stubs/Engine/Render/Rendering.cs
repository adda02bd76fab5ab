// Stand-in of Unity's rendering side (renderers, materials, render textures, camera settings, terrain, IMGUI, nav paths): values kept, nothing drawn.
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    // A placeholder asset: Resources.Load makes a blank one that carries its name.
    public class Material : Object
    {
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void SetFloat(string name, float value) => values[name] = value;
        public void SetTexture(string name, Texture value) => values[name] = value;
    }

    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) => floats[name] = value;
    }

    // Data files set "sharedMaterial" (a material resource path); without one the renderer holds a blank material.
    public class Renderer : Component
    {
        [SerializeField] internal Material[] m_Materials = { new Material { name = "Default-Material" } };
        internal MaterialPropertyBlock m_Block;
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

        public void SetPropertyBlock(MaterialPropertyBlock properties) => m_Block = properties;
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
        internal readonly int width, height;
        public bool useMipMap;
        public FilterMode filterMode = FilterMode.Bilinear;
        internal bool created;

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
        }

        public bool Create() => created = true;
        public void Release() => created = false;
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
        internal readonly List<(CameraEvent, CommandBuffer)> commandBuffers = new List<(CameraEvent, CommandBuffer)>();

        public void AddCommandBuffer(CameraEvent evt, CommandBuffer buffer) => commandBuffers.Add((evt, buffer));
        public void RemoveCommandBuffer(CameraEvent evt, CommandBuffer buffer) => commandBuffers.Remove((evt, buffer));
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
        internal BuiltinRenderTextureType type;
        public static implicit operator RenderTargetIdentifier(BuiltinRenderTextureType type) => new RenderTargetIdentifier { type = type };
    }

    public class CommandBuffer
    {
        public string name = "";
        internal readonly List<(Texture, RenderTargetIdentifier)> blits = new List<(Texture, RenderTargetIdentifier)>();
        public void Blit(Texture source, RenderTargetIdentifier dest) => blits.Add((source, dest));
    }
}

namespace UnityEngine.AI
{
    public class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];
    }
}
