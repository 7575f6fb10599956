/*
 * A pickup placed in a maze cell. The first time the cube arrives, it gives the cube its charge in
 * the cell's color, makes that color current, hides its mesh and light, plays the recharge
 * animation and deactivates its object two seconds later. MazeCell hands it its cell through
 * OnAttachedToCell and tints it through UpdateColor.
 */
using UnityEngine;

public class Battery : MonoBehaviour, IMazeCell
{
    public Animator rechargeAnim;
    public SpriteRenderer rechargeSprite;
    Animator animator;
    public MazeCell cell;
    public MeshRenderer meshRenderer;
    public Light light;
    public int charge = 50;
    bool pickedUp = false;
    int rechargeHash = Animator.StringToHash("recharge");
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
        if (!pickedUp)
        {
            GameManager.instance.cube.AddCharge(charge, cell.cellColor);
            ColorManager.instance.SetCurrentColor(cell.cellColor, false);
            // Set before hiding so that a second arrival adds no more charge.
            pickedUp = true;
            this.GetComponentInChildren<MeshRenderer>().enabled = false;
            this.GetComponentInChildren<Light>().enabled = false;
            rechargeAnim.SetTrigger(rechargeHash);
            Invoke("Hide", 2);
        }
    }

    void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void UpdateColor(Color color)
    {
        rechargeSprite.color = color;
        meshRenderer.material.color = color;
        light.color = color;
    }
    public void OnAttachedToCell(MazeCell parent)
    {
        cell = parent;
    }
}
