/// <summary>
/// Lab-node view of finished research: shows the reward; its button calls cbReceive.
/// </summary>
public class PUILabFinish : PUIBase
{
    public UILabel lbDesc;

    public System.Action cbReceive { get; set; }

    public void Init(string desc)
    {
        lbDesc.text = desc;
    }

    // 받기 버튼.
    public void OnReceive()
    {
        if (null != cbReceive) cbReceive();
    }
}
