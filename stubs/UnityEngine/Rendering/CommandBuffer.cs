// Stand-in for the game engine's UnityEngine.Rendering.CommandBuffer: a list of recorded rendering commands that
// Graphics.ExecuteCommandBuffer logs; nothing is drawn (no registry serves the engine).
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public class CommandBuffer : IDisposable
    {
        internal readonly List<string> Commands = new List<string>();

        public string name { get; set; } = "";

        private void Add(string command) { Commands.Add(command); }

        public void Clear() { Commands.Clear(); }
        public void Release() { Commands.Clear(); }
        public void Dispose() { Release(); }

        public void GetTemporaryRT(int nameID, int width, int height, int depthBuffer, FilterMode filter, RenderTextureFormat format)
        {
            Add("GetTemporaryRT " + nameID + " " + width + "x" + height + " " + format);
        }

        public void ReleaseTemporaryRT(int nameID) { Add("ReleaseTemporaryRT " + nameID); }
        public void SetRenderTarget(RenderTargetIdentifier rt) { Add("SetRenderTarget " + rt); }
        /// <summary>
        /// Only the colour is recorded; the clearDepth and clearColor flags are ignored.
        /// </summary>
        public void ClearRenderTarget(bool clearDepth, bool clearColor, Color backgroundColor) { Add("ClearRenderTarget " + backgroundColor); }
        public void SetGlobalFloat(int nameID, float value) { Add("SetGlobalFloat " + nameID + " " + value); }
        public void SetGlobalVector(int nameID, Vector4 value) { Add("SetGlobalVector " + nameID + " " + value); }
        public void SetGlobalTexture(int nameID, RenderTargetIdentifier value) { Add("SetGlobalTexture " + nameID + " " + value); }
        public void SetGlobalMatrixArray(int nameID, Matrix4x4[] values) { Add("SetGlobalMatrixArray " + nameID + " " + values.Length); }

        /// <summary>
        /// A null mesh or material is recorded with an empty name here, where Unity throws
        /// ArgumentNullException.
        /// </summary>
        public void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int submeshIndex, int shaderPass)
        {
            Add("DrawMesh " + (mesh != null ? mesh.name : "") + " " + (material != null ? material.name : "") + " " + submeshIndex + " " + shaderPass);
        }

        public void Blit(RenderTargetIdentifier source, RenderTargetIdentifier dest, Material mat, int pass)
        {
            Add("Blit " + source + " " + dest + " " + (mat != null ? mat.name : "") + " " + pass);
        }
    }
}
