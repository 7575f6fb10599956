/*
 * A door whose cube arrival reports the maze solved to GameManager.
 */
using UnityEngine;

public class DoorWithExit : Door
{
    public override void OnCubeCome()
    {
        GameManager.instance.MazeSolved();
    }
}
