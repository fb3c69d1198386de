using UnityEngine;

/// <summary>
/// Projectile effect from a slot to a target slot. Declared for the play scene; its behaviour comes
/// with the play issue.
/// </summary>
public class PFXBullet : MonoBehaviour
{
    public static void Create(string prefabPath, Transform from, PBlockSlot target, int nMapType = 0)
    {
        throw new System.NotImplementedException("PFXBullet.Create");
    }
}
