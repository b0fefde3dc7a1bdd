/*
 * Runs short effects that grow over a few frames, such as an explosion or a shockwave. Each SetTo
 * method picks a model, a frame count and a target size, then registers the effect in the
 * environment manager's global effect list and in its zone's list. The per-frame growth is the
 * target size divided by the frame count, and the scale then restarts at 0.1. Update is called
 * once per frame: it counts the timer down and adds the growth, so after the timer's frames the
 * effect is about 0.1 larger than the requested size.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Evacuation
{
    /// <summary>
    /// A short growing effect such as an explosion or a shockwave
    /// </summary>
    public class AnimationEffect : Item
    {
        public enum effectType { Explosion, Shockwave, SuperShockwave, ZombieBomb };
        public effectType animationType;
        public int timer;
        public float scaleIncrement;

        public void SetToExplosion(Inventory itemSet, float size, Vector3 passedPosition, int passedZone, EnvironmentManager environmentManager)
        {
            model = itemSet.explosionModel;
            animationType = effectType.Explosion; 
            timer = 10;
            scale = size;
            // The scale field holds the target size here only so the per-frame growth can be
            // worked out from it. For example, size 5 with timer 10 gives 0.5 per frame, so from
            // 0.1 the scale reaches 5.1 after ten updates.
            scaleIncrement = scale / (float)timer;
            // This must come after the increment is computed, because it overwrites the target
            // size with the small starting scale.
            scale = 0.1f;
            position = passedPosition;
            zone = passedZone;
            environmentManager.allAnimationEffects.Add(this);
            // The effect now sits in two lists, the global one and the one for its zone, so
            // passedZone must be a valid index into zoneList.
            environmentManager.zoneList[zone].allAnimationEffects.Add(this);
        }

        public void SetToZombieBomb(Inventory itemSet, float size, Vector3 passedPosition, int passedZone, EnvironmentManager environmentManager)
        {
            model = itemSet.zombieBomb;
            animationType = effectType.Explosion;
            timer = 10;
            scale = size;
            scaleIncrement = scale / (float)timer;
            scale = 0.1f;
            position = passedPosition;
            zone = passedZone;
            environmentManager.allAnimationEffects.Add(this);
            environmentManager.zoneList[zone].allAnimationEffects.Add(this);
        }

        public void SetToShockwave(Inventory itemSet, Vector3 passedPosition, int passedZone, EnvironmentManager environmentManager)
        {
            model = itemSet.shockwaveModel;
            animationType = effectType.Shockwave;
            timer = 7;
            scale = 0.78f;
            // 0.78 over 7 frames gives about 0.111 growth per frame.
            scaleIncrement = scale / (float)timer;
            scale = 0.1f;
            position = passedPosition;
            zone = passedZone;
            environmentManager.allAnimationEffects.Add(this);
            environmentManager.zoneList[zone].allAnimationEffects.Add(this);
        }

        public void SetToSuperShockwave(Inventory itemSet, Vector3 passedPosition, int passedZone, EnvironmentManager environmentManager)
        {
            model = itemSet.shockwaveModel;
            animationType = effectType.SuperShockwave;
            timer = 7;
            scale = 3.5f;
            // 3.5 over 7 frames gives 0.5 per frame, so the super shockwave grows about 4.5 times
            // as fast as the plain one.
            scaleIncrement = scale / (float)timer;
            scale = 0.1f;
            position = passedPosition;
            zone = passedZone;
            environmentManager.allAnimationEffects.Add(this);
            environmentManager.zoneList[zone].allAnimationEffects.Add(this);
        }

        public override void Update(GameTime gameTime, EnvironmentManager environmentManager)
        {
            // An effect of type ZombieBomb matches no case, so its timer and scale stay unchanged.
            switch (animationType)
            {
                case effectType.Explosion:
                    timer--;
                    scale += scaleIncrement;
                    break;
                case effectType.Shockwave:
                    timer--;
                    scale += scaleIncrement;
                    // Only the plain shockwave spins, turning 0.03 around Y on each frame as it
                    // grows.
                    rotation.Y += 0.03f;
                    break;
                case effectType.SuperShockwave:
                    timer--;
                    scale += scaleIncrement;
                    break;
            }
        }

    }
}
