/*
 * Builds in code the scene the game runs in: the managers, the chandelier, the cube with its child
 * objects, and prefab templates for cells, walls, batteries, exits, doors and illuminators, each
 * wired into the fields the scripts read. Load turns a JSON level into the MazeData that Build
 * hands to the generator. Build clears the singletons, creates the objects and registers only the
 * scene roots with Engine.Load. It then runs one frame, so all loaded behaviours wake before any
 * starts, and GameManager.Start builds or generates the maze and places the cube.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The scene that Unity would load, built in code with blank meshes and clips as placeholders.
/// The tests build the same scene from here.
/// </summary>
public static class Scene
{
    public static MazeData Load(string path)
    {
        // IncludeFields is needed because MazeData and IntVector2 keep their data in public
        // fields; without it the serializer would skip them, leaving size at zero and both arrays
        // null. A file holding the JSON literal null gives null here, which Build treats as no
        // level.
        return JsonSerializer.Deserialize<MazeData>(File.ReadAllText(path), new JsonSerializerOptions { IncludeFields = true });
    }

    /// <summary>
    /// Builds and loads the scene, as at the program's launch, and runs its first frame: the game
    /// starts on the level in data, or on a random maze without one.
    /// </summary>
    public static GameManager Build(MazeData data)
    {
        // The shown Awake methods destroy their own object when instance already points to another
        // object, so without this reset a second Build would lose its new managers.
        SoundManager.instance = null;
        GameManager.instance = null;
        ColorManager.instance = null;
        UIManager.instance = null;

        SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        sound.efxSource = sound.gameObject.AddComponent<AudioSource>();
        sound.musicSource = sound.gameObject.AddComponent<AudioSource>();
        sound.StepsSource = sound.gameObject.AddComponent<AudioSource>();
        // Every public AudioClip field of SoundManager gets a one-second placeholder clip named
        // after the field, so a sound printed by the stub AudioSource carries that field's name.
        foreach (FieldInfo clip in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
        {
            clip.SetValue(sound, new AudioClip { name = clip.Name, length = 1f });
        }
        sound.Steps = new[] { new AudioClip { name = "Step1", length = 0.3f }, new AudioClip { name = "Step2", length = 0.3f } };

        ColorManager colors = new GameObject("ColorManager").AddComponent<ColorManager>();
        // Indexed by CellColorEnum: None is white, Orange is (1, 0.5, 0) and Blue is (0, 0.4, 1).
        colors.colors = new[] { Color.white, new Color(1f, 0.5f, 0f), new Color(0f, 0.4f, 1f) };

        UIManager ui = new GameObject("UI").AddComponent<UIManager>();
        ui.gameOverScreen = Child(ui, "GameOverScreen");
        ui.gameOverScreen.SetActive(false);

        Chandelier chandelier = new GameObject("Chandelier").AddComponent<Chandelier>();
        Cube cube = new GameObject("Cube").AddComponent<Cube>();
        // The chandelier's own Light is also the cube's chandelierLight, so Chandelier.TurnOn and
        // ChangeIntensity, which call GetComponent<Light> on their object, act on the light that
        // Program.Print reports.
        cube.chandelierLight = chandelier.gameObject.AddComponent<Light>();
        cube.gameObject.AddComponent<MeshRenderer>();
        // The stub Animator fires an event only for hashes in clips: triggering discharged calls
        // DischargeAnimFinish on the cube's behaviours one second later.
        cube.gameObject.AddComponent<Animator>().clips[Animator.StringToHash("discharged")] = (1f, "DischargeAnimFinish");
        cube.cubeLight = Child(cube, "CubeLight").AddComponent<Light>();
        cube.crumbs = Child(cube, "Crumbs").AddComponent<ParticleSystem>();
        cube.energyProgressBar = Child(cube, "EnergyBar");
        cube.energyProgressBar.AddComponent<SpriteRenderer>();
        cube.textEnergy = Child(cube, "TextEnergy").AddComponent<TextMesh>();
        cube.textEnergy.gameObject.AddComponent<MeshRenderer>();
        cube.textEnergy.color = new Color(1f, 1f, 1f, 0f);

        // From here on the objects are prefab templates: they are not passed to Engine.Load, so
        // they never wake or update, while copies made with Instantiate wake at once.
        MazeCell cell = new GameObject("MazeCell").AddComponent<MazeCell>();
        Wall wall = new GameObject("Wall").AddComponent<Wall>();
        wall.gameObject.AddComponent<MeshFilter>();
        wall.gameObject.AddComponent<MeshRenderer>();
        foreach (FieldInfo mesh in typeof(Wall).GetFields().Where(f => f.FieldType == typeof(Mesh)))
        {
            mesh.SetValue(wall, new Mesh { name = mesh.Name });
        }
        cell.wallPrefab = wall.gameObject;
        Battery battery = new GameObject("Battery").AddComponent<Battery>();
        battery.meshRenderer = battery.gameObject.AddComponent<MeshRenderer>();
        battery.light = battery.gameObject.AddComponent<Light>();
        battery.rechargeAnim = Child(battery, "Recharge").AddComponent<Animator>();
        battery.rechargeSprite = battery.rechargeAnim.gameObject.AddComponent<SpriteRenderer>();
        cell.batteryPrefab = battery.gameObject;
        cell.exitPrefab = new GameObject("Exit").AddComponent<Exit>().gameObject;
        cell.doorPrefab = Door<Door>("Door");
        cell.doorWithExitPrefab = Door<DoorWithExit>("DoorWithExit");
        cell.greatDoorWithExitPrefab = Door<DoorWithExit>("GreatDoorWithExit");
        Illuminator illuminator = new GameObject("Illuminator").AddComponent<Illuminator>();
        illuminator.meshRenderer = illuminator.gameObject.AddComponent<MeshRenderer>();
        illuminator.light = illuminator.gameObject.AddComponent<Light>();
        cell.illuminatorPrefab = illuminator.gameObject;

        Maze maze = new GameObject("Maze").AddComponent<Maze>();
        maze.cellPrefab = cell;
        maze.colorManager = colors;
        // Cells run from 0 to size on each axis, so 10 by 10 gives 11 × 11 = 121 cells; Build
        // replaces size with the level's own.
        maze.size = new IntVector2(10, 10);
        maze.playerStartCoordinates = new IntVector2(1, 1);
        MazeGenerator generator = new GameObject("MazeGenerator").AddComponent<MazeGenerator>();
        generator.maze = maze;
        generator.data = data;
        GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
        game.cube = cube;
        game.maze = maze;
        game.mazeGenerator = generator;

        // Behaviours are kept in this root order, so within a frame GameManager, listed last,
        // starts after the cube and the managers.
        Engine.Load(sound.gameObject, colors.gameObject, ui.gameObject, chandelier.gameObject, cube.gameObject, maze.gameObject, generator.gameObject, game.gameObject);
        Engine.Frame();
        return game;
    }

    static GameObject Child(Component parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    /// <summary>
    /// Builds a door prefab of component T with one mesh named after the prefab; its openDoor and
    /// closeDoor triggers call WhenDoorOpened and WhenDoorClosed one second later. The new()
    /// constraint is what AddComponent&lt;T&gt; needs.
    /// </summary>
    static GameObject Door<T>(string name) where T : Door, new()
    {
        T door = new GameObject(name).AddComponent<T>();
        door.meshRenderer = door.gameObject.AddComponent<MeshRenderer>();
        door.meshFilter = door.gameObject.AddComponent<MeshFilter>();
        door.light = door.gameObject.AddComponent<Light>();
        door.doorMeshes = new[] { new Mesh { name = name } };
        Animator animator = door.gameObject.AddComponent<Animator>();
        animator.clips[Animator.StringToHash("openDoor")] = (1f, "WhenDoorOpened");
        animator.clips[Animator.StringToHash("closeDoor")] = (1f, "WhenDoorClosed");
        return door.gameObject;
    }
}
