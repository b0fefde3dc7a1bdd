/*
 * Checks that the player's profile, a Game1.SaveGameData, is saved and loaded. A profile filled by
 * APlayedProfile is read back at Press Start. A reset from the profile screen asks first, then
 * clears the profile. A difficulty change made in the options is found again by a second driver
 * opened on the same save folder. Each test drives the game with button presses and reads the
 * profile from the private currentPlayer field or from the saved file.
 */
using System;
using Evacuation;
using Microsoft.Xna.Framework.Input;
using Xunit;

[Collection("Game")]
public class ProfileTests
{
    /// <summary>
    /// Gives a profile non-zero scores and funds, an unlocked level, a commendation, set volumes
    /// and high difficulty, so a load can be told apart from a reset's zeros and falses.
    /// </summary>
    static Game1.SaveGameData APlayedProfile(Game1.SaveGameData profile)
    {
        profile.Scores[2] = 300;
        profile.totalScore = 300;
        profile.availableFunds = 250;
        profile.LevelsUnlocked[2] = true;
        profile.commendationList[(int)Game1.SaveGameData.CommendationsList.Grit] = true;
        profile.Music_Volume = 0.5f;
        profile.SFX_Volume = 0.3f;
        profile.highdifficulty = true;
        return profile;
    }

    [Fact]
    public void PressStartLoadsTheGamersSavedProfileOrMakesANewOneInTheirName()
    {
        using (GameDriver driver = CityTests.StartWithProfile(APlayedProfile))
        {
            var loaded = (Game1.SaveGameData)driver.Field("currentPlayer");
            Assert.Equal(Environment.UserName, loaded.name);
            Assert.False(loaded.firstTime);
            Assert.Equal(300, loaded.Scores[2]);
            Assert.Equal(250, loaded.availableFunds);
            Assert.True(loaded.LevelsUnlocked[2]);
            Assert.True(loaded.commendationList[(int)Game1.SaveGameData.CommendationsList.Grit]);
            Assert.Equal(0.5f, loaded.Music_Volume);
            Assert.True(loaded.highdifficulty);
        }
        // A driver started with no profile: the game has to create one in the user's name, marked
        // firstTime, with a total score of 0.
        using (var driver = new GameDriver())
        {
            driver.ToMainMenu();
            var created = (Game1.SaveGameData)driver.Field("currentPlayer");
            Assert.Equal(Environment.UserName, created.name);
            Assert.True(created.firstTime);
            Assert.Equal(0, created.totalScore);
        }
    }

    [Fact]
    public void AResetAsksFirstAndTheResetProfileIsTheOneSaved()
    {
        using GameDriver driver = CityTests.StartWithProfile(APlayedProfile);
        // Two moves down the main menu and then A open the ProfileScreen.
        driver.Press(Buttons.DPadDown, framesAfter: 30);
        driver.Press(Buttons.DPadDown, framesAfter: 30);
        driver.Press(Buttons.A);
        ProfileScreen screen = driver.RunUntil<ProfileScreen>(5);

        // X asks for the reset and B declines it, so the total stays 300; X then A confirms it,
        // and the total drops to 0.
        driver.Press(Buttons.X);
        driver.Press(Buttons.B);
        Assert.Equal(300, screen.currentPlayer.totalScore);
        driver.Press(Buttons.X);
        driver.Press(Buttons.A);
        Assert.Equal(0, screen.currentPlayer.totalScore);
        // Leaving the screen must save the reset profile, and firstTime stays false after the
        // reset.
        driver.Press(Buttons.B);
        driver.RunUntil<MainMenu>(5);

        Game1.SaveGameData saved = driver.ReadProfile();
        Assert.Equal(0, saved.totalScore);
        Assert.Equal(0, saved.Scores[2]);
        Assert.Equal(0, saved.availableFunds);
        Assert.False(saved.LevelsUnlocked[2]);
        Assert.False(saved.commendationList[(int)Game1.SaveGameData.CommendationsList.Grit]);
        Assert.False(saved.highdifficulty);
        Assert.False(saved.firstTime);
    }

    [Fact]
    public void WhatIsChangedIsSavedOnQuitAndLoadedOnTheNextStart()
    {
        // Kept so that the second driver, a fresh game, reads the file the first one wrote.
        string saveFolder;
        using (var driver = new GameDriver())
        {
            saveFolder = driver.SaveFolder;
            driver.ToMainMenu();
            driver.Press(Buttons.DPadUp, framesAfter: 30);
            driver.Press(Buttons.DPadUp, framesAfter: 30);
            driver.Press(Buttons.A);
            driver.RunUntil<OptionsMenu>(5);
            driver.Press(Buttons.DPadUp, framesAfter: 30); // difficulty
            // Right raises the selected difficulty, which the second start checks as
            // highdifficulty.
            driver.Press(Buttons.DPadRight, framesAfter: 30);
            driver.Press(Buttons.B);
            driver.RunUntil<MainMenu>(5);
            // Back on the main menu quits the game, and the change has to be written out then.
            driver.Press(Buttons.Back);
        }
        using (var driver = new GameDriver(saveFolder: saveFolder))
        {
            driver.ToMainMenu();
            Assert.True(((Game1.SaveGameData)driver.Field("currentPlayer")).highdifficulty);
        }
    }
}
