// The screens, each from its scene and the handlers the scene wires.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests
{
    /// <summary>
    /// Gets the Button on the child at that index, so each call depends on the order of children in
    /// the scene.
    /// </summary>
    private static Button ChildButton(Component parent, int child) { return parent.transform.GetChild(child).GetComponent<Button>(); }

    /// <summary>
    /// The null-conditional makes the count 0 when no interstitial exists yet, so tests can compare
    /// counts before and after.
    /// </summary>
    private static int FullAds { get { return MyAdvertisement.interstitial?.ShowCount ?? 0; } }

    [Fact]
    public void LoadingCountsToHundredThenTheIntroOpensTheMenu()
    {
        Scenes.Boot();
        Loading loading = Play.Find<Loading>();
        Text text = Play.Get<Text>(loading, "loadingText");
        // Steps of 0.05 seconds; after about one second the text reads 20% with the first colour,
        // and after about five seconds it reads 100% with the fifth colour and sprite, one entry
        // per 20%.
        Engine.Run(1.02f, 0.05f);
        Assert.Equal("20%", text.text);
        Assert.Equal(Play.Get<Color[]>(loading, "switchColor")[0], text.color);
        Engine.Run(4f, 0.05f);
        Assert.Equal("100%", text.text);
        Assert.Equal(Play.Get<Color[]>(loading, "switchColor")[4], text.color);
        Assert.Same(Play.Get<Sprite[]>(loading, "potionSprite")[4], Play.Get<Image>(loading, "potionLoading").sprite);
        GameObject intro = Play.Get<GameObject>(loading, "introPig");
        Assert.False(intro.activeSelf);
        // The intro object turns on only one step after the count reaches 100%.
        Engine.Run(0.05f, 0.05f);
        Assert.True(intro.activeSelf);
        // About a second after the intro appears, scene 1, the menu, is loaded.
        Engine.Run(1.1f);
        Assert.Equal(1, Play.Scene);
    }

    [Fact]
    public void LoadLevelShowsTheFullScreenAdOnlyWhenSetAndActiveObjectTurnsItsObjectOn()
    {
        Scenes.Boot();
        GameInitialize intro = Play.Get<GameObject>(Play.Find<Loading>(), "introPig").GetComponent<GameInitialize>();
        intro.ActiveObject();
        Assert.True(Play.Get<GameObject>(intro, "activeObject").activeSelf);
        // The count is taken first because ads shown by earlier tests stay in the shared counter.
        int ads = FullAds;
        Scenes.Set(intro, "loadAdvertisement", true);
        intro.LoadLevel(1);
        Assert.Equal(ads + 1, FullAds);
        // LoadLevel shows the ad at once, but the scene change is only seen after a tick.
        Engine.Tick(0.02f);
        Assert.Equal(1, Play.Scene);

        // The menu's transition object carries a GameInitialize without the ad flag, so scene 3
        // opens and the ad count stays at ads + 1.
        Play.Get<GameObject>(Play.Find<MenuUI>(), "transition").GetComponent<GameInitialize>().LoadLevel(3);
        Engine.Tick(0.02f);
        Assert.Equal(3, Play.Scene);
        Assert.Equal(ads + 1, FullAds);
    }

    [Fact]
    public void MusicAndSoundSwitchesMuteAndShowTheirState()
    {
        Play.Open(1);
        MenuUI menu = Play.Find<MenuUI>();
        Image music = Play.Get<Image>(menu, "musicButton"), sound = Play.Get<Image>(menu, "soundButton");
        AudioSource background = Play.Get<AudioSource>(AudioManager.Instance, "musicBackground");
        AudioSource effects = Play.Get<AudioSource>(AudioManager.Instance, "soundEffect");
        Assert.Equal("music on", music.sprite.name);
        // Child 2 of the menu is the music switch and child 3 the sound switch; each press flips
        // the state and swaps the sprite.
        ChildButton(menu, 2).onClick.Invoke();
        Assert.Equal("music off", music.sprite.name);
        Assert.False(background.isPlaying);
        ChildButton(menu, 2).onClick.Invoke();
        Assert.Equal("music on", music.sprite.name);
        Assert.True(background.isPlaying);

        ChildButton(menu, 3).onClick.Invoke();
        Assert.Equal("sound off", sound.sprite.name);
        int played = effects.played.Count;
        AudioManager.Instance.PlayHitSound();
        AudioManager.Instance.PlaySoundEffect(new AudioClip("any"));
        // While sound is off, neither the hit sound nor a general effect is added to the effect
        // source's played list.
        Assert.Equal(played, effects.played.Count);

        // After the menu reloads, both sprites show the kept state: sound still off, music back
        // on.
        Engine.LoadScene(1);
        Engine.Tick(0.02f);
        Assert.Equal("sound off", Play.Get<Image>(Play.Find<MenuUI>(), "soundButton").sprite.name);
        Assert.Equal("music on", Play.Get<Image>(Play.Find<MenuUI>(), "musicButton").sprite.name);
    }

    [Fact]
    public void MenuPlayGoesThroughTheTransitionToLevelSelectAndExitOpensThanks()
    {
        Play.Open(1);
        MenuUI menu = Play.Find<MenuUI>();
        // A press and release of play hides the play button, and the transition then opens scene 2
        // within 1.1 seconds.
        menu.PointerDown();
        menu.PointerUp();
        Assert.False(Play.Get<GameObject>(menu, "playButton").activeSelf);
        Engine.Run(1.1f);
        Assert.Equal(2, Play.Scene);

        Play.Open(1);
        // Child 4 of the menu opens scene 5, the thanks screen.
        ChildButton(Play.Find<MenuUI>(), 4).onClick.Invoke();
        Engine.Tick(0.02f);
        Assert.Equal(5, Play.Scene);
    }

    [Fact]
    public void ThanksShowsTheAdAndQuitsThreeSecondsLater()
    {
        int ads = FullAds;
        Play.Open(5);
        Assert.Equal(ads + 1, FullAds);
        // Quitting happens between 2.9 and 3.1 seconds after the screen opens.
        Engine.Run(2.9f);
        Assert.False(Engine.HasQuit);
        Engine.Run(0.2f);
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void LevelSelectOpensUnlockedLevelsOnlyAndLoadsPlantSelectFourSecondsLater()
    {
        // With UnlockLevel 2, entries 0 to 2 show levels 1 to 3 and open, while entry 3 shows no
        // number and the locked sprite.
        Play.Open(2, () => DataManager.Instance.UnlockLevel = 2);
        SelectLevelUI ui = Play.Find<SelectLevelUI>();
        Transform content = Play.Get<GameObject>(ui, "levelContent").transform;
        Assert.Equal(new[] { "1", "2", "3", "" }, Enumerable.Range(0, 4).Select(i => content.GetChild(i).GetComponentsInChildren<Text>()[0].text));
        Assert.Equal("level unlocked", content.GetChild(2).GetComponent<Image>().sprite.name);
        Assert.Equal("level locked", content.GetChild(3).GetComponent<Image>().sprite.name);
        GameObject panel = Play.Get<GameObject>(ui, "loadingPanel");
        // Pressing a locked level does nothing, so the loading panel stays hidden.
        content.GetChild(3).GetComponent<Button>().onClick.Invoke();
        Assert.False(panel.activeSelf);

        // Entry 2 sets currentLevel to 2 and shows the loading panel; scene 3 follows between 3.9
        // and 4.1 seconds.
        content.GetChild(2).GetComponent<Button>().onClick.Invoke();
        Assert.Equal(2, DataManager.Instance.currentLevel);
        Assert.True(panel.activeSelf);
        Engine.Run(3.9f);
        Assert.Equal("Loading....", Play.Get<Text>(ui, "loading").text);
        Assert.Equal(2, Play.Scene);
        Engine.Run(0.2f);
        Assert.Equal(3, Play.Scene);

        Play.Open(2);
        // Child 2 of the level screen returns to the menu, scene 1.
        ChildButton(Play.Find<SelectLevelUI>(), 2).onClick.Invoke();
        Engine.Tick(0.02f);
        Assert.Equal(1, Play.Scene);
    }

    [Fact]
    public void PlantSelectFillsFreeSlotsAndPlayHandsThePicksOnAndOpensTheLevel()
    {
        // With UnlockPlant 5, plants 0 to 5 can be picked and plant 6 shows "???" with the locked
        // sprite.
        Play.Open(3, () => DataManager.Instance.UnlockPlant = 5);
        SelectPlantUI ui = Play.Find<SelectPlantUI>();
        Transform select = Play.Get<GameObject>(ui, "selectContent").transform, slots = Play.Get<GameObject>(ui, "deselectContent").transform;
        GameObject play = Play.Get<GameObject>(ui, "playButton");
        System.Action<int> pick = i => select.GetChild(i).GetComponent<Button>().onClick.Invoke();
        Assert.Equal("???", select.GetChild(6).GetComponentsInChildren<Text>()[0].text);
        Assert.Equal("locked", select.GetChild(6).GetComponent<Image>().sprite.name);
        // The pick of locked plant 6 is ignored, and so is the second pick of plant 3: a plant
        // fills at most one slot.
        pick(6);
        pick(3); pick(0); pick(4); pick(3);
        Assert.Equal(new[] { 3, 0, 4, -1, -1 }, Play.Get<int[]>(ui, "plantSelect"));
        // Each slot's Animator Index is the plant index plus one, and -1 marks an empty slot.
        Assert.Equal(new[] { 4, 1, 5, -1, -1 }, Enumerable.Range(0, 5).Select(i => slots.GetChild(i).GetComponent<Animator>().GetInteger("Index")));
        // Pressing a filled slot empties it; the next pick, plant 2, fills that freed slot 1
        // rather than the next slot at the end.
        slots.GetChild(1).GetComponent<Button>().onClick.Invoke();
        Assert.Equal(-1, slots.GetChild(1).GetComponent<Animator>().GetInteger("Index"));
        pick(2);
        Assert.Equal(new[] { 3, 2, 4, -1, -1 }, Play.Get<int[]>(ui, "plantSelect"));
        Assert.Equal(3, slots.GetChild(1).GetComponent<Animator>().GetInteger("Index"));
        pick(1);
        // Play stays hidden until all five slots are filled.
        Assert.False(play.activeSelf);
        pick(5);
        Assert.True(play.activeSelf);
        // With all slots full, a further pick is ignored.
        pick(0);
        Assert.Equal(new[] { 3, 2, 4, 1, 5 }, Play.Get<int[]>(ui, "plantSelect"));
        // Emptying any slot hides play again until the slot is refilled.
        slots.GetChild(4).GetComponent<Button>().onClick.Invoke();
        Assert.False(play.activeSelf);
        pick(0);
        Assert.True(play.activeSelf);

        play.GetComponent<Button>().onClick.Invoke();
        // Play copies the picks into plantIndex in slot order and plays the epic action sound
        // last.
        Assert.Equal(new[] { 3, 2, 4, 1, 0 }, DataManager.Instance.plantIndex);
        Assert.Same(Play.Get<AudioClip>(ui, "epicActionSFX"), Play.Get<AudioSource>(AudioManager.Instance, "soundEffect").played.Last());
        Engine.Run(1.1f);
        Assert.Equal(4, Play.Scene);

        Play.Open(3);
        // Child 8 of the plant screen returns to level select, scene 2.
        ChildButton(Play.Find<SelectPlantUI>(), 8).onClick.Invoke();
        Engine.Tick(0.02f);
        Assert.Equal(2, Play.Scene);
    }

    [Fact]
    public void ProgressStartsAtZeroAndFourAndTheScreensReadItBack()
    {
        Scenes.Boot();
        // Fresh progress starts at level 0 and plant 4, and setting UnlockPlant writes the value
        // under the "Plant" key.
        Assert.Equal(0, DataManager.Instance.UnlockLevel);
        Assert.Equal(4, DataManager.Instance.UnlockPlant);
        DataManager.Instance.UnlockPlant = 6;
        Assert.Equal(6, PlayerPrefs.GetInt("Plant"));
        new GameObject("Data Manager").AddComponent<DataManager>();
        Engine.LoadScene(3);
        Engine.Tick(0.02f);
        Transform select = Play.Get<GameObject>(Play.Find<SelectPlantUI>(), "selectContent").transform;
        // With 6 stored, plant 6 now shows its number text while plant 7 shows "???".
        Assert.Equal("25", select.GetChild(6).GetComponentsInChildren<Text>()[0].text);
        Assert.Equal("???", select.GetChild(7).GetComponentsInChildren<Text>()[0].text);
    }

    [Fact]
    public void HelpHintsShowOnTheFirstVisitOnly()
    {
        // The help flags are static, so they are reset here to make this a first visit.
        GameUtils.Help_PlantSeleted = GameUtils.Help_PlantUnSeleted = false;
        Play.Open(3);
        SelectPlantUI ui = Play.Find<SelectPlantUI>();
        Assert.True(Play.Get<GameObject>(ui, "HelpItem").activeSelf);
        // The first pick hides the pick hint and shows the hint for removing a plant.
        Play.Get<GameObject>(ui, "selectContent").transform.GetChild(0).GetComponent<Button>().onClick.Invoke();
        Assert.False(Play.Get<GameObject>(ui, "HelpItem").activeSelf);
        Assert.True(Play.Get<GameObject>(ui, "HelpUnItem").activeSelf);
        Engine.LoadScene(3);
        Engine.Tick(0.02f);
        // After a reload the flags are still set, so the pick hint stays hidden.
        Assert.False(Play.Get<GameObject>(Play.Find<SelectPlantUI>(), "HelpItem").activeSelf);
    }

    [Fact]
    public void ZombiePreviewsWrapRoundTheLevelsZombieTypes()
    {
        Play.Open(3, () => DataManager.Instance.currentLevel = 2);
        Transform previews = Play.Get<GameObject>(Play.Find<SelectPlantUI>(), "zombiePreviewContent").transform;
        // For level 2 the five previews cycle through indices 0 and 1, so preview i shows index i
        // mod 2.
        Assert.Equal(new[] { 0, 1, 0, 1, 0 }, Enumerable.Range(0, 5).Select(i => previews.GetChild(i).GetComponent<Animator>().GetInteger("Index")));
    }
}
