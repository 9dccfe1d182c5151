/*
 * Plays the menu scene, scene 0, and checks MenuScript and StoreScript. The tests cover points and
 * the chosen rifle, the soldier gliding between spots, panel switching and Escape handling, and
 * the exit countdown. They also cover browsing, buying and selecting rifles in the store, the
 * loading panel that opens the level, and the outside link and splash ad. Saved PlayerPrefs values
 * are set before the scene opens, and time is advanced frame by frame.
 */
using System.Linq;
using StartApp;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : PlayTest
{
    static void AssertPanel(MenuScript menu, int shown)
    {
        // Exactly one of the four panels may be active, and it must be the one shown.
        Assert.Equal(new[] { shown }, Enumerable.Range(0, 4).Where(i => menu.panel[i].activeSelf));
    }

    static string[] Rifles(MenuScript menu)
    {
        return menu.soldierSniper.Where(rifle => rifle.activeSelf).Select(rifle => rifle.name).ToArray();
    }

    [Fact]
    public void MainMenuShowsPointsAndCurrentRifleOnSoldierGlidingToMainSpot()
    {
        PlayerPrefs.SetInt("points", 1200);
        // Rifle 2 of the store's list is M24E1, so only that child of the soldier should be
        // active.
        PlayerPrefs.SetInt("currentSniper", 2);
        MenuScript menu = Open<MenuScript>(0);
        Wait(5f);
        Assert.Equal("1200 points", menu.totalPoints.text);
        Assert.Equal(new[] { "M24E1" }, Rifles(menu));
        Assert.True(Vector3.Distance(menu.soldier.position, menu.mainTransform.position) < 0.1f);
        // Back from the store, the soldier glides away from the store spot instead of snapping.
        menu.changePanel(2);
        // Five seconds in the store bring the soldier to the store spot, so the glide back to the
        // main spot starts from there.
        Wait(5f);
        menu.changePanel(0);
        Frame();
        Assert.True(Vector3.Distance(menu.soldier.position, menu.storeTransform.position) < 0.1f);
        Wait(5f);
        Assert.True(Vector3.Distance(menu.soldier.position, menu.mainTransform.position) < 0.1f);
    }

    [Fact]
    public void PanelsFollowChangePanelAndEscapeGoesBackOncePerSecond()
    {
        MenuScript menu = Open<MenuScript>(0);
        menu.playButton();
        Frame();
        AssertPanel(menu, 1);
        // Panels 0, 2 and 3 open as asked, while 7 and -1 lie outside the four panels and fall
        // back to the main panel.
        foreach (int m in new[] { 0, 2, 3, 7, -1 })
        {
            menu.changePanel(m);
            Frame();
            AssertPanel(menu, m == 2 || m == 3 ? m : 0);
        }
        menu.changePanel(1);
        Frame(KeyCode.Escape);
        AssertPanel(menu, 0);
        menu.changePanel(2);
        // The Escape from panel 1 starts a one-second guard: the press 0.5 seconds later is
        // ignored, and the one after 0.6 more seconds goes back.
        Wait(0.5f);
        Frame(KeyCode.Escape);
        AssertPanel(menu, 2);
        Wait(0.6f);
        Frame(KeyCode.Escape);
        AssertPanel(menu, 0);
    }

    [Fact]
    public void EscapeOnMainMenuCountsDownAndQuitsAtZeroUnlessCancelled()
    {
        MenuScript menu = Open<MenuScript>(0);
        // The countdown starts at 5 seconds: 2.5 seconds in it reads 00:02, half a second in it
        // reads 00:04, and the program quits between 4.5 and 5.5 seconds.
        Frame(KeyCode.Escape);
        Wait(2.5f);
        Assert.True(menu.backButtonOpenPanel.activeSelf);
        Assert.Equal("00:02", menu._cancelTime.text);
        // Cancelling hides the exit panel, and the next Escape starts the count again from the
        // top.
        menu.setApplicationExit(false);
        Wait(1.5f);
        Assert.False(menu.backButtonOpenPanel.activeSelf);
        Frame(KeyCode.Escape);
        Wait(0.5f);
        Assert.Equal("00:04", menu._cancelTime.text);
        Wait(4f);
        Assert.False(SceneManager.quit);
        Wait(1f);
        Assert.True(SceneManager.quit);
    }

    [Fact]
    public void StoreStepsThroughRiflesBothWaysAndSpinsWhileOpen()
    {
        MenuScript menu = Open<MenuScript>(0);
        StoreScript store = menu.GetComponent<StoreScript>();
        Assert.False(store.parentTransform.gameObject.activeSelf);
        menu.changePanel(2);
        Wait(1f);
        Assert.True(store.parentTransform.localEulerAngles.y > 10f);
        // Left from the first rifle wraps to the last, which is not owned, so the buy panel shows
        // its price; right comes back to the owned first rifle and its select button.
        store.buttonRLClick(false);
        Assert.Equal("WP Steyr Elite", store._textSniperName.text);
        Assert.True(store.buyPanel.activeSelf && !store.selectButton.activeSelf);
        Assert.Equal("12500 points", store.buyPanel.transform.GetChild(1).GetComponent<Text>().text);
        store.buttonRLClick(true);
        Assert.Equal("AWP", store._textSniperName.text);
        Assert.True(store.selectButton.activeSelf && !store.buyPanel.activeSelf);
        menu.changePanel(0);
        Frame();
        Assert.False(store.parentTransform.gameObject.activeSelf);
    }

    [Fact]
    public void BuyingTakesPointsEqualToThePriceAndNothingWithFewer()
    {
        PlayerPrefs.SetInt("points", 4999);
        StoreScript store = Open<StoreScript>(0);
        // Rifle 1 costs 5000, so 4999 buys nothing, while exactly 5000 buys it, leaves 0 points
        // and makes it current.
        store.buttonRLClick(true);
        store.buyButton();
        Assert.Equal(4999, PlayerPrefs.GetInt("points", 0));
        Assert.False(PlayerPrefsX.GetBoolArray("sniperAlinmismi", false, 5)[1]);
        Assert.True(store.buyPanel.activeSelf);
        PlayerPrefs.SetInt("points", 5000);
        store.buyButton();
        Assert.Equal(0, PlayerPrefs.GetInt("points", 0));
        Assert.True(PlayerPrefsX.GetBoolArray("sniperAlinmismi", false, 5)[1]);
        Assert.Equal(1, PlayerPrefs.GetInt("currentSniper", 0));
        Assert.True(store.selectButton.activeSelf);
    }

    [Fact]
    public void SelectingAnOwnedRifleSavesItAndShowsItOnTheMainMenu()
    {
        PlayerPrefsX.SetBoolArray("sniperAlinmismi", new[] { true, false, true, false, false });
        MenuScript menu = Open<MenuScript>(0);
        StoreScript store = menu.GetComponent<StoreScript>();
        menu.changePanel(2);
        Frame();
        // Rifles 0 and 2 are owned; two steps right reach 2, and selecting it saves it and returns
        // to the main panel.
        store.buttonRLClick(true);
        store.buttonRLClick(true);
        store.selectButtonClick();
        Frame();
        Assert.Equal(2, PlayerPrefs.GetInt("currentSniper", 0));
        AssertPanel(menu, 0);
        Assert.Equal(new[] { "M24E1" }, Rifles(menu));
    }

    [Fact]
    public void LoadingShowsTheSavedLevelFillsTheSliderThenLoadsTheLevel()
    {
        PlayerPrefs.SetInt("level", 3);
        MenuScript menu = Open<MenuScript>(0);
        menu.changePanel(3);
        Frame();
        Assert.Equal("3", menu.loadingLevelText.text);
        Assert.False(menu.totalPoints.transform.parent.gameObject.activeSelf);
        // The level opens once the slider's 3 seconds are filled: still scene 0 at 2.5 seconds,
        // scene 1 at 3.5.
        Wait(menu.loadingSlider.maxValue - 0.5f);
        Assert.Equal(0, Application.loadedLevel);
        Wait(1f);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void MoreGamesOpensTheDevelopersPage()
    {
        Open<MenuScript>(0).moreGame();
        Assert.EndsWith("?id=" + GameInit.developerName, output.ToString().Trim());
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        Open<MenuScript>(0).quitButton();
        Assert.True(SceneManager.quit);
    }

    [Fact]
    public void MenuAsksForTheSplash()
    {
        Open<MenuScript>(0);
        // Clearing the shown flag means exactly one splash line is expected over the next two
        // frames.
        StartAppWrapper.splashShown = false;
        Frame();
        Frame();
        Assert.Equal(1, Lines("[ad] splash"));
    }
}
