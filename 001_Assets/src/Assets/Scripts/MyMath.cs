using System;
using UnityEngine;

// Small maths helpers for the shuttlecock's flight: plane distances, points on a straight line,
// binomial coefficients for the Bezier curve, and linear interpolation.
public static class MyMath
{
	// Distance between two points of the court's plane (x, z).
	public static float Distance2D(float _x1, float _y1, float _x2, float _y2)
	{
		float dx = _x2 - _x1;
		float dy = _y2 - _y1;
		return (float)Math.Sqrt(dx * dx + dy * dy);
	}

	// The point of the line through _origin along _direction whose z is _z
	// (the origin itself when the line runs parallel to that plane).
	public static Vector3 GetLinearPositionAtZ(Vector3 _origin, Vector3 _direction, float _z)
	{
		if (Math.Abs(_direction.z) < 1e-6f)
		{
			return _origin;
		}
		float t = (_z - _origin.z) / _direction.z;
		return _origin + _direction * t;
	}

	// The point of the line through _origin along _direction whose y is _y
	// (the origin itself when the line runs parallel to that plane).
	public static Vector3 GetLinearPositionAtY(Vector3 _origin, Vector3 _direction, float _y)
	{
		if (Math.Abs(_direction.y) < 1e-6f)
		{
			return _origin;
		}
		float t = (_y - _origin.y) / _direction.y;
		return _origin + _direction * t;
	}

	// "n choose k" (n may be given as a float holding a whole number).
	public static float Binomial(int _k, float _n)
	{
		int n = (int)Math.Round(_n);
		if (_k < 0 || _k > n)
		{
			return 0f;
		}
		int k = Math.Min(_k, n - _k);
		float result = 1f;
		for (int i = 1; i <= k; i++)
		{
			result = result * (n - k + i) / i;
		}
		return result;
	}

	// Linear interpolation between two whole numbers, _t clamped to [0, 1], rounded to the nearest.
	public static int Lerp(int _from, int _to, float _t)
	{
		return (int)Math.Round(_from + (_to - _from) * Mathf.Clamp01(_t));
	}

	public static float Lerp(float _from, float _to, float _t)
	{
		return _from + (_to - _from) * Mathf.Clamp01(_t);
	}

	public static Vector3 Lerp(Vector3 _from, Vector3 _to, float _t)
	{
		return _from + (_to - _from) * Mathf.Clamp01(_t);
	}
}
