using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is one shared world, as Unity is: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the example's scenes with the commands that the program reads, and reads the results.
/// </summary>
static class Play
{
    static Play()
    {
        Scenes.Register();
    }

    public static GameManager Game => Singleton<GameManager>.Instance;

    public static void Run(params string[] lines)
    {
        foreach (string line in lines)
            Commands.Execute(line);
    }

    public static GameObject Get(string name) => Commands.Find(name);
    public static T Get<T>(string name) => Commands.Find(name).GetComponent<T>();
    public static bool Shown(string name) => Get(name).activeInHierarchy;
    public static bool Exists(string name) => Engine.Objects.Any(o => o.name == name);
    public static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    /// <summary>GameController's private time fields, which no object shows.</summary>
    public static FieldInfo Clock(string field) => typeof(GameController).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);

    /// <summary>
    /// Chooses the level on the level-select screen with that much unlocked, then waits until the
    /// bays have found the car's wheels.
    /// </summary>
    public static void Level(int level, int unlocked = 0)
    {
        unlocked = System.Math.Max(level, unlocked);
        PlayerPrefs.SetInt(AppConstants.LEVEL_COUNTER_TO_UNLOCK, unlocked);
        GameSaveData.Instance.unlockLevel = unlocked;
        Run("load LevelSelection", "click Level" + level, "wait 3");
    }

    /// <summary>Parks in level 1's passenger bay and waits for the passengers to board.</summary>
    public static void ParkPassengers() => Run("move Car 20 0 0", "wait 11");

    /// <summary>Completes the level's last task, as a bay or checkpoint does, and waits for the dialog.</summary>
    public static void FinishLastTask()
    {
        Game.objectives = 1;
        Game.TaskComplete();
        Run("wait 2");
    }
}
