// A stand-in for the Unity engine: textures, materials, renderers and compute shaders. Nothing is drawn here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class RenderTexture : Texture
    {
        public int width, height;
        public bool enableRandomWrite;
        bool created;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        public bool Create() => created = true;
        public bool IsCreated() => created;
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;

        public Material(Shader shader)
        {
            this.shader = shader;
        }
    }

    public class Renderer : Component
    {
        public Material material;
    }

    // A renderer's: it is not run here. It knows its kernels from the asset's #pragma kernel lines,
    // keeps what is set on it and records each Dispatch, for the host to read.
    public class ComputeShader : Object
    {
        public readonly List<string> kernels;
        public readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public readonly List<(int kernel, int x, int y, int z)> dispatches = new List<(int, int, int, int)>();

        public ComputeShader(string source)
        {
            kernels = source.Split('\n')
                .Select(line => line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
                .Where(words => words.Length > 2 && words[0] == "#pragma" && words[1] == "kernel")
                .Select(words => words[2])
                .ToList();
        }

        public int FindKernel(string name)
        {
            int index = kernels.IndexOf(name);
            return index >= 0 ? index : throw new ArgumentException($"Kernel '{name}' not found.");
        }

        public void SetTexture(int kernelIndex, string name, Texture texture) => textures[name] = texture;
        public void SetFloat(string name, float val) => floats[name] = val;
        public void Dispatch(int kernelIndex, int threadGroupsX, int threadGroupsY, int threadGroupsZ) =>
            dispatches.Add((kernelIndex, threadGroupsX, threadGroupsY, threadGroupsZ));
    }
}
