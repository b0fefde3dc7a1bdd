/*
 * Drives the game through GameDriver's virtual pad from a saved profile into the first city, and
 * checks its map, play, end and scoring. StartWithProfile writes a profile past the tutorial and
 * reaches the main menu; OpenNewEsterbrook and PlayNewEsterbrook go on to the loading screen or to
 * play, and the other test classes reuse them. Where play would take long to reach a case, a test
 * calls EnvironmentManager itself and then asks CheckEndGame.
 */
using System.Linq;
using Evacuation;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

[Collection("Game")]
public class CityTests
{
    /// <summary>A profile that has been through the tutorial, so that Campaign opens the level menu.</summary>
    internal static GameDriver StartWithProfile(System.Func<Game1.SaveGameData, Game1.SaveGameData> change = null)
    {
        var driver = new GameDriver();
        Game1.SaveGameData profile = driver.Game.CreateNewProfile(System.Environment.UserName);
        profile.firstTime = false;
        // change gets the profile after firstTime is cleared; the file must exist before
        // ToMainMenu, as the game loads it at Press Start.
        driver.WriteProfile(change == null ? profile : change(profile));
        driver.ToMainMenu();
        return driver;
    }

    /// <summary>From the main menu to the level menu's first city, at its loading screen.</summary>
    static Level1 OpenNewEsterbrook(GameDriver driver)
    {
        // The level menu's cursor starts on the first city, so two presses of A reach it; RunUntil
        // fails if a screen is not up within five frames.
        driver.Press(Buttons.A);
        driver.RunUntil<LevelMenu>(5);
        driver.Press(Buttons.A);
        Level1 city = driver.RunUntil<Level1>(5);
        Assert.Equal(GameState.StatusType.WaitAtLoadingScreen, city.status);
        return city;
    }

    /// <summary>From the main menu to the first city's play, past its loading screen and intro zoom.</summary>
    internal static Level1 PlayNewEsterbrook(GameDriver driver)
    {
        Level1 city = OpenNewEsterbrook(driver);
        driver.Press(Buttons.A);
        // 160 frames let the intro zoom end before play is asserted.
        driver.Frames(160);
        Assert.Equal(GameState.StatusType.Play, city.status);
        return city;
    }

    internal static void ClosePopUps(GameDriver driver, GameState city)
    {
        while (city.status == GameState.StatusType.PopUpPause)
            driver.Press(Buttons.A, framesAfter: 25);
    }

    [Fact]
    public void ACityPlaysFromTheLevelMenuToItsVictoryScreen()
    {
        using GameDriver driver = StartWithProfile();
        Level1 city = PlayNewEsterbrook(driver);
        EnvironmentManager environment = city.environmentManager;
        Assert.Single(environment.evacZones); // the PC claimed the zone it starts in

        foreach (Building residence in environment.allBuildings.OfType<Residence>())
        {
            // WalkTo can stop short when a pop-up pauses play, so up to five walks are made until
            // the PC is within 1 unit of the spawn point.
            for (int tries = 0; tries < 5 && city.activePC.DistanceToTargetSquared(residence.spawnPoint) > 1; tries++)
            {
                driver.WalkTo(residence.spawnPoint.X, residence.spawnPoint.Z);
                ClosePopUps(driver, city);
            }
            // Up to 100 × 50 = 5000 frames for the residence to empty.
            for (int i = 0; i < 100 && residence.civilianPopulation > 0; i++)
                driver.Frames(50);
            Assert.Equal(0, residence.civilianPopulation);
        }
        // CheckEndGame needs both the streets and the residences empty (last test), so the victory
        // screen comes only once the civilians still in the streets are gone too.
        VictoryScreen victory = driver.RunUntil<VictoryScreen>(5000);

        // The streets start with 500 civilians (mask test), so more than 500 means residents were
        // saved too.
        Assert.True(city.evacuated > 500);
        Assert.Equal(city.evacuated, victory.evacuated);
        Assert.Equal(1, victory.levelIndex);
    }

    static VictoryScreen Withdraw(GameDriver driver, GameState city)
    {
        // 40 frames let the pause take hold; X asks to withdraw and A confirms.
        driver.Press(Buttons.Start, framesAfter: 40);
        Assert.Equal(GameState.StatusType.Pause, city.status);
        driver.Press(Buttons.X);
        driver.Press(Buttons.A);
        VictoryScreen victory = driver.RunUntil<VictoryScreen>(5);
        driver.Frames(60); // the victory screen waits before it takes input
        return victory;
    }

    [Fact]
    public void TheVictoryScreenScoresTheCityAndItsContinueLeadsBackWithTheProfileSaved()
    {
        using GameDriver driver = StartWithProfile();
        Level1 city = PlayNewEsterbrook(driver);
        // The asserts below need at least one civilian evacuated by the time of the withdrawal.
        driver.Frames(300);

        VictoryScreen victory = Withdraw(driver, city);

        Assert.True(victory.evacuated > 0);
        Assert.Equal(city.evacuated, victory.evacuated);
        Assert.Equal(victory.evacuated, victory.calculatedScore); // New Esterbrook's multiplier is 1
        Assert.Equal(victory.calculatedScore, victory.currentPlayer.Scores[0]);
        Assert.Equal(victory.calculatedScore, victory.currentPlayer.availableFunds);
        // The profile is read from its file after Continue and B, so the asserts check what was
        // written to disk, not only currentPlayer.
        driver.Press(Buttons.A);
        driver.RunUntil<LevelMenu>(5);
        driver.Press(Buttons.B);
        driver.RunUntil<MainMenu>(5);
        Game1.SaveGameData saved = driver.ReadProfile();
        Assert.Equal(victory.calculatedScore, saved.Scores[0]);
        Assert.Equal(victory.calculatedScore, saved.totalScore);
        Assert.Equal(victory.calculatedScore, saved.availableFunds);
    }

    [Fact]
    public void TheVictoryScreensReplayPlaysTheSameCityAgain()
    {
        using GameDriver driver = StartWithProfile();
        Level1 city = PlayNewEsterbrook(driver);
        Withdraw(driver, city);

        driver.Press(Buttons.DPadDown);
        driver.Press(Buttons.A);

        Level1 again = driver.RunUntil<Level1>(5);
        Assert.NotSame(city, again);
        Assert.Equal(GameState.StatusType.WaitAtLoadingScreen, again.status);
    }

    [Fact]
    public void TheMaskMakesAZoneOfEachColourAndAPlaceOfEachMagicPixel()
    {
        using GameDriver driver = StartWithProfile();
        // Opened, not played, so the counts below are the map's as loaded.
        Level1 city = OpenNewEsterbrook(driver);
        EnvironmentManager environment = city.environmentManager;

        // black (a wall, yet a grey zone), the grey evacuation zone, the green area, the blue dead end
        Assert.Equal(new[] { Zone.zoneType.DeadEvac, Zone.zoneType.DeadEvac, Zone.zoneType.Area, Zone.zoneType.Deadend },
            environment.zoneList.Select(zone => zone.type));
        Assert.Equal(6, environment.allBuildings.OfType<Residence>().Count());
        Assert.Single(environment.allBuildings.OfType<ZombieSpawnPoint>());
        Assert.Single(environment.allBuildings.OfType<PoliceStation>());
        Assert.Equal(2, environment.allItemSpawnPoints.Count);
        Assert.Equal(6, environment.nodeList.Length);
        // pixel (x, z) of a 128-pixel mask is the world's (x/2 - 32, z/2 - 32): PC0 stands on (40, 12)
        Assert.Equal(new Vector3(-12, 0, -26), environment.allPCs[0].position);
        // Zone 1 is the grey evacuation zone, which the PC claims once play starts (first test).
        Assert.Equal(1, environment.allPCs[0].zone);
        Assert.Equal(500, environment.allCivilians.Count);
        Assert.All(environment.allCivilians, civilian => Assert.Equal(Zone.zoneType.Area, environment.zoneList[civilian.zone].type));
    }

    [Fact]
    public void CiviliansInTheEvacuationZoneAreCountedUntilAZombieTakesIt()
    {
        using GameDriver driver = StartWithProfile();
        Level1 city = PlayNewEsterbrook(driver);
        EnvironmentManager environment = city.environmentManager;
        Zone evacuation = environment.evacZones[0];

        environment.CreateCharacterFromBuilding(1, evacuation, city.activePC.position, 0, Character.charType.Civilian, false);
        Assert.Equal(1, environment.Evacuate());
        // A zombie in the zone turns it into a dead evacuation zone at the next Evacuate and drops
        // it from evacZones, civilian or not; with no zone left, the city ends as a victory.
        environment.CreateCharacterFromBuilding(1, evacuation, city.activePC.position, 0, Character.charType.Zombie, false);
        environment.CreateCharacterFromBuilding(1, evacuation, city.activePC.position, 0, Character.charType.Civilian, false);
        environment.Evacuate();

        Assert.Empty(environment.evacZones);
        Assert.Equal(Zone.zoneType.DeadEvac, evacuation.type);
        Assert.True(city.CheckEndGame());
        Assert.Equal((int)Game1.ChangeGameStateTo.Victory, city.changeStateTo);
    }

    [Fact]
    public void ACityEndsOnlyWhenNoCivilianIsLeftInTheStreetsOrTheResidences()
    {
        using GameDriver driver = StartWithProfile();
        Level1 city = OpenNewEsterbrook(driver);
        EnvironmentManager environment = city.environmentManager;
        // Before play evacZones may hold no zone, and an empty list ends the city (test above), so
        // zone 1 is added to let only the civilians decide.
        city.environmentManager.evacZones.Add(environment.zoneList[1]);

        Assert.False(city.CheckEndGame());
        // Emptying the streets is not enough while residences still hold people.
        environment.allCivilians.Clear();
        Assert.False(city.CheckEndGame());
        foreach (Building building in environment.allBuildings)
            building.civilianPopulation = 0;
        Assert.True(city.CheckEndGame());
        Assert.Equal((int)Game1.ChangeGameStateTo.Victory, city.changeStateTo);
    }
}
