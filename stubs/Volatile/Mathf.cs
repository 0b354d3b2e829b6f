// Stand-in for the Volatile physics library's float maths (no registry serves Volatile).
using System;

namespace Volatile
{
    public static class Mathf
    {
        public const float PI = (float) Math.PI;

        public static float Sin(float f) => (float) Math.Sin(f);
        public static float Cos(float f) => (float) Math.Cos(f);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }
}
