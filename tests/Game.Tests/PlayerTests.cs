/*
 * Runs player.dll as a child process through TestSupport.RunPlayer, types console commands into it
 * and checks the printed text. Each test starts from its own empty prefs folder. The second test
 * runs the player twice on one folder, so the second run sees only what the first wrote to the
 * prefs file.
 */
using System.IO;
using Xunit;

/// <summary>The player program, run as its own process: Intro to the map, and progress kept over a restart.</summary>
public class PlayerTests
{
    [Fact]
    public void NewPlayerReachesTheIntroButtonsAndStartGoesToTheMap()
    {
        string prefs = TestSupport.FreshPrefs();

        string output = TestSupport.RunPlayer(prefs, "show", "call PSceneIntro OnClickStart", "show", "quit");

        // The intro part is the output from the first "> show" echo up to the first "> call" echo,
        // so the intro checks cannot match text printed later on the map.
        string intro = output.Substring(output.IndexOf("> show"), output.IndexOf("> call") - output.IndexOf("> show"));
        Assert.Contains("scene Intro", intro);
        Assert.Contains("hearts 5, clovers 20, berries 50, chestnuts 0", intro);
        Assert.Contains("SceneIntro/goButtons", intro);
        Assert.Contains("\"Touch Start to play!\"", intro);
        // The last "> show" is the one after Start, so this part describes the map.
        string map = output.Substring(output.LastIndexOf("> show"));
        Assert.Contains("scene Map", map);
        Assert.Contains("SceneWorldMap", map);
        Assert.Contains("UI Root (2D)/Map-1(Clone)", map);
        // The Worldmap screen must be reported exactly once, not once per load or refresh.
        Assert.Single(output.Split('\n'), line => line.Trim() == "GoogleAnalytics screen Worldmap");
        Assert.DoesNotContain("Exception:", output);
        Assert.DoesNotContain("Error:", output);
    }

    [Fact]
    public void ProgressOfOneRunIsThereAfterARestart()
    {
        string prefs = TestSupport.FreshPrefs();

        TestSupport.RunPlayer(prefs, "call PSceneIntro OnClickStart",
            "open uiPoupStrawberryShop", "call PUIPopupStrawberryShop OnFree",
            "open uiPopupRoulette", "call PUIPopupRoulette OnSpin", "quit");
        string again = TestSupport.RunPlayer(prefs, "show", "quit");

        // A free berry from the ad, and six clovers spent on the spin.
        Assert.Contains("hearts 5, clovers 14, berries 51, chestnuts 0", again);
        Assert.DoesNotContain("Exception:", again);
        Assert.True(File.Exists(Path.Combine(prefs, "prefs.json")));
    }
}
