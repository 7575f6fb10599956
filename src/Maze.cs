/*
 * Builds and holds the grid of MazeCell objects. Generate fills a (size.x+1) by (size.z+1) grid
 * with walls, except at odd coordinates inside the border. It then carves passages with a
 * randomized depth-first search: a list used as a stack holds the current path, each step jumps
 * two cells to an unvisited odd cell and turns the wall between into an empty cell, and a cell is
 * dropped once it has no unvisited neighbors. UpdateCellsArray instead rebuilds the grid from the
 * MazeCell children already under this object.
 */
using System.Collections.Generic;
using UnityEngine;

public class Maze : MonoBehaviour
{
    public MazeCell cellPrefab;
    public IntVector2 playerStartCoordinates;
    public IntVector2 size;

    [System.NonSerialized]
    public MazeGenerator mazeGenerator;

    public MazeCell[,] cells;
    public ColorManager colorManager;
    void Start()
    {

    }


    /// <summary>
    /// Sizes the array from the largest child coordinates. With children up to (8,6), the array is
    /// 9 by 7 and size becomes (8,6); positions with no child stay null.
    /// </summary>
    public void UpdateCellsArray()
    {
        MazeCell[] childCells = this.GetComponentsInChildren<MazeCell>();
        int maxX = 0, maxZ = 0;
        foreach (MazeCell i in childCells)
        {
            if (i.coordinates.x > maxX)
            {
                maxX = i.coordinates.x;
            }
            if (i.coordinates.z > maxZ)
            {
                maxZ = i.coordinates.z;
            }
        }
        MazeCell[,] arr = new MazeCell[maxX + 1, maxZ + 1];
        foreach (MazeCell i in childCells)
        {
            arr[i.coordinates.x, i.coordinates.z] = i;
        }
        cells = arr;
        size = new IntVector2(maxX, maxZ);
    }


    public void Generate()
    {
        cells = new MazeCell[size.x + 1, size.z + 1];

        for (int x = 0; x <= size.x; x++)
        {
            for (int z = 0; z <= size.z; z++)
            {
                // Only odd coordinates below the last row and column become open cells. With size
                // (5,5), x=5 fails x <= 4, so the open cells are 1 and 3 and the edge stays wall;
                // with size (6,6) they are 1, 3 and 5.
                if (x % 2 != 0 && z % 2 != 0 && x <= size.x - 1 && z <= size.z - 1)
                {
                    cells[x, z] = CreateCell(new IntVector2(x, z), MazeCell.CellType.Empty, CellColorEnum.None);
                }
                else
                {
                    cells[x, z] = CreateCell(new IntVector2(x, z), MazeCell.CellType.Wall, CellColorEnum.None);
                }
            }
        }
        GenerateMaze();
    }

    private void GenerateMaze()
    {
        List<MazeCell> activeCells = new List<MazeCell>();

        DoFirstGenerationStep(activeCells);
        while (activeCells.Count > 0)
        {
            DoNextGenerationStep(activeCells);
        }
    }

    private void DoFirstGenerationStep(List<MazeCell> activeCells)
    {
        IntVector2 randomCoordinates = RandomCoordinates;
        activeCells.Add(GetCell(randomCoordinates));
        GetCell(randomCoordinates).isVisited = true;
    }

    private void DoNextGenerationStep(List<MazeCell> activeCells)
    {
        // Always working from the newest cell is what makes the search depth-first; backtracking
        // happens by removing that cell below.
        int currentIndex = activeCells.Count - 1;
        MazeCell currentCell = activeCells[currentIndex];

        AssignNeighbors(currentCell);

        if (!currentCell.HasUnvisitedNeighbors)
        {
            activeCells.RemoveAt(currentIndex);
            return;
        }
        // The direction comes only from neighbors two cells away that exist and are unvisited, and
        // the check above guarantees that at least one exists.
        MazeDirection direction = currentCell.RandomUninitializedDirection;

        IntVector2 neighborCoordinates = currentCell.coordinates + MazeDirections.ToIntVector2(direction) * 2;
        IntVector2 wallToBreakCoordinates = currentCell.coordinates + MazeDirections.ToIntVector2(direction);

        if (ContainsCoordinates(neighborCoordinates) && !GetCell(neighborCoordinates).isVisited)
        {
            BreakTheWall(wallToBreakCoordinates);
            MazeCell neighbor = GetCell(neighborCoordinates);
            activeCells.Add(neighbor);
            neighbor.isVisited = true;
        }
    }

    public bool ContainsCoordinates(IntVector2 coordinate)
    {
        // Bounds are inclusive because size holds the last index, not the count.
        return coordinate.x >= 0 && coordinate.x <= size.x && coordinate.z >= 0 && coordinate.z <= size.z;
    }

    public IntVector2 RandomCoordinates
    {
        get
        {
            // Random.Range on ints excludes the upper bound, so with size.x = 10 it yields 0 to 4
            // and x is one of 1, 3, 5, 7 or 9, always an open cell.
            return new IntVector2(Random.Range(0, size.x / 2) * 2 + 1, Random.Range(0, size.z / 2) * 2 + 1);
        }
    }

    public MazeCell GetCell(IntVector2 coordinates)
    {
        if (ContainsCoordinates(coordinates))
        {
            return cells[coordinates.x, coordinates.z];
        }
        else
        {
            return null;
        }
    }

    public MazeCell CreateCell(IntVector2 coordinates, MazeCell.CellType cellType, CellColorEnum cellColor)
    {
        MazeCell newCell = Instantiate(cellPrefab);
        newCell.name = "MazeCell " + coordinates.x + ", " + coordinates.z;
        newCell.transform.parent = transform;
        newCell.coordinates = coordinates;
        // Offsets by half the size so the grid is centered on the maze object.
        newCell.transform.localPosition = new Vector3(coordinates.x - size.x * 0.5f, 0f, coordinates.z - size.z * 0.5f);
        newCell.parentMaze = this;
        newCell.cellColor = cellColor;
        // SetType runs last because it creates the child object, and Wall.OnAttachedToCell reads
        // coordinates and parentMaze from this cell.
        newCell.SetType(cellType);
        return newCell;
    }

    private void AssignNeighbors(MazeCell cell)
    {
        if (cell != null)
        {
            IntVector2 currentCellCoordinates = cell.coordinates;
            MazeCell[] neighbors = new MazeCell[4];
            // Neighbors are two steps away, the next open cell past the wall. MazeCell casts the
            // slot index back to MazeDirection, so the slots follow North, East, South, West.
            neighbors[0] = GetCell(currentCellCoordinates + MazeDirections.ToIntVector2(MazeDirection.North) * 2);
            neighbors[1] = GetCell(currentCellCoordinates + MazeDirections.ToIntVector2(MazeDirection.East) * 2);
            neighbors[2] = GetCell(currentCellCoordinates + MazeDirections.ToIntVector2(MazeDirection.South) * 2);
            neighbors[3] = GetCell(currentCellCoordinates + MazeDirections.ToIntVector2(MazeDirection.West) * 2);
            cell.SetNeighbors(neighbors);
        }
    }

    private void BreakTheWall(IntVector2 coordinates)
    {
        MazeCell cell = GetCell(coordinates);
        if (cell != null)
        {
            cell.SetType(MazeCell.CellType.Empty);
            cell.isVisited = true;
        }
    }

}
