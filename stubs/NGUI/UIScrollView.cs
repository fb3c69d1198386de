// Stand-in for NGUI's UIScrollView and UIDragScrollView (NGUI stand-in, see README). There is no
// dragging here: a scroll view is only named, and a drag region only remembers the scroll view it
// moves. scrollView is a property, so the engine does not wire it: the game sets it itself.
public class UIScrollView : UnityEngine.MonoBehaviour
{
}

public class UIDragScrollView : UnityEngine.MonoBehaviour
{
    public UIScrollView scrollView { get; set; }
}
