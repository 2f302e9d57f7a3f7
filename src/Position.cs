/// <summary>
/// A cell of RandomLevelGenerator's grid. Row 0 is the top, so North is the row above.
/// </summary>
public struct Position
{
    public int X;
    public int Y;
    public int Z;

    public Position(int x, int y, int z)
    {
        X = x;
        Y = y;
        Z = z;
    }

    public Position North => new Position(X, Y - 1, Z);
    public Position South => new Position(X, Y + 1, Z);
    public Position East => new Position(X + 1, Y, Z);
    public Position West => new Position(X - 1, Y, Z);

    public bool IsOutsideArea
    {
        get
        {
            return X < 0 || X > RandomLevelGenerator.Width - 1 || Y < 0 || Y > RandomLevelGenerator.Height - 1;
        }
    }
}
