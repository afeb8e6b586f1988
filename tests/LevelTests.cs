// The level's setup, planting, shovel, rice, waves, the end and the gift.
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    private static GameUI UI { get { return Play.Find<GameUI>(); } }

    /// <summary>
    /// The last clip played through the AudioManager's soundEffect source, read from that source's
    /// played list.
    /// </summary>
    private static AudioClip LastSound { get { return Play.Get<AudioSource>(AudioManager.Instance, "soundEffect").played.Last(); } }

    [Fact]
    public void SetupShowsThePickedPlantsRiceHelpAndGift()
    {
        // With Help_PlantUI false, the help shows on the first load; the second Level call finds
        // it hidden.
        GameUtils.Help_PlantUI = false;
        // These picks put plant 3 (lobber, cost 150) in slot 0 and plant 1 (rice, cost 50) in slot
        // 3; each slot's first child holds the icon and its first Text the cost.
        Play.Level(picks: new[] { 3, 0, 4, 1, 2 });
        Transform slots = Play.Get<GameObject>(UI, "selectPanel").transform;
        Assert.Equal("Lobber icon", slots.GetChild(0).GetChild(0).GetComponent<Image>().sprite.name);
        Assert.Equal("150", slots.GetChild(0).GetComponentsInChildren<Text>()[0].text);
        Assert.Equal("Rice icon", slots.GetChild(3).GetChild(0).GetComponent<Image>().sprite.name);
        Assert.Equal("50", slots.GetChild(3).GetComponentsInChildren<Text>()[0].text);
        Assert.Equal(100, Play.Rice);
        Assert.True(Play.Get<GameObject>(UI, "HelpItem").activeSelf);
        Assert.True(Play.Get<GameObject>(GameManager.Instance, "btnGift").activeSelf);
        Play.Level();
        Assert.False(Play.Get<GameObject>(UI, "HelpItem").activeSelf);
    }

    [Fact]
    public void PlantingTakesTheCellPaysAndCoolsTheSeed()
    {
        GameManager manager = Play.Level();
        GameObject preview = Play.Get<GameObject>(manager, "preview");
        // The preview follows the pointer to x 2.3, but the plant goes to the centre of its cell,
        // column 2 of row 3: (2.5, 3.5), key 3 * 9 + 2 = 29, costing all 100 starting rice.
        Input.mousePosition = new Vector3(2.3f, 3.8f, 0);
        manager.SelectPlant(0);
        Assert.True(preview.activeSelf);
        Assert.Equal(2.3f, preview.transform.position.x);
        Assert.Equal("Shooter preview", preview.GetComponent<SpriteRenderer>().sprite.name);
        manager.DeselectPlant();
        GameObject shooter = Play.Planted[3 * 9 + 2];
        Assert.Equal("Shooter(Clone)", shooter.name);
        Assert.Equal(new Vector3(2.5f, 3.5f, 0).ToString(), shooter.transform.position.ToString());
        Assert.Equal(SortingLayerManager.plantMidTop, shooter.GetComponent<SpriteRenderer>().sortingLayerName);
        Assert.Equal(0, Play.Rice);
        Assert.False(preview.activeSelf);

        // With no rice left, picking the rice seed gives no preview, only the buzzer.
        manager.SelectPlant(1);
        Assert.False(preview.activeSelf);
        Assert.Same(Play.Get<AudioClip>(manager, "buzzerSFX"), LastSound);
        manager.AddRiceFlower(200);
        // After 200 more rice and 4.8 s, the shooter's seed is still cooling, with its overlay
        // nearly empty, and by 5.2 s it can be picked again.
        Engine.Run(4.8f);
        manager.SelectPlant(0);
        Assert.False(preview.activeSelf);
        Image overlay = Play.Get<GameObject>(UI, "selectPanel").transform.GetChild(0).GetChild(1).GetChild(1).GetComponent<Image>();
        Assert.InRange(overlay.fillAmount, 0.01f, 0.1f);
        Engine.Run(0.4f);
        // Column 2 of row 3 still holds the shooter, so the call gives that back, nothing new is
        // placed and the 200 rice stay.
        Assert.NotNull(Play.Plant(0, 2, 3));
        Assert.Same(shooter, Play.Planted[3 * 9 + 2]);
        Assert.Equal(200, Play.Rice);

        manager.SelectPlant(0);
        // A pointer down at (6.9, 0.1) plants the held seed at column 6 of row 0, key 6, for
        // another 100.
        Play.Find<FloorInteractive>().OnPointerDown(new PointerEventData { position = new Vector2(6.9f, 0.1f) });
        Assert.Equal("Shooter(Clone)", Play.Planted[6].name);
        Assert.Equal(100, Play.Rice);
    }

    [Fact]
    public void ShovelRemovesThePlantAndFreesTheCell()
    {
        GameManager manager = Play.Level();
        GameObject rice = Play.Plant(1, 4, 2);
        Image shovel = Play.Get<Image>(UI, "shovelImage");
        // The mouse is still over the rice's cell from Play.Plant, so releasing the shovel removes
        // the plant there, frees key 2 * 9 + 4 = 22 and shows the shovel image again.
        manager.SelectShovel();
        Assert.False(shovel.enabled);
        Assert.Equal("shovel preview", Play.Get<GameObject>(manager, "preview").GetComponent<SpriteRenderer>().sprite.name);
        manager.DeselectShovel();
        Assert.True(rice == null);
        Assert.False(Play.Planted.ContainsKey(2 * 9 + 4));
        Assert.True(shovel.enabled);
        Assert.Equal("Carrot(Clone)", Play.Plant(2, 4, 2).name);
    }

    [Fact]
    public void RiceDropsFlowersThatPayWhenTappedAndVanishOtherwise()
    {
        Play.Level();
        Play.Plant(1, 0, 0);
        // The rice at column 0 of row 0 drops its first flower between 1.9 and 2.1 s.
        Engine.Run(1.9f);
        Assert.Empty(Engine.All<RiceFlower>());
        Engine.Run(0.2f);
        RiceFlower flower = Engine.All<RiceFlower>().Single();
        Engine.MouseDown(flower.transform.position);
        Engine.Run(2);
        // Tapped, the flower pays 25: 100 - 50 for the rice + 25 = 75.
        Assert.Equal(75, Play.Rice);
        Assert.False(flower.gameObject.activeSelf);
        // The next flower comes about 6 s after the first; left alone, it lasts about 8 s and then
        // goes without paying.
        Engine.Run(3.8f);
        Assert.Empty(Engine.All<RiceFlower>());
        Engine.Run(0.2f);
        flower = Engine.All<RiceFlower>().Single();
        Engine.Run(7.8f);
        Assert.True(flower.gameObject.activeSelf);
        Engine.Run(0.2f);
        Assert.False(flower.gameObject.activeSelf);
        Assert.Equal(75, Play.Rice);
    }

    [Fact]
    public void WavesSpawnOneAtATimeInChangingLanesAndTheLastDeathWins()
    {
        Play.Level(waves: true);
        Slider slider = Play.Get<Slider>(UI, "zombieSlider");
        // The first zombie comes between 7.9 and 8.1 s, with the slider then at 6/7, and the
        // second about 6 s later; by 30.1 s there are three and the slider reads 4/7.
        Engine.Run(7.9f);
        Assert.Empty(Engine.All<ZombieController>());
        Engine.Run(0.2f);
        Assert.True(Play.Get<GameObject>(Play.Find<ObjectSpawn>(), "fightFX").activeSelf);
        Assert.Single(Engine.All<ZombieController>());
        Assert.Equal(6f / 7, slider.value, 3);
        Engine.Run(5.8f);
        Assert.Single(Engine.All<ZombieController>());
        Engine.Run(0.2f);
        Assert.Equal(2, Engine.All<ZombieController>().Count);
        Engine.Run(16);
        var wave = Engine.All<ZombieController>();
        Assert.Equal(3, wave.Count);
        Assert.Equal(4f / 7, slider.value, 3);
        string[] layers = { "Zombie Top", "Zombie Mid Top", "Zombie Mid", "Zombie Mid Bottom", "Zombie Bottom" };
        // Row r stands at y r + 0.5, so 4 - (int)y maps row 4 to index 0, the top layer; each
        // zombie's layer matches its row, and no two zombies in a row of spawns share a lane.
        int[] lanes = wave.Select(z => 4 - (int)z.transform.position.y).ToArray();
        Assert.All(wave, z => Assert.Equal(layers[4 - (int)z.transform.position.y], z.GetComponent<SpriteRenderer>().sortingLayerName));
        Assert.NotEqual(lanes[0], lanes[1]);
        Assert.NotEqual(lanes[1], lanes[2]);

        // Killing all three brings a new zombie at full health within 0.6 s, and 18 s later four
        // are up: 3 + 4 = 7, the slider's 7; once these are dead the level is won and time stops.
        foreach (ZombieController zombie in wave) zombie.GetComponent<HealthManager>().TakeDamage(100);
        Engine.Run(0.6f);
        Assert.Equal(100, Play.Health(Engine.All<ZombieController>().Single().gameObject));
        Engine.Run(18);
        Assert.Equal(4, Engine.All<ZombieController>().Count);
        foreach (ZombieController zombie in Engine.All<ZombieController>()) zombie.GetComponent<HealthManager>().TakeDamage(100);
        Engine.Run(1);
        Assert.True(Play.Get<GameObject>(UI, "winnerPanel").activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ZombieTypesFollowTheSummonAndStoragePoints()
    {
        Play.Level(2, waves: true);
        // 8 + 3 * 5.6 + 0.1 = 24.9 s is timed for a first spawn at 8 s and three more 5.6 s apart
        // in level 2; the fourth is a Strong Zombie.
        Engine.Run(8 + 3 * 5.6f + 0.1f);
        Assert.Equal(new[] { "Zombie", "Zombie", "Zombie", "Strong Zombie" }, Engine.All<ZombieController>().Select(z => z.name.Replace("(Clone)", "")));
    }

    [Fact]
    public void WinRaisesProgressAndNextOpensPlantSelectWithAnAd()
    {
        GameManager manager = Play.Level();
        // Winning level 0 sets currentLevel and UnlockLevel to 1 and UnlockPlant to 5.
        manager.Winner();
        Assert.Equal(0, Time.timeScale);
        Assert.True(Play.Get<GameObject>(UI, "winnerPanel").activeSelf);
        Assert.Same(Play.Get<AudioClip>(manager, "winnerSFX"), LastSound);
        Assert.Equal(1, DataManager.Instance.currentLevel);
        Assert.Equal(1, DataManager.Instance.UnlockLevel);
        Assert.Equal(5, DataManager.Instance.UnlockPlant);
        // interstitial may still be null before the first Next, so its count is then taken as 0.
        int ads = MyAdvertisement.interstitial?.ShowCount ?? 0;
        manager.NextAndReplay();
        Assert.Equal(ads + 1, MyAdvertisement.interstitial.ShowCount);
        // Next shows one interstitial and asks for scene 3, which loads at the next tick with time
        // running again.
        Engine.Tick(0.02f);
        Assert.Equal(3, Play.Scene);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void WinRaisesThePlantOnlyAtItsUnlockLevelAndNeverLowersProgress()
    {
        // From level 1, with progress already at level 1 and plant 5, a win moves UnlockLevel to 2
        // but leaves UnlockPlant at 5; a win at level 0 leaves UnlockLevel at 3.
        Play.Level(1, before: () => { DataManager.Instance.UnlockLevel = 1; DataManager.Instance.UnlockPlant = 5; }).Winner();
        Assert.Equal(2, DataManager.Instance.UnlockLevel);
        Assert.Equal(5, DataManager.Instance.UnlockPlant);
        Play.Level(0, before: () => DataManager.Instance.UnlockLevel = 3).Winner();
        Assert.Equal(3, DataManager.Instance.UnlockLevel);
    }

    [Fact]
    public void LastLevelWinShowsVictoryAndLevelSelectStillOpens()
    {
        // At the last level, Next shows the victory panel instead of the winner panel, and the
        // level list still opens, its 22nd child labelled 22.
        GameManager manager = Play.Level(Config.defaultMaxLevel - 1);
        DataManager.Instance.UnlockLevel = Config.defaultMaxLevel - 1;
        manager.Winner();
        manager.NextAndReplay();
        Assert.True(Play.Get<GameObject>(UI, "victoryPanel").activeSelf);
        Assert.False(Play.Get<GameObject>(UI, "winnerPanel").activeSelf);
        manager.LoadScene(2);
        Engine.Run(0.04f);
        Assert.Equal(2, Play.Scene);
        Transform content = Play.Get<GameObject>(Play.Find<SelectLevelUI>(), "levelContent").transform;
        Assert.Equal("22", content.GetChild(21).GetComponentsInChildren<Text>()[0].text);
    }

    [Fact]
    public void LossShowsTheLoserPanelAndPauseTogglesTime()
    {
        GameManager manager = Play.Level();
        manager.PauseGame();
        Assert.Equal(0, Time.timeScale);
        manager.PauseGame();
        Assert.Equal(1, Time.timeScale);
        manager.Loser();
        Assert.Equal(0, Time.timeScale);
        Assert.True(Play.Get<GameObject>(UI, "loserPanel").activeSelf);
        Assert.Same(Play.Get<AudioClip>(manager, "loserSFX"), LastSound);
        // PauseGame flips time between 0 and 1; loading a scene sets timeScale back to 1 at once,
        // before any tick.
        manager.LoadScene(1);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void GiftPanelRewardVideoAddsRiceAndHidesTheGift()
    {
        GameManager manager = Play.Level();
        GameObject gift = Play.Get<GameObject>(manager, "btnGift");
        int shown = RewardBasedVideoAd.Instance.ShowCount;
        manager.ShowGiftPanel();
        Assert.True(Play.Get<GameObject>(UI, "giftPanel").activeSelf);
        // Watching the reward video adds 200 to the 100 starting rice and hides the gift button.
        manager.OkShowReward();
        Assert.Equal(shown + 1, RewardBasedVideoAd.Instance.ShowCount);
        Assert.Equal(300, Play.Rice);
        Assert.False(gift.activeSelf);
    }
}
