/*
 * One grid square of a Maze. Its cellType decides which prefab ApplyType spawns as its single
 * child, and that child's IMazeCell script is kept for color updates. The neighbors array and
 * isVisited serve only Maze's generation pass. Type, color and rotation are changed through
 * SetType, SetCellColor and SetChildRotation, which update the child to match.
 */
using UnityEngine;

public class MazeCell : MonoBehaviour
{

    public IntVector2 coordinates;
    public enum CellType
    {
        Empty, Wall, Battery, Door, Exit, DoorWithExit, Illuminator, GreatDoorWithExit
    }
    public CellType cellType = CellType.Empty;
    public CellColorEnum cellColor = CellColorEnum.None;


    [Header("Cell type prefabs")]
    public GameObject wallPrefab;
    public GameObject batteryPrefab;
    public GameObject exitPrefab;
    public GameObject doorPrefab;
    public GameObject doorWithExitPrefab;
    public GameObject greatDoorWithExitPrefab;
    public GameObject illuminatorPrefab;

    public Maze parentMaze;
    public float rotationY = 0;
    /// <summary>
    /// Set by ApplyType from the spawned child and used by SetCellColor.
    /// </summary>
    IMazeCell childScript;
    /// <summary>
    /// Filled by Maze with the cells two steps away, in slot order North, East, South, West; a null
    /// slot means the position is outside the grid.
    /// </summary>
    private MazeCell[] neighbors = new MazeCell[4];
    [System.NonSerialized]
    public bool isVisited = false;
    void Start()
    {

    }

    public bool wall
    {
        get
        {
            return cellType == CellType.Wall;
        }
    }

    /// <summary>
    /// Draws a random slot from 0 to 3 until it finds an existing unvisited neighbor, and returns
    /// that slot as a direction. With no such neighbor it never returns, so Maze checks
    /// HasUnvisitedNeighbors first.
    /// </summary>
    public MazeDirection RandomUninitializedDirection
    {
        get
        {
            int randomDirection = 0;
            while (true)
            {
                randomDirection = Random.Range(0, 4);
                for (int i = 0; i < 4; i++)
                {
                    if (neighbors[randomDirection] != null && !neighbors[randomDirection].isVisited)
                    {
                        return (MazeDirection)randomDirection;
                    }
                }
            }
        }
    }

    public bool HasUnvisitedNeighbors
    {
        get
        {
            foreach (MazeCell i in neighbors)
            {
                if (i != null && !i.isVisited)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public void SetNeighbors(MazeCell[] pNeighbors)
    {
        neighbors = pNeighbors;
    }

    public void SetType(CellType type)
    {
        cellType = type;
        ApplyType();
    }
    public void ApplyType()
    {
        // Children are removed back to front with DestroyImmediate so they are gone before the new
        // child is added, and GetChild(0) in SetChildRotation then finds the new one.
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(transform.GetChild(i).gameObject);
        }
        GameObject wallObject = null;

        // Empty has no case, so an Empty cell ends with no child.
        switch (cellType)
        {
            case CellType.GreatDoorWithExit:
                // Door types take the stored rotationY; the other items spawn unrotated.
                wallObject = Instantiate(greatDoorWithExitPrefab, transform.position, Quaternion.Euler(0, rotationY, 0));
                break;
            case CellType.DoorWithExit:
                wallObject = Instantiate(doorWithExitPrefab, transform.position, Quaternion.Euler(0, rotationY, 0));
                break;
            case CellType.Illuminator:
                wallObject = Instantiate(illuminatorPrefab, transform.position, Quaternion.identity);
                break;
            case CellType.Battery:
                wallObject = Instantiate(batteryPrefab, transform.position, Quaternion.identity);
                break;
            case CellType.Door:
                wallObject = Instantiate(doorPrefab, transform.position, Quaternion.Euler(0, rotationY, 0));
                break;
            case CellType.Exit:
                wallObject = Instantiate(exitPrefab, transform.position, Quaternion.identity);
                break;
            case CellType.Wall:
                wallObject = Instantiate(wallPrefab, transform.position, Quaternion.identity);
                break;
        }
        if (wallObject != null)
        {
            wallObject.transform.parent = transform;
            childScript = wallObject.GetComponent<IMazeCell>();
            childScript.OnAttachedToCell(this);
            // Reapplies the color so that a newly spawned child takes the cell's color.
            SetCellColor(cellColor);
        }



    }

    public void SetCellColor(CellColorEnum newCellColor)
    {
        cellColor = newCellColor;
        if (cellColor != CellColorEnum.None)
        {
            // Wall, Empty and Exit children are never tinted, and a cell with no color or no
            // ColorManager leaves its child as it is.
            if (cellType != MazeCell.CellType.Wall && cellType != MazeCell.CellType.Empty && cellType != MazeCell.CellType.Exit)
            {
                if (childScript != null && parentMaze != null && parentMaze.colorManager != null)
                {
                    // The enum's integer value indexes ColorManager.colors.
                    childScript.UpdateColor(parentMaze.colorManager.colors[(int)cellColor]);
                }
            }
        }
    }
    public void SetChildRotation(float newRotationY)
    {
        // With no child nothing changes, not even the stored rotationY; otherwise only the child's
        // Y angle is replaced, and ApplyType reuses rotationY for later door spawns.
        if (transform.childCount > 0)
        {
            rotationY = newRotationY;
            Vector3 tempEulerAngles = transform.GetChild(0).rotation.eulerAngles;
            tempEulerAngles.y = rotationY;
            transform.GetChild(0).rotation = Quaternion.Euler(tempEulerAngles);
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawSphere(transform.position, 0.25f);
    }

}
