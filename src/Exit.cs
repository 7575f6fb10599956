/*
 * A maze cell item that always lets the cube in and reports the maze solved when the cube arrives.
 */
using UnityEngine;

public class Exit : MonoBehaviour,IMazeCell
{
    public MazeCell cell;
    public void OnAttachedToCell(MazeCell parent)
    {
        cell = parent;
    }

    public bool AskToMoveHere()
    {
        return true;
    }

    public bool CanMoveHere()
    {
        return true;
    }

    public void OnCubeCome()
    {
        GameManager.instance.MazeSolved();
    }
    /// <summary>
    /// Left empty; MazeCell.SetCellColor never calls it for Exit cells.
    /// </summary>
    public void UpdateColor(Color color)
    {

    }
}
