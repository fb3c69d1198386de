using UnityEngine;

/// <summary>
/// Booster effect. Declared for the play scene; its behaviour comes with the play issue.
/// </summary>
public class PFXBoosterMoveInc : MonoBehaviour
{
    public static void Create()
    {
        throw new System.NotImplementedException("PFXBoosterMoveInc.Create");
    }
}
