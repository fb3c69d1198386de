// Stand-in for NGUI's UITweener (NGUI stand-in, see README). There is no art to move, so a tween is of
// zero length: ResetToBeginning puts tweenFactor back to 0, PlayForward enables the tween and plays it
// forward, which ends at once with tweenFactor at 1.
public class UITweener : UnityEngine.MonoBehaviour
{
    public float tweenFactor { get; private set; }

    public void ResetToBeginning()
    {
        tweenFactor = 0f;
    }

    public void PlayForward()
    {
        enabled = true;
        tweenFactor = 1f;
    }
}
