// Stand-in for the game engine's UnityEngine.Rendering.RenderTargetIdentifier: names a render target by id or texture (no registry serves the engine).
namespace UnityEngine.Rendering
{
    public struct RenderTargetIdentifier
    {
        private readonly int _nameID;
        private readonly Texture _texture;

        public RenderTargetIdentifier(int nameID) { _nameID = nameID; _texture = null; }
        public RenderTargetIdentifier(Texture tex) { _nameID = 0; _texture = tex; }

        public static implicit operator RenderTargetIdentifier(int nameID) { return new RenderTargetIdentifier(nameID); }
        public static implicit operator RenderTargetIdentifier(Texture tex) { return new RenderTargetIdentifier(tex); }

        public override string ToString() { return _texture != null ? _texture.name : (Shader.NameOf(_nameID) ?? _nameID.ToString()); }
    }
}
