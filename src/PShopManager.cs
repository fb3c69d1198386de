using UnityEngine;

/// <summary>
/// Saved shop state. The game's shops keep nothing of their own between runs (purchases go straight
/// to PUserManager), so there is nothing to load and a save never reports a change.
/// </summary>
public class PShopManager : GSingletonMono<PShopManager>
{
    public void Load(bool cloud)
    {
    }

    public bool Save(bool cloud)
    {
        return false;
    }
}
