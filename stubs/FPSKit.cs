// Stand-in for the FPS kit's player and damage receiver: only the members that the game's scripts
// and the example use.
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
    public float hitPoints = 100;
}

public class RFPS_DamageManager : MonoBehaviour
{
    public float hitPoints = 100;

    public void ApplyDamage(float damage, Vector3 attackDir, Vector3 attackerPos, Transform attacker, bool isPlayer, bool isExplosion)
    {
        hitPoints -= damage;
    }
}
