/// <summary>
/// Maze.AssignNeighbors fills neighbours in this order.
/// </summary>
public enum MazeDirection
{
    North, East, South, West
}
