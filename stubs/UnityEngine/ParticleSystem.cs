// Stand-in for the game engine's UnityEngine.ParticleSystem: emits, ages and moves particles each frame (no
// physics, nothing drawn); the modules read and write the system's settings (no registry serves the engine).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component, IFrameUpdate
    {
        private readonly List<Particle> _particles = new List<Particle>();
        private float _maxParticles = 1000;
        private float _startSizeMultiplier = 1f;
        private float _startLifetime = 5f;
        private float _startSpeed = 5f;
        private float _duration = 5f;
        private bool _loop = true;
        private float _radius = 1f;
        private int _collidesWith = -1;
        private float _emissionRate = 10f;
        private bool _playing;
        private bool _emitting;
        private float _time;
        private float _emitDebt;

        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float remainingLifetime { get; set; }
            public float startLifetime { get; set; }
            public float startSize { get; set; }
            public Color32 startColor { get; set; }
            public float rotation { get; set; }
        }

        public struct MainModule
        {
            private readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system) { _system = system; }

            public int maxParticles { get { return (int)_system._maxParticles; } set { _system._maxParticles = value; } }
            public float startSizeMultiplier { get { return _system._startSizeMultiplier; } set { _system._startSizeMultiplier = value; } }
            public float startLifetimeMultiplier { get { return _system._startLifetime; } set { _system._startLifetime = value; } }
            public float startSpeedMultiplier { get { return _system._startSpeed; } set { _system._startSpeed = value; } }
            public float duration { get { return _system._duration; } set { _system._duration = value; } }
            public bool loop { get { return _system._loop; } set { _system._loop = value; } }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem _system;

            internal ShapeModule(ParticleSystem system) { _system = system; }

            public float radius { get { return _system._radius; } set { _system._radius = value; } }
        }

        public struct CollisionModule
        {
            private readonly ParticleSystem _system;

            internal CollisionModule(ParticleSystem system) { _system = system; }

            public LayerMask collidesWith { get { return _system._collidesWith; } set { _system._collidesWith = value; } }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem _system;

            internal EmissionModule(ParticleSystem system) { _system = system; }

            public float rateOverTimeMultiplier { get { return _system._emissionRate; } set { _system._emissionRate = value; } }
        }

        public MainModule main { get { return new MainModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }
        public CollisionModule collision { get { return new CollisionModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        public bool isPlaying { get { return _playing; } }
        public float time { get { return _time; } set { _time = value; } }

        private IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            foreach (var s in Systems(withChildren))
            {
                if (!s._playing) s._time = 0f;
                s._playing = true;
                s._emitting = true;
            }
        }

        public void Stop() { Stop(true, ParticleSystemStopBehavior.StopEmitting); }
        public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }

        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (var s in Systems(withChildren))
            {
                s._emitting = false;
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear)
                {
                    s._particles.Clear();
                    s._playing = false;
                }
                else if (s._particles.Count == 0) s._playing = false;
            }
        }

        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { foreach (var s in Systems(withChildren)) s._particles.Clear(); }

        /// <summary>
        /// The whole of t runs as one Step, so particles move in a single straight jump and about
        /// rate times t are emitted at once, whereas Unity's Simulate subdivides into fixed time
        /// steps by default; the system is left not playing afterward.
        /// </summary>
        public void Simulate(float t, bool withChildren, bool restart)
        {
            foreach (var s in Systems(withChildren))
            {
                if (restart)
                {
                    s._particles.Clear();
                    s._time = 0f;
                }
                s._playing = true;
                s._emitting = true;
                s.Step(t);
                s._playing = false;
            }
        }

        public void Emit(int count)
        {
            for (int i = 0; i < count && _particles.Count < _maxParticles; i++)
            {
                // Particles start at a random point inside a sphere of the shape radius and fly
                // straight outward, whereas Unity's shape module defaults to a cone and offers
                // other shapes that are not modelled here.
                var dir = Random.onUnitSphere;
                _particles.Add(new Particle
                {
                    position = transform.position + dir * Random.Range(0f, _radius),
                    velocity = dir * _startSpeed,
                    remainingLifetime = _startLifetime,
                    startLifetime = _startLifetime,
                    startSize = _startSizeMultiplier,
                    startColor = Color.white
                });
            }
        }

        public int GetParticles(Particle[] particles)
        {
            int n = Mathf.Min(particles.Length, _particles.Count);
            _particles.CopyTo(0, particles, 0, n);
            return n;
        }

        public void SetParticles(Particle[] particles, int size)
        {
            _particles.Clear();
            for (int i = 0; i < size && i < particles.Length; i++) _particles.Add(particles[i]);
        }

        /// <summary>
        /// This always reports no collisions and leaves the list empty, since nothing here tests
        /// particles against colliders, whereas Unity fills the list with the events for the given
        /// object.
        /// </summary>
        public int GetCollisionEvents(GameObject go, List<ParticleCollisionEvent> collisionEvents)
        {
            collisionEvents.Clear();
            return 0;
        }

        private void Step(float dt)
        {
            // In loop mode, time keeps growing past duration, whereas Unity wraps its playback
            // time back to the start of each loop.
            _time += dt;
            for (int i = _particles.Count - 1; i >= 0; i--)
            {
                var p = _particles[i];
                p.remainingLifetime -= dt;
                if (p.remainingLifetime <= 0f) { _particles.RemoveAt(i); continue; }
                p.position += p.velocity * dt;
                _particles[i] = p;
            }
            if (_emitting)
            {
                if (!_loop && _time >= _duration) _emitting = false;
                else
                {
                    _emitDebt += _emissionRate * dt;
                    int n = (int)_emitDebt;
                    _emitDebt -= n;
                    Emit(n);
                }
            }
            if (!_emitting && _particles.Count == 0) _playing = false;
        }

        void IFrameUpdate.FrameUpdate()
        {
            if (_playing) Step(Time.deltaTime);
        }
    }
}
