using UnityEngine;

/// <summary>
/// A piece on a board slot. Declared for the board; its behaviour comes with the play issue.
/// </summary>
public class PBlockItem : MonoBehaviour
{
    /// <summary>
    /// Normal and Total both mean no special; Total stays last.
    /// </summary>
    public enum E_SPECIAL
    {
        Normal,
        Horz,
        Vert,
        Bomb,
        Unicorn,
        Total,
    }

    public enum E_TYPE
    {
        Normal,
        Special,
    }

    public enum E_MOTION
    {
        Idle,
        Hint,
        HintStop,
    }

    public PBlockSlot slot { get; set; }
    public E_MOTION motion { get; set; }
    public bool enableSpecialDelete { get; set; }
    public int value { get; set; }
    public bool aniMatch { get; set; }
    public bool swiching { get; set; }
    public Vector3 targetPos { get; set; }
    public E_SPECIAL special { get; set; }
    public E_TYPE type { get; set; }
    public PMapData.E_TYPE mapType { get; set; }

    public static PBlockItem Create(PBlockSlot slot, PMapData.E_TYPE eType, Vector3 offsetPos, int nValue)
    {
        throw new System.NotImplementedException("PBlockItem.Create");
    }
}
