using UnityEngine;

/// <summary>
/// A board cell. Declared for the board; its behaviour comes with the play issue.
/// </summary>
public class PBlockSlot : MonoBehaviour
{
    public int x { get; set; }
    public int y { get; set; }
    public Transform tmCache { get; set; }
    public PBlockItem item { get; set; }
    public int wait { get; set; }
    public bool fxWarp { get; set; }

    public bool DeleteItem(int nScore, bool p1 = false, bool p2 = false)
    {
        throw new System.NotImplementedException("PBlockSlot.DeleteItem");
    }

    public bool DeleteArrive()
    {
        throw new System.NotImplementedException("PBlockSlot.DeleteArrive");
    }

    public static void Swap(PBlockSlot slotA, PBlockSlot slotB)
    {
        throw new System.NotImplementedException("PBlockSlot.Swap");
    }

    public void EndMovingItem()
    {
        throw new System.NotImplementedException("PBlockSlot.EndMovingItem");
    }

    public void DeleteItemPool()
    {
        throw new System.NotImplementedException("PBlockSlot.DeleteItemPool");
    }
}
