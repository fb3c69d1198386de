using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Event list popup: the nodes Event-1, Event-2, ... show the running events of PGameEventManager in
/// order; tapping a node opens its details.
/// </summary>
public class PUIPopupEventList : PUIBase
{
	List<EventList> m_listEvent = new List<EventList>();

	public override void OnEnable()
	{
		base.OnEnable();
		GSingletonMono<PEscapeManager>.Inst.Push(this.gameObject, "OnClose");

		// Running as PCheckEvent counts it, both bounds exclusive.
		DateTime now = DateTime.Now;
		m_listEvent.Clear();
		foreach (EventList ev in GSingletonMono<PGameEventManager>.Inst.EL)
		{
			if (DateTime.Compare(now, ev.StartTime) > 0 && DateTime.Compare(now, ev.EndTime) < 0)
				m_listEvent.Add(ev);
		}

		for (int i = 0; i < GSingletonMono<PGameEventManager>.Inst.EL.Count; i++)
		{
			GameObject node = transform.Find("Animation/Panel (List)/Grid/Event-" + (i + 1)).gameObject;
			node.SetActive(i < m_listEvent.Count);
			if (i >= m_listEvent.Count) continue;

			node.transform.Find("Label (Title)").GetComponent<UILabel>().text = PUIPopupEventDetails.Title(m_listEvent[i]);
			GSingletonMono<PWorldMapUIManager>.Inst.SetClickEvent(node.GetComponent<UIEventTrigger>(), new EventDelegate(this, "OnDetail"), i);
		}
	}

	void OnDisable()
	{
		GSingletonMono<PEscapeManager>.Inst.Pop(this.gameObject);
	}

	public void OnDetail(int index)
	{
		PUIPopupEventDetails details = GSingletonMono<PWorldMapUIManager>.Inst.uiPopupEventDetails;
		details.Init(m_listEvent[index]);
		details.gameObject.SetActive(true);
	}

	public void OnClose()
	{
		this.gameObject.SetActive(false);
	}
}
