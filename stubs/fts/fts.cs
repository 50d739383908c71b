// Stand-in for the "fts" ballistic trajectory helper that src/TestAngle.cs calls: the closed-form
// solution of the projectile equations for a launch at a fixed speed under constant gravity.
//
// Derivation. Let d = target - start, x = the horizontal distance |(d.x, 0, d.z)| and y = d.y, with
// gravity of magnitude g pulling along -y. Launched at speed s and elevation angle a:
//     x = s cos(a) t,    y = s sin(a) t - g t^2 / 2.
// Eliminating t and writing u = tan(a) (1 / cos^2 = 1 + u^2):
//     (g x^2 / (2 s^2)) u^2 - x u + (y + g x^2 / (2 s^2)) = 0
//     u = (s^2 -+ sqrt(s^4 - g (g x^2 + 2 y s^2))) / (g x).
// The discriminant s^4 - g (g x^2 + 2 y s^2) decides: < 0 out of reach (no solution), = 0 one,
// > 0 two (the low arc takes the minus sign, the high arc the plus sign). With g = 0 the shot is the
// straight line; with x = 0 it is straight up or down.
using System;
using UnityEngine;

public static class fts
{
    /// <summary>
    /// Launch velocities that carry a projectile from projPos to target at projSpeed.
    /// s0 is the low arc, s1 the high arc (zero when missing). Returns the number of solutions (0, 1 or 2).
    /// gravity is the strength of gravity pulling down (-y); its sign is ignored (9.8 and -9.8 both pull down).
    /// </summary>
    public static int solve_ballistic_arc(Vector3 projPos, float projSpeed, Vector3 target, float gravity, out Vector3 s0, out Vector3 s1)
    {
        s0 = Vector3.zero;
        s1 = Vector3.zero;
        double low, high;
        double hx, hz;
        int n = Solve(projPos, projSpeed, target, gravity, out low, out high, out hx, out hz);
        if (n >= 1)
            s0 = Velocity(low, projSpeed, hx, hz);
        if (n >= 2)
            s1 = Velocity(high, projSpeed, hx, hz);
        return n;
    }

    /// <summary>The elevation angle of the low arc, in radians (0 when the target is out of reach).</summary>
    public static float solve_ballistic_arc_angle(Vector3 projPos, float projSpeed, Vector3 target, float gravity)
    {
        double low, high, hx, hz;
        int n = Solve(projPos, projSpeed, target, gravity, out low, out high, out hx, out hz);
        return n > 0 ? (float)low : 0f;
    }

    /// <summary>Elevation angles (radians) of the low and high arcs, and the unit horizontal direction.</summary>
    private static int Solve(Vector3 from, float speed, Vector3 to, float gravity,
        out double low, out double high, out double hx, out double hz)
    {
        low = high = 0.0;
        double dx = (double)to.x - from.x;
        double dy = (double)to.y - from.y;
        double dz = (double)to.z - from.z;
        double x = Math.Sqrt(dx * dx + dz * dz);
        hx = x > 1e-9 ? dx / x : 0.0;
        hz = x > 1e-9 ? dz / x : 0.0;
        double s = speed;
        double g = Math.Abs((double)gravity);
        if (s <= 0.0)
            return 0;

        if (x <= 1e-9)
        {
            // Straight up (reachable when s^2 >= 2 g y) or straight down.
            if (dy > 0.0)
            {
                if (s * s < 2.0 * g * dy)
                    return 0;
                low = high = Math.PI / 2.0;
            }
            else
            {
                low = high = -Math.PI / 2.0;
            }
            return 1;
        }

        if (g <= 0.0)
        {
            low = high = Math.Atan2(dy, x);
            return 1;
        }

        double s2 = s * s;
        double disc = s2 * s2 - g * (g * x * x + 2.0 * dy * s2);
        if (disc < 0.0)
            return 0;
        double root = Math.Sqrt(disc);
        low = Math.Atan2(s2 - root, g * x);
        high = Math.Atan2(s2 + root, g * x);
        return disc == 0.0 ? 1 : 2;
    }

    private static Vector3 Velocity(double angle, float speed, double hx, double hz)
    {
        double c = Math.Cos(angle) * speed;
        double v = Math.Sin(angle) * speed;
        return new Vector3((float)(hx * c), (float)v, (float)(hz * c));
    }
}
