using System.Collections.Generic;
using Aftermath.Common.WorldState.Ai.Pathfinding;
using Volatile;

namespace Aftermath.Common.WorldState.Ai
{
    /// <summary>
    /// A bot's own copy of a found path; the front node is where it walks to now.
    /// </summary>
    public class BotPath : IBotPath
    {
        private readonly Queue<INavigationNode> _nodes = new Queue<INavigationNode>();

        public INavigationNode CurrentNavigationNode
        {
            get { return _nodes.Count > 0 ? _nodes.Peek() : null; }
        }

        public INavigationNode NextNavigationNode
        {
            get
            {
                if (_nodes.Count < 2)
                {
                    return null;
                }

                var enumerator = _nodes.GetEnumerator();
                enumerator.MoveNext();
                enumerator.MoveNext();
                return enumerator.Current;
            }
        }

        public Vector2 Destination { get; private set; }

        /// <summary>
        /// Copies the nodes, so the caller may reuse its queue.
        /// </summary>
        public void SetPath(Queue<INavigationNode> nodes, Vector2 destination)
        {
            _nodes.Clear();
            foreach (var node in nodes)
            {
                _nodes.Enqueue(node);
            }

            Destination = destination;
        }

        public void Advance()
        {
            if (_nodes.Count > 0)
            {
                _nodes.Dequeue();
            }
        }
    }
}
