/*
 * Plays the levels through the host's command input. It checks that unlocking is kept across a
 * restart, and covers item finding, the 60-second clock, hints, the pause menu and the ads shown
 * from level two on. Output is matched with InOrder and Count.
 */
using System.IO;
using System.Linq;
using Xunit;
using static Game;

public class LevelTests
{
    const string ToLevel1 = ToSelect + "press Thumb1\n";

    [Fact]
    public void OnlyUnlockedLevelsOpenAlsoAfterARestart()
    {
        // Both runs share one folder, so the second run is a restart that reads what the first
        // saved.
        string folder = Directory.CreateTempSubdirectory().FullName;
        // Thumb2 is still locked here: its press plays a touch sound but loads no scene. Finishing
        // level one with FindAll then unlocks it.
        string first = Run(ToSelect + "show\npress Thumb2\npress Thumb1\n" + FindAll, folder);
        InOrder(first, "Canvas/Thumb1 at 640,360 sprite=scene1", "Canvas/Thumb2 at 640,360 sprite=none", "sound: touch", "sound: touch", "scene: Scene1");
        Assert.DoesNotContain("scene: Scene2", first);

        string restarted = Run(ToSelect + "show\npress Thumb2\npress ButtonMenu\npress ButtonChooseLevel\npress ButtonBack\n", folder);
        InOrder(restarted, "Canvas/Thumb2 at 640,360 sprite=scene2", "scene: Scene2", "scene: SelectScene", "scene: MainScene");
        Assert.Contains("Canvas/Thumb3 at 640,360 sprite=none", restarted);
    }

    [Fact]
    public void ItemsFlyToTheirSlotsAndTheClockRunsDown()
    {
        // A wrong tap at 640,300 drops the fill from 0.97 to 0.47. Pressing Hint leaves the fill
        // there, and the bar takes the red sprite once it has run down to 0.35.
        string output = Run(ToLevel1 + "show\ntap 160 576\nwait 1.5\nshow\ntap 640 300\nshow\npress Hint\nshow\nwait 6.5\nshow\nwait 1\nshow\n");
        InOrder(output, "Slot1 at 256,72 sprite=none alpha=0.4", "Item1 at 160,576", "sound: item",
            "Progress at 640,360 sprite=none alpha=1 fill=0.97", "Slot1 at 256,72 sprite=none alpha=1",
            "Progress at 640,360 sprite=none alpha=1 fill=0.47", "Progress at 640,360 sprite=none alpha=1 fill=0.47",
            "Progress at 640,360 sprite=none alpha=1 fill=0.37", "Progress at 640,360 sprite=t_board_timeRed alpha=1 fill=0.35");
        // Item1 is printed only in the first listing; after its flight it is no longer listed.
        Assert.Equal(1, Count(output, "Item1 at"));
    }

    [Fact]
    public void FinishingEachLevelOpensTheNextUntilTheGameIsOverWithAdsFromLevelTwo()
    {
        // Seven rounds finish levels one to seven, and the last FindAll finishes level eight,
        // whose Next leads back to the main menu. The seven ads are one per level from two to
        // eight.
        string output = Run(ToLevel1 + string.Concat(Enumerable.Repeat(FindAll + "press ButtonNext\n", 7)) + FindAll + "show\npress ButtonNext\n");
        InOrder(output, new[] { "scene: Scene1", "analytics: RunScene scene=1", "analytics: FinishScene scene=1 time=0.0" }
            .Concat(Enumerable.Range(2, 7).SelectMany(n => new[] { "scene: Scene" + n, "ad shown", "analytics: RunScene scene=" + n, "analytics: FinishScene scene=" + n }))
            .Concat(new[] { "FinishMenu(Clone)/TextLabel at 640,960 text=\"Congratulations!\n The game is over\"", "scene: MainScene" }).ToArray());
        Assert.Equal(7, Count(output, "ad shown"));
    }

    [Fact]
    public void TimeOutOpensTheDialogAndRestartReloadsTheLevel()
    {
        string output = Run(ToLevel1 + "wait 59.8\nshow\nwait 0.3\nshow\npress ButtonRestart\n");
        InOrder(output, "scene: Scene1", "analytics: RestartScene scene=1", "TimeDialog(Clone)", "scene: Scene1");
        // At 59.8 s the dialog is not up yet and at 60.1 s it is, so it appears in one listing
        // only.
        Assert.Equal(1, Count(output, "TimeDialog(Clone) at"));
    }

    [Fact]
    public void HintShowsAnItemThenWaitsForItsBarToRefill()
    {
        string output = Run(ToLevel1 + "press Hint\nshow\nwait 1\npress Hint\nwait 10\nshow\n");
        InOrder(output, "sound: hint", "HintBackground at 640,360 sprite=none alpha=1 fill=0.98", "EffectHint at 160,576 playing",
            "HintBackground at 640,360 sprite=none alpha=1 fill=0.2");
        // The second Hint, one second after the first, plays no sound because the bar has not
        // refilled.
        Assert.Equal(1, Count(output, "sound: hint"));
    }

    [Fact]
    public void PauseMenuStopsTheClockAndLeadsToTheOtherMenus()
    {
        string output = Run(ToLevel1 + "press ButtonMenu\nwait 5\nshow\npress ButtonMenu\nwait 1\nshow\npress ButtonMenu\npress ButtonBack\nwait 1\nshow\n" +
            "press ButtonMenu\npress ButtonRateGame\npress ButtonChooseLevel\npress Thumb1\npress ButtonMenu\npress ButtonMain\n");
        // Five seconds with the menu open leave the fill at 1. It falls by about 1/60 for each
        // second of play after the menu closes.
        InOrder(output, "Progress at 640,360 sprite=none alpha=1 fill=1", "Menu(Clone)", "Progress at 640,360 sprite=none alpha=1 fill=0.98",
            "Progress at 640,360 sprite=none alpha=1 fill=0.97", "open URL: market://details?id=com.jaltelin.mhr",
            "scene: SelectScene", "scene: Scene1", "scene: MainScene");
        Assert.Equal(1, Count(output, "Menu(Clone) at"));
    }
}
