/*
 * Turns a character into a corpse on the ground at its spot, keeping its scale and rotation.
 */
namespace Evacuation
{
    public class Corpse : Character
    {
       public override void SetToFormer(Character former, GameState game)
       {
           type = charType.Corpse;
           name = "Corpse";
           scale = former.scale;
           position = former.position;
           position.Y = 0;
           rotation = former.rotation;
           heightOffset = corpseOffset + Game1.r.Next(0, 100) * 0.0055f; //so different corpses dont Z-Fight
           // The transform is rebuilt while health reads Alive, and Dead is set only afterwards.
           health = status.Alive;
           UpdateTransform();
           health = status.Dead;
       }
    }
}
