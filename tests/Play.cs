// Test helpers: the example's scenes on the engine stand-in, run as a player would run them.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    public static int Scene { get { return SceneManager.GetActiveScene().buildIndex; } }

    public static T Get<T>(object target, string field) { return Scenes.Get<T>(target, field); }

    public static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }

    /// <summary>Boots at scene 0, runs before (saved progress, say), then opens scene and lets its
    /// scripts start.</summary>
    public static void Open(int scene, System.Action before = null)
    {
        Scenes.Boot();
        before?.Invoke();
        Engine.LoadScene(scene);
        Engine.Tick(0.02f);
    }

    /// <summary>The level with these picks; zombies come only from the test, unless waves is set.</summary>
    public static GameManager Level(int level = 0, bool waves = false, int[] picks = null, System.Action before = null)
    {
        Scenes.Boot();
        before?.Invoke();
        DataManager.Instance.currentLevel = level;
        DataManager.Instance.plantIndex = picks ?? new[] { 0, 1, 2, 3, 4 };
        Engine.LoadScene(4);
        if (!waves) Scenes.Set(Find<ObjectSpawn>(), "delaySpawnFirstTime", 100000);
        Engine.Tick(0.02f);
        return GameManager.Instance;
    }

    public static int Rice { get { return int.Parse(Get<UnityEngine.UI.Text>(Find<GameUI>(), "riceFlowerText").text); } }

    public static Dictionary<int, GameObject> Planted { get { return Get<Dictionary<int, GameObject>>(GameManager.Instance, "planted"); } }

    /// <summary>Drags seed slot onto the cell's centre; gives the plant there, if any.</summary>
    public static GameObject Plant(int slot, int column, int row)
    {
        Input.mousePosition = new Vector3(column + 0.5f, row + 0.5f, 0);
        GameManager.Instance.SelectPlant(slot);
        GameManager.Instance.DragPreview();
        GameManager.Instance.DeselectPlant();
        Engine.Tick(0.02f);
        return Planted.TryGetValue(row * 9 + column, out GameObject plant) ? plant : null;
    }

    /// <summary>A zombie spawned in row's lane as ObjectSpawn spawns it, then moved on to x, out of
    /// the LimitZone when x is on the lawn.</summary>
    public static GameObject Zombie(float x, int row, GameObject prefab = null)
    {
        GameObject zombie = SmartPool.Spawn(prefab ?? Scenes.Zombie, new Vector3(Scenes.LaneX, row + 0.5f, 0), Quaternion.identity);
        Engine.Tick(0.02f);
        zombie.transform.position = new Vector3(x, row + 0.5f, 0);
        Engine.Tick(0.02f);
        return zombie;
    }

    public static int Health(GameObject go) { return Get<int>(go.GetComponent<HealthManager>(), "currentHealth"); }
}
