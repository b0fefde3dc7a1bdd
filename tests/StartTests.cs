/*
 * Runs the game through GameDriver and checks its opening. Every intro step reaches Done, with its
 * loaded assets in place, before PressStart shows. Start pressed on the second of two pads opens
 * the MainMenu and makes that pad the game's controller.
 */
using Evacuation;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

[Collection("Game")]
public class StartTests
{
    [Fact]
    public void StartUpRunsEveryIntroStepThenShowsPressStart()
    {
        using var driver = new GameDriver();

        driver.RunUntil<PressStart>(60);

        Assert.Equal(Game1.IntroScreens.Done, driver.Game.introState);
        Assert.NotNull(driver.Game.itemSet.evacDead_play); // Load6, the indicators
        Assert.NotNull(driver.Game.itemSet.HUD_MainBar);   // Load8
    }

    [Fact]
    public void StartOnAnyPadMakesItTheGamesPadAndOpensTheMainMenu()
    {
        using var driver = new GameDriver(padCount: 2);
        driver.RunUntil<PressStart>();

        driver.Press(Buttons.Start, pad: 1);

        driver.RunUntil<MainMenu>();
        Assert.Equal(PlayerIndex.Two, driver.Game.controllerNumber);
    }
}
