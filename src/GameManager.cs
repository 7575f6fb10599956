using UnityEngine;

/// <summary>
/// Starts the game on the built or generated maze, moves the cube and ends the game.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance = null;
    public Cube cube;
    public Maze maze;
    public MazeGenerator mazeGenerator;
    IntVector2 cubeCoordinates;
    bool playing = false;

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

    void Start()
    {
        // A level in the generator's data is built; without one the maze is generated.
        if (mazeGenerator.data != null)
        {
            mazeGenerator.Build();
        }
        else
        {
            mazeGenerator.Generate();
        }
        cubeCoordinates = maze.playerStartCoordinates;
        cube.transform.position = maze.GetCell(cubeCoordinates).transform.position;
        cube.GameOverEvent += OnGameOver;
        StartGame();
    }

    public void StartGame()
    {
        cube.OnGameStart();
        UIManager.instance.gameOverScreen.SetActive(false);
        playing = true;
    }

    /// <summary>
    /// The grid's edge or a cell whose child refuses leaves the cube where it is at no cost. An
    /// empty cell, or a pickup once it is gone, has no child to ask. OnCubeCome runs before
    /// MoveDone, so a battery's maxCharge + 1 shows as maxCharge.
    /// </summary>
    public void MoveCube(MazeDirection direction)
    {
        if (!playing || cube.discharged)
        {
            return;
        }
        IntVector2 target = cubeCoordinates + MazeDirections.ToIntVector2(direction);
        MazeCell cell = maze.GetCell(target);
        if (cell == null)
        {
            return;
        }
        IMazeCell child = cell.GetComponentInChildren<IMazeCell>();
        if (child != null && !(child.CanMoveHere() && child.AskToMoveHere()))
        {
            return;
        }
        cubeCoordinates = target;
        cube.transform.position = cell.transform.position;
        SoundManager.instance.PlaySingle(AudioClipSfxEnum.Steps);
        if (child != null)
        {
            child.OnCubeCome();
        }
        cube.MoveDone();
    }

    public void MazeSolved()
    {
        SoundManager.instance.PlaySingle(AudioClipSfxEnum.MazeSolved);
        cube.OnGameOver();
        playing = false;
    }

    void OnGameOver()
    {
        cube.OnGameOver();
        playing = false;
    }
}
