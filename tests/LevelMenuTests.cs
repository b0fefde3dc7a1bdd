using Evacuation;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

[Collection("Game")]
public class LevelMenuTests
{
    static LevelMenu OpenLevelMenu(GameDriver driver)
    {
        driver.Press(Buttons.A);
        return driver.RunUntil<LevelMenu>(5);
    }

    static void Move(GameDriver driver, Buttons direction) => driver.Press(direction, framesAfter: 25);

    [Fact]
    public void ALockedCityIsBoughtWithFundsAfterACancelAndThenPlays()
    {
        using GameDriver driver = CityTests.StartWithProfile(profile => { profile.availableFunds = 600; return profile; });
        LevelMenu menu = OpenLevelMenu(driver);
        Move(driver, Buttons.DPadUp);
        // The cursor moves over two columns, cities 1–6 and 7–12: Up from city 1 wraps to 6, Right
        // adds 6 to reach 12, Down from 12 wraps to 7, and Left back to 1 then Down twice gives 3.
        Assert.Equal(6, menu.levelSelect);
        Move(driver, Buttons.DPadRight);
        Assert.Equal(12, menu.levelSelect);
        Move(driver, Buttons.DPadDown);
        Assert.Equal(7, menu.levelSelect);
        Move(driver, Buttons.DPadLeft);
        Move(driver, Buttons.DPadDown);
        Move(driver, Buttons.DPadDown);
        Assert.Equal(3, menu.levelSelect); // Qi Zhang, 500

        // A on a locked city asks to buy it; B cancels with the 600 untouched, and A, A asks again
        // and confirms, leaving 600 − 500 = 100.
        driver.Press(Buttons.A);
        Assert.Equal(LevelMenu.AskingToBuy.Yes, menu.levelMenuState);
        driver.Press(Buttons.B);
        Assert.Equal(600, menu.currentPlayer.availableFunds);
        driver.Press(Buttons.A);
        driver.Press(Buttons.A);
        Assert.Equal(100, menu.currentPlayer.availableFunds);
        // LevelsUnlocked is indexed from 0, so city 3 is entry 2; the last A then starts it.
        Assert.True(menu.currentPlayer.LevelsUnlocked[2]);
        driver.Press(Buttons.A);

        Assert.Equal(3, driver.RunUntil<Level3>(5).levelIndex);
    }

    [Fact]
    public void ShortFundsAndTheTrialKeepACityLockedAndBuyingThemAllEarnsAllAccess()
    {
        using GameDriver driver = CityTests.StartWithProfile(profile =>
        {
            profile.availableFunds = 550;
            for (int city = 0; city < 12; city++)
                profile.LevelsUnlocked[city] = city != 1 && city != 3;
            return profile;
        });
        LevelMenu menu = OpenLevelMenu(driver);
        Move(driver, Buttons.DPadDown);
        driver.Press(Buttons.A);
        Assert.Equal(LevelMenu.AskingToBuy.TrialMode, menu.levelMenuState); // Sundale is not in the trial
        driver.Press(Buttons.B);
        Move(driver, Buttons.DPadDown);
        Move(driver, Buttons.DPadDown);
        driver.Press(Buttons.A);
        Assert.Equal(LevelMenu.AskingToBuy.NoFunds, menu.levelMenuState); // Pladimo costs 600
        driver.Press(Buttons.A);
        Assert.Equal(LevelMenu.AskingToBuy.No, menu.levelMenuState);

        Guide.IsTrialMode = false;
        try
        {
            // With the trial off, Up twice goes back to the second city and A, A buys it.
            Move(driver, Buttons.DPadUp);
            Move(driver, Buttons.DPadUp);
            driver.Press(Buttons.A);
            driver.Press(Buttons.A);
        }
        finally
        {
            Guide.IsTrialMode = true;
        }
        Assert.True(menu.currentPlayer.LevelsUnlocked[1]);
        // AllAccess waits for the last locked city; funds are set to 600 to pay for it, and buying
        // it earns the commendation.
        Assert.False(menu.currentPlayer.commendationList[(int)Game1.SaveGameData.CommendationsList.AllAccess]);
        menu.currentPlayer.availableFunds = 600;
        Move(driver, Buttons.DPadDown);
        Move(driver, Buttons.DPadDown);
        driver.Press(Buttons.A);
        driver.Press(Buttons.A);
        Assert.True(menu.currentPlayer.commendationList[(int)Game1.SaveGameData.CommendationsList.AllAccess]);
        driver.Press(Buttons.B);
        driver.RunUntil<MainMenu>(5);
    }

    [Fact]
    public void OptionsChangeWhatIsHeardAndTheDifficultyAndKeepThemInTheProfile()
    {
        using GameDriver driver = CityTests.StartWithProfile();
        // Up twice from the first entry wraps to Options, the fourth of five entries, which
        // MenuTests reaches with three presses down.
        driver.Press(Buttons.DPadUp, framesAfter: 30);
        driver.Press(Buttons.DPadUp, framesAfter: 30);
        driver.Press(Buttons.A);
        OptionsMenu options = driver.RunUntil<OptionsMenu>(5);

        driver.Press(Buttons.DPadRight, holdFrames: 10);
        Assert.Equal(options.currentPlayer.Music_Volume, MediaPlayer.Volume, 3);
        Assert.True(options.currentPlayer.Music_Volume > 0.25f);
        driver.Press(Buttons.DPadRight, holdFrames: 60);
        Assert.Equal(0.6f, options.currentPlayer.Music_Volume); // the music's ceiling
        Move(driver, Buttons.DPadDown);
        driver.Press(Buttons.DPadLeft, holdFrames: 20);
        Assert.True(options.currentPlayer.SFX_Volume < 0.85f);
        Move(driver, Buttons.DPadDown);
        // Each Left or Right flips the difficulty: Left sets it, Right clears it, and a second
        // Right sets it again, as the saved profile shows.
        Move(driver, Buttons.DPadLeft);
        Assert.True(options.currentPlayer.highdifficulty);
        Move(driver, Buttons.DPadRight);
        Assert.False(options.currentPlayer.highdifficulty);
        Move(driver, Buttons.DPadRight);
        driver.Press(Buttons.B);
        driver.RunUntil<MainMenu>(5);

        Game1.SaveGameData saved = driver.ReadProfile();
        Assert.Equal(0.6f, saved.Music_Volume);
        Assert.Equal(options.currentPlayer.SFX_Volume, saved.SFX_Volume);
        Assert.True(saved.highdifficulty);
    }
}
