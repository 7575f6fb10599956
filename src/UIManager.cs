using UnityEngine;

/// <summary>
/// Owns the game-over screen; its resurrect button calls Cube.Resurrect.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager instance = null;
    public GameObject gameOverScreen;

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

    public void ShowGameOver()
    {
        gameOverScreen.SetActive(true);
    }
}
