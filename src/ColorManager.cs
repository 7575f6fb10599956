using UnityEngine;

/// <summary>
/// Holds the colour of each CellColorEnum value and makes a colour the cube's own.
/// </summary>
public class ColorManager : MonoBehaviour
{
    public static ColorManager instance = null;
    public Color[] colors;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// silent skips the Recolor sound.
    /// </summary>
    public void SetCurrentColor(CellColorEnum color, bool silent)
    {
        GameManager.instance.cube.ChangeColor(color);
        if (!silent)
        {
            SoundManager.instance.PlaySingle(AudioClipSfxEnum.Recolor);
        }
    }
}
