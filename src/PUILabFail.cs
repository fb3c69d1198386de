/// <summary>
/// Lab-node view of failed research: shows the reward that was missed; its button calls cbRetry.
/// </summary>
public class PUILabFail : PUIBase
{
    public UILabel lbDesc;

    public System.Action cbRetry { get; set; }

    public void Init(string desc)
    {
        lbDesc.text = desc;
    }

    // 다시 하기 버튼.
    public void OnRetry()
    {
        if (null != cbRetry) cbRetry();
    }
}
