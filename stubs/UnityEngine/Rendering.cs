// Stand-in for the Unity engine, not the engine: cameras, the display, textures, materials and
// renderers as plain data. Nothing is drawn; the renderer is not rebuilt.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Fixed at 1920 by 1080 in this stub, whereas Unity reports the display's native resolution.
    /// </summary>
    public class Display
    {
        public static Display main = new Display();
        public int systemWidth = 1920, systemHeight = 1080;
    }

    public class Camera : Component
    {
        public float fieldOfView = 60f;
        public RenderTexture targetTexture;

        public static Camera main => Host.All<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));

        /// <summary>A perspective ray through a pixel of the display, origin at the bottom left.</summary>
        public Ray ScreenPointToRay(Vector3 pixel)
        {
            float width = Display.main.systemWidth, height = Display.main.systemHeight;
            float tan = MathF.Tan(fieldOfView * MathF.PI / 360f);
            var view = new Vector3((pixel.x / width * 2 - 1) * tan * width / height, (pixel.y / height * 2 - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * view);
        }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        /// <summary>
        /// Does nothing in this stub, whereas Unity's Release frees the texture's hardware
        /// resources.
        /// </summary>
        public void Release() { }
    }

    public class Material : Object
    {
        private readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        public Texture mainTexture;
        public void SetFloat(int nameID, float value) => floats[nameID] = value;
        public float GetFloat(int nameID) => floats.GetValueOrDefault(nameID);
    }

    public static class Shader
    {
        private static readonly List<string> names = new List<string>();

        public static int PropertyToID(string name)
        {
            if (!names.Contains(name)) names.Add(name);
            return names.IndexOf(name);
        }
    }

    public class Renderer : Component
    {
        public Material[] materials = { new Material() };
        public Material material => materials[0];
    }

    public class MeshRenderer : Renderer { }
}
