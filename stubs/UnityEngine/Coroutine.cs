// Stand-in for the game engine's UnityEngine.Coroutine: a running IEnumerator owned by a MonoBehaviour (no registry serves the engine).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Root;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal string MethodName;
        internal bool Done;
        internal object Waiting;
        internal int ReadyFrame;
        internal float ReadyTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator root)
        {
            Owner = owner;
            Root = root;
            Stack.Push(root);
        }
    }
}
