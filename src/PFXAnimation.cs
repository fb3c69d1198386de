using UnityEngine;

/// <summary>
/// An effect made from a prefab; its animation events call cbEvents. Declared for the play scene;
/// its behaviour comes with the play issue.
/// </summary>
public class PFXAnimation : MonoBehaviour
{
    public System.Action[] cbEvents = new System.Action[1];

    public static PFXAnimation Create(string prefabPath, Transform parent, PBlockSlot slot = null, int nValue = 0)
    {
        throw new System.NotImplementedException("PFXAnimation.Create");
    }
}
