// Stand-in for the game engine's UnityEngine.AnimatorStateInfo: the state an Animator layer is in (no registry serves the engine).
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(int hash, float normalizedTime, float length, float speed, bool loop)
        {
            fullPathHash = hash;
            shortNameHash = hash;
            this.normalizedTime = normalizedTime;
            this.length = length;
            this.speed = speed;
            this.loop = loop;
        }

        public int fullPathHash { get; private set; }
        public int shortNameHash { get; private set; }
        public int nameHash { get { return fullPathHash; } }
        public float normalizedTime { get; private set; }
        public float length { get; private set; }
        public float speed { get; private set; }
        public bool loop { get; private set; }
    }
}
