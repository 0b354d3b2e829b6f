// Stand-in for the Volatile physics library's rigid body (no registry serves Volatile).
namespace Volatile
{
    /// <summary>
    /// A static or dynamic body of one or more shapes. It keeps its past positions so that casts
    /// can look a number of ticks back.
    /// </summary>
    public sealed class VoltBody
    {
        public Vector2 Position { get; private set; }
        public float Angle { get; private set; }
        public Vector2 LinearVelocity { get; set; }
        public float AngularVelocity { get; set; }
        public object UserData { get; set; }
        public bool IsStatic { get; }

        /// <summary>
        /// When set, this body is pushed out only of the bodies it accepts.
        /// </summary>
        public VoltCollisionFilter CollisionFilter { get; set; }

        internal readonly VoltShape[] Shapes;

        private readonly Vector2[] _pastPositions;
        private readonly float[] _pastAngles;
        private int _pastHead;
        private int _pastCount;

        internal VoltBody(Vector2 position, float angle, bool isStatic, int historyLength, VoltShape[] shapes)
        {
            Position = position;
            Angle = angle;
            IsStatic = isStatic;
            Shapes = shapes;
            _pastPositions = new Vector2[historyLength];
            _pastAngles = new float[historyLength];
            foreach (var shape in shapes)
            {
                shape.Body = this;
                shape.Attach(position, angle);
            }
        }

        public void Set(Vector2 position, float angle)
        {
            Position = position;
            Angle = angle;
        }

        internal void Move(Vector2 offset)
        {
            Position += offset;
        }

        internal void Integrate(float deltaTime, float damping)
        {
            Position += LinearVelocity * deltaTime;
            Angle += AngularVelocity * deltaTime;
            LinearVelocity *= damping;
            AngularVelocity *= damping;
        }

        /// <summary>
        /// Stores the present place as the newest past tick.
        /// </summary>
        internal void Record()
        {
            if (_pastPositions.Length == 0)
                return;
            _pastHead = (_pastHead + 1) % _pastPositions.Length;
            _pastPositions[_pastHead] = Position;
            _pastAngles[_pastHead] = Angle;
            if (_pastCount < _pastPositions.Length)
                ++_pastCount;
        }

        /// <summary>
        /// The place ticksBehind world updates ago; 0 is now, and a tick older than the history
        /// gives the oldest one kept.
        /// </summary>
        internal void GetPlace(int ticksBehind, out Vector2 position, out float angle)
        {
            if (ticksBehind <= 0 || _pastCount == 0)
            {
                position = Position;
                angle = Angle;
                return;
            }
            if (ticksBehind > _pastCount)
                ticksBehind = _pastCount;
            var index = (_pastHead - ticksBehind + 1 + _pastPositions.Length) % _pastPositions.Length;
            position = _pastPositions[index];
            angle = _pastAngles[index];
        }
    }
}
