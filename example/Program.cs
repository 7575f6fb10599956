using System;
using System.Text;
using UnityEngine;

/// <summary>
/// Plays the level named as the argument, or a random maze without one. Each line of standard
/// input is a command: n, e, s, w move the cube; r presses the game-over screen's resurrect
/// button. A few seconds of frames run after each, then the maze and the cube's state print.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        GameManager game = Scene.Build(args.Length > 0 ? Scene.Load(args[0]) : null);
        Console.WriteLine("# wall, B battery, D door, X door with exit, G great door with exit, E exit, I illuminator, @ cube; o orange, b blue");
        Engine.Run(3f);
        Print(game);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            switch (line.Trim())
            {
                case "n": game.MoveCube(MazeDirection.North); break;
                case "e": game.MoveCube(MazeDirection.East); break;
                case "s": game.MoveCube(MazeDirection.South); break;
                case "w": game.MoveCube(MazeDirection.West); break;
                case "r":
                    if (UIManager.instance.gameOverScreen.activeSelf)
                    {
                        game.cube.Resurrect();
                    }
                    break;
                default: continue;
            }
            Engine.Run(3f);
            Print(game);
        }
    }

    static void Print(GameManager game)
    {
        Cube cube = game.cube;
        StringBuilder text = new StringBuilder();
        for (int z = game.maze.size.z; z >= 0; z--)
        {
            for (int x = 0; x <= game.maze.size.x; x++)
            {
                MazeCell cell = game.maze.cells[x, z];
                // A pickup that is gone leaves an empty cell.
                bool shown = cell.GetComponentInChildren<IMazeCell>() != null;
                text.Append(cell.transform.position.Equals(cube.transform.position) ? '@' : shown ? ".#BDEXIG"[(int)cell.cellType] : '.');
                text.Append(shown ? " ob"[(int)cell.cellColor] : ' ');
            }
            text.AppendLine();
        }
        bool chargeShown = cube.textEnergy.GetComponent<MeshRenderer>().enabled && cube.textEnergy.color.a > 0f;
        text.AppendLine("charge: " + (chargeShown ? cube.textEnergy.text : "(hidden)") + "  colour: " + cube.color
            + "  light: " + cube.cubeLight.intensity.ToString("0.00") + "  chandelier: " + (cube.chandelierLight.enabled ? "lit" : "off"));
        if (UIManager.instance.gameOverScreen.activeSelf)
        {
            text.AppendLine("GAME OVER (r: resurrect)");
        }
        Console.Write(text);
    }
}
