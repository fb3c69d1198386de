using UnityEngine;

/// <summary>
/// Strawberry level popup; the buttons Event Level-A to E each get a PUIPopupStrawBerryLevel whose
/// setLevel is the button itself, so its name picks the event level.
/// </summary>
public class PUIPopupEventLevel : PUIBase
{
	public override void Awake()
	{
		base.Awake();
		for (char letter = 'A'; letter <= 'E'; letter++)
		{
			GameObject go = transform.Find("Animation/Levels/Event Level-" + letter).gameObject;
			PUIPopupStrawBerryLevel level = go.AddComponent<PUIPopupStrawBerryLevel>();
			level.setLevel = go;
		}
	}

	public override void OnEnable()
	{
		base.OnEnable();
		GSingletonMono<PEscapeManager>.Inst.Push(this.gameObject, "OnClose");
	}

	void OnDisable()
	{
		GSingletonMono<PEscapeManager>.Inst.Pop(this.gameObject);
	}

	public void OnClose()
	{
		this.gameObject.SetActive(false);
	}
}
