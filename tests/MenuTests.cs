/*
 * Drives the main menu from a fresh GameDriver with no profile written, one entry at a time:
 * Select presses Down the given number of times, 30 frames apart, then A. Counted from the top,
 * Quick Play is 1, the player screen 2, Options 3 and the instructions 4.
 */
using System.IO;
using Evacuation;
using Microsoft.Xna.Framework.Input;
using Xunit;

[Collection("Game")]
public class MenuTests
{
    static void Select(GameDriver driver, int entriesDown)
    {
        for (int i = 0; i < entriesDown; i++)
            driver.Press(Buttons.DPadDown, framesAfter: 30);
        driver.Press(Buttons.A);
    }

    [Fact]
    public void MainMenuOpensPlayerAndOptionsAndBackQuitsWithASave()
    {
        using var driver = new GameDriver();
        driver.ToMainMenu();

        Select(driver, 2);
        driver.RunUntil<ProfileScreen>(5);
        driver.Press(Buttons.B);
        driver.RunUntil<MainMenu>(5);
        Select(driver, 3);
        driver.RunUntil<OptionsMenu>(5);
        driver.Press(Buttons.B);
        driver.RunUntil<MainMenu>(5);
        // Deleting the file first means it exists afterwards only if quitting with Back wrote it;
        // the Exiting handler is hooked before that press.
        File.Delete(driver.ProfileFile);
        bool exited = false;
        driver.Game.Exiting += (sender, args) => exited = true;
        driver.Press(Buttons.Back);

        Assert.True(exited);
        Assert.True(File.Exists(driver.ProfileFile));
    }

    [Fact]
    public void QuickPlayShowsUnderConstructionAndAReturnsToTheMainMenu()
    {
        using var driver = new GameDriver();
        driver.ToMainMenu();

        Select(driver, 1);
        driver.RunUntil<ErrorScreen>(5);
        driver.Press(Buttons.A);

        driver.RunUntil<MainMenu>(5);
    }

    [Fact]
    public void InstructionsTurnPagesWithTheTriggersAndAClosesThem()
    {
        using var driver = new GameDriver();
        MainMenu menu = driver.ToMainMenu();

        Select(driver, 4);
        Assert.Equal(GameState.PauseMode.Instructions1, menu.pMode);
        // Seven right-trigger pulls turn pages 2 to 8; an eighth stays on the last page, and the
        // left trigger steps back one.
        for (int page = 2; page <= 8; page++)
            driver.Trigger(5);
        Assert.Equal(GameState.PauseMode.Instructions8, menu.pMode);
        driver.Trigger(5);
        Assert.Equal(GameState.PauseMode.Instructions8, menu.pMode);
        driver.Trigger(4);
        Assert.Equal(GameState.PauseMode.Instructions7, menu.pMode);
        driver.Press(Buttons.A);

        Assert.Equal(GameState.PauseMode.Normal, menu.pMode);
        Assert.Same(menu, driver.Screen);
    }
}
