/*
 * Runs the game's behaviour through xUnit tests. Each test builds a scene from Level1's JSON data,
 * from a small hand-made grid, or from the generator when the data is null. It then steps the cube
 * with compass letters and checks charge, lights, cell contents and UI. Sound effects are read as
 * "sound: ..." lines printed to the console, which every build sends to a writer of its own. Timed
 * effects are moved forward with Engine.Run before their results are checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the game's jobs on the example's scene; sounds are read from what they print.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for every test, so each test reads only the sounds printed during
    /// its own run.
    /// </summary>
    StringWriter sounds = new StringWriter();

    GameManager Start(MazeData data)
    {
        // Console output is redirected before the scene is built, so any sound printed while the
        // level is set up is captured as well.
        Console.SetOut(sounds);
        return Scene.Build(data);
    }

    GameManager Level1() => Start(Scene.Load("Level1.json"));

    /// <summary>A 3 by 2 grid of empty cells with an orange cell of this type east of the start (1, 1).</summary>
    static MazeData Beside(MazeCell.CellType type)
    {
        // The flat arrays index cells as x times the row length plus z, and the row length here is
        // size.z + 1 = 2. Index 5 is therefore 2 * 2 + 1, the cell (2, 1).
        return new MazeData { size = new IntVector2(2, 1), cellsType = new[] { 0, 0, 0, 0, 0, (int)type }, cellsColor = new[] { 0, 0, 0, 0, 0, 1 } };
    }

    static void Walk(GameManager game, string moves)
    {
        foreach (char move in moves)
        {
            // Each letter's position in "nesw" becomes the direction: n is 0, e is 1, s is 2, w is
            // 3.
            game.MoveCube((MazeDirection)"nesw".IndexOf(move));
        }
    }

    /// <summary>
    /// This returns the first matching component on the cell or its children, or null once the cell
    /// holds none.
    /// </summary>
    static T Child<T>(GameManager game, int x, int z) => game.maze.cells[x, z].GetComponentInChildren<T>();

    [Fact]
    public void BuildsTheLevelFromItsData()
    {
        MazeData data = Scene.Load("Level1.json");
        Maze maze = Start(data).maze;

        // A size of (8, 4) means 9 by 5 cells, with coordinates running from 0 to 8 and from 0 to
        // 4.
        Assert.Equal((8, 4), (maze.size.x, maze.size.z));
        foreach (MazeCell cell in maze.cells)
        {
            // Rows are size.z + 1 = 5 long, so the cell (1, 2), for example, reads index 7.
            int index = cell.coordinates.x * 5 + cell.coordinates.z;
            Assert.Equal((data.cellsType[index], data.cellsColor[index]), ((int)cell.cellType, (int)cell.cellColor));
        }
        Door door = maze.cells[1, 2].GetComponentInChildren<Door>();
        Assert.Same(maze.cells[1, 2], door.cell);
        Assert.Equal(ColorManager.instance.colors[(int)CellColorEnum.Orange], door.light.color);
    }

    [Fact]
    public void GeneratesAPerfectMazeAndKeepsItsLayout()
    {
        GameManager game = Start(null);
        Maze maze = game.maze;
        MazeData data = game.mazeGenerator.data;

        // This is a breadth-first search from the start over open cells. Because reached.Add
        // returns false for a cell already seen, each cell is queued only once.
        HashSet<MazeCell> reached = new HashSet<MazeCell> { maze.cells[1, 1] };
        Queue<MazeCell> next = new Queue<MazeCell>(reached);
        while (next.Count > 0)
        {
            IntVector2 from = next.Dequeue().coordinates;
            for (int direction = 0; direction < 4; direction++)
            {
                // GetCell gives null for a step off the grid, which the null check below skips.
                MazeCell cell = maze.GetCell(from + MazeDirections.ToIntVector2((MazeDirection)direction));
                if (cell != null && !cell.wall && reached.Add(cell))
                {
                    next.Enqueue(cell);
                }
            }
        }
        // 25 rooms joined by 24 passages, all of them reached.
        Assert.Equal(49, maze.cells.Cast<MazeCell>().Count(c => !c.wall));
        // The reached count equals the open count, so no open cell is cut off from the start.
        Assert.Equal(49, reached.Count);

        foreach (MazeCell cell in maze.cells)
        {
            // The generated grid's rows are 11 long, which fits 5 by 5 rooms on the odd
            // coordinates of an 11 by 11 grid.
            Assert.Equal((int)cell.cellType, data.cellsType[cell.coordinates.x * 11 + cell.coordinates.z]);
        }
        foreach (Wall wall in maze.GetComponentsInChildren<Wall>())
        {
            Mesh mesh = wall.GetComponent<MeshFilter>().mesh;
            // Attaching a wall to its own cell again must leave the same Mesh instance in place.
            wall.OnAttachedToCell(wall.cell);
            Assert.Same(mesh, wall.GetComponent<MeshFilter>().mesh);
        }
    }

    [Fact]
    public void WallsChooseTheirMeshFromTheirWallSides()
    {
        GameManager game = Level1();

        string Mesh(int x, int z) => Child<MeshFilter>(game, x, z).mesh.name;
        // Opposite corners of the 9 by 5 grid use the same corner mesh turned to different angles.
        Assert.Equal("wallCorner270", Mesh(0, 0));
        Assert.Equal("wallCorner90", Mesh(8, 4));
        Assert.Equal("wallCorner", Mesh(4, 2));
        Assert.Equal("wallEdge", Mesh(2, 2));
        Assert.Equal("wallOneWall270", Mesh(4, 4));
        Assert.Equal("wallMiddle", Mesh(0, 2));
        Assert.Equal("wallMiddle90", Mesh(3, 4));
    }

    [Fact]
    public void EachMoveCostsOneChargeAndWallsOrTheEdgeRefuseForFree()
    {
        GameManager game = Level1();

        // West and south are refused from the start, so the charge stays at the full 150 and no
        // sound is printed.
        Walk(game, "ws");
        Assert.Equal(150, game.cube.charge);
        Assert.DoesNotContain("sound", sounds.ToString());
        Walk(game, "e");
        Assert.Equal("149", game.cube.textEnergy.text);
        Assert.Contains("sound: Step", sounds.ToString());

        // North of (1, 1) is off this two-row grid, so the edge refuses the move.
        game = Start(Beside(MazeCell.CellType.Empty));
        Walk(game, "n");
        Assert.Equal(150, game.cube.charge);
    }

    [Fact]
    public void LowChargeDimsTheLightsAndZeroEndsTheGame()
    {
        GameManager game = Level1();
        Cube cube = game.cube;

        // One move takes the charge to 25, where both lights read 2 when rounded to three
        // decimals.
        cube.charge = 26;
        Walk(game, "e");
        Assert.Equal(2f, cube.cubeLight.intensity, 3);
        Assert.Equal(2f, cube.chandelierLight.intensity, 3);

        cube.charge = 1;
        // This move spends the last charge.
        Walk(game, "w");
        Assert.True(UIManager.instance.gameOverScreen.activeSelf);
        Assert.Equal("", cube.textEnergy.text);
        // The hiding of the indicator and the light is checked only after 1.5 s of simulated time.
        Engine.Run(1.5f);
        Assert.False(cube.textEnergy.GetComponent<MeshRenderer>().enabled);
        Assert.False(cube.cubeLight.gameObject.activeSelf);
        // With the charge at 0, a move leaves it there.
        Walk(game, "e");
        Assert.Equal(0, cube.charge);
    }

    [Fact]
    public void ResurrectRefillsTheChargeAndResumesPlay()
    {
        GameManager game = Level1();
        game.cube.charge = 1;
        Walk(game, "e");
        Engine.Run(1.5f);

        // Resurrect works from the game-over state reached above.
        game.cube.Resurrect();
        Assert.Equal(150, game.cube.charge);
        Assert.False(UIManager.instance.gameOverScreen.activeSelf);
        Walk(game, "e");
        Assert.Equal(149, game.cube.charge);
    }

    [Fact]
    public void BatteryChargesOnceAndRecoloursTheCube()
    {
        GameManager game = Level1();
        // The pause lets the orange door at (1, 2) finish before the cube goes on north.
        Walk(game, "n");
        Engine.Run(1.5f);
        game.cube.charge = 120;

        Walk(game, "nn");
        // The charge jumps from 120 to the full 150 whatever the moves cost.
        Assert.Equal(150, game.cube.charge);
        Assert.Equal(CellColorEnum.Blue, game.cube.color);
        Assert.Contains("sound: Recolor", sounds.ToString());
        Walk(game, "sn");
        // Going back and forth costs two charges, and no second refill follows.
        Assert.Equal(148, game.cube.charge);
        Engine.Run(2.1f);
        // After 2.1 s the battery's cell item is gone.
        Assert.Null(Child<IMazeCell>(game, 1, 3));
    }

    [Fact]
    public void DoorOpensForTheCubesColourOnly()
    {
        GameManager game = Level1();
        Door orange = Child<Door>(game, 1, 2), blue = Child<Door>(game, 4, 1);
        Assert.Equal(DoorStateEnum.RightColor, orange.GetDoorState());
        Assert.Equal(DoorStateEnum.WrongColor, blue.GetDoorState());

        Walk(game, "eee");
        Engine.Run(1.5f);
        Walk(game, "e");
        // Only two of these four moves cost charge, and the blue door never prints DoorOpen.
        Assert.Equal(148, game.cube.charge);
        Assert.DoesNotContain("DoorOpen", sounds.ToString());

        Walk(game, "wwn");
        Assert.Contains("sound: DoorOpen", sounds.ToString());
        // These three moves cost two charges between them.
        Assert.Equal(146, game.cube.charge);
        Engine.Run(1.1f);
        Walk(game, "n");
        // Once the door has opened, the cube passes through it for one charge.
        Assert.Equal(145, game.cube.charge);

        blue.CloseDoor(true);
        Assert.Equal(DoorStateEnum.Locked, blue.GetDoorState());
        Assert.False(blue.CanMoveHere());
    }

    [Theory]
    [InlineData(MazeCell.CellType.Exit)]
    [InlineData(MazeCell.CellType.DoorWithExit)]
    public void EnteringAnExitSolvesTheMazeAndEndsTheMoves(MazeCell.CellType exit)
    {
        GameManager game = Start(Beside(exit));
        Walk(game, "e");
        // Both cell types take the same two moves with a pause between them, so the test covers a
        // plain exit and one behind a door.
        Engine.Run(1.1f);
        Walk(game, "e");
        Assert.Contains("sound: Win", sounds.ToString());

        int charge = game.cube.charge;
        Walk(game, "w");
        // After the win, a move costs nothing.
        Assert.Equal(charge, game.cube.charge);
    }

    [Fact]
    public void IlluminatorLightsTheChandelierAndDisappears()
    {
        GameManager game = Start(Beside(MazeCell.CellType.Illuminator));
        Walk(game, "e");
        Assert.Contains("sound: PickUp", sounds.ToString());
        Assert.True(game.cube.chandelierLight.enabled);
        // The pickup removes the item at once, with no wait.
        Assert.Null(Child<IMazeCell>(game, 2, 1));
    }

    [Fact]
    public void DoorOpenIsDroppedWhileTheEffectsSourcePlays()
    {
        Level1();
        SoundManager sound = SoundManager.instance;

        sound.PlaySingle(AudioClipSfxEnum.Recolor);
        sound.PlaySingle(AudioClipSfxEnum.DoorOpen);
        // While Recolor plays on the effects source, DoorOpen is neither played nor printed.
        Assert.DoesNotContain("DoorOpen", sounds.ToString());
        sound.PlaySingle(AudioClipSfxEnum.Steps);
        // Steps plays one of the Steps clips on its own source.
        Assert.Contains(sound.StepsSource.clip, sound.Steps);
        Engine.Run(1.1f);
        sound.PlaySingle(AudioClipSfxEnum.DoorOpen);
        Assert.Contains("sound: DoorOpen", sounds.ToString());
    }

    [Fact]
    public void StartGameFillsTheChargeAndFadesTheIndicatorIn()
    {
        GameManager game = Level1();
        game.cube.charge = 10;

        game.StartGame();
        Assert.Equal("150", game.cube.textEnergy.text);
        Engine.Run(0.6f);
        // After 0.6 s the indicator's alpha has reached 1 to two decimals.
        Assert.Equal(1f, game.cube.textEnergy.color.a, 2);
    }
}
