/// <summary>
/// A saved maze. cellsType and cellsColor hold MazeCell.CellType and CellColorEnum values, flat and
/// x-major with size.z + 1 entries per column, as Wall.GetNeighbors reads them.
/// </summary>
[System.Serializable]
public class MazeData
{
    public IntVector2 size;
    public int[] cellsType;
    public int[] cellsColor;
}
