using UnityEngine;

/// <summary>
/// Booster effect. Declared for the play scene; its behaviour comes with the play issue.
/// </summary>
public class PFXBoosterPetDelete : MonoBehaviour
{
    public static PFXBoosterPetDelete Create(PBlockSlot slot)
    {
        throw new System.NotImplementedException("PFXBoosterPetDelete.Create");
    }
}
