// Stand-in for UnityEngine.Matrix4x4: a 4x4 transform matrix (mRowColumn, acting on column vectors).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Matrix4x4
    {
        public float m00, m01, m02, m03;
        public float m10, m11, m12, m13;
        public float m20, m21, m22, m23;
        public float m30, m31, m32, m33;

        public static Matrix4x4 identity
        {
            get
            {
                Matrix4x4 m = new Matrix4x4();
                m.m00 = 1f;
                m.m11 = 1f;
                m.m22 = 1f;
                m.m33 = 1f;
                return m;
            }
        }

        // Translation * rotation * scale: scales first, then rotates, then moves to pos.
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            float xx = q.x * q.x, yy = q.y * q.y, zz = q.z * q.z;
            float xy = q.x * q.y, xz = q.x * q.z, yz = q.y * q.z;
            float wx = q.w * q.x, wy = q.w * q.y, wz = q.w * q.z;
            Matrix4x4 m = new Matrix4x4();
            m.m00 = (1f - 2f * (yy + zz)) * s.x;
            m.m01 = 2f * (xy - wz) * s.y;
            m.m02 = 2f * (xz + wy) * s.z;
            m.m03 = pos.x;
            m.m10 = 2f * (xy + wz) * s.x;
            m.m11 = (1f - 2f * (xx + zz)) * s.y;
            m.m12 = 2f * (yz - wx) * s.z;
            m.m13 = pos.y;
            m.m20 = 2f * (xz - wy) * s.x;
            m.m21 = 2f * (yz + wx) * s.y;
            m.m22 = (1f - 2f * (xx + yy)) * s.z;
            m.m23 = pos.z;
            m.m33 = 1f;
            return m;
        }

        // The inverse by Gauss-Jordan elimination; the zero matrix when singular.
        public Matrix4x4 inverse
        {
            get
            {
                // Elimination also runs in double before rounding to float, so the result can
                // differ slightly from Unity's float inverse.
                double[] a = ToArray();
                double[] r = identity.ToArray();
                for (int col = 0; col < 4; col++)
                {
                    int pivot = col;
                    for (int row = col + 1; row < 4; row++)
                    {
                        if (Math.Abs(a[row * 4 + col]) > Math.Abs(a[pivot * 4 + col]))
                        {
                            pivot = row;
                        }
                    }
                    if (Math.Abs(a[pivot * 4 + col]) < 1e-12)
                    {
                        return new Matrix4x4();
                    }
                    for (int k = 0; k < 4; k++)
                    {
                        double t = a[col * 4 + k];
                        a[col * 4 + k] = a[pivot * 4 + k];
                        a[pivot * 4 + k] = t;
                        t = r[col * 4 + k];
                        r[col * 4 + k] = r[pivot * 4 + k];
                        r[pivot * 4 + k] = t;
                    }
                    double scale = 1.0 / a[col * 4 + col];
                    for (int k = 0; k < 4; k++)
                    {
                        a[col * 4 + k] *= scale;
                        r[col * 4 + k] *= scale;
                    }
                    for (int row = 0; row < 4; row++)
                    {
                        double factor = a[row * 4 + col];
                        if (row == col || factor == 0)
                        {
                            continue;
                        }
                        for (int k = 0; k < 4; k++)
                        {
                            a[row * 4 + k] -= factor * a[col * 4 + k];
                            r[row * 4 + k] -= factor * r[col * 4 + k];
                        }
                    }
                }
                return FromArray(r);
            }
        }

        // Full projective transform of a point (divides by w).
        public Vector3 MultiplyPoint(Vector3 p)
        {
            float w = m30 * p.x + m31 * p.y + m32 * p.z + m33;
            Vector3 v = MultiplyPoint3x4(p);
            // A w of zero returns the point undivided in this stub, while Unity multiplies by 1/w
            // and so gives infinite or NaN components.
            return w != 0f ? v / w : v;
        }

        // Affine transform of a point (rotation, scale and translation).
        public Vector3 MultiplyPoint3x4(Vector3 p)
        {
            return new Vector3(
                m00 * p.x + m01 * p.y + m02 * p.z + m03,
                m10 * p.x + m11 * p.y + m12 * p.z + m13,
                m20 * p.x + m21 * p.y + m22 * p.z + m23);
        }

        // Transform of a direction (no translation).
        public Vector3 MultiplyVector(Vector3 v)
        {
            return new Vector3(
                m00 * v.x + m01 * v.y + m02 * v.z,
                m10 * v.x + m11 * v.y + m12 * v.z,
                m20 * v.x + m21 * v.y + m22 * v.z);
        }

        // a * b applies b first, then a.
        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            // Sums are taken in double and rounded to float once, so products can differ from
            // Unity's all-float arithmetic in the last bits.
            double[] x = a.ToArray();
            double[] y = b.ToArray();
            double[] r = new double[16];
            for (int row = 0; row < 4; row++)
            {
                for (int col = 0; col < 4; col++)
                {
                    double sum = 0;
                    for (int k = 0; k < 4; k++)
                    {
                        sum += x[row * 4 + k] * y[k * 4 + col];
                    }
                    r[row * 4 + col] = sum;
                }
            }
            return FromArray(r);
        }

        private double[] ToArray()
        {
            return new double[] { m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33 };
        }

        private static Matrix4x4 FromArray(double[] r)
        {
            Matrix4x4 m = new Matrix4x4();
            m.m00 = (float)r[0];
            m.m01 = (float)r[1];
            m.m02 = (float)r[2];
            m.m03 = (float)r[3];
            m.m10 = (float)r[4];
            m.m11 = (float)r[5];
            m.m12 = (float)r[6];
            m.m13 = (float)r[7];
            m.m20 = (float)r[8];
            m.m21 = (float)r[9];
            m.m22 = (float)r[10];
            m.m23 = (float)r[11];
            m.m30 = (float)r[12];
            m.m31 = (float)r[13];
            m.m32 = (float)r[14];
            m.m33 = (float)r[15];
            return m;
        }
    }
}
