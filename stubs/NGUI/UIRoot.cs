// Stand-in for NGUI's UIRoot (NGUI stand-in, see README): the top of an interface tree. list holds the
// roots that are active and enabled, in the order they came on; a root joins it in OnEnable and leaves
// it in OnDisable (which also runs when it is destroyed).
using System.Collections.Generic;

public class UIRoot : UnityEngine.MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    void OnEnable()
    {
        if (!list.Exists(r => ReferenceEquals(r, this))) list.Add(this);
    }

    void OnDisable()
    {
        list.RemoveAll(r => ReferenceEquals(r, this));
    }
}
