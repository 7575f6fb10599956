using System.Linq;
using UnityEngine;

/// <summary>
/// Fills the maze from data, or generates a random maze and keeps its layout in data. Walls read
/// their neighbours from data, so both set maze.mazeGenerator before any cell is made.
/// </summary>
public class MazeGenerator : MonoBehaviour
{
    public Maze maze;
    public MazeData data;

    public void Build()
    {
        maze.mazeGenerator = this;
        maze.size = data.size;
        for (int x = 0; x <= data.size.x; x++)
        {
            for (int z = 0; z <= data.size.z; z++)
            {
                int index = x * (data.size.z + 1) + z;
                maze.CreateCell(new IntVector2(x, z), (MazeCell.CellType)data.cellsType[index], (CellColorEnum)data.cellsColor[index]);
            }
        }
        maze.UpdateCellsArray();
    }

    public void Generate()
    {
        maze.mazeGenerator = this;
        int count = (maze.size.x + 1) * (maze.size.z + 1);
        // Every cell counts as wall until the walk has carved the maze; the walls then choose
        // their meshes again from the final layout.
        data = new MazeData { size = maze.size, cellsType = Enumerable.Repeat((int)MazeCell.CellType.Wall, count).ToArray(), cellsColor = new int[count] };
        maze.Generate();
        foreach (MazeCell cell in maze.cells)
        {
            data.cellsType[cell.coordinates.x * (maze.size.z + 1) + cell.coordinates.z] = (int)cell.cellType;
        }
        foreach (Wall wall in maze.GetComponentsInChildren<Wall>())
        {
            wall.OnAttachedToCell(wall.cell);
        }
    }
}
