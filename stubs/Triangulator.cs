// Stand-in for the Triangulator helper script (the 3D-points variant the game calls from
// PolygonCollider3d). Real: ear-clipping triangulation of a simple polygon, its points projected onto
// the plane of the given normal (a zero normal: the polygon's own plane, by Newell's method).
// Either winding is accepted; the triangles keep the outline's winding.
using System.Collections.Generic;
using UnityEngine;

public class Triangulator
{
	private const double EPSILON = 1e-12;

	private readonly Vector3[] points;
	private readonly Vector3 normal;

	/// <summary>The polygon's outline (a closed loop, no repeated last point) and its plane's normal.</summary>
	public Triangulator(Vector3[] points, Vector3 normal)
	{
		this.points = points ?? new Vector3[0];
		this.normal = normal;
	}

	/// <summary>Indices into the points, three per triangle; empty for fewer than 3 points.</summary>
	public int[] Triangulate()
	{
		int n = points.Length;
		if (n < 3) return new int[0];

		// Plane normal: the given one, or the polygon's own (Newell) when it is zero.
		double nx = normal.x, ny = normal.y, nz = normal.z;
		if (nx * nx + ny * ny + nz * nz < EPSILON)
		{
			nx = ny = nz = 0;
			for (int i = 0; i < n; i++)
			{
				Vector3 p = points[i], q = points[(i + 1) % n];
				nx += (p.y - q.y) * (p.z + q.z);
				ny += (p.z - q.z) * (p.x + q.x);
				nz += (p.x - q.x) * (p.y + q.y);
			}
			if (nx * nx + ny * ny + nz * nz < EPSILON) nz = 1; // all points on a line: any plane
		}

		// Two axes (u, v) across the plane: u perpendicular to the normal, v = normal x u.
		double ux, uy, uz;
		if (System.Math.Abs(nx) < System.Math.Abs(ny) && System.Math.Abs(nx) < System.Math.Abs(nz))
		{
			ux = 0; uy = nz; uz = -ny;   // X axis x normal
		}
		else if (System.Math.Abs(ny) < System.Math.Abs(nz))
		{
			ux = -nz; uy = 0; uz = nx;   // Y axis x normal
		}
		else
		{
			ux = ny; uy = -nx; uz = 0;   // Z axis x normal
		}
		double vx = ny * uz - nz * uy, vy = nz * ux - nx * uz, vz = nx * uy - ny * ux;

		double[] x = new double[n], y = new double[n];
		double area2 = 0;
		for (int i = 0; i < n; i++)
		{
			x[i] = points[i].x * ux + points[i].y * uy + points[i].z * uz;
			y[i] = points[i].x * vx + points[i].y * vy + points[i].z * vz;
		}
		for (int i = 0, j = n - 1; i < n; j = i++)
		{
			area2 += x[j] * y[i] - x[i] * y[j];
		}

		// Work counter-clockwise in (u, v); remember to flip the triangles back for a clockwise outline.
		bool clockwise = area2 < 0;
		List<int> ring = new List<int>(n);
		for (int i = 0; i < n; i++) ring.Add(clockwise ? n - 1 - i : i);

		List<int> result = new List<int>((n - 2) * 3);
		int guard = 0;
		int at = 0;
		while (ring.Count > 3)
		{
			int count = ring.Count;
			int a = ring[(at + count - 1) % count], b = ring[at % count], c = ring[(at + 1) % count];
			double turn = Cross(x, y, a, b, c);
			if (turn <= EPSILON * Scale(x, y, a, b, c))
			{
				// Reflex or flat corner. A flat one (a spike or a point on a straight edge) adds no
				// area: drop it.
				if (System.Math.Abs(turn) <= EPSILON * Scale(x, y, a, b, c))
				{
					ring.RemoveAt(at % count);
					guard = 0;
					continue;
				}
			}
			else if (IsEar(x, y, ring, a, b, c))
			{
				Emit(result, a, b, c, clockwise);
				ring.RemoveAt(at % count);
				guard = 0;
				continue;
			}

			if (++guard > count)
			{
				// No ear left (a self-crossing outline): cut the current corner anyway so it ends.
				Emit(result, a, b, c, clockwise);
				ring.RemoveAt(at % count);
				guard = 0;
				continue;
			}
			at = (at + 1) % count;
		}
		if (ring.Count == 3)
		{
			int a = ring[0], b = ring[1], c = ring[2];
			if (System.Math.Abs(Cross(x, y, a, b, c)) > EPSILON * Scale(x, y, a, b, c))
			{
				Emit(result, a, b, c, clockwise);
			}
		}
		return result.ToArray();
	}

	private static void Emit(List<int> _result, int _a, int _b, int _c, bool _clockwise)
	{
		_result.Add(_a);
		if (_clockwise)
		{
			_result.Add(_c);
			_result.Add(_b);
		}
		else
		{
			_result.Add(_b);
			_result.Add(_c);
		}
	}

	/// <summary>Twice the signed area of a, b, c: positive when they turn left.</summary>
	private static double Cross(double[] _x, double[] _y, int _a, int _b, int _c)
	{
		return (_x[_b] - _x[_a]) * (_y[_c] - _y[_b]) - (_y[_b] - _y[_a]) * (_x[_c] - _x[_b]);
	}

	/// <summary>Size of the corner's edges squared, to make the flatness test independent of scale.</summary>
	private static double Scale(double[] _x, double[] _y, int _a, int _b, int _c)
	{
		double d1 = (_x[_b] - _x[_a]) * (_x[_b] - _x[_a]) + (_y[_b] - _y[_a]) * (_y[_b] - _y[_a]);
		double d2 = (_x[_c] - _x[_b]) * (_x[_c] - _x[_b]) + (_y[_c] - _y[_b]) * (_y[_c] - _y[_b]);
		return System.Math.Max(d1, d2);
	}

	/// <summary>A convex corner is an ear when no other remaining point lies in its triangle.</summary>
	private static bool IsEar(double[] _x, double[] _y, List<int> _ring, int _a, int _b, int _c)
	{
		for (int k = 0; k < _ring.Count; k++)
		{
			int p = _ring[k];
			if (p == _a || p == _b || p == _c) continue;
			// A point at the same place as a corner (a polygon touching itself) does not block it.
			if (Same(_x, _y, p, _a) || Same(_x, _y, p, _b) || Same(_x, _y, p, _c)) continue;
			if (Cross(_x, _y, _a, _b, p) >= 0 && Cross(_x, _y, _b, _c, p) >= 0 && Cross(_x, _y, _c, _a, p) >= 0)
			{
				return false;
			}
		}
		return true;
	}

	private static bool Same(double[] _x, double[] _y, int _p, int _q)
	{
		return _x[_p] == _x[_q] && _y[_p] == _y[_q];
	}
}
