// Stand-in for UnityEngine.Mathf: float maths helpers.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = (float)(Math.PI / 180.0);
        public const float Rad2Deg = (float)(180.0 / Math.PI);

        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        // 1 for zero and positive numbers, -1 for negative ones.
        public static float Sign(float f)
        {
            return f >= 0f ? 1f : -1f;
        }

        public static float Pow(float f, float p)
        {
            return (float)Math.Pow(f, p);
        }

        public static float Floor(float f)
        {
            return (float)Math.Floor(f);
        }

        public static int CeilToInt(float f)
        {
            return (int)Math.Ceiling(f);
        }

        public static float Sin(float radians)
        {
            return (float)Math.Sin(radians);
        }

        public static float Atan2(float y, float x)
        {
            return (float)Math.Atan2(y, x);
        }

        public static float Clamp01(float value)
        {
            return value < 0f ? 0f : value > 1f ? 1f : value;
        }

        // Linear interpolation with t clamped to [0, 1].
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp01(t);
        }

        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
        {
            return SmoothDamp(current, target, ref currentVelocity, smoothTime, float.PositiveInfinity, Time.deltaTime);
        }

        // Moves current towards target as a critically damped spring that would settle in about smoothTime
        // (angular frequency 2 / smoothTime), advanced by the exact solution over deltaTime. The distance
        // is capped at maxSpeed * smoothTime, and the value never overshoots target.
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
        {
            double time = Math.Max(0.0001, (double)smoothTime);
            double omega = 2.0 / time;
            double maxOffset = maxSpeed * time;
            double offset = Math.Max(-maxOffset, Math.Min(maxOffset, (double)current - target));
            double anchor = current - offset;
            double decay = Math.Exp(-omega * deltaTime);
            double k = (currentVelocity + omega * offset) * deltaTime;
            double velocity = (currentVelocity - omega * k) * decay;
            double result = anchor + (offset + k) * decay;
            if (((double)target - current) * (result - target) > 0)
            {
                result = target;
                velocity = 0;
            }
            currentVelocity = (float)velocity;
            return (float)result;
        }
    }
}
