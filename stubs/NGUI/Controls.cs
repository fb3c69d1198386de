// Stand-in for NGUI's value controls (UIProgressBar, UISlider, UIToggle; NGUI stand-in, see README):
// they keep their value without drawing anything. A progress bar's value is kept between 0 and 1, as
// NGUI keeps it.

public class UIProgressBar : UnityEngine.MonoBehaviour
{
    float m_value;

    public float value
    {
        get { return m_value; }
        set { m_value = float.IsNaN(value) ? 0f : UnityEngine.Mathf.Clamp01(value); }
    }
}

public class UISlider : UIProgressBar
{
}

public class UIToggle : UnityEngine.MonoBehaviour
{
    public bool value { get; set; }
}
