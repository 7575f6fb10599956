/*
 * A wall piece that picks its mesh from which of its four direct neighbors are walls. When
 * MazeCell attaches it, it reads neighbor types from the flat cellsType array in the maze
 * generator's MazeData, not from the Maze's live cells. It stores one flag per direction and maps
 * the pattern to one of fifteen meshes. It never lets the cube in and ignores arrivals and color
 * changes.
 */
using UnityEngine;

public class Wall : MonoBehaviour, IMazeCell
{
    public MazeCell cell;

    public Mesh wall;

    public Mesh wallCorner;
    public Mesh wallCorner90;
    public Mesh wallCorner180;
    public Mesh wallCorner270;

    public Mesh wallMiddle;
    public Mesh wallMiddle90;

    public Mesh wallEdge;
    public Mesh wallEdge90;
    public Mesh wallEdge180;
    public Mesh wallEdge270;

    public Mesh wallOneWall;
    public Mesh wallOneWall90;
    public Mesh wallOneWall180;
    public Mesh wallOneWall270;

    public Mesh wallNoWalls;

    /// <summary>
    /// One flag per MazeDirection cast to int, read through IsWall.
    /// </summary>
    bool[] wallNeighbors;
    MeshFilter meshFilter;
    /// <summary>
    /// Order matters: the cell and mesh filter must be set and the flags filled before ChangeMesh
    /// reads them.
    /// </summary>
    public void OnAttachedToCell(MazeCell parent)
    {
        cell = parent;
        meshFilter = this.GetComponent<MeshFilter>();
        GetNeighbors();
        ChangeMesh();
    }

    public bool AskToMoveHere()
    {
        return false;
    }

    public bool CanMoveHere()
    {
        return false;
    }

    public void OnCubeCome()
    {

    }
    public void UpdateColor(Color color)
    {

    }

    private void GetNeighbors()
    {
        MazeData mazeData = cell.parentMaze.mazeGenerator.data;
        int originIndex = cell.coordinates.x * (mazeData.size.z + 1) + cell.coordinates.z;
        wallNeighbors = new bool[4];

        for (int direction = 0; direction < 4; direction++)
        {
            MazeDirection md = (MazeDirection)direction;
            IntVector2 neighborVector2 = cell.coordinates + MazeDirections.ToIntVector2(md);
            wallNeighbors[direction] = false;
            // Neighbors outside the grid count as open, so a border wall shows open sides toward
            // the outside.
            if (neighborVector2.x >= 0 && neighborVector2.x <= mazeData.size.x && neighborVector2.z >= 0 && neighborVector2.z <= mazeData.size.z)
            {
                // cellsType is laid out row by row in x, with size.z + 1 entries per row. With
                // size.z = 10, the neighbor at (2,3) is entry 2 × 11 + 3 = 25.
                MazeCell.CellType cellType = (MazeCell.CellType)mazeData.cellsType[neighborVector2.x * (mazeData.size.z + 1) + neighborVector2.z];
                if (cellType == MazeCell.CellType.Wall)
                {
                    wallNeighbors[direction] = true;
                }
            }
        }
    }
    bool IsWall(MazeDirection mazeDirection)
    {
        return wallNeighbors[(int)mazeDirection];
    }
    void ChangeMesh()
    {
        // The chain covers fifteen of the sixteen flag patterns: all four walls, each case with
        // one open side, the four corners, the two straight runs and the four single-wall ends.
        // With no wall neighbors, no branch matches and the mesh keeps whatever the prefab had.
        if (IsWall(MazeDirection.North) && IsWall(MazeDirection.South) && IsWall(MazeDirection.East) && IsWall(MazeDirection.West))
        {
            meshFilter.mesh = wallNoWalls;
        }
        else if (IsWall(MazeDirection.North) && IsWall(MazeDirection.South) && IsWall(MazeDirection.East) && !IsWall(MazeDirection.West))
        {
            // Three wall neighbors with only West open; the next three branches are the same shape
            // with South, North and East open.
            meshFilter.mesh = wallOneWall;
        }
        else if (IsWall(MazeDirection.North) && !IsWall(MazeDirection.South) && IsWall(MazeDirection.East) && IsWall(MazeDirection.West))
        {
            meshFilter.mesh = wallOneWall90;
        }
        else if (!IsWall(MazeDirection.North) && IsWall(MazeDirection.South) && IsWall(MazeDirection.East) && IsWall(MazeDirection.West))
        {
            meshFilter.mesh = wallOneWall270;
        }
        else if (IsWall(MazeDirection.North) && IsWall(MazeDirection.South) && !IsWall(MazeDirection.East) && IsWall(MazeDirection.West))
        {
            meshFilter.mesh = wallOneWall180;
        }
        else if (!IsWall(MazeDirection.North) && IsWall(MazeDirection.South) && IsWall(MazeDirection.East) && !IsWall(MazeDirection.West))
        {
            // Corner pieces: two adjacent sides are walls, here South and East.
            meshFilter.mesh = wallCorner180;
        }
        else if (IsWall(MazeDirection.North) && !IsWall(MazeDirection.South) && !IsWall(MazeDirection.East) && IsWall(MazeDirection.West))
        {
            meshFilter.mesh = wallCorner;
        }
        else if (!IsWall(MazeDirection.North) && IsWall(MazeDirection.South) && !IsWall(MazeDirection.East) && IsWall(MazeDirection.West))
        {
            meshFilter.mesh = wallCorner90;
        }
        else if (IsWall(MazeDirection.North) && !IsWall(MazeDirection.South) && IsWall(MazeDirection.East) && !IsWall(MazeDirection.West))
        {
            meshFilter.mesh = wallCorner270;
        }
        else if (!IsWall(MazeDirection.North) && !IsWall(MazeDirection.South) && IsWall(MazeDirection.East) && IsWall(MazeDirection.West))
        {
            // Straight runs: here East and West are walls, and in the next branch North and South.
            meshFilter.mesh = wallMiddle90;
        }
        else if (IsWall(MazeDirection.North) && IsWall(MazeDirection.South) && !IsWall(MazeDirection.East) && !IsWall(MazeDirection.West))
        {
            meshFilter.mesh = wallMiddle;
        }
        else if (!IsWall(MazeDirection.North) && !IsWall(MazeDirection.South) && !IsWall(MazeDirection.East) && IsWall(MazeDirection.West))
        {
            // Single wall neighbor, here West; the last three branches handle East, South and
            // North alone.
            meshFilter.mesh = wallEdge180;
        }
        else if (!IsWall(MazeDirection.North) && !IsWall(MazeDirection.South) && IsWall(MazeDirection.East) && !IsWall(MazeDirection.West))
        {
            meshFilter.mesh = wallEdge;
        }
        else if (!IsWall(MazeDirection.North) && IsWall(MazeDirection.South) && !IsWall(MazeDirection.East) && !IsWall(MazeDirection.West))
        {
            meshFilter.mesh = wallEdge270;
        }
        else if (IsWall(MazeDirection.North) && !IsWall(MazeDirection.South) && !IsWall(MazeDirection.East) && !IsWall(MazeDirection.West))
        {
            meshFilter.mesh = wallEdge90;
        }


    }

}
