/*
 * An integer 2D coordinate with componentwise + and - and an equality that compares both x and y.
 * For example, (2,3) + (1,-1) gives (3,2), and (3,2) - (3,2) gives (0,0).
 */
using UnityEngine;

public struct Point
{
    public Point(int _x, int _y) { x = _x; y = _y; }

    public int x { get; set; }
    public int y { get; set; }

    public static bool operator ==(Point lhs, Point rhs)
    {
        return lhs.x == rhs.x && lhs.y == rhs.y;
    }
    public static bool operator !=(Point lhs, Point rhs)
    {
        return lhs.x != rhs.x || lhs.y != rhs.y;
    }
    public static Point operator +(Point lhs, Point rhs)
    {
        return new Point(lhs.x + rhs.x, lhs.y + rhs.y);
    }
    public static Point operator -(Point lhs, Point rhs)
    {
        return new Point(lhs.x - rhs.x, lhs.y - rhs.y);
    }
    /// <summary>
    /// Hashing and Equals defer to ValueType rather than to the operators above.
    /// </summary>
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        return base.Equals(obj);
    }
}
