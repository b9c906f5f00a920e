// Stand-in for the Unity engine's Quaternion: built from Euler angles (Z, then X, then Y, as in
// Unity), which it keeps to give back as eulerAngles.
using System;

namespace UnityEngine
{
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;
        private Vector3 euler;

        public Vector3 eulerAngles
        {
            get { return euler; }
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            double hx = x * Math.PI / 360, hy = y * Math.PI / 360, hz = z * Math.PI / 360;
            double cx = Math.Cos(hx), sx = Math.Sin(hx), cy = Math.Cos(hy), sy = Math.Sin(hy), cz = Math.Cos(hz), sz = Math.Sin(hz);
            var q = new Quaternion();
            q.x = (float) (sx * cy * cz + cx * sy * sz);
            q.y = (float) (cx * sy * cz - sx * cy * sz);
            q.z = (float) (cx * cy * sz - sx * sy * cz);
            q.w = (float) (cx * cy * cz + sx * sy * sz);
            q.euler = new Vector3(Repeat(x), Repeat(y), Repeat(z));
            return q;
        }

        public static Quaternion Euler(Vector3 angles)
        {
            return Euler(angles.x, angles.y, angles.z);
        }

        private static float Repeat(float angle)
        {
            return (angle % 360f + 360f) % 360f;
        }
    }
}
