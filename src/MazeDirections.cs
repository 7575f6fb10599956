/// <summary>
/// Turns a MazeDirection into its grid step by enum order: North is z + 1, East is x + 1, South is
/// z − 1 and West is x − 1.
/// </summary>
public static class MazeDirections
{
    private static IntVector2[] vectors = {
        new IntVector2(0, 1),
        new IntVector2(1, 0),
        new IntVector2(0, -1),
        new IntVector2(-1, 0)
    };

    public static IntVector2 ToIntVector2(MazeDirection direction)
    {
        return vectors[(int)direction];
    }
}
