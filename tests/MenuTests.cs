using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void StartsAtTheMainMenuWithTheThemeAndEnglishTexts()
    {
        string shown = Start(0, "show");
        Assert.Contains("panel: MainMenu", shown);
        Assert.Contains("audio soundPlayer: volume 0.30, last one-shot Theme", shown);
        Assert.Matches("camera sceneCamera at", shown);
        foreach (string label in new[] { "startButton: Start", "villageButton: Village", "castleButton: Castle",
                                         "horseButton: Highland Run", "normalButton: Normal", "difficultButton: Difficult",
                                         "expertButton: Expert", "pauseMainMenu: Main Menu", "resumeButton: Resume",
                                         "replayButton: Replay" })
            Assert.Contains("button " + label, shown);
        Assert.DoesNotContain("Exception", shown);
    }
}
