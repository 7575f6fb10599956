/*
 * A door in a maze cell that opens only for a cube whose color matches the cell's color, and that
 * can later be locked for good. AskToMoveHere starts the open animation and sound but keeps
 * refusing entry until WhenDoorOpened sets isOpened, so the cube gets through only on a later ask.
 * CloseDoor clears both flags, and GetDoorState reports the resulting state.
 */
using UnityEngine;

public class Door : MonoBehaviour, IMazeCell
{
    Animator animator;
    public MazeCell cell;
    public MeshRenderer meshRenderer;
    public MeshFilter meshFilter;
    public Light light;
    public Mesh[] doorMeshes;
    int openDoorHash = Animator.StringToHash("openDoor");
    int closeDoorHash = Animator.StringToHash("closeDoor");
    bool isOpened = false;
    bool openable = true;
    private void Awake()
    {
        if(doorMeshes.Length >0)
        {
            // Picks one mesh at random when any are assigned; with an empty array the filter keeps
            // the mesh it already has.
            meshFilter.mesh = doorMeshes[Random.Range(0, doorMeshes.Length)];
        }
    }
    public bool AskToMoveHere()
    {
        if (!isOpened && openable)
        {
            if(cell.cellColor == GameManager.instance.cube.color)
            {
                this.GetComponent<Animator>().SetTrigger(openDoorHash);
                SoundManager.instance.PlaySingle(AudioClipSfxEnum.DoorOpen);
            }
        }
        // Returns false on the call that starts the animation, since isOpened changes only in
        // WhenDoorOpened.
        return isOpened;
    }
    public bool CanMoveHere()
    {
        return openable;
    }
    public virtual void OnCubeCome()
    {
        
    }

    public void WhenDoorOpened()
    {
        isOpened = true;
    }

    public void OnAttachedToCell(MazeCell parent)
    {
        cell = parent;
    }

    public void UpdateColor(Color color)
    {
        meshRenderer.material.color = color;
        light.color = color;
    }

    public void CloseDoor(bool silent)
    {
        // Nothing in this class sets openable back to true, so after this call the door stays
        // Locked and CanMoveHere returns false.
        openable = false;
        isOpened = false;
        if (!silent)
        {
            this.GetComponent<Animator>().SetTrigger(closeDoorHash);
            SoundManager.instance.PlaySingle(AudioClipSfxEnum.DoorClose);
        }
    }

    public void WhenDoorClosed()
    {
        
    }

    public DoorStateEnum GetDoorState()
    {
        if (!isOpened && openable)
        {
            if (cell.cellColor == GameManager.instance.cube.color)
            {
                return DoorStateEnum.RightColor;
            }
            else
            {
                return DoorStateEnum.WrongColor;
            }
        }
        else
        {
            return DoorStateEnum.Locked;
        }
    }
}
