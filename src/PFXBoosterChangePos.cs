using UnityEngine;

/// <summary>
/// Booster effect. Declared for the play scene; its behaviour comes with the play issue.
/// </summary>
public class PFXBoosterChangePos : MonoBehaviour
{
    public static PFXBoosterChangePos Create(PBlockSlot slotFrom, PBlockSlot slotTo)
    {
        throw new System.NotImplementedException("PFXBoosterChangePos.Create");
    }
}
