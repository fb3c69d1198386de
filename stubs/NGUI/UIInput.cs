// Stand-in for NGUI's UIInput (NGUI stand-in, see README): a text field whose text lives in its label.
// label is a public field, so a blank child label is wired in when the component is added, as the
// prefab would have held it; value reads and writes that label's text.
public class UIInput : UnityEngine.MonoBehaviour
{
    public UILabel label;

    public string value
    {
        get { return label != null ? label.text : string.Empty; }
        set { if (label != null) label.text = value; }
    }
}
