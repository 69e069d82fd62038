/*
 * Checks the start-up fade, the main menu buttons and both intro scenes, with their lines in
 * English and Russian. Each test runs the host and reads its printed scene changes, sounds and
 * listings.
 */
using Xunit;
using static Game;

public class MenuAndIntroTests
{
    [Fact]
    public void StartOpensTheMainMenuWithAFadeInThatGoesAfterTwoSeconds()
    {
        string output = Run("wait 1.5\nshow\nwait 0.6\nshow\n");
        InOrder(output, "scene: LoaderScene", "scene: MainScene", "Canvas/Fade at 640,360 sprite=none alpha=0.25", "aspect=1.333");
        // Fade is listed at 1.5 s and is gone by 2.1 s.
        Assert.Equal(1, Count(output, "Canvas/Fade"));
    }

    [Fact]
    public void MainMenuButtonsRateQuitAndPlayWithATouchEach()
    {
        string output = Run("press ButtonRateGame\n" + ToSelect + "press ButtonBack\nshow\npress ButtonExit\nshow\n");
        InOrder(output, "open URL: market://details?id=com.jaltelin.mhr", "scene: Movie1Scene", "scene: Movie2Scene",
            "scene: SelectScene", "scene: MainScene", "SoundManager", "quit");
        // Back on the main menu, a single SoundManager is listed.
        Assert.Equal(1, Count(output[output.LastIndexOf("scene: MainScene")..], "SoundManager at"));
        // RateGame, Play, Back and Exit each play a touch sound; the taps that skip the intros do
        // not.
        Assert.Equal(4, Count(output, "sound: touch"));
        Assert.EndsWith("quit\n", output);
    }

    [Fact]
    public void FirstIntroShowsItsLinesThenTheSecondIntroOrSkipsOnATap()
    {
        string output = Run("press ButtonPlay\nshow\nwait 7.6\nshow\nwait 7\nshow\nwait 4.8\n");
        InOrder(output, "text=\"This forest makes me feel uneasy...\"", "text=\"There is no one at all on this road\"",
            "text=\"What's this?! What's wrong with my car? What the...\"", "scene: Movie2Scene");

        // LANG picks the language, and a tap during the first intro skips straight to the second.
        string russian = Run("press ButtonPlay\nshow\ntap 5 5\n", lang: "ru_RU.UTF-8");
        InOrder(russian, "text=\"Каждый раз проезжая по этой глуши мне становиться не по себе...\"", "scene: Movie2Scene");
    }

    [Fact]
    public void SecondIntroShowsItsLinesThenTheLevelSelect()
    {
        string output = Run("press ButtonPlay\ntap 5 5\nshow\nwait 5.6\nshow\nwait 5\nshow\nwait 4.8\n");
        InOrder(output, "scene: Movie2Scene", "text=\"My phone does not work, what should I do now?!\"",
            "text=\"I saw a house not far away, perhaps there is a phone. I have to go there...\"",
            "text=\"But first I will take some things\"", "scene: SelectScene");
    }
}
