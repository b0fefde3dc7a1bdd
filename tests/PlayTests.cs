/*
 * Plays the cities through the virtual pad and checks the controls in play and in pause, the
 * items, the vehicles and the corpse list. The helpers build on CityTests: PlayPladimo reaches the
 * fourth city, which has vehicles, Veteran marks everything seen so no first-time pop-up stops
 * play, Give drops a crate at the PC's feet for it to pick up, and Add creates characters beside
 * it. Camera reads Game1's cameraPosition field by reflection through GameDriver.Field. Axes 4 and
 * 5 of the virtual pad are its triggers.
 */
using System.Linq;
using Evacuation;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

[Collection("Game")]
public class PlayTests
{
    const int LeftTrigger = 4, RightTrigger = 5;

    static Vector3 Camera(GameDriver driver) => (Vector3)driver.Field("cameraPosition");

    /// <summary>A profile that has seen every item and vehicle, so that none of them stops play with its first-time pop-up.</summary>
    static Game1.SaveGameData Veteran(Game1.SaveGameData profile)
    {
        // A new array of the same length, all true, replaces the list.
        profile.seenBeforeList = Enumerable.Repeat(true, profile.seenBeforeList.Length).ToArray();
        return profile;
    }

    /// <summary>From the main menu to Pladimo's play (the fourth city, bought), past its loading screen and intro zoom.</summary>
    static Level2 PlayPladimo(GameDriver driver)
    {
        driver.Press(Buttons.A);
        driver.RunUntil<LevelMenu>(5);
        // Three presses down move from the first city to the fourth, whose entry 3 the callers
        // unlock in the profile; its screen is a Level2.
        for (int i = 0; i < 3; i++)
            driver.Press(Buttons.DPadDown, framesAfter: 25);
        driver.Press(Buttons.A);
        Level2 city = driver.RunUntil<Level2>(5);
        driver.Press(Buttons.A);
        driver.Frames(160);
        CityTests.ClosePopUps(driver, city);
        if (city.activePC.sweetRide != null) // a vehicle dropped where the PC stands takes it in at once
        {
            // Pressing the left stick leaves the vehicle, as the driving test shows.
            driver.Press(Buttons.LeftStick);
            CityTests.ClosePopUps(driver, city);
        }
        Assert.Equal(GameState.StatusType.Play, city.status);
        Assert.Null(city.activePC.sweetRide);
        return city;
    }

    /// <summary>The vehicle nearest the active PC with room around it: one dropped against another can't move off it.</summary>
    static Vehicle FreeVehicle(GameState city)
    {
        EnvironmentManager environment = city.environmentManager;
        // A vehicle is kept only when its squared distance to every other exceeds 2 × (the sum of
        // both sizeSquared values): two with sizeSquared 4 each must be more than 4 apart (squared
        // distance above 16). Of those, the nearest to the PC is taken, and First throws if none
        // is left.
        return environment.allVehicles.Where(v => environment.allVehicles.All(other => other == v
                || environment.DistanceToTargetSquared(other.position, v.position) > 2 * (other.sizeSquared + v.sizeSquared)))
            .OrderBy(v => city.activePC.DistanceToTargetSquared(v.position)).First();
    }

    static Level1 Pause(GameDriver driver)
    {
        Level1 city = CityTests.PlayNewEsterbrook(driver);
        driver.Press(Buttons.Start, framesAfter: 40);
        Assert.Equal(GameState.StatusType.Pause, city.status);
        return city;
    }

    /// <summary>Leaves a crate that holds an item of the given kind at the active PC's feet, as a store does, for it to pick up.</summary>
    static Item Give(GameDriver driver, GameState city, Item.invType kind)
    {
        EnvironmentManager environment = city.environmentManager;
        var crate = new Item();
        // The crate is set up as an item pickup that turns into the given kind; the bullhorn crate
        // model is used for every kind, and the first item spawn point is set as its owner.
        crate.SetToItemPickup(city.itemSet);
        crate.isGoingToBe = kind;
        crate.model = city.itemSet.bullhorn_crate;
        crate.position = city.activePC.position;
        crate.ownedBy = environment.allItemSpawnPoints[0];
        crate.zone = city.activePC.zone;
        // It goes into the supply list, its zone's item list and the full item list; two frames
        // later the PC, standing on it, has taken it, and Assert.Single fails unless exactly one
        // item of that kind is held.
        environment.suppliesForPickup.Add(crate);
        environment.zoneList[crate.zone].allItems.Add(crate);
        environment.allItems.Add(crate);
        driver.Frames(2);
        return Assert.Single(city.activePC.inventory, item => item != null && item.type == kind);
    }

    /// <summary>Walks the active PC from the evacuation zone into the dead end, away from the stores and residences.</summary>
    static void WalkToTheDeadEnd(GameDriver driver)
    {
        // Two straight legs, as WalkTo heads straight for its target: first to x −20, then along
        // that line to z 22.
        driver.WalkTo(-20, -20);
        driver.WalkTo(-20, 22);
    }

    /// <summary>Puts characters in a row beside the active PC, as a building lets them out.</summary>
    static Character[] Add(GameState city, Character.charType type, int count, float x, float z)
    {
        EnvironmentManager environment = city.environmentManager;
        Zone zone = environment.zoneList[city.activePC.zone];
        // The characters from before are kept aside so that only the new ones are returned; the
        // i-th is placed i further along x, so three from x 3 stand at 3, 4 and 5.
        Character[] before = environment.allCharacters.ToArray();
        for (int i = 0; i < count; i++)
            environment.CreateCharacterFromBuilding(1, zone, city.activePC.position + new Vector3(x + i, 0, z), 0, type, false);
        return environment.allCharacters.Except(before).ToArray();
    }

    // The jobs, as a player goes through them

    [Fact]
    public void ThePauseMenuRestartsTheCityAndQuitsToTheMainMenu()
    {
        using GameDriver driver = CityTests.StartWithProfile();
        Level1 city = CityTests.PlayNewEsterbrook(driver);
        // The play height is taken once play has settled, to compare the paused camera with.
        float playHeight = Camera(driver).Y;

        driver.Press(Buttons.Start, framesAfter: 40);
        Assert.Equal(GameState.StatusType.Pause, city.status);
        Assert.True(Camera(driver).Y > playHeight + 200); // zoomed out over the city
        // Y asks to restart and A confirms; the city comes back as a new Level1 at its loading
        // screen, left as in PlayNewEsterbrook.
        driver.Press(Buttons.Y);
        Assert.Equal(GameState.PauseMode.RestartConfirmation, city.pMode);
        driver.Press(Buttons.A);
        Level1 again = driver.RunUntil<Level1>(5);
        Assert.NotSame(city, again);
        driver.Press(Buttons.A);
        driver.Frames(160);
        Assert.Equal(GameState.StatusType.Play, again.status);
        driver.Press(Buttons.Start, framesAfter: 40);
        driver.Press(Buttons.Back);
        Assert.Equal(GameState.PauseMode.QuitConfirmation, again.pMode);
        driver.Press(Buttons.A);

        driver.RunUntil<MainMenu>(5);
    }

    [Fact]
    public void AnItemPickedUpAtAStoreIsUsedWithItsButton()
    {
        using GameDriver driver = CityTests.StartWithProfile();
        Level1 city = CityTests.PlayNewEsterbrook(driver);
        EnvironmentManager environment = city.environmentManager;
        PC pc = city.activePC;

        driver.WalkTo(8, -20);
        driver.WalkTo(8, -2, 100); // the police store, whose crates always hold a police radio
        Assert.Equal(GameState.StatusType.PopUpPause, city.status); // its first-time pop-up
        Assert.Equal(PopUpScreen.popuptype.Pause_message, environment.currentPopUp.type);
        CityTests.ClosePopUps(driver, city);
        // The radio went into the first slot, which X uses; its pop-up also marked it seen in the
        // profile.
        Item radio = pc.inventory[0];
        Assert.Equal(Item.invType.PoliceCaller, radio.type);
        Assert.True(city.currentPlayer.seenBeforeList[(int)Game1.SaveGameData.ItemsVehiclesSeenBefore.PoliceCaller]);
        driver.Press(Buttons.X);

        Assert.True(radio.active);
        // Up to 20 × 50 = 1000 frames for any police officer to come within 10 units (squared
        // distance 100).
        for (int i = 0; i < 20 && !environment.allPolice.Any(cop => cop.DistanceToTargetSquared(pc.position) <= 100); i++)
            driver.Frames(50);
        Assert.Contains(environment.allPolice, cop => cop.DistanceToTargetSquared(pc.position) <= 100); // the police answer the call
    }

    [Fact]
    public void AVehicleIsEnteredByWalkingIntoItDrivenAndLeftWithTheLeftStick()
    {
        using GameDriver driver = CityTests.StartWithProfile(profile => { profile.LevelsUnlocked[3] = true; return profile; });
        Level2 city = PlayPladimo(driver);
        PC pc = city.activePC;
        Vehicle target = FreeVehicle(city);

        for (int tries = 0; tries < 3 && pc.sweetRide == null; tries++) // a store's crate on the way stops play with its pop-up
        {
            driver.WalkTo(target.position.X, target.position.Z, 400);
            CityTests.ClosePopUps(driver, city);
        }
        Vehicle car = pc.sweetRide; // that one, or one on the way to it
        Assert.NotNull(car);
        Assert.Same(pc, car.driver);
        Vector3 start = car.position;
        Vector3 towardsTheCentre = Vector3.Normalize(-start);
        for (int i = 0; i < 3 && Vector3.Distance(start, car.position) <= 2; i++) // a slow one turns a while before it gets going
        {
            // Stick negates its y into SDL's axis, which grows with Z as WalkTo shows, so passing
            // −Z drives towards the centre along both axes.
            driver.Stick(towardsTheCentre.X, -towardsTheCentre.Z, 120);
            CityTests.ClosePopUps(driver, city); // a store's crate picked up on the way
        }
        for (int i = 0; i < 10 && car.velocity != 0; i++) // it rolls to a stop
        {
            driver.Frames(50);
            CityTests.ClosePopUps(driver, city);
        }
        Assert.True(Vector3.Distance(start, car.position) > 2);
        Assert.Equal(car.position, pc.position);
        Assert.Equal(pc.position.X, Camera(driver).X); // the camera follows
        driver.Press(Buttons.LeftStick);

        Assert.Null(pc.sweetRide);
        Assert.Null(car.driver);
        Assert.Equal(Character.movementMode.Walk, pc.movement);
        Assert.InRange(Vector3.Distance(car.position, pc.position), car.size, car.size + 2); // beside it
    }

    // The rules they rest on

    [Fact]
    public void TheShouldersZoomAndThePausedCameraPansWithinTheCityAndTheDPadPicksThePC()
    {
        using GameDriver driver = CityTests.StartWithProfile();
        Level1 city = CityTests.PlayNewEsterbrook(driver);
        EnvironmentManager environment = city.environmentManager;
        float playHeight = Camera(driver).Y;

        // Holding the right shoulder for 40 frames zooms in by more than 50; holding the left for
        // 60 zooms back out no further than the play height.
        driver.Press(Buttons.RightShoulder, holdFrames: 40);
        Assert.InRange(Camera(driver).Y, 70, playHeight - 50);
        driver.Press(Buttons.LeftShoulder, holdFrames: 60);
        Assert.InRange(Camera(driver).Y, playHeight, playHeight + 5); // no higher than the play height while playing
        driver.Press(Buttons.Start, framesAfter: 40);
        float pauseHeight = Camera(driver).Y;
        // In pause the stick pans the camera: right and up take it to the city's largest x and, as
        // up on the stick is −Z, to the smallest z its look-at point may reach; the opposite push
        // reaches the other corner.
        driver.Stick(1, 1, 60);
        Assert.Equal(environment.maxXBound, Camera(driver).X);
        Assert.Equal(environment.minZBound, ((Vector3)driver.Field("cameraLookAt")).Z);
        driver.Stick(-1, -1, 60);
        Assert.Equal(environment.minXBound, Camera(driver).X);
        Assert.Equal(environment.maxZBound, ((Vector3)driver.Field("cameraLookAt")).Z);
        // Paused, the zoom goes both far higher than play allows and below 100.
        driver.Press(Buttons.LeftShoulder, holdFrames: 100);
        Assert.True(Camera(driver).Y > pauseHeight + 250);
        driver.Press(Buttons.RightShoulder, holdFrames: 200);
        Assert.True(Camera(driver).Y < 100);
        // D-pad right picks the second PC, and the camera moves over it.
        driver.Press(Buttons.DPadRight);
        Assert.Same(environment.allPCs[1], city.activePC);
        Assert.Equal(environment.allPCs[1].position.X, Camera(driver).X);
        driver.Press(Buttons.Start, framesAfter: 40);

        Assert.Equal(GameState.StatusType.Play, city.status);
        Assert.Same(environment.allPCs[1], city.activePC);
        // Unpausing brings the camera back to the play height to one decimal, with the picked PC
        // still active.
        Assert.Equal(playHeight, Camera(driver).Y, 1);
        driver.Stick(0, -1, 20);
        Assert.True(environment.allPCs[1].position.Z > environment.allPCs[0].position.Z + 3); // the stick moves the PC picked
    }

    [Fact]
    public void BCancelsEachPauseConfirmationAndAOpensTheInstructions()
    {
        using GameDriver driver = CityTests.StartWithProfile();
        Level1 city = Pause(driver);

        // Each pause button opens its own confirmation, and B returns each to Normal without
        // leaving the pause.
        foreach ((Buttons button, GameState.PauseMode confirmation) in new[] { (Buttons.Back, GameState.PauseMode.QuitConfirmation),
            (Buttons.X, GameState.PauseMode.WithdrawalConfirmation), (Buttons.Y, GameState.PauseMode.RestartConfirmation) })
        {
            driver.Press(button);
            Assert.Equal(confirmation, city.pMode);
            driver.Press(Buttons.B);
            Assert.Equal(GameState.PauseMode.Normal, city.pMode);
        }
        // A in the plain pause menu opens the instructions, turned with the triggers and closed
        // with A back into the same paused city.
        driver.Press(Buttons.A);
        Assert.Equal(GameState.PauseMode.Instructions1, city.pMode);
        driver.Trigger(RightTrigger);
        Assert.Equal(GameState.PauseMode.Instructions2, city.pMode);
        driver.Press(Buttons.A);

        Assert.Equal(GameState.PauseMode.Normal, city.pMode);
        Assert.Equal(GameState.StatusType.Pause, city.status);
        Assert.Same(city, driver.Screen);
    }

    [Fact]
    public void TheLeftTriggerWithAnItemsButtonDiscardsItAndTheRightTriggerTakesDownARoadblock()
    {
        using GameDriver driver = CityTests.StartWithProfile(Veteran);
        Level1 city = CityTests.PlayNewEsterbrook(driver);
        EnvironmentManager environment = city.environmentManager;
        PC pc = city.activePC;
        // Given in this order, the bullhorn takes slot 0, used with X, and the roadblock slot 1,
        // used with A.
        Item bullhorn = Give(driver, city, Item.invType.Bullhorn);
        Item roadblock = Give(driver, city, Item.invType.RoadBlock);

        driver.Press(Buttons.X);
        Assert.True(bullhorn.active);
        // Holding the left trigger while pressing the item's button discards it: the slot empties,
        // the item leaves allItems and its sound stops.
        driver.HoldTrigger(LeftTrigger, true);
        driver.Press(Buttons.X);
        driver.HoldTrigger(LeftTrigger, false);
        Assert.Null(pc.inventory[0]);
        Assert.DoesNotContain(bullhorn, environment.allItems);
        Assert.False(bullhorn.activeSound.IsPlaying);

        driver.Stick(0, -1, 1); // face south
        // The roadblock is put 2.5 to 3.5 units ahead, along +Z, where the PC faces.
        driver.Press(Buttons.A);
        Assert.Null(pc.inventory[1]);
        Assert.True(roadblock.deployed);
        Assert.InRange(roadblock.position.Z - pc.position.Z, 2.5f, 3.5f); // across the way ahead
        driver.Stick(0, -1, 30);
        Assert.True(pc.position.Z < roadblock.position.Z - 1); // it holds the PC back
        // The right trigger takes the roadblock down, and the PC can then walk more than 2 units
        // past where it stood.
        driver.Trigger(RightTrigger);
        Assert.DoesNotContain(roadblock, environment.allItems);
        driver.Stick(0, -1, 30);
        Assert.True(pc.position.Z > roadblock.position.Z + 2);
    }

    [Fact]
    public void TheCureTheBagOfGunsTheFlareAndTheShockwaveActWhereThePCStands()
    {
        using GameDriver driver = CityTests.StartWithProfile(Veteran);
        Level1 city = CityTests.PlayNewEsterbrook(driver);
        EnvironmentManager environment = city.environmentManager;
        WalkToTheDeadEnd(driver);
        PC pc = city.activePC;
        // The cure lands in slot 0 and the shockwave in slot 3; X, A, B and Y are pressed below in
        // the order the items were given.
        Give(driver, city, Item.invType.TheCure);
        Give(driver, city, Item.invType.BagOfGuns);
        Give(driver, city, Item.invType.Reinforcements);
        Item shockwave = Give(driver, city, Item.invType.Shockwave);

        // One zombie 4 units along x from the PC.
        Zombie zombie = Add(city, Character.charType.Zombie, 1, 4, 0).Cast<Zombie>().Single();
        driver.Press(Buttons.X);
        Assert.DoesNotContain(zombie, environment.allZombies); // cured...
        Assert.Contains(environment.allCivilians, civilian => civilian.DistanceToTargetSquared(zombie.position) < 1); // ...where it stood
        Assert.Null(pc.inventory[0]);

        int vigilantes = environment.allVigilantes.Count;
        // No frames after the press, so the vigilantes are counted with only the two held frames
        // run.
        driver.Press(Buttons.A, framesAfter: 0);
        Assert.Equal(vigilantes + Item.BAGOFGUNS_AMMO, environment.allVigilantes.Count); // twenty civilians around take up arms
        Assert.All(environment.allVigilantes, vigilante => Assert.InRange(vigilante.DistanceToTargetSquared(pc.position), 0, 33 * 33));

        int marines = environment.allMarines.Count;
        // Reinforcements bring three marines.
        driver.Press(Buttons.B);
        Assert.Equal(marines + 3, environment.allMarines.Count);

        // Three zombies at (3, −3), (4, −3) and (5, −3) from the PC, all within the shockwave's
        // reach, as the assert shows.
        Character[] zombies = Add(city, Character.charType.Zombie, 3, 3, -3);
        driver.Press(Buttons.Y);
        Assert.All(zombies, z => Assert.True(z.hitPoints <= 0));
        Assert.Equal(Item.SHOCKWAVE_AMMO - 1, shockwave.ammo);
        driver.Press(Buttons.Y);
        Assert.Equal(Item.SHOCKWAVE_AMMO - 1, shockwave.ammo); // not again until it has charged
        Assert.Same(shockwave, pc.inventory[3]);
    }

    [Fact]
    public void TheBullhornEmptiesTheResidencesAroundUntilItIsSwitchedOffAndTheSpeedBoostDoublesThePCsPace()
    {
        using GameDriver driver = CityTests.StartWithProfile(Veteran);
        Level1 city = CityTests.PlayNewEsterbrook(driver);
        EnvironmentManager environment = city.environmentManager;
        PC pc = city.activePC;
        driver.WalkTo(-8, -14); // into the area of the residences, far from their doors
        Item bullhorn = Give(driver, city, Item.invType.Bullhorn);
        Item boost = Give(driver, city, Item.invType.SpeedBoost);
        Residence[] residences = environment.allBuildings.OfType<Residence>().ToArray();
        int inside = residences.Sum(r => r.civilianPopulation);

        driver.Frames(100);
        Assert.Equal(inside, residences.Sum(r => r.civilianPopulation)); // they wait for the PC at their door...
        driver.Press(Buttons.X);
        driver.Frames(100);
        Assert.True(residences.Sum(r => r.civilianPopulation) < inside); // ...or for the bullhorn
        // Pressing X again switches it off; its sound is paused, not stopped as on a discard.
        driver.Press(Buttons.X);
        Assert.False(bullhorn.active);
        Assert.True(bullhorn.activeSound.IsPaused);

        Vector3 start = pc.position;
        driver.Stick(0, -1, 20);
        // Stick(0, −1) moves the PC towards +Z, so pace is negative; the boosted walk with
        // Stick(0, 1) is measured the other way round and is negative too, so −3 before the boost
        // would match −6 after.
        float pace = start.Z - pc.position.Z;
        driver.Press(Buttons.A);
        Assert.True(boost.active);
        start = pc.position;
        driver.Stick(0, 1, 20);
        Assert.Equal(2 * pace, pc.position.Z - start.Z, 1);
        driver.Frames(Item.SPEEDBOOST_AMMO);
        Assert.Null(pc.inventory[1]); // used up
    }

    [Fact]
    public void TheBoostersTurnOnOnlyWhileThePCStandsStill()
    {
        using GameDriver driver = CityTests.StartWithProfile(Veteran);
        Level1 city = CityTests.PlayNewEsterbrook(driver);
        PC pc = city.activePC;
        Item booster = Give(driver, city, Item.invType.HumanSpeedBooster);
        Item cannon = Give(driver, city, Item.invType.SelfDefenseCannon);

        // Five frames of walking leave both passive items off; standing still for
        // PASSIVE_ITEM_SETUPTIME frames turns both on, and moving again turns both off at once.
        driver.Stick(0, -1, 5);
        Assert.False(booster.active || cannon.active);
        driver.Frames(PC.PASSIVE_ITEM_SETUPTIME);
        Assert.True(booster.active && cannon.active);
        Assert.True(pc.humanSpeedBooster && pc.selfDefenseCannon);
        driver.Stick(0, -1, 5);

        Assert.False(booster.active || cannon.active);
        Assert.False(pc.humanSpeedBooster || pc.selfDefenseCannon);
    }

    [Fact]
    public void PastTwoThousandCorpsesTheFirstGoesAndANewOneStillTakesItsPlaceByHeight()
    {
        using GameDriver driver = CityTests.StartWithProfile();
        EnvironmentManager environment = CityTests.PlayNewEsterbrook(driver).environmentManager;
        environment.allCorpses.Clear();
        // 2001 corpses, heights 0 to 20 in steps of 0.01, 7 units apart along x.
        for (int i = 0; i <= 2000; i++) // each far enough from the others to be kept
            environment.InsertIntoCorpseList(new Corpse { heightOffset = i * 0.01f, position = new Vector3(7 * i, 0, 0) });
        // The highest, at 30, must end last; between, at 10.005, falls between the corpses at
        // 10.00 and 10.01 (i = 1000 and 1001). Both stand 7 units from their nearest neighbours,
        // as the rest do.
        var highest = new Corpse { heightOffset = 30, position = new Vector3(-7, 0, 0) };
        var between = new Corpse { heightOffset = 10.005f, position = new Vector3(-14, 0, 0) };

        environment.InsertIntoCorpseList(highest);
        environment.InsertIntoCorpseList(between);

        // Inserting two into the full list keeps its count at 2001 and its order by height.
        Assert.Equal(2001, environment.allCorpses.Count);
        Assert.Same(highest, environment.allCorpses.Last());
        Assert.Contains(between, environment.allCorpses);
        Assert.Equal(environment.allCorpses.OrderBy(corpse => corpse.heightOffset), environment.allCorpses);
    }

    [Fact]
    public void TheRightTriggerBrakesAVehicleAndThenDrivesItBackwards()
    {
        using GameDriver driver = CityTests.StartWithProfile(profile => { profile.LevelsUnlocked[3] = true; return Veteran(profile); });
        Level2 city = PlayPladimo(driver);
        EnvironmentManager environment = city.environmentManager;
        PC pc = city.activePC;
        Vehicle car = FreeVehicle(city);
        // The PC is put in the car directly, not walked to it.
        Assert.True(pc.EnterVehicle(car, environment));
        Vector3 towardsTheCentre = Vector3.Normalize(-car.position);

        driver.Stick(towardsTheCentre.X, -towardsTheCentre.Z, 40);
        Assert.True(car.velocity > 0);
        float heading = car.rotation.Y;
        // Holding the right trigger for 11 frames (one in HoldTrigger, ten here) brings the car to
        // a stop.
        driver.HoldTrigger(RightTrigger, true);
        driver.Frames(10);
        Assert.Equal(0, car.velocity);
        Vector3 stopped = car.position;
        // The car's ahead is Forward (0, 0, −1) turned by heading h: (−sin h, 0, −cos h). Stick's
        // y is −Z, so the stick at (−sin h, cos h) points ahead; at h = 0 that is (0, 1), straight
        // up. With the trigger still held, the car goes backwards.
        driver.Stick((float)-System.Math.Sin(heading), (float)System.Math.Cos(heading), 80); // the stick still ahead
        driver.HoldTrigger(RightTrigger, false);

        Assert.True(car.velocity < 0);
        Vector3 ahead = Vector3.Transform(Vector3.Forward, Matrix.CreateRotationY(heading));
        Assert.True(Vector3.Dot(car.position - stopped, ahead) < -1); // backwards
    }
}
