/// <summary>
/// A cell of TheMap: X along world x, Y along world z.
/// </summary>
public struct Point
{
	public int X;
	public int Y;

	public static readonly Point One = new Point(1, 1);

	public Point(int x, int y)
	{
		X = x;
		Y = y;
	}

	public static Point operator +(Point a, Point b)
	{
		return new Point(a.X + b.X, a.Y + b.Y);
	}

	public static Point operator -(Point a, Point b)
	{
		return new Point(a.X - b.X, a.Y - b.Y);
	}

	public static Point operator *(Point a, int k)
	{
		return new Point(a.X * k, a.Y * k);
	}

	/// <summary>
	/// A diagonal step: d is added to both coordinates.
	/// </summary>
	public static Point operator +(Point a, int d)
	{
		return new Point(a.X + d, a.Y + d);
	}
}
