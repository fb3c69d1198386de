// Stand-in for NGUI's UIEventTrigger (NGUI stand-in, see README): when the host sends NGUI's "OnClick"
// message to its object (a tap), it runs the delegates in onClick.
using System.Collections.Generic;

public class UIEventTrigger : UnityEngine.MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        EventDelegate.Execute(onClick);
    }
}
