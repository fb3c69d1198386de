// Stand-in for NGUI's UIGrid (NGUI stand-in, see README): Reposition lays the active children out in
// transform order, left to right in rows of maxPerLine (0: one row), cellWidth apart across and
// cellHeight apart downwards, by setting their transform.localPosition (z is kept). Enabling the grid
// lays it out once on the next frame, after which it switches itself off again, so a script that sets
// enabled = true gets a fresh layout.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine = 0;

    public void Reposition()
    {
        int index = 0;
        Transform t = transform;
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform child = t.GetChild(i);
            if (!child.gameObject.activeSelf) continue;
            int column = maxPerLine > 0 ? index % maxPerLine : index;
            int row = maxPerLine > 0 ? index / maxPerLine : 0;
            child.localPosition = new Vector3(column * cellWidth, -row * cellHeight, child.localPosition.z);
            ++index;
        }
    }

    void Update()
    {
        Reposition();
        enabled = false;
    }
}
