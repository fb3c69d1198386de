// Stand-in for NGUI's UIButtonMessage (NGUI stand-in, see README): when the host sends NGUI's "OnClick"
// message to its object (a tap), it sends functionName to target (its own object when target is null),
// with its own GameObject as the argument; a target without that method is not an error. target and
// functionName are properties, so the engine does not wire them: the script that adds the component
// sets them.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target { get; set; }

    public string functionName { get; set; }

    void OnClick()
    {
        if (string.IsNullOrEmpty(functionName)) return;
        GameObject receiver = target != null ? target : gameObject;
        receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
