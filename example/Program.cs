// The start: plays the engine's part (the frame loop on the stand-in) from scene 0, and one short
// session as a player would tap it: menu play, level 1, five plants, the level played until it is
// won, Next, back to the menu, Exit; the thanks scene quits the application.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Program
{
    private static int shown = -1;

    public static void Main()
    {
        Scenes.Boot();
        Watch();
        Text percent = Scenes.Get<Text>(UnityEngine.Object.FindObjectOfType<Loading>(), "loadingText");
        while (Scene() == 0)
        {
            Console.WriteLine("  loading " + percent.text);
            RunUntil(() => Scene() != 0, 1);
        }

        MenuUI menu = UnityEngine.Object.FindObjectOfType<MenuUI>();
        Console.WriteLine("  music " + (AudioManager.Instance.MuteMusic ? "off" : "on") + ", sound " + (AudioManager.Instance.MuteSound ? "off" : "on") + "; tap play");
        menu.PointerDown();
        menu.PointerUp();
        RunUntil(() => Scene() == 2, 5);

        PrintLevels();
        Console.WriteLine("  tap level 1");
        UnityEngine.Object.FindObjectOfType<SelectLevelUI>().transform.GetChild(0).GetChild(0).GetComponent<Button>().onClick.Invoke();
        RunUntil(() => Scene() == 3, 10);

        SelectPlantUI plantUI = UnityEngine.Object.FindObjectOfType<SelectPlantUI>();
        for (int i = 0; i < 5; i++) plantUI.transform.GetChild(0).GetChild(i).GetComponent<Button>().onClick.Invoke();
        Console.WriteLine("  picked five; tap play");
        Scenes.Get<GameObject>(plantUI, "playButton").GetComponent<Button>().onClick.Invoke();
        Console.WriteLine("  picks handed on: " + string.Join(", ", DataManager.Instance.plantIndex.Select(p => Scenes.Plants.plant[p].prefab.name)));
        RunUntil(() => Scene() == 4, 5);

        PlayLevel();
        Console.WriteLine("  tap next");
        GameManager.Instance.NextAndReplay();
        RunUntil(() => Scene() == 3, 1);
        Console.WriteLine("  full-screen ads shown: " + MyAdvertisement.interstitial.ShowCount + "; next level index " + DataManager.Instance.currentLevel);

        Console.WriteLine("  tap back");
        UnityEngine.Object.FindObjectOfType<SelectPlantUI>().BackButtonClick();
        RunUntil(() => Scene() == 2, 1);
        PrintLevels();
        Console.WriteLine("  tap back");
        UnityEngine.Object.FindObjectOfType<SelectLevelUI>().BackButtonClick();
        RunUntil(() => Scene() == 1, 1);
        Console.WriteLine("  tap exit");
        UnityEngine.Object.FindObjectOfType<MenuUI>().ExitGame();
        RunUntil(() => Engine.HasQuit, 10);
        Console.WriteLine("the application quit");
    }

    private static int Scene() { return SceneManager.GetActiveScene().buildIndex; }

    private static void Watch()
    {
        if (Scene() == shown) return;
        shown = Scene();
        string[] names = { "loading", "menu", "level select", "plant select", "level", "thanks" };
        Console.WriteLine($"scene {shown}: {names[shown]}");
        // One frame more, as a player sees it: the new scene's scripts have started.
        Engine.Tick(0.02f);
    }

    private static void RunUntil(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds / 0.02f && !done() && !Engine.HasQuit; i++)
        {
            Engine.Tick(0.02f);
            Watch();
        }
    }

    private static void PrintLevels()
    {
        IEnumerable<string> labels = UnityEngine.Object.FindObjectOfType<SelectLevelUI>().transform.GetChild(0)
            .GetComponentsInChildren<Text>().Select(t => t.text).Where(t => t != "");
        Console.WriteLine("  unlocked levels: " + string.Join(" ", labels) + " of " + Config.defaultMaxLevel);
    }

    /// <summary>Taps the rice flowers, and plants: a shooter before each zombie's lane, rice in the
    /// first column, then the rest, until the level is won or lost.</summary>
    private static void PlayLevel()
    {
        GameManager manager = GameManager.Instance;
        GameUI ui = UnityEngine.Object.FindObjectOfType<GameUI>();
        Text rice = Scenes.Get<Text>(ui, "riceFlowerText");
        GameObject gift = Scenes.Get<GameObject>(manager, "btnGift");
        Console.WriteLine($"  rice {rice.text}, gift button {(gift.activeSelf ? "shown" : "hidden")}; tap gift, OK, watch the video");
        manager.ShowGiftPanel();
        manager.OkShowReward();
        Console.WriteLine($"  rice {rice.text}, gift button {(gift.activeSelf ? "shown" : "hidden")}");
        int[] picks = DataManager.Instance.plantIndex;
        float time = 0;
        while (Time.timeScale > 0)
        {
            foreach (RiceFlower flower in Engine.All<RiceFlower>()) Engine.MouseDown(flower.transform.position);
            var planted = Scenes.Get<Dictionary<int, GameObject>>(manager, "planted");
            int[] lanes = Engine.All<ZombieController>().Where(z => z.transform.position.x < 8).Select(z => (int)z.transform.position.y).ToArray();
            int[] open = lanes.Where(row => !planted.ContainsKey(row * 9 + 1)).ToArray();
            if (open.Length > 0) Plant(manager, picks, 0, 1, open[0]);
            else if (planted.Count < 3) Plant(manager, picks, 1, 0, planted.Count + 1);
            else
            {
                var next = Enumerable.Range(0, 5).SelectMany(row => new[] { (0, 1, row), (1, 0, row), (3, 2, row), (2, 6, row) })
                    .Where(p => !planted.ContainsKey(p.Item3 * 9 + p.Item2));
                if (next.Any()) Plant(manager, picks, next.First().Item1, next.First().Item2, next.First().Item3);
            }
            if (time % 10 < 0.5f)
            {
                Console.WriteLine($"  {time,3:0}s rice {rice.text}, waves left {Scenes.Get<Slider>(ui, "zombieSlider").value:P0}, zombies on the lawn {lanes.Length}, plants {planted.Count}");
            }
            RunUntil(() => Time.timeScale == 0, 0.5f);
            time += 0.5f;
        }
        bool won = Scenes.Get<GameObject>(ui, "winnerPanel").activeSelf;
        Console.WriteLine($"  level {(won ? "won" : "lost")} after {time:0}s; rice {rice.text}; unlocked level index {DataManager.Instance.UnlockLevel}, plant index {DataManager.Instance.UnlockPlant}");
    }

    private static bool Plant(GameManager manager, int[] picks, int slot, int column, int row)
    {
        if (Scenes.Get<bool[]>(manager, "cooldown")[slot] || int.Parse(Scenes.Get<Text>(UnityEngine.Object.FindObjectOfType<GameUI>(), "riceFlowerText").text) < Scenes.Plants.plant[picks[slot]].consumePrice)
        {
            return false;
        }
        Input.mousePosition = new Vector3(column + 0.5f, row + 0.5f, 0);
        manager.SelectPlant(slot);
        manager.DragPreview();
        manager.DeselectPlant();
        return true;
    }
}
