/*
 * A one-time pickup in a maze cell. When the cube first arrives, it plays the pickup sound, tells
 * the cube it picked up an illuminator, and hides and deactivates itself. Entry is always allowed,
 * and UpdateColor tints its mesh and light.
 */
using UnityEngine;

public class Illuminator : MonoBehaviour, IMazeCell
{
    public MazeCell cell;
    public MeshRenderer meshRenderer;
    public Light light;
    bool pickedUp = false;

    public bool CanMoveHere()
    {
        return true;
    }

    public bool AskToMoveHere()
    {
        return true;
    }

    public void OnCubeCome()
    {
        if (!pickedUp)
        {
            SoundManager.instance.PlaySingle(AudioClipSfxEnum.PickUp);
            GameManager.instance.cube.PickUpIlluminator();
            pickedUp = true;
            this.GetComponentInChildren<MeshRenderer>().enabled = false;
            this.GetComponentInChildren<Light>().enabled = false;
            this.gameObject.SetActive(false);
        }
    }

    public void UpdateColor(Color color)
    {
        meshRenderer.material.color = color;
        light.color = color;
    }

    public void OnAttachedToCell(MazeCell parent)
    {
        cell = parent;
    }
}
