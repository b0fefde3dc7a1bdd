/*
 * Represents usable and deployable game objects with one class whose behavior is picked by the
 * type field. A SetTo... initializer fills in one kind's stats, icons, model and sounds. World
 * pickups carry isGoingToBe, and AddItemToInventory turns them into a fresh item in the first
 * empty inventory slot. Use dispatches on type to an action that either toggles an effect, moves
 * the item out of the inventory into its nearest zone's allItems, or damages, converts or spawns
 * characters in the zones adjacent to the user. Update runs once per frame: it ticks cooldowns,
 * keeps carried items at their owner's position, drains ammo from active consumables, aims and
 * fires turrets, and resizes damaged meat piles and regenerating repulsion fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Compression;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace Evacuation
{
    /// <summary>
    /// Represents a usable item (weapons, defenses, etc.).
    /// </summary>
    public class Item
    {
        /// <summary>
        /// Kinds of item. The type field uses these values to choose the branches in Use and
        /// Update, and isGoingToBe uses them to say what a pickup becomes. Empty is the default;
        /// the cooldown tick skips it and Use ignores it.
        /// </summary>
        public enum invType
        {
            Empty,
            ItemPickup,
            Shockwave,
            SuperShockwave,
            Bullhorn,
            PoliceCaller,
            ZombieOff,
            LightTurret,
            SpeedBoost,
            Barrier,
            RoadBlock,
            PileOfMeat,
            Stealth,
            BagOfGuns,
            Reinforcements,
            Catalyst,
            TheCure,
            SelfDefenseCannon,
            ItemTeleporter,
            RepulsionField,
            HumanSpeedBooster,
            RateOfFireBooster,
        }

        /// <summary>
        /// Set by the SetTo... initializers and read by Use, Update and the search loops. Types
        /// that have no case in Use's switch, such as RepulsionField, ItemTeleporter or
        /// HumanSpeedBooster, do nothing when used.
        /// </summary>
        public invType type = invType.Empty;

        /// <summary>
        /// Read only on pickups: AddItemToInventory switches on it to choose the initializer for
        /// the new inventory item. A value with no case there leaves the new item at its field
        /// defaults, with type Empty.
        /// </summary>
        public invType isGoingToBe = invType.Empty;

        /// <summary>
        /// Use flips this for switchable items, and the deploy methods set it true. While it is
        /// true, a consumable loses one ammo per Update call and a light turret spins, searches for
        /// a target and fires.
        /// </summary>
        public bool active = false;           // Whether the item is currently active or not.


        /// <summary>
        /// While this is set, Update copies the carrier's position into this item every frame, so a
        /// held item acts from where its owner stands. The deploy and single-use methods clear it,
        /// so a dropped item stays where it was put.
        /// </summary>
        public Character inInventory = null;  // Character that the item is equipped by.
        /// <summary>
        /// Reset value copied into cooldownTimer after a shockwave blast or when stealth is
        /// switched off; zero means the item has no cooldown.
        /// </summary>
        public int cooldown = 0;              // Cooldown length after use.
        /// <summary>
        /// Decremented by one in each Update while it is above zero. CheckReady, Shockwave and
        /// Stealth treat only zero as ready. With cooldown 200, the item is usable again 200
        /// updates after it is triggered.
        /// </summary>
        public int cooldownTimer = 0;         // How long until the item can be used again.

        public Vector3 position = Vector3.Zero; // This item's position in 3D space.

        /// <summary>
        /// Slot index in the holder's inventory array, -1 until assigned. Single-use and deploy
        /// methods write null into PC.inventory at this index, so it must match the slot the item
        /// actually occupies.
        /// </summary>
        public int inventoryPosition = -1;    // This item's position in a character's inventory.
        /// <summary>
        /// Compared directly against DistanceToTargetSquared results, which avoids a square root.
        /// For example, 625 means a reach of 25 units. For barriers and repulsion fields the value
        /// holds the size of the effect, not a reach.
        /// </summary>
        public int rangeSquared = 0;          // How far this item reaches, squared.

        /// <summary>
        /// Meaning depends on type: shockwave charges, updates of active use for Zombie-Off and
        /// speed boost, turret rounds, guns left in a bag, or marines called by a flare.
        /// </summary>
        public int ammo = 1;                  // The amount of shots an item has left.

        /// <summary>
        /// Durability of deployed items. Shockwaves subtract their damage from it, and CheckIfDead
        /// and CheckIfDestroyed report destruction at zero or below. Piles of meat and repulsion
        /// fields derive their drawn size from it in Update.
        /// </summary>
        public int hitPoints = 1;

        public int damage = 0;                // Damage dealt by this item.
        /// <summary>
        /// FireWeapon counts a shot as a hit when its random draw is below this value, so higher
        /// means more hits.
        /// </summary>
        public int accuracy;                  // Chance out of 100 that a turret shot hits.

        /// <summary>
        /// Set on pickups so that AddItemToInventory can clear the spawn point's ownedItem and swap
        /// its indicator image once the pickup is taken. It must be non-null by then, or that step
        /// throws.
        /// </summary>
        public ItemSpawnPoint ownedBy = null; // Spawn point this pickup belongs to.

        /// <summary>
        /// 5*60 gives 300 frames.
        /// </summary>
        public const int POPUP_DURATION = 5*60;   // How many frames a pop-up message lasts.

        public Texture2D readyIcon;           // This item's ready-state inventory image.

        public Texture2D readyIcon3;          // These images are for the shockwave belt only
        public Texture2D readyIcon2;
        public Texture2D readyIcon1;

        public Texture2D activeIcon;          // This item's active-state inventory image.
        /// <summary>
        /// Alternate ready and active images that the Zombie-Off and speed-boost initializers
        /// supply for low ammo.
        /// </summary>
        public Texture2D readyLowAmmoIcon;
        public Texture2D activeLowAmmoIcon;
        /// <summary>
        /// cooldownIcon is filled in for stealth; cooldownIcon2 and cooldownIcon1 are filled in for
        /// the shockwave belt.
        /// </summary>
        public Texture2D cooldownIcon;
        public Texture2D cooldownIcon2;
        public Texture2D cooldownIcon1;

        public bool consumable = false;       // Does the item get consumed upon use?
        public bool deployed = false;         // Is this item being used in the environment? (deployed turret, road block)

        /// <summary>
        /// Recomputed in each turret Update by SearchForTarget, and null when nothing is in range.
        /// FireWeapon also clears it when a shot kills.
        /// </summary>
        public Character target = null;       // This turret's target.
        public int turretCaution = 0;         // Frames before the turret resumes its idle spin.
        /// <summary>
        /// FireWeapon resets turretCaution to this after every shot, and Update lowers it by one
        /// per frame. The idle spin therefore resumes 60 updates after the last shot.
        /// </summary>
        public const int TURRET_CAUTION_TIMER = 60;

        /// <summary>
        /// True when the roadblock's long side runs along X, false when it has been turned 90
        /// degrees to run along Z. The push-out boxes in RoadBlock use the same convention.
        /// </summary>
        public bool horizontalOrientation = false; // Orientation of a roadblock.

        // 3D values.
        public Model model = null;            // This item's model in a character's 3D inventory or the level.
        /// <summary>
        /// Y is the yaw in radians, used by Draw and set by turret aiming; Z is passed to Draw as
        /// the roll.
        /// </summary>
        public Vector3 rotation = Vector3.Zero;    // This item's current rotation.
        /// <summary>
        /// Uniform scale placed on the diagonal of Draw's world matrix. It is set per type, and
        /// Update changes it for piles of meat and repulsion fields as their hit points change.
        /// </summary>
        public float scale = 1.0f;
        public bool discarded = false;

        /// <summary>
        /// Index into environmentManager.zoneList of the zone whose allItems list holds this item
        /// after placement; -1 while carried.
        /// </summary>
        public int zone = -1;               // This item's zone in the environment.

        /// <summary>
        /// activationSound holds the one-shot cue fetched at the moment of use. activeSound holds a
        /// cue that is kept and paused or resumed across toggles, or, for turrets, swapped between
        /// firing and empty sounds.
        /// </summary>
        public Cue activationSound = null;    // Sounds!
        public Cue activeSound = null;

        public const int SHOCKWAVE_RANGE_SQUARED = 625;	// How far the shockwave can reach, squared for processing speed.
        public const int SHOCKWAVE_AMMO = 3;				// Number of shockwave charges.
        public const int SHOCKWAVE_DAMAGE = 50;			// Damage dealt by the shockwave.

        public const int SUPER_SHOCKWAVE_AMMO = 1;
        /// <summary>
        /// 100*100 gives a reach of 100 units, four times the normal shockwave's 25.
        /// </summary>
        public const int SUPER_SHOCKWAVE_RANGE_SQUARED = 100*100;
        public const int SUPER_SHOCKWAVE_DAMAGE = 200;

        /// <summary>
        /// Copied into cooldown by SetToShockwave. After each blast, cooldownTimer starts at 200
        /// and falls by one per update.
        /// </summary>
        public const int SHOCKWAVE_COOLDOWN = 200;

        /// <summary>
        /// 9*900 is 8100, a reach of 90 units.
        /// </summary>
        public const int BULLHORN_RANGE_SQUARED = 9*900;	// How far the brain-interrupting noise can reach, squared for processing speed.

        /// <summary>
        /// Also 8100, so the radio reaches the same 90 units as the bullhorn.
        /// </summary>
        public const int POLICE_CALLER_RANGE_SQUARED = 9*900;	// How far the radio can reach, squared for processing speed.

        /// <summary>
        /// 40*40 is a reach of 40 units.
        /// </summary>
        public const int ZOMBIEOFF_RANGE_SQUARED = 40*40;
        /// <summary>
        /// Update drains one per frame while the can is active, so the can lasts 300 active
        /// updates, summed over every time it is switched on.
        /// </summary>
        public const int ZOMBIEOFF_AMMO = 300;

        /// <summary>
        /// A deployed turret is reported destroyed once shockwave damage brings this to zero or
        /// below.
        /// </summary>
        public const int LIGHTTURRET_HITPOINTS = 20;
        /// <summary>
        /// 50*50 lets a turret pick targets up to 50 units away.
        /// </summary>
        public const int LIGHTTURRET_RANGE_SQUARED = 50*50;
        /// <summary>
        /// Each FireWeapon call spends one round, hit or miss.
        /// </summary>
        public const int LIGHTTURRET_AMMO = 500;
        public const int LIGHTTURRET_ACCURACY = 12;
        /// <summary>
        /// Hit points removed from the target on each shot that hits.
        /// </summary>
        public const int LIGHTTURRET_DAMAGE = 5;

        /// <summary>
        /// Active-update budget for the speed boost, drained one per frame while it is on.
        /// </summary>
        public const int SPEEDBOOST_AMMO = 500;

        /// <summary>
        /// Starting hit points of a deployed force barrier.
        /// </summary>
        public const int BARRIER_STRENGTH = 1000;
        /// <summary>
        /// 15*15; Barrier pushes nearby characters out until they are more than 15 units away.
        /// </summary>
        public const int BARRIER_SIZE_SQUARED = 15*15;

        /// <summary>
        /// Half-extents used by the push loops in RoadBlock: a character counts as inside when it
        /// is within ROADBLOCK_LENGTH along the long axis and within ROADBLOCK_WIDTH across it.
        /// ROADBLOCK_LENGTH / 3 is integer division, so placement shifts the block by 3 units.
        /// </summary>
        public const int ROADBLOCK_LENGTH = 10;
        public const int ROADBLOCK_WIDTH = 2;
        /// <summary>
        /// Hit points of a roadblock built from the kit; the tutorial version takes its strength
        /// from a parameter instead.
        /// </summary>
        public const int ROADBLOCK_STRENGTH = 10000;

        /// <summary>
        /// A reach of about 31.6 units.
        /// </summary>
        public const int BAGOFGUNS_RANGE_SQUARED = 1000;	// The range of your acceptance of free firearms.
        public const int BAGOFGUNS_AMMO = 20;

        /// <summary>
        /// Squared radius of 25, so a pickup covers 5 units.
        /// </summary>
        public const int ITEM_PICKUP_RANGE_SQUARED = 25;

        public const int INFECTION_SENSOR_AMMO = 1;
        public const int INFECTION_SENSOR_RANGE_SQUARED = 50*50;

        /// <summary>
        /// Hit points and squared range for the meat pile. The hit points also set its scale, which
        /// starts at 6.0 and shrinks in proportion to damage.
        /// </summary>
        public const int PILE_OF_MEAT_SIZE_SQUARED = 6*6;
        public const int PILE_OF_MEAT_HP = 3000;
        public const int PILE_OF_MEAT_RANGE_SQUARED = 5000;

        /// <summary>
        /// Number of marines created by one flare.
        /// </summary>
        public const int REINFORCEMENTS_AMMO = 3;
        public const int REINFORCEMENTS_RANGE = 10;

        public const int STEALTH_COOLDOWN = 200;			// Frames until stealth can be used again. 3.3 seconds.

        /// <summary>
        /// 40*40. TheCure converts qualifying zombies within a quarter of this squared range (400,
        /// which is 20 units) outright, and converts the rest out to 40 units by chance.
        /// </summary>
        public const int THE_CURE_RANGE_SQUARED = 40*40;

        /// <summary>
        /// A reach of about 42.4 units.
        /// </summary>
        public const int HUMAN_SPEEDBOOST_RANGE_SQUARED = 1800;

        public const int HUMAN_SPEEDBOOST_AFFECT = 2;         // Speeds that the boost affects characters.

        /// <summary>
        /// 20*20, a reach of 20 units.
        /// </summary>
        public const int RATEOFFIRE_BOOST_RANGE_SQUARED = 20 * 20;

        public const int RATEOFFIRE_BOOST_AFFECT = 1;         // How fast should it make the ROF?

        /// <summary>
        /// Also 20*20, a reach of 20 units.
        /// </summary>
        public const int SELFDEFENSECANNON_RANGE_SQUARED = 20 * 20;

        public const int SELFDEFENSECANNON_DAMAGE = 5;

        public const int SELFDEFENSECANNON_RATEOFFIRE = 15;   // The amount of time between shots.

        /// <summary>
        /// A repulsion field starts at 2000 hit points and, while its carrier is alive, regains
        /// REPULSION_FIELD_REGENERATION per update until it is back at exactly 2000. Refilling from
        /// zero takes 2000 updates.
        /// </summary>
        public const int REPULSION_FIELD_STRENGTH = 2000;
        public const int REPULSION_FIELD_SIZE_SQUARED = 15 * 15;
        public const int REPULSION_FIELD_REGENERATION = 1;


        /// <summary>
        /// Determine whether a turret has been destroyed.
        /// </summary>
        /// <param name="environmentManager"></param>
        /// <returns></returns>
        public bool CheckIfDestroyed(EnvironmentManager environmentManager)
		{
            // The result depends only on hitPoints: zero or below counts as destroyed.
            if (hitPoints <= 0)
            {
                return true;
            }
            return false;
		}

        /// <summary>
        /// Set an item pickup.
        /// </summary>
        public void SetToItemPickup(Inventory itemSet)
        {
            // Setting variables.
            this.type = invType.ItemPickup;
            // Pickups are placed straight into the world, so the item is marked deployed and given
            // the supplies model at 0.06 scale with a 5-unit collection radius. isGoingToBe is not
            // set here and has to be assigned separately for AddItemToInventory to build the right
            // item.
            this.deployed = true;
            this.model = itemSet.suppliesModel;
            this.scale = 0.06f;
            this.rangeSquared = ITEM_PICKUP_RANGE_SQUARED;
        }

        /// <summary>
        /// Set a Shockwave belt.
        /// </summary>
        /// <param name="slot">The index in the character's inventory.</param>
        /// <param name="ownedby">The owner of this item.</param>
        public void SetToShockwave(int slot, Character ownedby, Inventory itemSet)
        {
            // Setting the variables.
            this.type = invType.Shockwave;
            // The belt carries numbered ready and cooldown images in place of the single readyIcon
            // that most other items use.
            this.readyIcon3 = itemSet.shockwaveIconReady3;
            this.cooldownIcon2 = itemSet.shockwaveIconCooldown2;
            this.readyIcon2 = itemSet.shockwaveIconReady2;
            this.cooldownIcon1 = itemSet.shockwaveIconCooldown1;
            this.readyIcon1 = itemSet.shockwaveIconReady1;
            this.active = false;
            // Cooldown 200 with the timer at 0 means the first blast is available at once.
            cooldown = SHOCKWAVE_COOLDOWN;
            cooldownTimer = 0;
            damage = SHOCKWAVE_DAMAGE;
            this.rangeSquared = SHOCKWAVE_RANGE_SQUARED;
            this.inventoryPosition = slot;
            this.inInventory = ownedby;
            this.ammo = SHOCKWAVE_AMMO;
            // Marked consumable, but Shockwave never sets active, so the per-frame drain in Update
            // does not apply. Charges fall only when Shockwave fires.
            this.consumable = true;
        }

        /// <summary>
        /// Set a Super Shockwave belt.
        /// </summary>
        /// <param name="slot">The index in the character's inventory.</param>
        /// <param name="ownedby">The owner of this item.</param>
        public void SetToSuperShockwave(int slot, Character ownedby, Inventory itemSet)
        {
            // Setting the variables.
            this.type = invType.SuperShockwave;
            // No cooldown fields are set, so a freshly created item keeps cooldownTimer at 0.
            // SuperShockwave never raises it, so its ready check passes whenever ammo allows a
            // call.
            this.readyIcon = itemSet.supershockwaveIconReady;
            this.active = false;
            this.damage = SUPER_SHOCKWAVE_DAMAGE;
            this.rangeSquared = SUPER_SHOCKWAVE_RANGE_SQUARED;
            this.inventoryPosition = slot;
            this.inInventory = ownedby;
            this.ammo = SUPER_SHOCKWAVE_AMMO;
            this.consumable = true;
        }

        /// <summary>
        /// Set a zombie-off item.
        /// </summary>
        /// <param name="slot">The index in the character's inventory.</param>
        /// <param name="ownedby">The owner of this item.</param>
        public void SetToZombieOff(int slot, Character ownedby, Inventory itemSet,
            EnvironmentManager environmentManager)
        {
            // Setting the variables.
            this.type = invType.ZombieOff;
            this.readyIcon = itemSet.zombieOffIconReady;
            this.activeIcon = itemSet.zombieOffIconActive;
            this.readyLowAmmoIcon = itemSet.zombieOffLowAmmoIconReady;
            this.activeLowAmmoIcon = itemSet.zombieOffLowAmmoIconActive;
            this.active = false;
            this.cooldown = 0;
            this.cooldownTimer = 0;
            this.rangeSquared = ZOMBIEOFF_RANGE_SQUARED;
            this.inventoryPosition = slot;
            this.inInventory = ownedby;
            // 300 rounds of per-frame drain once the can is switched on.
            this.ammo = ZOMBIEOFF_AMMO;
            this.consumable = true;
            // The cue is fetched once and kept, so ZombieOff can pause and later resume the same
            // sound instead of starting a new one on every toggle.
            this.activeSound = environmentManager.sounds.GetCue("zombie-off");
        }

        /// <summary>
        /// Set a speed boost.
        /// </summary>
        /// <param name="slot">The index in the character's inventory.</param>
        /// <param name="ownedby">The owner of this item.</param>
        public void SetToSpeedBoost(int slot, Character ownedby, Inventory itemSet)
        {
            // Setting the variables.
            this.type = invType.SpeedBoost;
            // Ready, active and low-ammo images for the inventory display.
            this.readyIcon = itemSet.speedboostIconReady;
            this.activeIcon = itemSet.speedboostIconActive;
            this.readyLowAmmoIcon = itemSet.speedboostLowAmmoIconReady;
            this.activeLowAmmoIcon = itemSet.speedboostLowAmmoIconActive;
            this.active = false;
            this.cooldown = 0;
            this.cooldownTimer = 0;
            this.inventoryPosition = slot;
            this.inInventory = ownedby;
            // 500 updates of active use, drained in Update only while the boost is on.
            this.ammo = SPEEDBOOST_AMMO;
            this.consumable = true;
        }

        /// <summary>
        /// Set a bullhorn.
        /// </summary>
        /// <param name="slot">The index in the character's inventory.</param>
        /// <param name="ownedby">The owner of this item.</param>
        public void SetToBullhorn(int slot, Character ownedby, Inventory itemSet, EnvironmentManager environmentManager)
        {
            // Setting the variables.
            this.type = invType.Bullhorn;
            // Ready and active images for the inventory display.
            this.readyIcon = itemSet.bullhornIconReady;
            this.activeIcon = itemSet.bullhornIconActive;
            this.active = false;
            this.cooldown = 0;
            this.cooldownTimer = 0;
            this.rangeSquared = BULLHORN_RANGE_SQUARED;
            this.inventoryPosition = slot;
            this.inInventory = ownedby;
            // Kept like the Zombie-Off cue, so Bullhorn can pause and resume the same sound.
            this.activeSound = environmentManager.sounds.GetCue("bullhorn");
        }

        /// <summary>
        /// Set a police caller (you better watch out).
        /// </summary>
        /// <param name="slot">The index in the character's inventory.</param>
        /// <param name="ownedby">The owner of this item.</param>
        public void SetToPoliceCaller(int slot, Character ownedby, Inventory itemSet, EnvironmentManager environmentManager)
        {
            // Setting the variables.
            this.type = invType.PoliceCaller;
            // Ready and active images for the inventory display.
            this.readyIcon = itemSet.policeCallerIconReady;
            this.activeIcon = itemSet.policeCallerIconActive;
            this.active = false;
            this.cooldown = 0;
            this.cooldownTimer = 0;
            this.rangeSquared = POLICE_CALLER_RANGE_SQUARED;
            this.inventoryPosition = slot;
            this.inInventory = ownedby;
            // Kept for pause and resume by PoliceCaller.
            this.activeSound = environmentManager.sounds.GetCue("police caller2");
        }

        /// <summary>
        /// Set a light turret.
        /// </summary>
        /// <param name="slot">The index in the character's inventory.</param>
        /// <param name="ownedby">The owner of this item.</param>
        public void SetToLightTurret(int slot, Character ownedby, Inventory itemSet)
        {
            // Setting the variables.
            this.type = invType.LightTurret;
            // Stats are set here, but the turret acts only after DeployLightTurret sets active.
            // After that, Update drives the spin, the search and the firing.
            this.active = false;
            this.scale = 0.1f;
            this.hitPoints = LIGHTTURRET_HITPOINTS;
            this.rangeSquared = LIGHTTURRET_RANGE_SQUARED;
            this.inventoryPosition = slot;
            this.inInventory = ownedby;
            this.accuracy = LIGHTTURRET_ACCURACY;
            this.ammo = LIGHTTURRET_AMMO;
            this.damage = LIGHTTURRET_DAMAGE;
            this.model = itemSet.lightTurretModel;
            this.readyIcon = itemSet.lightTurret;
        }

        /// <summary>
        /// Set a barrier.
        /// </summary>
        /// <param name="slot">The index in the character's inventory.</param>
        /// <param name="ownedby">The owner of this item.</param>
        public void SetToBarrier(int slot, Character ownedby, Inventory itemSet)
        {
            // Setting the variables.
            this.type = invType.Barrier;
            this.active = false;
            // rangeSquared holds the barrier's squared size (225, which is 15 units). Barrier uses
            // it as the radius that characters are pushed out of.
            this.rangeSquared = BARRIER_SIZE_SQUARED;
            this.inventoryPosition = slot;
            this.scale = 0.16f;
            this.inInventory = ownedby;
            this.hitPoints = BARRIER_STRENGTH;
            this.model = itemSet.barrierModel;
            this.readyIcon = itemSet.barrierIconReady;
        }

        /// <summary>
        /// Set a repulsion field.
        /// </summary>
        /// <param name="slot">The index in the character's inventory.</param>
        /// <param name="ownedby">The owner of this item.</param>
        public void SetToRepulsionField(int slot, Character ownedby, Inventory itemSet)
        {
            // Setting the variables.
            this.type = invType.RepulsionField;
            // Uses the barrier model at 0.18 scale, the same value Update's formula 0.04 + 0.14 ×
            // (hitPoints / 2000) gives at full strength.
            this.rangeSquared = REPULSION_FIELD_SIZE_SQUARED;
            this.inventoryPosition = slot;
            this.scale = 0.18f;
            this.inInventory = ownedby;
            this.hitPoints = REPULSION_FIELD_STRENGTH;
            this.model = itemSet.barrierModel;
            this.readyIcon = itemSet.repulsionFieldIcon;
            this.activeIcon = itemSet.repulsionFieldIconActive;
        }

        /// <summary>
        /// Set a tutorial roadblock.
        /// </summary>
        /// <param name="setPosition">This item's position in 3D space.</param>
        public void SetToTutorialRoadBlock(Vector3 setPosition, bool setHorizontal, Inventory itemSet, EnvironmentManager environmentManager,
            int strength)
        {
            // Builds a roadblock directly in the level with no owner. It adds to the level's
            // roadblock count and registers the block in its nearest zone's allItems.
            type = invType.RoadBlock;
            active = true;
            deployed = true;
            environmentManager.roadBlocksInLevel++;
            if (setHorizontal)
            {
                horizontalOrientation = true;
            }
            else
            {
                horizontalOrientation = false;
                // Non-horizontal blocks are turned 90 degrees so that the long side runs along Z.
                // The yaw is added to, not assigned.
                rotation.Y += MathHelper.ToRadians(90);
            }
            scale = 0.04f;
            position = setPosition;
            // Hit points come from the caller instead of ROADBLOCK_STRENGTH.
            hitPoints = strength;
            Zone closestZone = environmentManager.GetNearestZone(position);
            // The zone index is kept on the item, and the block is added to that zone's allItems
            // so zone-based scans such as shockwaves can reach it.
            zone = closestZone.index;
            environmentManager.zoneList[closestZone.index].allItems.Add(this);
            model = itemSet.roadblockModel;
            readyIcon = itemSet.barrierIconReady;
        }

        /// <summary>
        /// Set a roadblock.
        /// </summary>
        /// <param name="slot">The index in the character's inventory.</param>
        /// <param name="ownedby">The owner of this item.</param>
        public void SetToRoadBlock(int slot, Character ownedby, Inventory itemSet)
        {
            // Setting the variables.
            this.type = invType.RoadBlock;
            // Only the carried form is set up here; placement, orientation and pushing characters
            // aside happen in RoadBlock.
            this.active = false;
            this.scale = 0.04f;
            this.inventoryPosition = slot;
            this.inInventory = ownedby;
            this.hitPoints = ROADBLOCK_STRENGTH;
            this.model = itemSet.roadblockModel;
            this.readyIcon = itemSet.roadblockReady;
        }

        /// <summary>
        /// Set a bag of guns.
        /// </summary>
        /// <param name="slot">The index in the character's inventory.</param>
        /// <param name="ownedby">The owner of this item.</param>
        public void SetToBagOfGuns(int slot, Character ownedby, Inventory itemSet)
        {
            // Setting the variables.
            this.type = invType.BagOfGuns;
            // ammo is the number of guns: BagOfGuns arms at most 20 civilians.
            this.active = false;
            this.inventoryPosition = slot;
            this.inInventory = ownedby;
            this.rangeSquared = BAGOFGUNS_RANGE_SQUARED;
            this.ammo = BAGOFGUNS_AMMO;
            this.readyIcon = itemSet.bagOfGunsIconReady;
        }

        /// <summary>
        /// Set a speed booster for humans.
        /// </summary>
        /// <param name="slot">The index in the character's inventory.</param>
        /// <param name="ownedby">The owner of this item.</param>
        public void SetToHumanSpeedBooster(int slot, Character ownedby, Inventory itemSet)
        {
            // Setting the variables.
            type = invType.HumanSpeedBooster;
            // Use's switch has no case for this type, so calling Use on this item does nothing; it
            // only carries range and icons.
            active = false;
            inventoryPosition = slot;
            inInventory = ownedby;
            rangeSquared = HUMAN_SPEEDBOOST_RANGE_SQUARED;
            readyIcon = itemSet.humanSpeedBoostIcon;
            activeIcon = itemSet.humanSpeedBoostIconActive;
        }

        /// <summary>
        /// Set a rate of fire booster for the defenders.
        /// </summary>
        /// <param name="slot">The index in the character's inventory.</param>
        /// <param name="ownedby">The owner of this item.</param>
        public void SetToRateOfFireBooster(int slot, Character ownedby, Inventory itemSet)
        {
            // Setting the variables.
            type = invType.RateOfFireBooster;
            // Like the human speed booster, this type has no case in Use's switch.
            active = false;
            inventoryPosition = slot;
            inInventory = ownedby;
            rangeSquared = RATEOFFIRE_BOOST_RANGE_SQUARED;
            readyIcon = itemSet.rateOfFireIcon;
            activeIcon = itemSet.rateOfFireIconActive;
        }

        /// <summary>
        /// Set a personal defense canon.
        /// </summary>
        /// <param name="slot">The index in the character's inventory.</param>
        /// <param name="ownedby">The owner of this item.</param>
        public void SetToSelfDefenseCannon(int slot, Character ownedby, Inventory itemSet)
        {
            // Setting the variables.
            type = invType.SelfDefenseCannon;
            // No case in Use's switch either. Note that the active image is read from a
            // differently spelled field of the item set.
            active = false;
            inventoryPosition = slot;
            inInventory = ownedby;
            rangeSquared = SELFDEFENSECANNON_RANGE_SQUARED;
            readyIcon = itemSet.selfDefenseCannonIcon;
            activeIcon = itemSet.personalDefemseCannonIconActive;
        }

        /// <summary>
        /// Set an item teleporter.
        /// </summary>
        /// <param name="slot">The index in the character's inventory.</param>
        /// <param name="ownedby">The owner of this item.</param>
        public void SetToItemTeleporter(int slot, Character ownedby, Inventory itemSet)
        {
            // Setting the variables.
            type = invType.ItemTeleporter;
            // Also absent from Use's switch. Teleporting pickups in PickUpItem depends on the PC's
            // itemTeleporter flag, not on this item.
            active = false;
            inventoryPosition = slot;
            inInventory = ownedby;
            readyIcon = itemSet.itemTeleporterIcon;
            activeIcon = itemSet.itemTeleporterIconActive;
        }

        /// <summary>
        /// Set a catalyst.
        /// </summary>
        /// <param name="slot">The index in the character's inventory.</param>
        /// <param name="ownedby">The owner of this item.</param>
        public void SetToCatalyst(int slot, Character ownedby, Inventory itemSet)
        {
            // Setting the variables.
            this.type = invType.Catalyst;
            // Gets the placeholder model. DeployCatalyst places it in the nearest zone without
            // playing a sound.
            this.active = false;
            this.inventoryPosition = slot;
            this.inInventory = ownedby;
            this.model = itemSet.placeholderModel;
            this.readyIcon = itemSet.catalystIconReady;
        }

        /// <summary>
        /// Set a pile of meat.
        /// </summary>
        /// <param name="slot">The index in the character's inventory.</param>
        /// <param name="ownedby">The owner of this item.</param>
        public void SetToPileOfMeat(int slot, Character ownedby, Inventory itemSet)
        {
            // Setting the variables.
            this.type = invType.PileOfMeat;
            this.active = false;
            this.inventoryPosition = slot;
            // Scale 6.0 matches Update's formula 6 × (hitPoints / 3000) at full health.
            this.scale = 6.0f;
            this.inInventory = ownedby;
            this.hitPoints = PILE_OF_MEAT_HP;
            this.rangeSquared = PILE_OF_MEAT_RANGE_SQUARED;
            this.model = itemSet.pileOfMeatModel;
            this.readyIcon = itemSet.pileOfMeatIconReady;
        }

        /// <summary>
        /// Set an SOS flare gun.
        /// </summary>
        /// <param name="slot">The index in the character's inventory.</param>
        /// <param name="ownedby">The owner of this item.</param>
        public void SetToReinforcements(int slot, Character ownedby, Inventory itemSet)
        {
            // Setting the variables.
            this.type = invType.Reinforcements;
            this.active = false;
            // Marked consumable, but Reinforcements never sets active. Here ammo only sets how
            // many marines are created.
            this.consumable = true;
            this.inventoryPosition = slot;
            this.inInventory = ownedby;
            this.rangeSquared = REINFORCEMENTS_RANGE;
            this.ammo = REINFORCEMENTS_AMMO;
            this.model = itemSet.lightTurretModel;
            this.readyIcon = itemSet.reinforcementsIconReady;

        }

        /// <summary>
        /// Set a stealth unit.
        /// </summary>
        /// <param name="slot">The index in the character's inventory.</param>
        /// <param name="ownedby">The owner of this item.</param>
        public void SetToStealth(int slot, Character ownedby, Inventory itemSet)
        {
            // Setting the variables.
            this.type = invType.Stealth;
            this.active = false;
            this.inventoryPosition = slot;
            this.inInventory = ownedby;
            // The 200-update cooldown starts when stealth is switched off, not when it is switched
            // on.
            this.cooldown = STEALTH_COOLDOWN;
            this.cooldownTimer = 0;
            this.readyIcon = itemSet.stealthIconReady;
            this.activeIcon = itemSet.stealthIconActive;
            this.cooldownIcon = itemSet.stealthIconCooldown;
            this.active = false;
        }

        /// <summary>
        /// Set a Cure dispenser.
        /// </summary>
        /// <param name="slot">The index in the character's inventory.</param>
        /// <param name="ownedby">The owner of this item.</param>
        public void SetToTheCure(int slot, Character ownedby, Inventory itemSet)
        {
            // Setting the variables.
            this.type = invType.TheCure;
            // Single use: TheCure removes the item from the inventory after one application.
            this.active = false;
            this.inventoryPosition = slot;
            this.inInventory = ownedby;
            this.rangeSquared = THE_CURE_RANGE_SQUARED;
            this.readyIcon = itemSet.theCureIconReady;
        }

        /// <summary>
        /// Update this item one frame.
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="environmentManager"></param>
        public virtual void Update(GameTime gameTime, EnvironmentManager environmentManager)
        {
            // Cooldown
            if (type != invType.Empty && cooldownTimer > 0)
            {
                // Cooldown tick, one per frame. Empty items are skipped, and the timer stops at
                // zero.
                cooldownTimer -= 1;
            }

            // Managing items in a Character's inventory (moves positions with character)
            if (inInventory != null)
            {
                // Carried items track their owner, so effects centred on this.position come from
                // the character.
                position = inInventory.position;
            }
            if (consumable && active)
            {
                // Active consumables spend one ammo per frame. For example, Zombie-Off switched on
                // with 300 ammo reaches 0 after 300 updates.
                ammo--;
            }

            // Turret stuff.
            if (type == invType.LightTurret && active)
            {
                // A slow spin to show that they're active.
                if (turretCaution == 0)
                {
                    // Idle spin of 0.04 radians per update, shown only when the turret has not
                    // fired in the last 60 updates.
                    rotation.Y += 0.04f;
                }
                else
                {
                    // Counts down the pause after a shot; while it is non-zero, the yaw stays
                    // where SearchForTarget aimed it.
                    turretCaution -= 1;
                }

                // Look for prey.
                SearchForTarget(environmentManager);

                // Fire at the target.
                if (target != null)
                {
                    // Runs after SearchForTarget, so the shot goes at this frame's closest target
                    // with the turret already facing it.
                    FireWeapon(environmentManager);
                }
            }
            if (type == invType.PileOfMeat && active)
            {
                // Size follows remaining health. For example, 1500 of 3000 hit points gives 6 ×
                // 0.5 = 3.0.
                scale = (6.0f * (hitPoints / (float)PILE_OF_MEAT_HP));
            }
            // Regenerates only while the carrier is alive, so inInventory must be set for a
            // repulsion field. At 1000 hit points the scale is 0.04 + 0.14 × 0.5 = 0.11.
            if (type == invType.RepulsionField && hitPoints != REPULSION_FIELD_STRENGTH && inInventory.health == Character.status.Alive)
            {
                hitPoints += REPULSION_FIELD_REGENERATION;
                scale = 0.04f + 0.14f * (hitPoints / (float)REPULSION_FIELD_STRENGTH);
            }
        }

        /// <summary>
        /// Determine whether a turret has been destroyed.
        /// </summary>
        /// <param name="environmentManager"></param>
        /// <returns></returns>
        public bool CheckIfDead(EnvironmentManager environmentManager)
        {
            // Same test as CheckIfDestroyed: zero or negative hit points count as dead.
            if (hitPoints <= 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Search this item's zone and position for a target.
        /// </summary>
        /// <param name="environmentManager"></param>
        public void SearchForTarget(EnvironmentManager environmentManager)
        {
            // closestCharacter stays null until the first valid candidate is found, so
            // closestDistance's starting value of -1 is never used in a comparison.
            Character closestCharacter = null;
            double closestDistance = -1;
            double currentDistance = -1;

            // The zone is looked up from the current position, not from the zone field, and the
            // scan covers that zone's adjacency list.
            int locationZone = environmentManager.GetNearestZone(position).index;
            // Iterate through zone list
            foreach (Zone currentZone in environmentManager.zoneList[locationZone].adjacency)
            {
                foreach (Character someone in currentZone.allCharacters)
                {
                    // Characters riding in a vehicle are skipped.
                    if (someone.sweetRide == null)
                    {
                        // Find closest in-range prey.
                        currentDistance = environmentManager.DistanceToTargetSquared(position, someone.position);

                        // A candidate must be within range, not a PC, and alive. With rangeSquared
                        // 2500, a character 49 units away qualifies and one 51 units away does
                        // not.
                        if (currentDistance <= rangeSquared && someone.type != Character.charType.PC && someone.health == Character.status.Alive)
                        {
                            // Keeps the strictly closest candidate; on equal distances, the one
                            // found first wins.
                            if (closestCharacter == null || currentDistance < closestDistance)
                            {
                                closestCharacter = someone;
                                closestDistance = currentDistance;
                            }
                        }
                    }
                }
            }

            // A null target makes Update skip firing for this frame.
            target = closestCharacter;
            if (target != null)
            {
                // Turns the turret to face the chosen target.
                rotation.Y = FindAngleToTarget(target.position);
            }
        }

        /// <summary>
        /// Calculate this item's angle in the Y axis to a certain point in 3D space.
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        public virtual float FindAngleToTarget(Vector3 target)
        {
            float angle;

            // Angle between the normalized direction to the target and Vector3.Forward (0, 0, -1),
            // in the range 0 to pi. A target straight along -Z gives 0; a target along +Z gives
            // pi.
            angle = (float)Math.Acos(Vector3.Dot(Vector3.Normalize(new Vector3(target.X - position.X,
                target.Y - position.Y, target.Z - position.Z)), Vector3.Forward));

            // Acos cannot tell left from right, so targets on the +X side are made negative. A
            // target at +X gives pi/2, flipped to -pi/2; one at -X stays at +pi/2.
            if (target.X > position.X) angle *= -1;

            return angle;
        }

        /// <summary>
        /// Fire the turret at its target.
        /// </summary>
        /// <param name="environmentManager"></param>
        public void FireWeapon(EnvironmentManager environmentManager)
        {
            // Random draw that is compared with accuracy below to decide a hit.
            int fireChance = Character.NextRand(0, 100);
            // A round is spent and the caution timer restarted on every call, hit or miss.
            ammo--;
            turretCaution = TURRET_CAUTION_TIMER;

            // While rounds remain, a new minigun cue starts only when none is playing, so rapid
            // shots do not stack sounds.
            if (ammo > 0 && (activeSound == null || !activeSound.IsPlaying))
            {
                activeSound = environmentManager.sounds.GetCue("minigun1");
                activeSound.Play();
            }
            else if (activeSound == null || !activeSound.IsPlaying)
            {
                activeSound.Stop(AudioStopOptions.Immediate);
                activeSound = environmentManager.sounds.GetCue("minigun_empty");
                activeSound.Play();
            }

            // Hit.
            if (fireChance < accuracy)
            {
                // A hit subtracts damage from the target and marks it as shot.
                target.hitPoints -= damage;
                target.iveBeenShot = true;

                // Target killed.
                if (target.CheckIfDead(environmentManager))
                {
                    // Kills of anything other than a zombie count as human deaths, with a scream
                    // and the turret tally. Zombie kills go to the zombie counters.
                    if (target.type != Character.charType.Zombie)
                    {
                        environmentManager.RandomScream();
                        environmentManager.humansKilledByCharacter += 1;
                        environmentManager.humansDead++;
                        environmentManager.humansKilledByTurrets += 1;
                    }
                    else
                    {
                        environmentManager.zombiesKilledByCharacter += 1;
                        environmentManager.zombiesDead++;
                    }
                    // Adds 200 to the victim's deathclock and drops the target, so the next update
                    // searches again.
                    target.deathclock += 200;
                    target = null;
                }
            }
        }

        /// <summary>
        /// Use an item.
        /// </summary>
        /// <param name="PC"></param>
        /// <param name="origin"></param>
        /// <param name="environmentManager"></param>
        public void Use(Character PC, Vector3 origin, EnvironmentManager environmentManager, Inventory itemSet)
        {
            // Dispatches on type. Empty does nothing, and types without a case fall through doing
            // nothing.
            switch (type)
            {
                case invType.Empty:
                    break;
                case invType.ItemPickup:
                    // The ItemPickup branch casts to PC, so the character passed in must actually
                    // be a PC or the cast throws.
                    PickUpItem((PC)PC, environmentManager, itemSet);
                    break;
                case invType.Shockwave:
                    Shockwave(PC, origin, environmentManager);
                    break;
                case invType.SuperShockwave:
                    SuperShockwave(PC, origin, environmentManager);
                    break;
                case invType.ZombieOff:
                    ZombieOff(PC, origin, environmentManager);
                    break;
                case invType.Bullhorn:
                    Bullhorn(PC, origin, environmentManager);
                    break;
                case invType.PoliceCaller:
                    PoliceCaller(PC, origin, environmentManager);
                    break;
                case invType.LightTurret:
                    DeployLightTurret(PC, origin, environmentManager);
                    break;
                case invType.SpeedBoost:
                    SpeedBoost(PC, origin, environmentManager);
                    break;
                case invType.Barrier:
                    Barrier(PC, origin, environmentManager);
                    break;
                case invType.RoadBlock:
                    RoadBlock(PC, origin, environmentManager);
                    break;
                case invType.BagOfGuns:
                    BagOfGuns(PC, origin, environmentManager);
                    break;
                case invType.Catalyst:
                    DeployCatalyst(PC, origin, environmentManager);
                    break;
                case invType.PileOfMeat:
                    DeployPileOfMeat(PC, origin, environmentManager);
                    break;
                case invType.Reinforcements:
                    Reinforcements(PC, origin, environmentManager);
                    break;
                case invType.Stealth:
                    Stealth(PC, origin, environmentManager);
                    break;
                case invType.TheCure:
                    TheCure(PC, origin, environmentManager);
                    break;
            }
        }

        /// <summary>
        /// Determine whether this item is off cooldown.
        /// </summary>
        /// <returns></returns>
        public bool CheckReady()
        {
            // Ready exactly when cooldownTimer is zero; negative values also count as ready.
            if (cooldownTimer > 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Called on a pickup. It builds a new item of type isGoingToBe in the PC's first empty
        /// slot, shows a pickup message to the active player, and releases the spawn point. It
        /// returns true on success.
        /// </summary>
        public bool AddItemToInventory(PC PC, EnvironmentManager environmentManager, Inventory itemSet)
        {
            // Iterate through inventory. If every item is filled up, return false
            for (int i = 0; i < Character.INVENTORY_SIZE; i++)
            {
                // The first null slot from index 0 wins; filled slots are skipped.
                if (PC.inventory[i] == null)
                {
                    // Create an item.
                    Item newItem = new Item();
                    // Each case runs the matching initializer, then picks a message. Where the
                    // pickup went to the active PC and popups are enabled, a first-time popup is
                    // shown once and its seenBeforeList flag is set; otherwise the short
                    // "acquired" text is shown.
                    switch (this.isGoingToBe)
                    {
                        case invType.Shockwave:
                            newItem.SetToShockwave(i, PC, itemSet);
                            // Pickups made for other PCs change no popup state.
                            if (PC == environmentManager.ownedGame.activePC)
                            {
                                // Any popup already showing is replaced.
                                environmentManager.currentPopUp = null;
                                // seenBeforeList slot 5 is the flag tied to the shockwave popup
                                // here. When popups are disabled, the flag is left unset, so the
                                // first-time popup can still appear later.
                                if (environmentManager.ownedGame.popupsEnabled && 
                                    !environmentManager.ownedGame.currentPlayer.seenBeforeList[5])
                                {
                                    environmentManager.currentPopUp = 
                                        new PopUpScreen(itemSet.LoadFirstTimePopup(Inventory.ItemsAndVehicles.Shockwave));
                                    environmentManager.ownedGame.currentPlayer.seenBeforeList[5] = true;
                                }
                                else
                                {
                                    environmentManager.currentPopUp = new PopUpScreen("You have acquired a shockwave belt.");
                                }
                            }
                            break;
                        case invType.ZombieOff:
                            // Zombie-Off uses seenBeforeList slot 8.
                            newItem.SetToZombieOff(i, PC, itemSet, environmentManager);
                            if (PC == environmentManager.ownedGame.activePC)
                            {
                                environmentManager.currentPopUp = null;
                                if (environmentManager.ownedGame.popupsEnabled &&
                                    !environmentManager.ownedGame.currentPlayer.seenBeforeList[8])
                                {
                                    environmentManager.currentPopUp =
                                        new PopUpScreen(itemSet.LoadFirstTimePopup(Inventory.ItemsAndVehicles.ZombieOff));
                                    environmentManager.ownedGame.currentPlayer.seenBeforeList[8] = true;
                                }
                                else
                                {
                                    environmentManager.currentPopUp = new PopUpScreen("You have acquired a can of Zombie-Off.");
                                }
                            }
                            break;
                        case invType.SuperShockwave:
                            // Super shockwave uses slot 6.
                            newItem.SetToSuperShockwave(i, PC, itemSet);
                            if (PC == environmentManager.ownedGame.activePC)
                            {
                                environmentManager.currentPopUp = null;
                                if (environmentManager.ownedGame.popupsEnabled &&
                                    !environmentManager.ownedGame.currentPlayer.seenBeforeList[6])
                                {
                                    environmentManager.currentPopUp =
                                        new PopUpScreen(itemSet.LoadFirstTimePopup(Inventory.ItemsAndVehicles.SuperShockwave));
                                    environmentManager.ownedGame.currentPlayer.seenBeforeList[6] = true;
                                }
                                else
                                {
                                    environmentManager.currentPopUp = new PopUpScreen("You have acquired a super shockwave belt.");
                                }
                            }
                            break;
                        case invType.RepulsionField:
                            // Repulsion field uses slot 21.
                            newItem.SetToRepulsionField(i, PC, itemSet);
                            if (PC == environmentManager.ownedGame.activePC)
                            {
                                environmentManager.currentPopUp = null;
                                if (environmentManager.ownedGame.popupsEnabled &&
                                    !environmentManager.ownedGame.currentPlayer.seenBeforeList[21])
                                {
                                    environmentManager.currentPopUp =
                                        new PopUpScreen(itemSet.LoadFirstTimePopup(Inventory.ItemsAndVehicles.RepulsionField));
                                    environmentManager.ownedGame.currentPlayer.seenBeforeList[21] = true;
                                }
                                else
                                {
                                    environmentManager.currentPopUp = new PopUpScreen("You have acquired a repulsion field.");
                                }
                            }
                            break;
                        case invType.RateOfFireBooster:
                            // Rate-of-fire booster uses slot 23.
                            newItem.SetToRateOfFireBooster(i, PC, itemSet);
                            if (PC == environmentManager.ownedGame.activePC)
                            {
                                environmentManager.currentPopUp = null;
                                if (environmentManager.ownedGame.popupsEnabled &&
                                    !environmentManager.ownedGame.currentPlayer.seenBeforeList[23])
                                {
                                    environmentManager.currentPopUp =
                                        new PopUpScreen(itemSet.LoadFirstTimePopup(Inventory.ItemsAndVehicles.RateOfFireBoost));
                                    environmentManager.ownedGame.currentPlayer.seenBeforeList[23] = true;
                                }
                                else
                                {
                                    environmentManager.currentPopUp = new PopUpScreen("You have acquired a rate of fire booster.");
                                }
                            }
                            break;
                        case invType.HumanSpeedBooster:
                            // Human speed booster uses slot 22.
                            newItem.SetToHumanSpeedBooster(i, PC, itemSet);
                            if (PC == environmentManager.ownedGame.activePC)
                            {
                                environmentManager.currentPopUp = null;
                                if (environmentManager.ownedGame.popupsEnabled &&
                                    !environmentManager.ownedGame.currentPlayer.seenBeforeList[22])
                                {
                                    environmentManager.currentPopUp =
                                        new PopUpScreen(itemSet.LoadFirstTimePopup(Inventory.ItemsAndVehicles.HumanSpeedBoost));
                                    environmentManager.ownedGame.currentPlayer.seenBeforeList[22] = true;
                                }
                                else
                                {
                                    environmentManager.currentPopUp = new PopUpScreen("You have acquired a local speed boost.");
                                }
                            }
                            break;
                        case invType.SelfDefenseCannon:
                            // Self-defense cannon uses slot 25.
                            newItem.SetToSelfDefenseCannon(i, PC, itemSet);
                            if (PC == environmentManager.ownedGame.activePC)
                            {
                                environmentManager.currentPopUp = null;
                                if (environmentManager.ownedGame.popupsEnabled &&
                                    !environmentManager.ownedGame.currentPlayer.seenBeforeList[25])
                                {
                                    environmentManager.currentPopUp =
                                        new PopUpScreen(itemSet.LoadFirstTimePopup(Inventory.ItemsAndVehicles.PersonalDefenseCannon));
                                    environmentManager.ownedGame.currentPlayer.seenBeforeList[25] = true;
                                }
                                else
                                {
                                    environmentManager.currentPopUp = new PopUpScreen("You have acquired a self defense cannon.");
                                }
                            }
                            break;
                        case invType.ItemTeleporter:
                            // Item teleporter uses slot 24.
                            newItem.SetToItemTeleporter(i, PC, itemSet);
                            if (PC == environmentManager.ownedGame.activePC)
                            {
                                environmentManager.currentPopUp = null;
                                if (environmentManager.ownedGame.popupsEnabled &&
                                    !environmentManager.ownedGame.currentPlayer.seenBeforeList[24])
                                {
                                    environmentManager.currentPopUp =
                                        new PopUpScreen(itemSet.LoadFirstTimePopup(Inventory.ItemsAndVehicles.ItemTeleporter));
                                    environmentManager.ownedGame.currentPlayer.seenBeforeList[24] = true;
                                }
                                else
                                {
                                    environmentManager.currentPopUp = new PopUpScreen("You have acquired an item teleporter.");
                                }
                            }
                            break;
                        case invType.PoliceCaller:
                            // Police caller uses slot 1; its initializer also needs
                            // environmentManager for the sound cue.
                            newItem.SetToPoliceCaller(i, PC, itemSet, environmentManager);
                            if (PC == environmentManager.ownedGame.activePC)
                            {
                                environmentManager.currentPopUp = null;
                                if (environmentManager.ownedGame.popupsEnabled &&
                                    !environmentManager.ownedGame.currentPlayer.seenBeforeList[1])
                                {
                                    environmentManager.currentPopUp =
                                        new PopUpScreen(itemSet.LoadFirstTimePopup(Inventory.ItemsAndVehicles.PoliceCaller));
                                    environmentManager.ownedGame.currentPlayer.seenBeforeList[1] = true;
                                }
                                else
                                {
                                    environmentManager.currentPopUp = new PopUpScreen("You have acquired a police radio.");
                                }
                            }
                            break;
                        case invType.Bullhorn:
                            // Bullhorn uses slot 0 and also fetches its cue from
                            // environmentManager.
                            newItem.SetToBullhorn(i, PC, itemSet, environmentManager);
                            if (PC == environmentManager.ownedGame.activePC)
                            {
                                environmentManager.currentPopUp = null;
                                if (environmentManager.ownedGame.popupsEnabled &&
                                    !environmentManager.ownedGame.currentPlayer.seenBeforeList[0])
                                {
                                    environmentManager.currentPopUp =
                                        new PopUpScreen(itemSet.LoadFirstTimePopup(Inventory.ItemsAndVehicles.Bullhorn));
                                    environmentManager.ownedGame.currentPlayer.seenBeforeList[0] = true;
                                }
                                else
                                {
                                    environmentManager.currentPopUp = new PopUpScreen("You have acquired a bullhorn.");
                                }
                            }
                            break;
                        case invType.LightTurret:
                            // Light turret uses slot 11.
                            newItem.SetToLightTurret(i, PC, itemSet);
                            if (PC == environmentManager.ownedGame.activePC)
                            {
                                environmentManager.currentPopUp = null;
                                if (environmentManager.ownedGame.popupsEnabled &&
                                    !environmentManager.ownedGame.currentPlayer.seenBeforeList[11])
                                {
                                    environmentManager.currentPopUp =
                                        new PopUpScreen(itemSet.LoadFirstTimePopup(Inventory.ItemsAndVehicles.LightTurret));
                                    environmentManager.ownedGame.currentPlayer.seenBeforeList[11] = true;
                                }
                                else
                                {
                                    environmentManager.currentPopUp = new PopUpScreen("You have acquired an automated minigun turret.");
                                }
                            }
                            break;
                        case invType.SpeedBoost:
                            // Speed boost uses slot 4.
                            newItem.SetToSpeedBoost(i, PC, itemSet);
                            if (PC == environmentManager.ownedGame.activePC)
                            {
                                environmentManager.currentPopUp = null;
                                if (environmentManager.ownedGame.popupsEnabled &&
                                    !environmentManager.ownedGame.currentPlayer.seenBeforeList[4])
                                {
                                    environmentManager.currentPopUp =
                                        new PopUpScreen(itemSet.LoadFirstTimePopup(Inventory.ItemsAndVehicles.SpeedBoost));
                                    environmentManager.ownedGame.currentPlayer.seenBeforeList[4] = true;
                                }
                                else
                                {
                                    environmentManager.currentPopUp = new PopUpScreen("You have acquired a speed boost.");
                                }
                            }
                            break;
                        case invType.Barrier:
                            // Barrier uses slot 3.
                            newItem.SetToBarrier(i, PC, itemSet);
                            if (PC == environmentManager.ownedGame.activePC)
                            {
                                environmentManager.currentPopUp = null;
                                if (environmentManager.ownedGame.popupsEnabled &&
                                    !environmentManager.ownedGame.currentPlayer.seenBeforeList[3])
                                {
                                    environmentManager.currentPopUp =
                                        new PopUpScreen(itemSet.LoadFirstTimePopup(Inventory.ItemsAndVehicles.Barrier));
                                    environmentManager.ownedGame.currentPlayer.seenBeforeList[3] = true;
                                }
                                else
                                {
                                    environmentManager.currentPopUp = new PopUpScreen("You have acquired a force barrier.");
                                }
                            }
                            break;
                        case invType.RoadBlock:
                            // Roadblock uses slot 2.
                            newItem.SetToRoadBlock(i, PC, itemSet);
                            if (PC == environmentManager.ownedGame.activePC)
                            {
                                environmentManager.currentPopUp = null;
                                if (environmentManager.ownedGame.popupsEnabled &&
                                    !environmentManager.ownedGame.currentPlayer.seenBeforeList[2])
                                {
                                    environmentManager.currentPopUp =
                                        new PopUpScreen(itemSet.LoadFirstTimePopup(Inventory.ItemsAndVehicles.RoadBlock));
                                    environmentManager.ownedGame.currentPlayer.seenBeforeList[2] = true;
                                }
                                else
                                {
                                    environmentManager.currentPopUp = new PopUpScreen("You have acquired a roadblock construction kit.");
                                }
                            }
                            break;
                        case invType.BagOfGuns:
                            // Bag of guns uses slot 12.
                            newItem.SetToBagOfGuns(i, PC, itemSet);
                            if (PC == environmentManager.ownedGame.activePC)
                            {
                                environmentManager.currentPopUp = null;
                                if (environmentManager.ownedGame.popupsEnabled &&
                                    !environmentManager.ownedGame.currentPlayer.seenBeforeList[12])
                                {
                                    environmentManager.currentPopUp =
                                        new PopUpScreen(itemSet.LoadFirstTimePopup(Inventory.ItemsAndVehicles.BagOfGuns));
                                    environmentManager.ownedGame.currentPlayer.seenBeforeList[12] = true;
                                }
                                else
                                {
                                    environmentManager.currentPopUp = new PopUpScreen("You have acquired a bag of guns.");
                                }
                            }
                            break;
                        case invType.PileOfMeat:
                            // Pile of meat uses slot 13.
                            newItem.SetToPileOfMeat(i, PC, itemSet);
                            if (PC == environmentManager.ownedGame.activePC)
                            {
                                environmentManager.currentPopUp = null;
                                if (environmentManager.ownedGame.popupsEnabled &&
                                    !environmentManager.ownedGame.currentPlayer.seenBeforeList[13])
                                {
                                    environmentManager.currentPopUp =
                                        new PopUpScreen(itemSet.LoadFirstTimePopup(Inventory.ItemsAndVehicles.PileOfMeat));
                                    environmentManager.ownedGame.currentPlayer.seenBeforeList[13] = true;
                                }
                                else
                                {
                                    environmentManager.currentPopUp = new PopUpScreen("You have acquired a pile of meat.");
                                }
                            }
                            break;
                        case invType.Reinforcements:
                            // Reinforcements uses slot 9.
                            newItem.SetToReinforcements(i, PC, itemSet);
                            if (PC == environmentManager.ownedGame.activePC)
                            {
                                environmentManager.currentPopUp = null;
                                if (environmentManager.ownedGame.popupsEnabled &&
                                    !environmentManager.ownedGame.currentPlayer.seenBeforeList[9])
                                {
                                    environmentManager.currentPopUp =
                                        new PopUpScreen(itemSet.LoadFirstTimePopup(Inventory.ItemsAndVehicles.Reinforcements));
                                    environmentManager.ownedGame.currentPlayer.seenBeforeList[9] = true;
                                }
                                else
                                {
                                    environmentManager.currentPopUp = new PopUpScreen("You have acquired a signal flare.");
                                }
                            }
                            break;
                        case invType.Stealth:
                            // Stealth uses slot 10.
                            newItem.SetToStealth(i, PC, itemSet);
                            if (PC == environmentManager.ownedGame.activePC)
                            {
                                environmentManager.currentPopUp = null;
                                if (environmentManager.ownedGame.popupsEnabled &&
                                    !environmentManager.ownedGame.currentPlayer.seenBeforeList[10])
                                {
                                    environmentManager.currentPopUp =
                                        new PopUpScreen(itemSet.LoadFirstTimePopup(Inventory.ItemsAndVehicles.Stealth));
                                    environmentManager.ownedGame.currentPlayer.seenBeforeList[10] = true;
                                }
                                else
                                {
                                    environmentManager.currentPopUp = new PopUpScreen("You have acquired a stealth unit.");
                                }
                            }
                            break;
                        case invType.TheCure:
                            // The Cure uses slot 7.
                            newItem.SetToTheCure(i, PC, itemSet);
                            if (PC == environmentManager.ownedGame.activePC)
                            {
                                environmentManager.currentPopUp = null;
                                if (environmentManager.ownedGame.popupsEnabled &&
                                    !environmentManager.ownedGame.currentPlayer.seenBeforeList[7])
                                {
                                    environmentManager.currentPopUp =
                                        new PopUpScreen(itemSet.LoadFirstTimePopup(Inventory.ItemsAndVehicles.TheCure));
                                    environmentManager.ownedGame.currentPlayer.seenBeforeList[7] = true;
                                }
                                else
                                {
                                    environmentManager.currentPopUp = new PopUpScreen("You have acquired a Cure dispenser.");
                                }
                            }
                            break;
                        default:
                            // Any other value only logs a line. Execution continues, so an Empty
                            // item still fills the slot and the pickup is still consumed.
                            Console.WriteLine("Uh oh.");
                            break;
                    }

                    // Set other useful stuff.
                    newItem.inventoryPosition = i;
                    // Stores the new item in the slot and registers it in the global item list.
                    PC.inventory[newItem.inventoryPosition] = newItem;
                    environmentManager.allItems.Add(newItem);
                    // Frees the spawn point and restores its ring indicator. Clearing ownedBy
                    // means a second call on the same pickup would throw here.
                    this.ownedBy.ownedItem = null;
                    this.ownedBy.indicator.mode1PauseImage = itemSet.item_ring;
                    this.ownedBy = null;

                    return true;
                }
            }
            // Every slot up to INVENTORY_SIZE was full, so the pickup and its spawn point are left
            // unchanged.
            return false;
        }

        public bool PickUpItem(PC PC, EnvironmentManager environmentManager, Inventory itemSet)
        {
            // The active player, or a PC without a teleporter, can only fill its own inventory.
            if (PC == environmentManager.ownedGame.activePC || !PC.itemTeleporter)
            {
                if (AddItemToInventory(PC, environmentManager, itemSet))
                {
                    return true;
                }
            }
            else
            {
                // A PC with a teleporter sends the pickup to the active player first, then to each
                // teammate in turn. The first success ends the search, because a successful
                // AddItemToInventory clears ownedBy.
                if (AddItemToInventory(environmentManager.ownedGame.activePC, environmentManager, itemSet))
                {
                    return true;
                }
                // Indexes allPCs 0 through 3, so that list must hold at least four PCs.
                for (int i = 0; i < 4; i++) // For each teammate.
                {
                    if (AddItemToInventory(environmentManager.allPCs[i], environmentManager, itemSet))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public void ZombieOff(Character PC, Vector3 origin, EnvironmentManager environmentManager)
        {
            // Switching on resumes a paused cue or starts an idle one. Update then drains ammo
            // each frame until the can is switched off.
            if (!active)
            {
                if (activeSound.IsPaused)
                {
                    activeSound.Resume();
                }
                else if (!activeSound.IsPlaying)
                {
                    activeSound.Play();
                }
                active = true;
            }
            else
            {
                // Switching off pauses, so the next activation continues the same cue.
                activeSound.Pause();
                active = false;
            }
        }

        public void SpeedBoost(Character PC, Vector3 origin, EnvironmentManager environmentManager)
        {
            if (!active)
            {
                // A fresh activation cue plays each time the boost is switched on; switching it
                // off is silent.
                Cue speedBoostActivate = environmentManager.sounds.GetCue("speed_boost_activate");
                speedBoostActivate.Play();
                active = true;
            }
            else
            {
                active = false;
            }
        }

        public void TheCure(Character PC, Vector3 origin, EnvironmentManager environmentManager)
        {
            // Single use: scans the PC's adjacent zones, then removes the item from the inventory.
            Cue cureCue = environmentManager.sounds.GetCue("cure");
            cureCue.Play();

            List<Character> collect = new List<Character>(); // For garbage collection.
            List<Character> civilian = new List<Character>(); // For converting zombies into civilians.
            // The zone comes from PC.zone, while distances use this.position, which Update copied
            // from the carrier.
            Zone PCZone = environmentManager.zoneList[PC.zone];
            foreach (Zone zone in PCZone.adjacency)
            {
                foreach (Character character in zone.allCharacters)
                {
                    // Cure normal zombies.
                    if (environmentManager.DistanceToTargetSquared(this.position, character.position) <= this.rangeSquared)
                        character.infected = false;
                    // Only Normal and Ravager zombies can be turned back into civilians.
                    if (character.type == Character.charType.Zombie && 
                        (character.zombieType == Character.TypesOfZombies.Normal ||
                        character.zombieType == Character.TypesOfZombies.Ravager))
                    {
                        double dist = environmentManager.DistanceToTargetSquared(this.position, character.position);
                        // rangeSquared / 4 is integer division: 1600 / 4 = 400, so zombies within
                        // 20 units are always cured.
                        if (dist <= this.rangeSquared / 4)
                        {
                            civilian.Add(character);
                            collect.Add(character);
                            environmentManager.peopleCured += 1;
                        }
                        else if (dist <= this.rangeSquared)
                        {
                            // Between 20 and 40 units, the cure is a roll. For example, at dist
                            // 800 the threshold is (1 - 0.5) × 100 = 50; a zombie with 10 hit
                            // points rolls 11 to 110, so it is cured about 40 times in 100.
                            int roll = Game1.r.Next(1, 101) + character.hitPoints;
                            if (roll <= (1 - dist / (double)rangeSquared) * 100)
                            {
                                civilian.Add(character);
                                collect.Add(character);
                                environmentManager.peopleCured += 1;
                            }
                        }
                    }
                }
            }
            // Conversion and removal wait until the scan is done, so any change they make to the
            // zone lists happens after enumeration.
            foreach (Character character in civilian)
            {
                environmentManager.CharacterToCivilian(character);
            }
            environmentManager.ClearCharacters(collect);
            // The Cure is consumed: its slot is cleared and it no longer follows the PC.
            PC.inventory[this.inventoryPosition] = null;
            inInventory = null;
        }

        public void BagOfGuns(Character PC, Vector3 origin, EnvironmentManager environmentManager)
        {
            
            // Arms civilians around the item's position in the PC's adjacent zones, then removes
            // the bag whether or not all guns were handed out.
            Cue bagOfGunsCue = environmentManager.sounds.GetCue("bag_of_guns");
            bagOfGunsCue.Play();

            Zone PCZone = environmentManager.zoneList[PC.zone];
            List < Character > collect = new List<Character>(); // For garbage collection.
            List<Character> vigilante = new List<Character>(); // For adding the guns.
            foreach (Zone zone in PCZone.adjacency)
            {
                foreach (Civilian civilian in zone.allCivilians)
                {
                    // Arm civilians in range.
                    double dist = environmentManager.DistanceToTargetSquared(this.position, civilian.position);
                    // Within about 31.6 units, since 1000 is the squared range.
                    if (dist <= this.rangeSquared)
                    {
                        vigilante.Add(civilian);
                        collect.Add(civilian);
                        // Each armed civilian uses one gun. When the count reaches 0, both loops
                        // stop, so at most 20 are armed.
                        this.ammo--;
                        if (ammo == 0)
                        {
                            break;
                        }
                    }
                }
                if (ammo == 0)
                {
                    break;
                }
            }
            // Leftover guns are discarded, and the bag leaves the inventory.
            this.ammo = 0;
            PC.inventory[this.inventoryPosition] = null;
            this.inInventory = null;
            // Civilians become vigilantes and are cleared from their old lists only after the zone
            // loops have finished.
            foreach (Character character in vigilante)
            {
                environmentManager.CharacterToVigilante(character);
            }
            environmentManager.ClearCharacters(collect);
            // Raises new commendation 17 once the level holds 40 or more vigilantes and the player
            // has not earned it yet.
            if (environmentManager.allVigilantes.Count >= 40 && !environmentManager.ownedGame.currentPlayer.commendationList[17])
            {
                environmentManager.ownedGame.newCommendations[17] = true;
            }
		}

        public void Shockwave(Character PC, Vector3 origin, EnvironmentManager environmentManager)
        {
            // A call during cooldown does nothing: no sound, no ammo spent and no damage.
            if (cooldownTimer == 0)
            {
                int zKilled = 0;
                int hKilled = 0;
            
                activationSound = environmentManager.sounds.GetCue("shockwave2");
                activationSound.Play();
                // One charge is spent and the 200-update cooldown starts.
                ammo -= 1;
                cooldownTimer = this.cooldown;

                // Create shockwave animation.
                Zone zoneOfPC = environmentManager.zoneList[PC.zone];
                // The blast animation is placed at the item's position in the PC's zone.
                AnimationEffect shockwave = new AnimationEffect();                
                shockwave.SetToShockwave(environmentManager.itemSet, position, zoneOfPC.index, environmentManager);

                // Shoot everyone around.
                foreach (Zone zone in zoneOfPC.adjacency)
                {
                    foreach (Character character in zone.allCharacters)
                    {
                        double dist = environmentManager.DistanceToTargetSquared(position, character.position);
                        // Everyone within 25 units except the user takes the blast damage.
                        if (dist <= rangeSquared && character != PC)
                        {
                            character.hitPoints -= damage;
                            // Deaths are counted per blast: civilians scream, any non-zombie adds
                            // to the human tallies, and Death handles the character's removal.
                            if (character.CheckIfDead(environmentManager))
                            {
                                // Show VFX.
                                if (character.type == Character.charType.Civilian)
                                {
                                    environmentManager.RandomScream();
                                }
                                if (character.type != Character.charType.Zombie)
                                {
                                    environmentManager.humansKilledByCharacter += 1;
                                    hKilled ++;
                                }
                                else
                                {
                                    zKilled++;
                                }
                                character.Death(environmentManager);
                            }
                        }
                    }
                    foreach (Vehicle vehicle in zone.allVehicles)
                    {
                        // A vehicle is hit unless the user is driving it.
                        if (!(vehicle.driver != null && vehicle.driver == PC))
                        {
                            double vehicleDistance = environmentManager.DistanceToTargetSquared(position, vehicle.position);
                            if (vehicleDistance <= rangeSquared)
                            {
                                vehicle.hitPoints -= damage;
                            }
                        }
                    }
                    // Items in range, deployed ones included, lose hit points; whether they are
                    // destroyed is decided later by CheckIfDead or CheckIfDestroyed.
                    foreach (Item item in zone.allItems)
                    {
                        double itemDistance = environmentManager.DistanceToTargetSquared(position, item.position);
                        if (itemDistance <= rangeSquared)
                        {
                            item.hitPoints -= damage;
                        }
                    }
                }
                // Keeps the highest zombie and human kill counts achieved by a single blast.
                if (zKilled > environmentManager.mostZomibesKilledByShockwave)
                {
                    environmentManager.mostZomibesKilledByShockwave = zKilled;
                }
                if (hKilled > environmentManager.mostHumansKilledByShockwave)
                {
                    environmentManager.mostHumansKilledByShockwave = hKilled;
                }
            }
        }

        public void SuperShockwave(Character PC, Vector3 origin, EnvironmentManager environmentManager)
        {
            // The same gate as Shockwave, but this method never sets cooldownTimer, so only ammo
            // limits further use.
            if (cooldownTimer == 0)
            {
                // Counters.
                int zKilled = 0;
                int hKilled = 0;

                // Sounds.
                activationSound = environmentManager.sounds.GetCue("shockwave2");
                activationSound.Play();
                ammo -= 1;

                // Create shockwave animation.
                Zone zoneOfPC = environmentManager.zoneList[PC.zone];
                AnimationEffect shockwave = new AnimationEffect();
                shockwave.SetToSuperShockwave(environmentManager.itemSet, position, zoneOfPC.index, environmentManager);

                // Shoot (squish) everyone around.
                foreach (Zone zone in zoneOfPC.adjacency)
                {
                    foreach (Character character in zone.allCharacters)
                    {
                        // Same character pass as Shockwave, with 200 damage over 100 units.
                        double dist = environmentManager.DistanceToTargetSquared(position, character.position);
                        if (dist <= rangeSquared && character != PC)
                        {
                            character.hitPoints -= damage;
                            if (character.CheckIfDead(environmentManager))
                            {
                                // Show VFX.
                                if (character.type == Character.charType.Civilian)
                                {
                                    environmentManager.RandomScream();
                                }
                                if (character.type != Character.charType.Zombie)
                                {
                                    environmentManager.humansKilledByCharacter += 1;
                                    hKilled++;
                                }
                                else
                                {
                                    zKilled++;
                                }
                                character.Death(environmentManager);
                            }
                        }
                    }
                    foreach (Vehicle vehicle in zone.allVehicles)
                    {
                        if (!(vehicle.driver != null && vehicle.driver == PC))
                        {
                            double vehicleDistance = environmentManager.DistanceToTargetSquared(position, vehicle.position);
                            if (vehicleDistance <= rangeSquared)
                            {
                                vehicle.hitPoints -= damage;
                            }
                        }
                    }
                    // Buildings whose entrance is within range, other than zombie buildings, are
                    // emptied. Their civilian and zombie populations count as kills, and their
                    // police population is cleared without being counted.
                    foreach (Building building in zone.allBuildings)
                    {
                        double d = environmentManager.DistanceToTargetSquared(position, building.entrance);
                        if (d <= rangeSquared && building.type != Building.buildingType.Zombie)
                        {
                            hKilled += building.civilianPopulation;
                            environmentManager.humansDead += building.civilianPopulation;
                            environmentManager.humansKilledByCharacter += building.civilianPopulation;
                            zKilled += building.zombiePopulation;
                            environmentManager.zombiesDead += building.zombiePopulation;
                            building.civilianPopulation = 0;
                            building.zombiePopulation = 0;
                            building.policePopulation = 0;
                            // An emptied building loses its on-screen indicator.
                            if (building.indicator != null)
                            {
                                environmentManager.allIndicators.Remove(building.indicator);
                                building.indicator = null;
                            }
                        }
                    }
                    foreach (Item item in zone.allItems)
                    {
                        double itemDistance = environmentManager.DistanceToTargetSquared(position, item.position);
                        if (itemDistance <= rangeSquared)
                        {
                            item.hitPoints -= damage;
                        }
                    }
                }
                // Human kills go into the same record as the normal shockwave; zombie kills go
                // into a separate super-shockwave record.
                if (hKilled > environmentManager.mostHumansKilledByShockwave)
                {
                    environmentManager.mostHumansKilledByShockwave = hKilled;
                }
                if (zKilled > environmentManager.mostZombiesKilledBySuperShockwave)
                {
                    environmentManager.mostZombiesKilledBySuperShockwave = zKilled;
                }
            }
        }

        public void Bullhorn(Character PC, Vector3 origin, EnvironmentManager environmentManager)
        {
            // Switching on resumes or starts the kept cue, then turns off any active stealth.
            if (!active)
            {
                if (activeSound.IsPaused)
                {
                    activeSound.Resume();
                }
                else if (!activeSound.IsPlaying)
                {
                    activeSound.Play();
                }
                active = true;

                // Automatically deactivate stealth.
                foreach (Item item in PC.inventory)
                {
                    // Calling Use on an active stealth item runs the off branch of Stealth, which
                    // also starts stealth's cooldown.
                    if (item != null && item.type == invType.Stealth && item.active)
                    {
                        item.Use(PC, this.position, environmentManager, environmentManager.itemSet);
                    }
                }
            }
            else
            {
                // Pausing keeps the cue position for the next activation.
                activeSound.Pause();
                active = false;
            }
        }

        /// <summary>
        /// Toggle stealth.
        /// </summary>
        /// <param name="PC">The PC.</param>
        /// <param name="origin">The position of the effect.</param>
        /// <param name="environmentManager"></param>
        public void Stealth(Character PC, Vector3 origin, EnvironmentManager environmentManager)
        {
            if (!active)
            {
                // Stealth cannot start while a bullhorn in the same inventory is active.
                bool bullhornActive = false;
                foreach (Item item in PC.inventory)
                {
                    if (item != null && item.type == invType.Bullhorn && item.active)
                    {
                        bullhornActive = true;
                        break;
                    }
                }
                // Activate Stealth
                if (cooldownTimer == 0 && PC.sweetRide == null && !bullhornActive)
                {
                    // Turns on only when off cooldown, on foot and with the bullhorn silent;
                    // otherwise the refusal cue plays and nothing changes.
                    active = true;
                    Cue stealthActivate = environmentManager.sounds.GetCue("stealth_activate");
                    stealthActivate.Play();
                }
                // Inform the player that it can't be activated now.
                else
                {
                    Cue stealthActivate = environmentManager.sounds.GetCue("stealth_cooldown");
                    stealthActivate.Play();
                }
            }
            // Deactivate it.
            else if (active)
            {
                // Switching off starts the 200-update cooldown.
                Cue stealthDeactivate = environmentManager.sounds.GetCue("stealth_deactivate");
                stealthDeactivate.Play();
                active = false;
                cooldownTimer = cooldown;
            }
        }

        public void PoliceCaller(Character PC, Vector3 origin, EnvironmentManager environmentManager)
        {
            // Switching on resumes a paused cue, or plays it otherwise.
            if (!active)
            {
                if (activeSound.IsPaused)
                {
                    activeSound.Resume();
                }
                else
                {
                    activeSound.Play();
                }
                active = true;
            }
            else
            {
                // Switching off pauses only a cue that is playing, so the next activation can
                // resume it.
                if (activeSound.IsPlaying)
                {
                    activeSound.Pause();
                }
                active = false;
            }
        }

        public void DeployLightTurret(Character PC, Vector3 origin, EnvironmentManager environmentManager)
        {
            // Drops the turret where the carrier stands. Because inInventory is cleared, Update
            // stops moving it, and because active is set, Update starts its targeting.
            Cue lightTurretSetup = environmentManager.sounds.GetCue("light_turret_setup");
            lightTurretSetup.Play();
            this.active = true;
            this.deployed = true;
            // Adds one to the level's turret count.
            environmentManager.turretsInLevel += 1;
            PC.inventory[inventoryPosition] = null;
            this.inInventory = null;

            // The zone is found from the last carried position, and the turret is added to that
            // zone's allItems.
            Zone nearestZone = environmentManager.GetNearestZone(position);
            zone = nearestZone.index;
            environmentManager.zoneList[nearestZone.index].allItems.Add(this);
        }

        public void DeployCatalyst(Character PC, Vector3 origin, EnvironmentManager environmentManager)
        {
            // Placed like the turret, but with no sound and no level counter.
            this.active = true;
            this.deployed = true;
            PC.inventory[this.inventoryPosition] = null;
            this.inInventory = null;

            Zone nearestZone = environmentManager.GetNearestZone(this.position);
            this.zone = nearestZone.index;
            environmentManager.zoneList[nearestZone.index].allItems.Add(this);
        }

        public void DeployPileOfMeat(Character PC, Vector3 origin, EnvironmentManager environmentManager)
        {
            activationSound = environmentManager.sounds.GetCue("pileofmeat");
            activationSound.Play();
            environmentManager.pilesOfMeatInLevel += 1;
            // The flag is raised only when the count is exactly 10; later piles leave it set
            // without assigning it again.
            if (environmentManager.pilesOfMeatInLevel == 10)
            {
                environmentManager.tenMeatpiles = true;
            }
            this.active = true;
            this.deployed = true;
            PC.inventory[this.inventoryPosition] = null;
            this.inInventory = null;

            Zone nearestZone = environmentManager.GetNearestZone(this.position);
            this.zone = nearestZone.index;
            environmentManager.zoneList[nearestZone.index].allItems.Add(this);
        }

        public void Reinforcements(Character PC, Vector3 origin, EnvironmentManager environmentManager)
        {
            activationSound = environmentManager.sounds.GetCue("flare_gun");
            activationSound.Play();

            // Creates one marine per ammo, passing the loop index. Three marines appear at the
            // given origin.
            for (int i = 0; i < this.ammo; i++)
            {
                // When the PC is driving a school bus, each marine is created with that vehicle;
                // otherwise with none.
                if (PC.sweetRide != null && PC.sweetRide.type == Vehicle.VehicleType.SchoolBus)
                    environmentManager.CreateMarine(i, origin, false, PC.sweetRide);
                else
                    environmentManager.CreateMarine(i, origin, false, null);
            }

            // The flare is consumed.
            PC.inventory[this.inventoryPosition] = null;
            this.inInventory = null;

            // Raises new commendation 18 when the level has 20 or more marines and the player has
            // not earned it yet.
            if (environmentManager.allMarines.Count >= 20 && !environmentManager.ownedGame.currentPlayer.commendationList[18])
            {
                environmentManager.ownedGame.newCommendations[18] = true;
            }
        }

        public void Barrier(Character PC, Vector3 origin, EnvironmentManager environmentManager)
        {
            // Places the barrier at the carrier's position and pushes characters outward before
            // registering it in its zone.
            Cue barrierSetup = environmentManager.sounds.GetCue("barrier_setup");
            barrierSetup.Play();
            this.active = true;
            this.deployed = true;
            environmentManager.barriersInLevel += 1;
            PC.inventory[inventoryPosition] = null;
            this.inInventory = null;

            // Only characters listed in this nearest zone are pushed; adjacent zones are not
            // scanned.
            Zone nearestZone = environmentManager.GetNearestZone(position);
            zone = nearestZone.index;
            // Iterate through characters. Place non-player-characters away from the barrier.
            // If a character is pushed into a wall or roadblock, it dies.
            foreach (Character character in nearestZone.allCharacters)
            {
                // Player characters are never pushed.
                if (character.type != Character.charType.PC)
                {
                    // Steps the character one unit per pass until it is more than 15 units out. A
                    // character 10 units away needs about six passes.
                    while (environmentManager.DistanceToTargetSquared(position, character.position) <= rangeSquared)
                    {
                        // The yaw toward the barrier, turned into a direction and negated, gives a
                        // one-unit step away from it.
                        float tempAngle = character.FindAngleToTarget(position);
                        Matrix rotation = Matrix.CreateFromYawPitchRoll(tempAngle, 0, 0);
                        character.tempPosition += Vector3.Normalize(Vector3.Transform(Vector3.Forward, rotation)) * -1;
                        // If the step would end in a wall or a roadblock, the move is undone and
                        // the character is set dying, with civilians counted as killed by the
                        // player.
                        if (environmentManager.WallCollision(character.tempPosition) ||
                            environmentManager.RoadBlockCollision(character))
                        {
                            character.tempPosition = character.position;
                            character.health = Character.status.Dying;
                            environmentManager.killedWithABarrier = true;
                            if (character.type == Character.charType.Civilian)
                            {
                                environmentManager.humansKilledByCharacter++;
                            }
                            break;
                        }
                        // The step is committed only after the collision test passes.
                        character.position = character.tempPosition;
                    }
                }
            }
            environmentManager.zoneList[nearestZone.index].allItems.Add(this);
        }

        public void RoadBlock(Character PC, Vector3 origin, EnvironmentManager environmentManager)
        {
            // While the PC is driving, it is first turned to the vehicle's heading, so the block
            // follows the vehicle's direction.
            if (PC.sweetRide != null)
            {
                PC.rotation.Y = PC.sweetRide.rotation.Y;
            }

            active = true;
            Cue roadBlockSetup = environmentManager.sounds.GetCue("roadblock_setup");
            roadBlockSetup.Play();
            this.deployed = true;
            // Sets ammo to 5 when the roadblock is deployed.
            ammo = 5;
            environmentManager.roadBlocksInLevel += 1;
            PC.inventory[this.inventoryPosition] = null;
            inInventory = null;

            // The zone is chosen before the block is shifted by the orientation code below.
            Zone nearestZone = environmentManager.GetNearestZone(this.position);
            zone = nearestZone.index;
            environmentManager.zoneList[nearestZone.index].allItems.Add(this);

            // Orientation.
            if (PC.rotation.Y >= MathHelper.ToRadians(45) && PC.rotation.Y < MathHelper.ToRadians(135))
            {
                // Facing between 45 and 135 degrees: the long side runs along Z, the block moves 3
                // units toward -X, and characters inside its box step -X one unit at a time.
                horizontalOrientation = false;
                rotation.Y += MathHelper.ToRadians(90);
                position.X -= ROADBLOCK_LENGTH / 3;
                foreach (Character character in environmentManager.zoneList[zone].allCharacters)
                {
                    // There is no type filter, so any character in the zone, the builder included,
                    // can be pushed. The loop ends when the character leaves the box or hits a
                    // wall.
                    while (Math.Abs(character.position.X - position.X) <= ROADBLOCK_WIDTH &&
                        Math.Abs(character.position.Z - position.Z) <= ROADBLOCK_LENGTH)
                    {
                        character.position.X -= 1;
                        // A character pushed into a wall stops there and is set dying, and a
                        // civilian adds to the player's kill count.
                        if (environmentManager.WallCollision(character.position))
                        {
                            character.health = Character.status.Dying;
                            if (character.type == Character.charType.Civilian)
                            {
                                environmentManager.humansKilledByCharacter += 1;
                            }
                            break;
                        }
                    }
                }
            }
            else if (PC.rotation.Y < MathHelper.ToRadians(45) && PC.rotation.Y >= MathHelper.ToRadians(-45))
            {
                // Facing from -45 up to 45 degrees: the long side runs along X, the block moves 3
                // units toward -Z, and characters step -Z.
                horizontalOrientation = true;
                position.Z -= ROADBLOCK_LENGTH / 3;
                foreach (Character character in environmentManager.zoneList[zone].allCharacters)
                {
                    while (Math.Abs(character.position.X - position.X) <= ROADBLOCK_LENGTH &&
                        Math.Abs(character.position.Z - position.Z) <= ROADBLOCK_WIDTH)
                    {
                        character.position.Z -= 1;
                        if (environmentManager.WallCollision(character.position))
                        {
                            character.health = Character.status.Dying;
                            if (character.type == Character.charType.Civilian)
                            {
                                environmentManager.humansKilledByCharacter += 1;
                            }
                            break;
                        }
                    }
                }
            }
            else if (PC.rotation.Y < MathHelper.ToRadians(-45) && PC.rotation.Y >= MathHelper.ToRadians(-135))
            {
                // Facing from -135 up to -45 degrees: the long side runs along Z, the block moves
                // 3 units toward +X, and characters step +X.
                horizontalOrientation = false;
                rotation.Y += MathHelper.ToRadians(90);
                position.X += ROADBLOCK_LENGTH / 3;
                foreach (Character character in environmentManager.zoneList[zone].allCharacters)
                {
                    while (Math.Abs(character.position.X - position.X) <= ROADBLOCK_WIDTH &&
                        Math.Abs(character.position.Z - position.Z) <= ROADBLOCK_LENGTH)
                    {
                        character.position.X += 1;
                        if (environmentManager.WallCollision(character.position))
                        {
                            character.health = Character.status.Dying;
                            if (character.type == Character.charType.Civilian)
                            {
                                environmentManager.humansKilledByCharacter += 1;
                            }
                            break;
                        }
                    }
                }
            }
            else
            {
                // Any other yaw, including values outside plus or minus 135 degrees: the long side
                // runs along X, the block moves 3 units toward +Z, and characters step +Z.
                horizontalOrientation = true;
                position.Z += ROADBLOCK_LENGTH / 3;
                foreach (Character character in environmentManager.zoneList[zone].allCharacters)
                {
                    while (Math.Abs(character.position.X - position.X) <= ROADBLOCK_LENGTH &&
                        Math.Abs(character.position.Z - position.Z) <= ROADBLOCK_WIDTH)
                    {
                        character.position.Z += 1;
                        if (environmentManager.WallCollision(character.position))
                        {
                            character.health = Character.status.Dying;
                            if (character.type == Character.charType.Civilian)
                            {
                                environmentManager.humansKilledByCharacter += 1;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draw this item.
        /// </summary>
        /// <param name="cameraProjectionMatrix"></param>
        /// <param name="cameraViewMatrix"></param>
        public void Draw(Matrix cameraProjectionMatrix, Matrix cameraViewMatrix)
        {
            Matrix model;
            model = new Matrix();
            // Yaw comes from rotation.Y and roll from rotation.Z; the fixed -pi/2 pitch tips the
            // model on its side.
            Matrix rotation = Matrix.CreateFromYawPitchRoll(this.rotation.Y, -MathHelper.PiOver2, this.rotation.Z);

            // The scale sits on the diagonal, and M44 is 1 so the matrix stays affine.
            model.M11 = this.scale;
            model.M22 = this.scale;
            model.M33 = this.scale;
            model.M44 = 1;

            // Only X and Z are translated; M42 stays 0, so the model is drawn at height zero
            // whatever position.Y holds.
            model.M41 = this.position.X;
            model.M43 = this.position.Z;

            // Rotation times scale-translate: with XNA's row-vector convention, the mesh is
            // rotated first, then scaled, then moved into place.
            Matrix.Multiply(ref rotation, ref model, out model);

            // this.model must be set before Draw is called; many inventory-only items never
            // receive one.
            foreach (ModelMesh mesh in this.model.Meshes)
            {
                foreach (Effect currentEffect in mesh.Effects)
                {
                    // BasicEffect meshes get default per-pixel lighting. Any other effect must
                    // expose World, View and Projection parameters.
                    if (currentEffect is BasicEffect)
                    {
                        BasicEffect effect = (BasicEffect)currentEffect;
                        effect.EnableDefaultLighting();
                        effect.PreferPerPixelLighting = true;
                        effect.World = model;
                        effect.Projection = cameraProjectionMatrix;
                        effect.View = cameraViewMatrix;
                    }
                    else if (currentEffect != null)
                    {
                        currentEffect.Parameters["World"].SetValue(model);
                        currentEffect.Parameters["View"].SetValue(cameraViewMatrix);
                        currentEffect.Parameters["Projection"].SetValue(cameraProjectionMatrix);
                    }
                }
                mesh.Draw();
            }
        }
    }
}
