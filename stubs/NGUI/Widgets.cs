// Stand-in for NGUI's widgets (UIRect, UIWidget, UILabel, UISprite; NGUI stand-in, see README). There is
// nothing to draw here: a label keeps its text and a sprite its sprite name, so scripts and the host can
// read back what the game wrote. A widget is shown or hidden with Behaviour.enabled.

public class UIRect : UnityEngine.MonoBehaviour
{
}

public class UIWidget : UIRect
{
}

public class UILabel : UIWidget
{
    string m_text = string.Empty;

    public string text
    {
        get { return m_text; }
        set { m_text = value ?? string.Empty; }
    }
}

public class UISprite : UIWidget
{
    public string spriteName { get; set; }
}
