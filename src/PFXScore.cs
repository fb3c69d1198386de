using UnityEngine;

/// <summary>
/// Floating score at a slot. Declared for the play scene; its behaviour comes with the play issue.
/// </summary>
public class PFXScore : MonoBehaviour
{
    public static void Create(Transform parent, int nScore)
    {
        throw new System.NotImplementedException("PFXScore.Create");
    }
}
