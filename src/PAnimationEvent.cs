using UnityEngine;

/// <summary>
/// Sits beside a popup's Animator and passes the animation event at the end of a triggered clip to
/// cbEnd. The default clip that plays when the Animator is enabled does not call it.
/// </summary>
public class PAnimationEvent : MonoBehaviour
{
    public System.Action cbEnd;

    // 애니메이션 이벤트: state is the trigger whose clip ended, null for the default clip.
    void OnAnimationEvent(string state)
    {
        if (null == state)
            return;

        if (null != cbEnd)
            cbEnd();
    }
}
