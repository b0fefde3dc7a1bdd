using System;
using System.Linq;
using System.Reflection;
using Evacuation;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

[Collection("Game")]
public class TutorialTests
{
    /// <summary>Tutorial1's stages, in the order of its own (private) enum.</summary>
    enum Stage { Beginning1, Beginning2, Beginning3, MoveAround, FindBullhorn, UseBullhorn, ItemButtons, FindPoliceScanner, RallyPolice,
        Shootout, Return, FindResidences, SwitchToSecondCharacter, PrepareForOnslaught, Zooming, Victory, Defeat }

    /// <summary>
    /// A renamed field makes GetField return null, and the call on it then throws.
    /// </summary>
    static FieldInfo Private(string name) => typeof(Tutorial1).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
    static Stage StageOf(Tutorial1 tutorial) => (Stage)(int)Private("progression").GetValue(tutorial);

    /// <summary>Moves the tutorial on to a stage as its own code does (a stage starts with no delay running).</summary>
    static void SetStage(Tutorial1 tutorial, Stage stage)
    {
        Private("progression").SetValue(tutorial, (int)stage);
        // -1 means no delay is running, so the stage starts on the next frame.
        Private("eventDelay").SetValue(tutorial, -1);
    }

    /// <summary>A new profile's Campaign entry, from the start of the game to the tutorial's play.</summary>
    static Tutorial1 StartTutorial(GameDriver driver)
    {
        driver.ToMainMenu();
        driver.Press(Buttons.A);
        Tutorial1 tutorial = driver.RunUntil<Tutorial1>(10);
        // Intro pop-ups are read until play begins.
        RunUntil(driver, tutorial, () => tutorial.status == GameState.StatusType.Play);
        return tutorial;
    }

    /// <summary>Plays on, reading each pop-up and closing it with A, until the condition holds and no pop-up is up.</summary>
    static void RunUntil(GameDriver driver, Tutorial1 tutorial, Func<bool> condition, int maxFrames = 3000)
    {
        // i grows by 10 each round even when a press also waits 25 frames, so maxFrames limits
        // rounds: 3000 allows 300.
        for (int i = 0; i < maxFrames && (!condition() || tutorial.status == GameState.StatusType.PopUpPause); i += 10)
        {
            if (tutorial.status == GameState.StatusType.PopUpPause)
                driver.Press(Buttons.A, framesAfter: 25);
            else
                driver.Frames(10);
        }
        // On failure, reports the stage, status, position and held items.
        Assert.True(condition(), $"stage {StageOf(tutorial)}, {tutorial.status}, PC at {tutorial.activePC.position} with " +
            string.Join(", ", tutorial.activePC.inventory.Select(item => item?.type)) + (Private("hasRespawned").GetValue(tutorial) is true ? ", respawned" : ""));
    }

    /// <summary>Plays on until the tutorial has reached the stage (or gone past it).</summary>
    static void RunUntil(GameDriver driver, Tutorial1 tutorial, Stage stage, int maxFrames = 3000) =>
        RunUntil(driver, tutorial, () => StageOf(tutorial) >= stage, maxFrames);

    /// <summary>Walks the active PC there with the left stick, reading the pop-ups that stop it on the way.</summary>
    static void WalkTo(GameDriver driver, Tutorial1 tutorial, float x, float z)
    {
        // A walk stops when a pop-up comes up. The pop-up is read and the walk goes on, up to five
        // times.
        for (int tries = 0; tries < 5; tries++)
        {
            driver.WalkTo(x, z);
            if (tutorial.status != GameState.StatusType.PopUpPause)
                break;
            // An always-true condition just reads every pop-up that is up.
            RunUntil(driver, tutorial, () => true);
        }
    }

    /// <summary>
    /// Inventory slots 0 to 3 are used with X, A, B and Y.
    /// </summary>
    static readonly Buttons[] SlotButtons = { Buttons.X, Buttons.A, Buttons.B, Buttons.Y };

    static bool Holds(Tutorial1 tutorial, Item.invType type) => tutorial.activePC.inventory.Any(item => item?.type == type);

    /// <summary>
    /// The PC must hold the item. FindIndex gives -1 otherwise, and indexing with it throws.
    /// </summary>
    static void Use(GameDriver driver, Tutorial1 tutorial, Item.invType type) =>
        driver.Press(SlotButtons[Array.FindIndex(tutorial.activePC.inventory, item => item?.type == type)]);

    [Fact]
    public void ANewProfilesCampaignPlaysTheTutorialFromItsFirstStageToVictoryAndTheMainMenu()
    {
        using var driver = new GameDriver();
        Tutorial1 tutorial = StartTutorial(driver);
        EnvironmentManager environment = tutorial.environmentManager;

        RunUntil(driver, tutorial, Stage.FindBullhorn);
        WalkTo(driver, tutorial, 16, -31);
        RunUntil(driver, tutorial, Stage.ItemButtons);
        Use(driver, tutorial, Item.invType.Bullhorn);
        RunUntil(driver, tutorial, Stage.FindPoliceScanner);
        WalkTo(driver, tutorial, -23, -52);
        RunUntil(driver, tutorial, Stage.RallyPolice);
        WalkTo(driver, tutorial, -12, -40);               // to the police station
        Use(driver, tutorial, Item.invType.PoliceCaller); // its police come out to the PC
        RunUntil(driver, tutorial, Stage.Shootout);
        WalkTo(driver, tutorial, 10, -40);                // away from the west, the police following
        RunUntil(driver, tutorial, Stage.Return);         // they shoot the zombies let out of it
        WalkTo(driver, tutorial, -20, -40);
        WalkTo(driver, tutorial, -38, -40);
        // The police must have reached zone 2, the west, before the call keeps them there.
        RunUntil(driver, tutorial, () => environment.zoneList[2].allPolice.Count > 0);
        Use(driver, tutorial, Item.invType.PoliceCaller); // the police stay in the west
        RunUntil(driver, tutorial, Stage.FindResidences);
        while (StageOf(tutorial) < Stage.SwitchToSecondCharacter) // the bullhorn calls the residences out
        {
            if (!Holds(tutorial, Item.invType.Bullhorn))  // a PC that died has lost its items: another bullhorn
            {
                WalkTo(driver, tutorial, 16, -31);
                RunUntil(driver, tutorial, () => Holds(tutorial, Item.invType.Bullhorn));
                Use(driver, tutorial, Item.invType.Bullhorn);
            }
            WalkTo(driver, tutorial, -20, -40);
            WalkTo(driver, tutorial, -7, -30);
            WalkTo(driver, tutorial, -7, -16);
            // 600 frames per round, then a new bullhorn is fetched if it has been lost.
            RunUntil(driver, tutorial, () => StageOf(tutorial) >= Stage.SwitchToSecondCharacter || !Holds(tutorial, Item.invType.Bullhorn), 600);
        }
        RunUntil(driver, tutorial, Stage.Zooming);
        Assert.NotNull(environment.allPCs[1]);
        // the onslaught: a pile of meat from the butcher's, dropped in the west where the police are
        WalkTo(driver, tutorial, -7, -30);
        WalkTo(driver, tutorial, 17, -38);
        WalkTo(driver, tutorial, 17, -43);
        WalkTo(driver, tutorial, -5, -36);
        WalkTo(driver, tutorial, -22, -38);
        WalkTo(driver, tutorial, -40, -38);
        Use(driver, tutorial, Item.invType.PileOfMeat);
        WalkTo(driver, tutorial, -55, -30);
        RunUntil(driver, tutorial, Stage.Victory, 5000); // and its pop-up read

        Assert.Equal(Stage.Victory, StageOf(tutorial));
        // 410 is the least that wins.
        Assert.True(tutorial.evacuated >= 410);
        Assert.NotEmpty(environment.evacZones);
        driver.RunUntil<MainMenu>(10);
        Game1.SaveGameData saved = driver.ReadProfile();
        Assert.False(saved.firstTime);
        Assert.True(saved.commendationList[(int)Game1.SaveGameData.CommendationsList.TopOfClass]);
        driver.Press(Buttons.A);
        driver.RunUntil<LevelMenu>(5);
    }

    [Fact]
    public void TheMaskPutsThePlacesTheTutorialNamesInTheZonesItCounts()
    {
        using var driver = new GameDriver();
        driver.ToMainMenu();
        driver.Press(Buttons.A);
        Tutorial1 tutorial = driver.RunUntil<Tutorial1>(10); // still zooming in: nobody has moved yet
        EnvironmentManager environment = tutorial.environmentManager;
        // A point's zone comes from the colour of the mask at that point.
        int ZoneAt(float x, float z) => environment.GetZoneFromColor(environment.GetColor(new Vector3(x, 0, z))).index;

        // zone 1 the grey evacuation zone, 2 the west, 3 the hub, 4 beyond the west, 5 the zombies', 6 the residences', 7 the east
        Assert.Equal(1, tutorial.activePC.zone);
        Assert.Equal(20, environment.allCivilians.Count(civilian => civilian.zone == 3));
        Assert.Equal(3, environment.allBuildings.OfType<PoliceStation>().Single().zone.index);
        Assert.Equal(20, environment.allBuildings.OfType<Residence>().Count(residence => residence.zone.index == 6)); // 20 + 20 * 30 >= 410
        // the bullhorn, the butcher's and the armory; the police scanner and the respawn; the zombies' spawns; PC1, hardware, physics
        Assert.Equal(new[] { 3, 3, 3, 1, 1, 4, 5, 7, 7, 7 }, new[] { ZoneAt(16, -31), ZoneAt(17, -47), ZoneAt(49, -42), ZoneAt(-23, -52),
            ZoneAt(-5, -60), ZoneAt(-100, -40), ZoneAt(103, -34), ZoneAt(38, -7), ZoneAt(27, -18), ZoneAt(64, -10) });
    }

    [Fact]
    public void TheItemStagesWaitForTheBullhornAndThePoliceCallerInTheActivePCsHands()
    {
        using var driver = new GameDriver();
        Tutorial1 tutorial = StartTutorial(driver);
        PC pc = tutorial.activePC;

        SetStage(tutorial, Stage.FindBullhorn);
        // Sixty frames without the item leave the stage where it is.
        driver.Frames(60);
        Assert.Equal(Stage.FindBullhorn, StageOf(tutorial));
        (pc.inventory[0] = new Item()).SetToBullhorn(0, pc, driver.Game.itemSet, tutorial.environmentManager);
        driver.Frames(1);
        Assert.Equal(Stage.UseBullhorn, StageOf(tutorial));

        // The new stage's pop-up is read before the next stage is set.
        RunUntil(driver, tutorial, () => true);
        SetStage(tutorial, Stage.FindPoliceScanner);
        driver.Frames(60);
        Assert.Equal(Stage.FindPoliceScanner, StageOf(tutorial));
        (pc.inventory[1] = new Item()).SetToPoliceCaller(1, pc, driver.Game.itemSet, tutorial.environmentManager);
        driver.Frames(1);
        Assert.Equal(Stage.RallyPolice, StageOf(tutorial));
    }

    [Fact]
    public void TheRallyWaitsForFivePoliceInThePCsZoneAndTheShootoutForEveryZombieToDie()
    {
        using var driver = new GameDriver();
        Tutorial1 tutorial = StartTutorial(driver);
        EnvironmentManager environment = tutorial.environmentManager;
        Zone pcZone = environment.zoneList[tutorial.activePC.zone];
        SetStage(tutorial, Stage.RallyPolice);

        void CallPolice(int i) =>
            environment.CreateCharacterFromBuilding(i, pcZone, tutorial.activePC.position + new Vector3(i - 2, 0, 2), 0, Character.charType.Police, false);

        for (int i = 0; i < 4; i++)
            CallPolice(i);
        driver.Frames(60);
        // Four police in the zone are not enough.
        Assert.Equal(Stage.RallyPolice, StageOf(tutorial));
        CallPolice(4);
        driver.Frames(40);

        Assert.Equal(Stage.Shootout, StageOf(tutorial));
        Assert.Equal(5, environment.zoneList[2].allZombies.Count); // let out into zone 2, the west
        Assert.Equal(4, environment.allItems.Count(item => item.type == Item.invType.RoadBlock)); // its roadblock taken away
        RunUntil(driver, tutorial, () => true);
        driver.Frames(60);
        // The stage holds while any zombie lives.
        Assert.Equal(Stage.Shootout, StageOf(tutorial));
        foreach (Zombie zombie in environment.allZombies)
            zombie.health = Character.status.Dead;
        driver.Frames(40);
        Assert.Equal(Stage.Return, StageOf(tutorial));
    }

    [Fact]
    public void TheOnslaughtEndsOnceNobodyIsLeftInVictoryAt410EvacuatedAndOtherwiseOrWithoutAnEvacuationZoneInDefeat()
    {
        using var driver = new GameDriver();
        Tutorial1 tutorial = StartTutorial(driver);
        EnvironmentManager environment = tutorial.environmentManager;
        Stage Decide(int evacuated)
        {
            // Each call clears the pop-up, the status and the stage, so a single frame decides
            // from the same start.
            environment.currentPopUp = null;
            tutorial.status = GameState.StatusType.Play;
            SetStage(tutorial, Stage.PrepareForOnslaught);
            tutorial.evacuated = evacuated;
            driver.Frames(1);
            return StageOf(tutorial);
        }

        // 600 is not enough while civilians are still on the streets or in buildings.
        Assert.Equal(Stage.PrepareForOnslaught, Decide(600)); // the street civilians and the residences' are still there
        environment.allCivilians.Clear();
        Assert.Equal(Stage.PrepareForOnslaught, Decide(600));
        foreach (Building building in environment.allBuildings)
            building.civilianPopulation = 0;
        // 409 is one short of victory.
        Assert.Equal(Stage.Defeat, Decide(409));
        Assert.False(tutorial.currentPlayer.commendationList[(int)Game1.SaveGameData.CommendationsList.TopOfClass]);
        Assert.Equal(Stage.Victory, Decide(410));
        Assert.True(tutorial.currentPlayer.commendationList[(int)Game1.SaveGameData.CommendationsList.TopOfClass]);
        environment.evacZones.Clear();
        // Without an evacuation zone, 410 is still a defeat.
        Assert.Equal(Stage.Defeat, Decide(410));

        RunUntil(driver, tutorial, () => true); // the defeat's pop-up read
        driver.RunUntil<MainMenu>(10);
    }

    [Fact]
    public void ThePausesYRestartsTheTutorialAndBackLeavesItForTheMainMenu()
    {
        using var driver = new GameDriver();
        Tutorial1 tutorial = StartTutorial(driver);

        driver.Press(Buttons.Start, framesAfter: 40);
        Assert.Equal(GameState.StatusType.Pause, tutorial.status);
        // Unlike a city's pause, Y restarts here with no confirmation.
        driver.Press(Buttons.Y);
        Tutorial1 again = driver.RunUntil<Tutorial1>(10);
        Assert.NotSame(tutorial, again);
        RunUntil(driver, again, () => again.status == GameState.StatusType.Play);
        driver.Press(Buttons.Start, framesAfter: 40);
        // Back leaves with no confirmation too.
        driver.Press(Buttons.Back);

        driver.RunUntil<MainMenu>(10);
        Assert.False(driver.ReadProfile().firstTime); // the tutorial has been started: Campaign now opens the level menu
    }
}
