// Stand-in for Zenject's TickableManager: holds a container's tickables and ticks them each frame
// (Add puts one more in at run time).
using System.Collections.Generic;

namespace Zenject
{
    /// <summary>
    /// This stub ticks each list in injection order and then Add order, with no execution-order
    /// priorities, unlike Zenject's TickableManager, which orders tickables by the priorities bound
    /// with BindExecutionOrder.
    /// </summary>
    public class TickableManager
    {
        private readonly List<ITickable> _tickables = new List<ITickable>();
        private readonly List<ILateTickable> _lateTickables = new List<ILateTickable>();
        private readonly List<IFixedTickable> _fixedTickables = new List<IFixedTickable>();

        public TickableManager(
            [Inject(Optional = true)] List<ITickable> tickables = null,
            [Inject(Optional = true)] List<ILateTickable> lateTickables = null,
            [Inject(Optional = true)] List<IFixedTickable> fixedTickables = null)
        {
            if (tickables != null) _tickables.AddRange(tickables);
            if (lateTickables != null) _lateTickables.AddRange(lateTickables);
            if (fixedTickables != null) _fixedTickables.AddRange(fixedTickables);
        }

        public void Add(ITickable tickable)
        {
            _tickables.Add(tickable);
        }

        public void Add(ILateTickable tickable)
        {
            _lateTickables.Add(tickable);
        }

        public void Add(IFixedTickable tickable)
        {
            _fixedTickables.Add(tickable);
        }

        public void Remove(ITickable tickable)
        {
            _tickables.Remove(tickable);
        }

        public void Tick()
        {
            foreach (var tickable in _tickables.ToArray())
            {
                tickable.Tick();
            }
        }

        public void LateTick()
        {
            foreach (var tickable in _lateTickables.ToArray())
            {
                tickable.LateTick();
            }
        }

        public void FixedTick()
        {
            foreach (var tickable in _fixedTickables.ToArray())
            {
                tickable.FixedTick();
            }
        }
    }
}
