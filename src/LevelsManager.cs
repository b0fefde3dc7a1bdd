/*
 * Builds a fixed table of twelve level records, each holding a name, population, multiplier, cost
 * and a per-item flag array indexed by Item.invType. Load allocates the table and then calls each
 * LoadLevelN, which fills slot N-1 and no other slot. Load therefore has to run before any loader,
 * and later reads see whatever the most recent call wrote. Every record gets a fresh 22-element
 * flag array with all 22 items assigned explicitly. Across the twelve records cost never
 * decreases, running from 0 to 2000.
 */
namespace Evacuation
{
    public class LevelsManager
    {
        /// <summary>
        /// A value type: the loaders assign through levelDatabase[i].field, which writes into the
        /// array element itself, whereas copying an element into a local and setting fields on the
        /// copy would leave the table unchanged.
        /// </summary>
        public struct LevelData
        {
            /// <summary>
            /// Set once per slot; the twelve names are all different.
            /// </summary>
            public string name;
            /// <summary>
            /// Ranges from 400 in slot 8 to 1500 in slot 5, and slots 2 and 10 share 1100.
            /// </summary>
            public int population;
            /// <summary>
            /// Only four values occur: 1.0 in slots 0, 1, 2, 3, 5 and 7, 2.0 in slot 6, 3.0 in
            /// slots 4, 9, 10 and 11, and 5.0 in slot 8.
            /// </summary>
            public float multiplier;
            /// <summary>
            /// Never decreases from slot to slot: 0, 500, 500, 600, 700, 900, 1000, 1100, 1200,
            /// 1400, 1500, 2000.
            /// </summary>
            public int cost;
            /// <summary>
            /// Indexed by (int)Item.invType and sized 22, so every enum value used as an index must
            /// lie in 0..21 or the write throws IndexOutOfRangeException; Empty and ItemPickup are
            /// true and Catalyst false in all twelve records.
            /// </summary>
            public bool[] itemsPresentList;
        }
        /// <summary>
        /// Null until Load runs; slot i is filled by LoadLevel(i + 1), e.g. slot 7 by LoadLevel8.
        /// </summary>
        public LevelData[] levelDatabase;
        
        /// <summary>
        /// Allocating first is required, because every LoadLevelN writes into levelDatabase and
        /// would throw NullReferenceException on a null array; a second call builds a new array, so
        /// anything still holding the old one keeps the old records.
        /// </summary>
        public void Load()
        {
            // Twelve slots, indexes 0 through 11, matching the twelve loaders called below.
            levelDatabase = new LevelData[12];
            // Each loader writes only its own slot, so the order of these calls does not change
            // the result.
            LoadLevel1();
            LoadLevel2();
            LoadLevel3();
            LoadLevel4();
            LoadLevel5();
            LoadLevel6();
            LoadLevel7();
            LoadLevel8();
            LoadLevel9();
            LoadLevel10();
            LoadLevel11();
            LoadLevel12();
        }

        /// <summary>
        /// Fills slot 0, with 7 of its 22 flags true: Bullhorn, Empty, ItemPickup, PoliceCaller,
        /// RoadBlock, Shockwave and ZombieOff.
        /// </summary>
        public void LoadLevel1()
        {
            // Slot 0 pairs with LoadLevel1; each loader uses the index one below the number in its
            // own name.
            levelDatabase[0].name = "New Esterbrook";
            levelDatabase[0].population = 800;
            levelDatabase[0].multiplier = 1.0f;
            // Zero here, while every other slot costs at least 500.
            levelDatabase[0].cost = 0;
            // A new array on each call, so running this loader again replaces the list instead of
            // editing the old one; elements start false, so a false assignment below leaves the
            // value as it was.
            levelDatabase[0].itemsPresentList = new bool[22];
            levelDatabase[0].itemsPresentList[(int)Item.invType.BagOfGuns] =  false;
            levelDatabase[0].itemsPresentList[(int)Item.invType.Barrier] = false;
            levelDatabase[0].itemsPresentList[(int)Item.invType.Bullhorn] = true;
            levelDatabase[0].itemsPresentList[(int)Item.invType.Catalyst] = false;
            levelDatabase[0].itemsPresentList[(int)Item.invType.Empty] = true;
            levelDatabase[0].itemsPresentList[(int)Item.invType.ItemPickup] = true;
            levelDatabase[0].itemsPresentList[(int)Item.invType.LightTurret] = false;
            levelDatabase[0].itemsPresentList[(int)Item.invType.PileOfMeat] = false;
            levelDatabase[0].itemsPresentList[(int)Item.invType.PoliceCaller] = true;
            levelDatabase[0].itemsPresentList[(int)Item.invType.Reinforcements] = false;
            levelDatabase[0].itemsPresentList[(int)Item.invType.RoadBlock] = true;
            levelDatabase[0].itemsPresentList[(int)Item.invType.Shockwave] = true;
            levelDatabase[0].itemsPresentList[(int)Item.invType.SpeedBoost] = false;
            levelDatabase[0].itemsPresentList[(int)Item.invType.Stealth] = false;
            levelDatabase[0].itemsPresentList[(int)Item.invType.SuperShockwave] = false;
            levelDatabase[0].itemsPresentList[(int)Item.invType.TheCure] = false;
            levelDatabase[0].itemsPresentList[(int)Item.invType.ZombieOff] = true;
            levelDatabase[0].itemsPresentList[(int)Item.invType.RepulsionField] = false;
            levelDatabase[0].itemsPresentList[(int)Item.invType.ItemTeleporter] = false;
            levelDatabase[0].itemsPresentList[(int)Item.invType.HumanSpeedBooster] = false;
            levelDatabase[0].itemsPresentList[(int)Item.invType.RateOfFireBooster] = false;
            // Twenty-two assignments for a 22-element array; two enum members sharing a value
            // would make the later assignment overwrite the earlier one.
            levelDatabase[0].itemsPresentList[(int)Item.invType.SelfDefenseCannon] = false;
        }

        /// <summary>
        /// Fills slot 1 with 11 flags true: compared with slot 0 it adds Barrier, LightTurret,
        /// PileOfMeat and SpeedBoost and turns nothing off.
        /// </summary>
        public void LoadLevel2()
        {
            levelDatabase[1].name = "Sundale";
            levelDatabase[1].population = 700;
            levelDatabase[1].multiplier = 1.0f;
            // Same cost as slot 2, which is why the cost sequence is non-decreasing rather than
            // strictly increasing.
            levelDatabase[1].cost = 500;
            levelDatabase[1].itemsPresentList = new bool[22];
            levelDatabase[1].itemsPresentList[(int)Item.invType.BagOfGuns] = false;
            // Barrier is on only in slots 1, 3, 6 and 10.
            levelDatabase[1].itemsPresentList[(int)Item.invType.Barrier] = true;
            levelDatabase[1].itemsPresentList[(int)Item.invType.Bullhorn] = true;
            levelDatabase[1].itemsPresentList[(int)Item.invType.Catalyst] = false;
            levelDatabase[1].itemsPresentList[(int)Item.invType.Empty] = true;
            levelDatabase[1].itemsPresentList[(int)Item.invType.ItemPickup] = true;
            levelDatabase[1].itemsPresentList[(int)Item.invType.LightTurret] = true;
            levelDatabase[1].itemsPresentList[(int)Item.invType.PileOfMeat] = true;
            levelDatabase[1].itemsPresentList[(int)Item.invType.PoliceCaller] = true;
            levelDatabase[1].itemsPresentList[(int)Item.invType.Reinforcements] = false;
            levelDatabase[1].itemsPresentList[(int)Item.invType.RoadBlock] = true;
            levelDatabase[1].itemsPresentList[(int)Item.invType.Shockwave] = true;
            levelDatabase[1].itemsPresentList[(int)Item.invType.SpeedBoost] = true;
            levelDatabase[1].itemsPresentList[(int)Item.invType.Stealth] = false;
            levelDatabase[1].itemsPresentList[(int)Item.invType.SuperShockwave] = false;
            levelDatabase[1].itemsPresentList[(int)Item.invType.TheCure] = false;
            levelDatabase[1].itemsPresentList[(int)Item.invType.ZombieOff] = true;
            levelDatabase[1].itemsPresentList[(int)Item.invType.RepulsionField] = false;
            levelDatabase[1].itemsPresentList[(int)Item.invType.ItemTeleporter] = false;
            levelDatabase[1].itemsPresentList[(int)Item.invType.HumanSpeedBooster] = false;
            levelDatabase[1].itemsPresentList[(int)Item.invType.RateOfFireBooster] = false;
            levelDatabase[1].itemsPresentList[(int)Item.invType.SelfDefenseCannon] = false;
        }

        /// <summary>
        /// Fills slot 2 with 11 flags true; in slot order it is the first record with
        /// HumanSpeedBooster and SelfDefenseCannon on.
        /// </summary>
        public void LoadLevel3()
        {
            levelDatabase[2].name = "Norvale";
            levelDatabase[2].population = 1100;
            levelDatabase[2].multiplier = 1.0f;
            levelDatabase[2].cost = 500;
            levelDatabase[2].itemsPresentList = new bool[22];
            levelDatabase[2].itemsPresentList[(int)Item.invType.BagOfGuns] = false;
            levelDatabase[2].itemsPresentList[(int)Item.invType.Barrier] = false;
            levelDatabase[2].itemsPresentList[(int)Item.invType.Bullhorn] = true;
            levelDatabase[2].itemsPresentList[(int)Item.invType.Catalyst] = false;
            levelDatabase[2].itemsPresentList[(int)Item.invType.Empty] = true;
            levelDatabase[2].itemsPresentList[(int)Item.invType.ItemPickup] = true;
            levelDatabase[2].itemsPresentList[(int)Item.invType.LightTurret] = true;
            levelDatabase[2].itemsPresentList[(int)Item.invType.PileOfMeat] = true;
            levelDatabase[2].itemsPresentList[(int)Item.invType.PoliceCaller] = true;
            levelDatabase[2].itemsPresentList[(int)Item.invType.Reinforcements] = false;
            // RoadBlock is off here although it was on in slots 0 and 1.
            levelDatabase[2].itemsPresentList[(int)Item.invType.RoadBlock] = false;
            levelDatabase[2].itemsPresentList[(int)Item.invType.Shockwave] = true;
            levelDatabase[2].itemsPresentList[(int)Item.invType.SpeedBoost] = true;
            levelDatabase[2].itemsPresentList[(int)Item.invType.Stealth] = false;
            levelDatabase[2].itemsPresentList[(int)Item.invType.SuperShockwave] = false;
            levelDatabase[2].itemsPresentList[(int)Item.invType.TheCure] = false;
            levelDatabase[2].itemsPresentList[(int)Item.invType.ZombieOff] = true;
            levelDatabase[2].itemsPresentList[(int)Item.invType.RepulsionField] = false;
            levelDatabase[2].itemsPresentList[(int)Item.invType.ItemTeleporter] = false;
            levelDatabase[2].itemsPresentList[(int)Item.invType.HumanSpeedBooster] = true;
            levelDatabase[2].itemsPresentList[(int)Item.invType.RateOfFireBooster] = false;
            levelDatabase[2].itemsPresentList[(int)Item.invType.SelfDefenseCannon] = true;
        }

        /// <summary>
        /// Fills slot 3 with 20 of 22 flags true, leaving only Catalyst and RoadBlock false, the
        /// most items any record enables.
        /// </summary>
        public void LoadLevel4()
        {
            levelDatabase[3].name = "Pladimo";
            levelDatabase[3].population = 960;
            levelDatabase[3].multiplier = 1.0f;
            // 600, a step of 100 over slot 2.
            levelDatabase[3].cost = 600;
            levelDatabase[3].itemsPresentList = new bool[22];
            levelDatabase[3].itemsPresentList[(int)Item.invType.BagOfGuns] = true;
            levelDatabase[3].itemsPresentList[(int)Item.invType.Barrier] = true;
            levelDatabase[3].itemsPresentList[(int)Item.invType.Bullhorn] = true;
            levelDatabase[3].itemsPresentList[(int)Item.invType.Catalyst] = false;
            levelDatabase[3].itemsPresentList[(int)Item.invType.Empty] = true;
            levelDatabase[3].itemsPresentList[(int)Item.invType.ItemPickup] = true;
            levelDatabase[3].itemsPresentList[(int)Item.invType.LightTurret] = true;
            levelDatabase[3].itemsPresentList[(int)Item.invType.PileOfMeat] = true;
            levelDatabase[3].itemsPresentList[(int)Item.invType.PoliceCaller] = true;
            levelDatabase[3].itemsPresentList[(int)Item.invType.Reinforcements] = true;
            levelDatabase[3].itemsPresentList[(int)Item.invType.RoadBlock] = false;
            levelDatabase[3].itemsPresentList[(int)Item.invType.Shockwave] = true;
            levelDatabase[3].itemsPresentList[(int)Item.invType.SpeedBoost] = true;
            levelDatabase[3].itemsPresentList[(int)Item.invType.Stealth] = true;
            // SuperShockwave is on for the first time in slot order; it is also on in slots 5, 6,
            // 10 and 11.
            levelDatabase[3].itemsPresentList[(int)Item.invType.SuperShockwave] = true;
            levelDatabase[3].itemsPresentList[(int)Item.invType.TheCure] = true;
            levelDatabase[3].itemsPresentList[(int)Item.invType.ZombieOff] = true;
            levelDatabase[3].itemsPresentList[(int)Item.invType.RepulsionField] = true;
            levelDatabase[3].itemsPresentList[(int)Item.invType.ItemTeleporter] = true;
            levelDatabase[3].itemsPresentList[(int)Item.invType.HumanSpeedBooster] = true;
            levelDatabase[3].itemsPresentList[(int)Item.invType.RateOfFireBooster] = true;
            levelDatabase[3].itemsPresentList[(int)Item.invType.SelfDefenseCannon] = true;
        }

        /// <summary>
        /// Fills slot 4 with 12 flags true; Shockwave, on in slots 0 through 3, is off here.
        /// </summary>
        public void LoadLevel5()
        {
            levelDatabase[4].name = "Tritan";
            levelDatabase[4].population = 760;
            // The first multiplier above 1.0 in slot order.
            levelDatabase[4].multiplier = 3.0f;
            levelDatabase[4].cost = 700;
            levelDatabase[4].itemsPresentList = new bool[22];
            levelDatabase[4].itemsPresentList[(int)Item.invType.BagOfGuns] = true;
            levelDatabase[4].itemsPresentList[(int)Item.invType.Barrier] = false;
            levelDatabase[4].itemsPresentList[(int)Item.invType.Bullhorn] = true;
            levelDatabase[4].itemsPresentList[(int)Item.invType.Catalyst] = false;
            levelDatabase[4].itemsPresentList[(int)Item.invType.Empty] = true;
            levelDatabase[4].itemsPresentList[(int)Item.invType.ItemPickup] = true;
            levelDatabase[4].itemsPresentList[(int)Item.invType.LightTurret] = true;
            levelDatabase[4].itemsPresentList[(int)Item.invType.PileOfMeat] = true;
            levelDatabase[4].itemsPresentList[(int)Item.invType.PoliceCaller] = true;
            levelDatabase[4].itemsPresentList[(int)Item.invType.Reinforcements] = false;
            levelDatabase[4].itemsPresentList[(int)Item.invType.RoadBlock] = false;
            levelDatabase[4].itemsPresentList[(int)Item.invType.Shockwave] = false;
            levelDatabase[4].itemsPresentList[(int)Item.invType.SpeedBoost] = false;
            levelDatabase[4].itemsPresentList[(int)Item.invType.Stealth] = false;
            levelDatabase[4].itemsPresentList[(int)Item.invType.SuperShockwave] = false;
            // TheCure is on in slots 3 through 7, 10 and 11, and off in the rest.
            levelDatabase[4].itemsPresentList[(int)Item.invType.TheCure] = true;
            levelDatabase[4].itemsPresentList[(int)Item.invType.ZombieOff] = true;
            levelDatabase[4].itemsPresentList[(int)Item.invType.RepulsionField] = true;
            levelDatabase[4].itemsPresentList[(int)Item.invType.ItemTeleporter] = true;
            levelDatabase[4].itemsPresentList[(int)Item.invType.HumanSpeedBooster] = false;
            // RateOfFireBooster is on only in slots 3, 4 and 11.
            levelDatabase[4].itemsPresentList[(int)Item.invType.RateOfFireBooster] = true;
            levelDatabase[4].itemsPresentList[(int)Item.invType.SelfDefenseCannon] = false;
        }

        /// <summary>
        /// Fills slot 5 with 15 flags true; ZombieOff, on in slots 0 through 4, is off for the
        /// first time.
        /// </summary>
        public void LoadLevel6()
        {
            levelDatabase[5].name = "Espea";
            // The largest population of the twelve records.
            levelDatabase[5].population = 1500;
            levelDatabase[5].multiplier = 1.0f;
            levelDatabase[5].cost = 900;
            levelDatabase[5].itemsPresentList = new bool[22];
            levelDatabase[5].itemsPresentList[(int)Item.invType.BagOfGuns] = true;
            levelDatabase[5].itemsPresentList[(int)Item.invType.Barrier] = false;
            levelDatabase[5].itemsPresentList[(int)Item.invType.Bullhorn] = true;
            levelDatabase[5].itemsPresentList[(int)Item.invType.Catalyst] = false;
            levelDatabase[5].itemsPresentList[(int)Item.invType.Empty] = true;
            levelDatabase[5].itemsPresentList[(int)Item.invType.ItemPickup] = true;
            levelDatabase[5].itemsPresentList[(int)Item.invType.LightTurret] = true;
            levelDatabase[5].itemsPresentList[(int)Item.invType.PileOfMeat] = true;
            levelDatabase[5].itemsPresentList[(int)Item.invType.PoliceCaller] = true;
            // Reinforcements is on in slots 3, 5, 6, 7, 10 and 11.
            levelDatabase[5].itemsPresentList[(int)Item.invType.Reinforcements] = true;
            levelDatabase[5].itemsPresentList[(int)Item.invType.RoadBlock] = true;
            levelDatabase[5].itemsPresentList[(int)Item.invType.Shockwave] = false;
            levelDatabase[5].itemsPresentList[(int)Item.invType.SpeedBoost] = true;
            levelDatabase[5].itemsPresentList[(int)Item.invType.Stealth] = false;
            levelDatabase[5].itemsPresentList[(int)Item.invType.SuperShockwave] = true;
            levelDatabase[5].itemsPresentList[(int)Item.invType.TheCure] = true;
            levelDatabase[5].itemsPresentList[(int)Item.invType.ZombieOff] = false;
            levelDatabase[5].itemsPresentList[(int)Item.invType.RepulsionField] = true;
            levelDatabase[5].itemsPresentList[(int)Item.invType.ItemTeleporter] = false;
            levelDatabase[5].itemsPresentList[(int)Item.invType.HumanSpeedBooster] = true;
            levelDatabase[5].itemsPresentList[(int)Item.invType.RateOfFireBooster] = false;
            levelDatabase[5].itemsPresentList[(int)Item.invType.SelfDefenseCannon] = true;
        }

        /// <summary>
        /// Fills slot 6 with 17 flags true; the five false ones are Catalyst, LightTurret,
        /// ZombieOff, HumanSpeedBooster and RateOfFireBooster.
        /// </summary>
        public void LoadLevel7()
        {
            levelDatabase[6].name = "Landen";
            levelDatabase[6].population = 1160;
            // The only record with multiplier 2.0.
            levelDatabase[6].multiplier = 2.0f;
            levelDatabase[6].cost = 1000;
            levelDatabase[6].itemsPresentList = new bool[22];
            levelDatabase[6].itemsPresentList[(int)Item.invType.BagOfGuns] = true;
            levelDatabase[6].itemsPresentList[(int)Item.invType.Barrier] = true;
            levelDatabase[6].itemsPresentList[(int)Item.invType.Bullhorn] = true;
            levelDatabase[6].itemsPresentList[(int)Item.invType.Catalyst] = false;
            levelDatabase[6].itemsPresentList[(int)Item.invType.Empty] = true;
            levelDatabase[6].itemsPresentList[(int)Item.invType.ItemPickup] = true;
            levelDatabase[6].itemsPresentList[(int)Item.invType.LightTurret] = false;
            levelDatabase[6].itemsPresentList[(int)Item.invType.PileOfMeat] = true;
            levelDatabase[6].itemsPresentList[(int)Item.invType.PoliceCaller] = true;
            levelDatabase[6].itemsPresentList[(int)Item.invType.Reinforcements] = true;
            levelDatabase[6].itemsPresentList[(int)Item.invType.RoadBlock] = true;
            levelDatabase[6].itemsPresentList[(int)Item.invType.Shockwave] = true;
            levelDatabase[6].itemsPresentList[(int)Item.invType.SpeedBoost] = true;
            levelDatabase[6].itemsPresentList[(int)Item.invType.Stealth] = true;
            levelDatabase[6].itemsPresentList[(int)Item.invType.SuperShockwave] = true;
            levelDatabase[6].itemsPresentList[(int)Item.invType.TheCure] = true;
            levelDatabase[6].itemsPresentList[(int)Item.invType.ZombieOff] = false;
            levelDatabase[6].itemsPresentList[(int)Item.invType.RepulsionField] = true;
            levelDatabase[6].itemsPresentList[(int)Item.invType.ItemTeleporter] = true;
            levelDatabase[6].itemsPresentList[(int)Item.invType.HumanSpeedBooster] = false;
            levelDatabase[6].itemsPresentList[(int)Item.invType.RateOfFireBooster] = false;
            levelDatabase[6].itemsPresentList[(int)Item.invType.SelfDefenseCannon] = true;
        }

        // AQUILIS
        public void LoadLevel8()
        {
            // Slot 7 is written by LoadLevel8 and ends with 14 flags true.
            levelDatabase[7].name = "Aquilis";
            levelDatabase[7].population = 1450;
            levelDatabase[7].multiplier = 1.0f;
            // 1100, continuing the steps of 100 from slot 5 through slot 8.
            levelDatabase[7].cost = 1100;
            levelDatabase[7].itemsPresentList = new bool[22];
            levelDatabase[7].itemsPresentList[(int)Item.invType.BagOfGuns] = true;
            levelDatabase[7].itemsPresentList[(int)Item.invType.Barrier] = false;
            levelDatabase[7].itemsPresentList[(int)Item.invType.Bullhorn] = true;
            levelDatabase[7].itemsPresentList[(int)Item.invType.Catalyst] = false;
            levelDatabase[7].itemsPresentList[(int)Item.invType.Empty] = true;
            levelDatabase[7].itemsPresentList[(int)Item.invType.ItemPickup] = true;
            levelDatabase[7].itemsPresentList[(int)Item.invType.LightTurret] = false;
            levelDatabase[7].itemsPresentList[(int)Item.invType.PileOfMeat] = true;
            levelDatabase[7].itemsPresentList[(int)Item.invType.PoliceCaller] = true;
            levelDatabase[7].itemsPresentList[(int)Item.invType.Reinforcements] = true;
            levelDatabase[7].itemsPresentList[(int)Item.invType.RoadBlock] = true;
            levelDatabase[7].itemsPresentList[(int)Item.invType.Shockwave] = true;
            levelDatabase[7].itemsPresentList[(int)Item.invType.SpeedBoost] = true;
            // Stealth is on only in slots 3, 6, 7, 10 and 11.
            levelDatabase[7].itemsPresentList[(int)Item.invType.Stealth] = true;
            levelDatabase[7].itemsPresentList[(int)Item.invType.SuperShockwave] = false;
            levelDatabase[7].itemsPresentList[(int)Item.invType.TheCure] = true;
            levelDatabase[7].itemsPresentList[(int)Item.invType.ZombieOff] = false;
            levelDatabase[7].itemsPresentList[(int)Item.invType.RepulsionField] = true;
            levelDatabase[7].itemsPresentList[(int)Item.invType.ItemTeleporter] = false;
            levelDatabase[7].itemsPresentList[(int)Item.invType.HumanSpeedBooster] = false;
            levelDatabase[7].itemsPresentList[(int)Item.invType.RateOfFireBooster] = false;
            levelDatabase[7].itemsPresentList[(int)Item.invType.SelfDefenseCannon] = true;
        }



        /// <summary>
        /// Fills slot 8, pairing the smallest population, 400, with the largest multiplier, 5.0.
        /// Only 5 flags are true (BagOfGuns, Empty, ItemPickup, PoliceCaller, RoadBlock), and it is
        /// the only record with Bullhorn off.
        /// </summary>
        public void LoadLevel9()
        {
            levelDatabase[8].name = "Clarkstown";
            levelDatabase[8].population = 400;
            levelDatabase[8].multiplier = 5.0f;
            levelDatabase[8].cost = 1200;
            levelDatabase[8].itemsPresentList = new bool[22];
            levelDatabase[8].itemsPresentList[(int)Item.invType.BagOfGuns] = true;
            levelDatabase[8].itemsPresentList[(int)Item.invType.Barrier] = false;
            levelDatabase[8].itemsPresentList[(int)Item.invType.Bullhorn] = false;
            levelDatabase[8].itemsPresentList[(int)Item.invType.Catalyst] = false;
            levelDatabase[8].itemsPresentList[(int)Item.invType.Empty] = true;
            levelDatabase[8].itemsPresentList[(int)Item.invType.ItemPickup] = true;
            levelDatabase[8].itemsPresentList[(int)Item.invType.LightTurret] = false;
            levelDatabase[8].itemsPresentList[(int)Item.invType.PileOfMeat] = false;
            levelDatabase[8].itemsPresentList[(int)Item.invType.PoliceCaller] = true;
            levelDatabase[8].itemsPresentList[(int)Item.invType.Reinforcements] = false;
            levelDatabase[8].itemsPresentList[(int)Item.invType.RoadBlock] = true;
            levelDatabase[8].itemsPresentList[(int)Item.invType.Shockwave] = false;
            levelDatabase[8].itemsPresentList[(int)Item.invType.SpeedBoost] = false;
            levelDatabase[8].itemsPresentList[(int)Item.invType.Stealth] = false;
            levelDatabase[8].itemsPresentList[(int)Item.invType.SuperShockwave] = false;
            levelDatabase[8].itemsPresentList[(int)Item.invType.TheCure] = false;
            levelDatabase[8].itemsPresentList[(int)Item.invType.ZombieOff] = false;
            levelDatabase[8].itemsPresentList[(int)Item.invType.RepulsionField] = false;
            levelDatabase[8].itemsPresentList[(int)Item.invType.ItemTeleporter] = false;
            levelDatabase[8].itemsPresentList[(int)Item.invType.HumanSpeedBooster] = false;
            levelDatabase[8].itemsPresentList[(int)Item.invType.RateOfFireBooster] = false;
            levelDatabase[8].itemsPresentList[(int)Item.invType.SelfDefenseCannon] = false;
        }

        /// <summary>
        /// Fills slot 9 with 5 flags true (Bullhorn, Empty, ItemPickup, PileOfMeat,
        /// ItemTeleporter); it is the only record with PoliceCaller off.
        /// </summary>
        public void LoadLevel10()
        {

            levelDatabase[9].name = "Theris";
            levelDatabase[9].population = 950;
            levelDatabase[9].multiplier = 3.0f;
            // 1400, a step of 200 over slot 8, as is slot 4's step over slot 3.
            levelDatabase[9].cost = 1400;
            levelDatabase[9].itemsPresentList = new bool[22];
            levelDatabase[9].itemsPresentList[(int)Item.invType.BagOfGuns] =  false;
            levelDatabase[9].itemsPresentList[(int)Item.invType.Barrier] = false;
            levelDatabase[9].itemsPresentList[(int)Item.invType.Bullhorn] = true;
            levelDatabase[9].itemsPresentList[(int)Item.invType.Catalyst] = false;
            levelDatabase[9].itemsPresentList[(int)Item.invType.Empty] = true;
            levelDatabase[9].itemsPresentList[(int)Item.invType.ItemPickup] = true;
            levelDatabase[9].itemsPresentList[(int)Item.invType.LightTurret] = false;
            levelDatabase[9].itemsPresentList[(int)Item.invType.PileOfMeat] = true;
            levelDatabase[9].itemsPresentList[(int)Item.invType.PoliceCaller] = false;
            levelDatabase[9].itemsPresentList[(int)Item.invType.Reinforcements] = false;
            levelDatabase[9].itemsPresentList[(int)Item.invType.RoadBlock] = false;
            levelDatabase[9].itemsPresentList[(int)Item.invType.Shockwave] = false;
            levelDatabase[9].itemsPresentList[(int)Item.invType.SpeedBoost] = false;
            levelDatabase[9].itemsPresentList[(int)Item.invType.Stealth] = false;
            levelDatabase[9].itemsPresentList[(int)Item.invType.SuperShockwave] = false;
            levelDatabase[9].itemsPresentList[(int)Item.invType.TheCure] = false;
            levelDatabase[9].itemsPresentList[(int)Item.invType.ZombieOff] = false;
            levelDatabase[9].itemsPresentList[(int)Item.invType.RepulsionField] = false;
            // ItemTeleporter is on in slots 3, 4, 6, 9, 10 and 11.
            levelDatabase[9].itemsPresentList[(int)Item.invType.ItemTeleporter] = true;
            levelDatabase[9].itemsPresentList[(int)Item.invType.HumanSpeedBooster] = false;
            levelDatabase[9].itemsPresentList[(int)Item.invType.RateOfFireBooster] = false;
            levelDatabase[9].itemsPresentList[(int)Item.invType.SelfDefenseCannon] = false;
        }

        /// <summary>
        /// Fills slot 10 with 18 flags true; the four false ones are Catalyst, HumanSpeedBooster,
        /// RateOfFireBooster and SelfDefenseCannon.
        /// </summary>
        public void LoadLevel11()
        {
            levelDatabase[10].name = "Kanagoji";
            levelDatabase[10].population = 1100;
            levelDatabase[10].multiplier = 3.0f;
            levelDatabase[10].cost = 1500;
            levelDatabase[10].itemsPresentList = new bool[22];
            levelDatabase[10].itemsPresentList[(int)Item.invType.BagOfGuns] = true;
            levelDatabase[10].itemsPresentList[(int)Item.invType.Barrier] = true;
            levelDatabase[10].itemsPresentList[(int)Item.invType.Bullhorn] = true;
            levelDatabase[10].itemsPresentList[(int)Item.invType.Catalyst] = false;
            levelDatabase[10].itemsPresentList[(int)Item.invType.Empty] = true;
            levelDatabase[10].itemsPresentList[(int)Item.invType.ItemPickup] = true;
            levelDatabase[10].itemsPresentList[(int)Item.invType.LightTurret] = true;
            levelDatabase[10].itemsPresentList[(int)Item.invType.PileOfMeat] = true;
            levelDatabase[10].itemsPresentList[(int)Item.invType.PoliceCaller] = true;
            levelDatabase[10].itemsPresentList[(int)Item.invType.Reinforcements] = true;
            levelDatabase[10].itemsPresentList[(int)Item.invType.RoadBlock] = true;
            levelDatabase[10].itemsPresentList[(int)Item.invType.Shockwave] = true;
            levelDatabase[10].itemsPresentList[(int)Item.invType.SpeedBoost] = true;
            levelDatabase[10].itemsPresentList[(int)Item.invType.Stealth] = true;
            levelDatabase[10].itemsPresentList[(int)Item.invType.SuperShockwave] = true;
            levelDatabase[10].itemsPresentList[(int)Item.invType.TheCure] = true;
            levelDatabase[10].itemsPresentList[(int)Item.invType.ZombieOff] = true;
            levelDatabase[10].itemsPresentList[(int)Item.invType.RepulsionField] = true;
            levelDatabase[10].itemsPresentList[(int)Item.invType.ItemTeleporter] = true;
            // HumanSpeedBooster is on only in slots 2, 3, 5 and 11.
            levelDatabase[10].itemsPresentList[(int)Item.invType.HumanSpeedBooster] = false;
            levelDatabase[10].itemsPresentList[(int)Item.invType.RateOfFireBooster] = false;
            levelDatabase[10].itemsPresentList[(int)Item.invType.SelfDefenseCannon] = false;
        }

        /// <summary>
        /// Fills slot 11, the last index of the 12-slot table, with 18 flags true; Barrier,
        /// Catalyst, RoadBlock and Shockwave are false.
        /// </summary>
        public void LoadLevel12()
        {
            levelDatabase[11].name = "Natoba";
            levelDatabase[11].population = 1130;
            levelDatabase[11].multiplier = 3.0f;
            // The highest cost, 500 above slot 10, matching the 0-to-500 step between slots 0 and
            // 1 as the largest jump.
            levelDatabase[11].cost = 2000;
            levelDatabase[11].itemsPresentList = new bool[22];
            levelDatabase[11].itemsPresentList[(int)Item.invType.BagOfGuns] = true;
            levelDatabase[11].itemsPresentList[(int)Item.invType.Barrier] = false;
            levelDatabase[11].itemsPresentList[(int)Item.invType.Bullhorn] = true;
            levelDatabase[11].itemsPresentList[(int)Item.invType.Catalyst] = false;
            levelDatabase[11].itemsPresentList[(int)Item.invType.Empty] = true;
            levelDatabase[11].itemsPresentList[(int)Item.invType.ItemPickup] = true;
            levelDatabase[11].itemsPresentList[(int)Item.invType.LightTurret] = true;
            levelDatabase[11].itemsPresentList[(int)Item.invType.PileOfMeat] = true;
            levelDatabase[11].itemsPresentList[(int)Item.invType.PoliceCaller] = true;
            levelDatabase[11].itemsPresentList[(int)Item.invType.Reinforcements] = true;
            levelDatabase[11].itemsPresentList[(int)Item.invType.RoadBlock] = false;
            levelDatabase[11].itemsPresentList[(int)Item.invType.Shockwave] = false;
            levelDatabase[11].itemsPresentList[(int)Item.invType.SpeedBoost] = true;
            levelDatabase[11].itemsPresentList[(int)Item.invType.Stealth] = true;
            levelDatabase[11].itemsPresentList[(int)Item.invType.SuperShockwave] = true;
            levelDatabase[11].itemsPresentList[(int)Item.invType.TheCure] = true;
            levelDatabase[11].itemsPresentList[(int)Item.invType.ZombieOff] = true;
            levelDatabase[11].itemsPresentList[(int)Item.invType.RepulsionField] = true;
            levelDatabase[11].itemsPresentList[(int)Item.invType.ItemTeleporter] = true;
            levelDatabase[11].itemsPresentList[(int)Item.invType.HumanSpeedBooster] = true;
            levelDatabase[11].itemsPresentList[(int)Item.invType.RateOfFireBooster] = true;
            // After Load calls this last loader, every slot from 0 through 11 holds a name,
            // population, multiplier, cost and a 22-entry flag array.
            levelDatabase[11].itemsPresentList[(int)Item.invType.SelfDefenseCannon] = true;
        }
    }
}
