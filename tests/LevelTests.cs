/*
 * Plays the level scene, scene 1, through the frame loop and checks what GameScript and
 * PanelControl show. The tests cover the saved level and its mission, the HUD timer and points,
 * the result panels and their priority, pausing by Escape, sound, moving between scenes, and ad
 * timing. Each test saves PlayerPrefs values before opening, because the scene picks up its level,
 * points and sound setting from them. It then drives time with Wait and Frame, or sets script
 * fields directly to force an outcome.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : PlayTest
{
    GameScript OpenLevel(int level)
    {
        PlayerPrefs.SetInt("level", level);
        return Open<GameScript>(1);
    }

    static string Mission(GameScript game)
    {
        return game.missionButton.transform.GetChild(0).GetComponent<Text>().text;
    }

    static string[] Shown(GameScript game)
    {
        PanelControl panels = game.GetComponent<PanelControl>();
        // Names of the result panels that are active, in the order complete, failed, pause; an
        // empty array means none is open.
        GameObject[] results = { panels.levelCompletePanel, panels.levelFailedPanel, panels.levelPausePanel };
        return results.Where(panel => panel.activeSelf).Select(panel => panel.name).ToArray();
    }

    [Fact]
    public void LevelStartShowsTheSavedLevelAtItsStartPointWithItsMission()
    {
        GameScript game = OpenLevel(7);
        Assert.Equal(new[] { "Level7" }, game.levels.Where(level => level.activeSelf).Select(level => level.name));
        Assert.Equal(game.levels[6].transform.GetChild(0).position, GameObject.FindWithTag("Player").transform.position);
        // Level 7 reads column 7 / 4 = 1, so the mission starts with x and gameFact[2, 1], which
        // is 3 soldiers.
        Assert.StartsWith("x " + gameDesc.gameFact[2, 1], Mission(game));
        Assert.EndsWith("kill", Mission(game));
        Assert.True(game.asc.PresetIndex == 1 && !game.asc.RandomIndex);
    }

    [Fact]
    public void MissionFollowsLevelKindAndItsGameFactColumn()
    {
        // Level 2 expects the fixed kill text. Level 5 uses column 5 / 4 = 1 of the metres row,
        // and level 36 uses column 36 / 4 = 9, the last one, of the tanker row.
        string[] missions = { "  kill him", gameDesc.gameFact[0, 1] + " m Shooting", "x " + gameDesc.gameFact[3, 9] + " destroy tanker" };
        int[] levels = { 2, 5, 36 };
        for (int i = 0; i < levels.Length; i++)
        {
            GameScript game = OpenLevel(levels[i]);
            Assert.Equal(missions[i], Mission(game));
            Assert.Equal(levels[i] == 2, game.missionButton.transform.GetChild(2).gameObject.activeSelf);
            Assert.True(game.asc.PresetIndex == -1 && game.asc.RandomIndex);
        }
    }

    [Fact]
    public void HudShowsTimerPointsSoundAndTheScopePanels()
    {
        PlayerPrefs.SetInt("points", 300);
        PlayerPrefsX.SetBool("gameSound", false);
        GameScript game = OpenLevel(1);
        // The timer starts at 120 seconds; after 1.5 seconds, 118.5 shows as 01:58, so the
        // fraction is dropped.
        Assert.Equal("02:00", game.gameTimeText.text);
        Wait(1.5f);
        Assert.Equal("01:58", game.gameTimeText.text);
        Assert.Equal("300", game.gamePointText.text);
        Assert.False(game.soundImage.activeSelf);
        GameObject[] hud = game.GetComponent<PanelControl>().oyunPanelleri;
        Gun gun = Find<Gun>();
        gun.Zooming = true;
        // unPause is expected to pick the HUD panels from gun.Zooming: the scope view instead of
        // the crosshair while zooming.
        game.unPause();
        Assert.Equal(new[] { true, false, true }, hud.Select(panel => panel.activeSelf));
        gun.Zooming = false;
        game.unPause();
        Assert.Equal(new[] { true, true, false }, hud.Select(panel => panel.activeSelf));
    }

    [Fact]
    public void FormatTimePadsMinutesAndSecondsBelowTen()
    {
        GameScript game = OpenLevel(1);
        // 725.5 seconds is 12 minutes 5.5 seconds, shown as 12:05; 71 is 1 minute 11, shown as
        // 01:11, so both parts are padded to two digits.
        game.gameTime = 725.5f;
        Frame();
        Assert.Equal("12:05", game.gameTimeText.text);
        game.gameTime = 71f;
        Frame();
        Assert.Equal("01:11", game.gameTimeText.text);
    }

    [Fact]
    public void WinningOpensTheCompletePanelAndUnlocksTheNextLevel()
    {
        GameScript game = OpenLevel(3);
        Wait(1f);
        // Winning level 3 is expected to set index 3 of levelControl, which was still false a
        // second into play.
        Assert.False(PlayerPrefsX.GetBoolArray("levelControl", false, 36)[3]);
        game.killTotalEnemy = 0;
        Wait(0.1f);
        Assert.Equal(new[] { "LevelCompletePanel" }, Shown(game));
        Assert.True(PlayerPrefsX.GetBoolArray("levelControl", false, 36)[3]);
    }

    [Fact]
    public void NoHpOrNoTimeOpensTheFailedPanel()
    {
        GameScript game = OpenLevel(1);
        game.playerHP = 0f;
        Wait(0.1f);
        Assert.Equal(new[] { "LevelFailedPanel" }, Shown(game));
        game = OpenLevel(1);
        // 0.01 seconds runs out within a single 0.02-second frame.
        game.gameTime = 0.01f;
        Wait(0.1f);
        Assert.Equal(new[] { "LevelFailedPanel" }, Shown(game));
    }

    [Fact]
    public void ResultPanelsTakeFinishedOverFailedOrOutOfTimeOverPaused()
    {
        GameScript game = OpenLevel(1);
        PanelControl panels = game.GetComponent<PanelControl>();
        // With every flag set, finishing wins. Failure comes next, then running out of time, both
        // showing the failed panel, and pause comes last.
        game.isPause = game.isGameFailed = game.isGameFinish = true;
        panels.checkGamePanelControl();
        Assert.Equal(new[] { "LevelCompletePanel" }, Shown(game));
        game.isGameFinish = false;
        panels.checkGamePanelControl();
        Assert.Equal(new[] { "LevelFailedPanel" }, Shown(game));
        game.isGameFailed = false;
        game.isOutOfTime = true;
        panels.checkGamePanelControl();
        Assert.Equal(new[] { "LevelFailedPanel" }, Shown(game));
        game.isOutOfTime = false;
        panels.checkGamePanelControl();
        Assert.Equal(new[] { "PausePanel" }, Shown(game));
    }

    [Fact]
    public void EscapePausesIgnoresASecondPressWithinASecondAndResumes()
    {
        GameScript game = OpenLevel(1);
        Frame(KeyCode.Escape);
        Assert.Equal(new[] { "PausePanel" }, Shown(game));
        float time = game.gameTime;
        // A second Escape half a second after the first is ignored, and the game stays paused with
        // the timer frozen. The press about 1.1 seconds after the first resumes play.
        Wait(0.5f);
        Frame(KeyCode.Escape);
        Wait(0.6f);
        Assert.Equal(new[] { "PausePanel" }, Shown(game));
        Assert.Equal(time, game.gameTime);
        Frame(KeyCode.Escape);
        Assert.Empty(Shown(game));
        Wait(1.1f);
        Frame(KeyCode.Escape);
        game.unPause();
        Assert.Empty(Shown(game));
        Frame();
        Assert.True(game.gameTime < time);
    }

    [Fact]
    public void GameSoundTurnsTheSoundOffAndOnAndSavesIt()
    {
        GameScript game = OpenLevel(1);
        game.gameSound();
        Frame();
        Assert.True(AudioListener.pause);
        Assert.False(game.soundImage.activeSelf);
        Assert.False(PlayerPrefsX.GetBool("gameSound", true));
        game.gameSound();
        Frame();
        Assert.False(AudioListener.pause);
        Assert.True(game.soundImage.activeSelf);
    }

    [Fact]
    public void NextOpensTheNextLevelUpToTheLast()
    {
        // Winning level 35 and pressing Next opens 36. Next on 36 loads nothing, so the same
        // script stays alive and the saved level stays 36.
        GameScript game = OpenLevel(35);
        game.killTotalEnemy = 0;
        Wait(0.1f);
        game.gameNextButton();
        Frame();
        GameScript next = Find<GameScript>();
        Assert.Equal(36, next.level);
        next.gameNextButton();
        Frame();
        Assert.True(next);
        Assert.Equal(36, PlayerPrefs.GetInt("level", 0));
    }

    [Fact]
    public void RetryReloadsTheLevelAndMenuLoadsTheMenu()
    {
        GameScript game = OpenLevel(4);
        game.retryButton();
        Frame();
        GameScript again = Find<GameScript>();
        // The reload destroyed the old script, which the bool conversion reports as false.
        Assert.False(game);
        Assert.Equal(4, again.level);
        again.menuButton();
        Frame();
        Assert.NotNull(Find<MenuScript>());
    }

    [Fact]
    public void AnAdShowsFourSecondsIntoEverySeventhStartAndOncePerResult()
    {
        // Six starts show no ad even after five seconds. The seventh shows one between 3.8 and 4.2
        // seconds in, and winning adds one more.
        for (int i = 0; i < 6; i++)
            OpenLevel(1);
        Wait(5f);
        GameScript game = OpenLevel(1);
        Wait(3.8f);
        Assert.Equal(0, Lines("[ad]"));
        Wait(0.4f);
        Assert.Equal(1, Lines("[ad]"));
        game.killTotalEnemy = 0;
        Wait(2f);
        Assert.Equal(2, Lines("[ad]"));
    }
}
