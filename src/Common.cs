/*
 * Converts the UTC clock to time since the Unix epoch, as whole seconds or fractional
 * milliseconds, and measures elapsed time from a stored stamp.
 */
using System;
using UnityEngine;

public class Common
{
    public static int TimeCurrent()
    {
        DateTime date = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        var current = (DateTime.UtcNow - date).TotalSeconds;
        return (int)current;
    }

    public static int SecondsElapsed(int t1)
    {
        int current = TimeCurrent() - t1;
        // The absolute value means a stamp in the future also yields a positive count.
        return Mathf.Abs(current);
    }

    public static double TimeCurrentMiliseconds()
    {
        DateTime date = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        var current = (DateTime.UtcNow - date).TotalMilliseconds;
        return current;
    }

    public static double SecondsElapsedMiliseconds(double t1)
    {
        double current = TimeCurrentMiliseconds() - t1;
        return current;
    }
}
