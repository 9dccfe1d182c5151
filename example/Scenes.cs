/*
 * Builds each scene's objects in code: Register stores Menu and Level as scene 0 and scene 1, and
 * SceneManager.Load calls the matching builder after destroying the previous scene. Each
 * GameObject made here joins the loaded scene through its constructor, and the builders wire the
 * scripts' public fields to the panels, texts and spots they create. Load sends Awake and OnEnable
 * only after the builder returns, so every field is set before a script runs. Creation order fixes
 * child indices, and some objects are reached later by index.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game's two scenes, built as the engine builds them from their scene files: objects, their
/// components and the fields that the inspector sets.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        SceneManager.scenes = new System.Action[] { Menu, Level };
    }

    /// <summary>
    /// The parent is set before SetActive. SetActive(false) here only clears the flag, because the
    /// object has no behaviours yet; active true is the default, so that call returns at once.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    static Text MakeText(string name, Transform parent)
    {
        return Make(name, parent).AddComponent<Text>();
    }

    static Transform MakeSpot(string name, Vector3 position, float angle)
    {
        Transform spot = Make(name).transform;
        spot.position = position;
        spot.localEulerAngles = new Vector3(0f, angle, 0f);
        return spot;
    }

    static void Menu()
    {
        GameObject menuObject = Make("Menu");
        MenuScript menu = menuObject.AddComponent<MenuScript>();
        StoreScript store = menuObject.AddComponent<StoreScript>();
        Transform canvas = Make("Canvas").transform;
        // The array index is the panel number that changePanel takes: 0 main, 1 level, 2 store, 3
        // loading. The lines below hang texts and the slider under panels 2 and 3.
        menu.panel = new GameObject[] { Make("MainPanel", canvas), Make("LevelPanel", canvas), Make("StorePanel", canvas), Make("LoadingPanel", canvas) };
        menu.totalPoints = MakeText("Points", Make("PointsBar", canvas).transform);
        menu.backButtonOpenPanel = Make("ExitPanel", canvas, false);
        menu._cancelTime = MakeText("CancelTime", menu.backButtonOpenPanel.transform);
        menu.loadingLevelText = MakeText("LoadingLevel", menu.panel[3].transform);
        menu.loadingSlider = Make("LoadingSlider", menu.panel[3].transform).AddComponent<Slider>();
        menu.loadingSlider.maxValue = 3f;
        store._textSniperName = MakeText("SniperName", menu.panel[2].transform);
        store.buyPanel = Make("BuyPanel", menu.panel[2].transform);
        // BuyButton becomes child 0 and the Price text child 1 of the buy panel, and the price is
        // read back as GetChild(1).
        Make("BuyButton", store.buyPanel.transform);
        MakeText("Price", store.buyPanel.transform);
        store.selectButton = Make("SelectButton", menu.panel[2].transform);
        store.parentTransform = Make("StoreDisplay").transform;
        menu.mainTransform = MakeSpot("MainSpot", new Vector3(0f, 0f, 0f), 180f);
        menu.storeTransform = MakeSpot("StoreSpot", new Vector3(4f, 0f, 0f), 90f);
        menu.levelTransform = MakeSpot("LevelSpot", new Vector3(-4f, 0f, 0f), 270f);
        menu.soldier = MakeSpot("Soldier", new Vector3(0f, 0f, -6f), 0f);
        // Reads the store's private rifle list, so the soldier gets one child per rifle, named and
        // ordered as in that list.
        string[] rifles = (string[])typeof(StoreScript).GetField("sniperList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(store);
        menu.soldierSniper = System.Array.ConvertAll(rifles, rifle => Make(rifle, menu.soldier));
    }

    static void Level()
    {
        Make("Player").tag = "Player";
        GameObject gameObject = Make("Game");
        GameScript game = gameObject.AddComponent<GameScript>();
        PanelControl panels = gameObject.AddComponent<PanelControl>();
        game.asc = Make("ActionCamera").AddComponent<AS_ActionCamera>();
        Make("Controls").AddComponent<CNcontrol>();
        Make("Gun").AddComponent<Gun>();
        game.levelTransform = Make("Levels").transform;
        for (int i = 1; i <= 36; i++)
            Make("StartPoint", Make("Level" + i, game.levelTransform, false).transform).transform.position = new Vector3(i * 100f, 0f, 0f);
        Transform canvas = Make("Canvas").transform;
        // The order is Hud, Crosshair, ScopeView, and ScopeView starts hidden.
        panels.oyunPanelleri = new GameObject[] { Make("Hud", canvas), Make("Crosshair", canvas), Make("ScopeView", canvas, false) };
        Transform hud = panels.oyunPanelleri[0].transform;
        game.gameTimeText = MakeText("GameTime", hud);
        game.gamePointText = MakeText("GamePoints", hud);
        game.soundImage = Make("SoundImage", hud);
        game.missionButton = Make("MissionButton", hud);
        // The Mission text is child 0, MissionFrame child 1, and the hidden TargetImage child 2 of
        // the mission button.
        MakeText("Mission", game.missionButton.transform);
        Make("MissionFrame", game.missionButton.transform);
        Make("TargetImage", game.missionButton.transform, false);
        panels.levelDescPanel = Make("LevelDescPanel", canvas, false);
        panels.levelPausePanel = Make("PausePanel", canvas, false);
        panels.levelFailedPanel = Make("LevelFailedPanel", canvas, false);
        panels.levelCompletePanel = Make("LevelCompletePanel", canvas, false);
    }
}
