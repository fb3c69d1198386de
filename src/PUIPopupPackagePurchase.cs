using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Level-clear package offer: what package nPackage holds (Resources/Csv/Package: Package, Item as a
/// booster or item prefab name, Name, Qty) for its price in berries. Buy pays the berries and adds
/// the content; the clear popup opens this only when the berries suffice.
/// </summary>
public class PUIPopupPackagePurchase : PUIBase
{
	public UILabel lbContent;
	public UILabel lbPrice;

	private int m_nPrice;
	private List<PItemManager.E_TYPE> m_listType = new List<PItemManager.E_TYPE>();
	private List<int> m_listQty = new List<int>();

	public override void OnEnable()
	{
		base.OnEnable();
		GSingletonMono<PEscapeManager>.Inst.Push(gameObject, "OnClose");
	}

	void OnDisable()
	{
		GSingletonMono<PEscapeManager>.Inst.Pop(gameObject);
	}

	public void Init(int nPackage, int nPrice)
	{
		m_nPrice = nPrice;
		m_listType.Clear();
		m_listQty.Clear();

		List<string> listName = new List<string>();
		GCSVParser csv = new GCSVParser();
		csv.SetCallback(delegate(Dictionary<string, string> hashValue) {
			if (nPackage != csv.GetItem_Int(hashValue, "Package")) return;
			m_listType.Add(PItemManager.GetTypeByPrefabName(csv.GetItem_Str(hashValue, "Item")));
			m_listQty.Add(csv.GetItem_Int(hashValue, "Qty"));
			listName.Add(csv.GetItem_Str(hashValue, "Name") + " x" + m_listQty[m_listQty.Count - 1]);
		});
		csv.Parse(Resources.Load<TextAsset>("Csv/Package").text);

		lbContent.text = string.Join(", ", listName.ToArray());
		lbPrice.text = nPrice.ToString();
	}

	public void OnBuy()
	{
		GSingletonMono<PUserManager>.Inst.Berry -= m_nPrice;
		for (int i = 0; i < m_listType.Count; i++)
			GSingletonMono<PItemManager>.Inst.Add(m_listType[i], m_listQty[i]);
		// The HUD's booster slots show the new amounts.
		foreach (PUIItemSlot slot in GSingletonMono<PUIManager>.Inst.tmHud.GetComponentsInChildren<PUIItemSlot>())
			slot.UpdateAmount();
		gameObject.SetActive(false);
	}

	public void OnClose()
	{
		gameObject.SetActive(false);
	}
}
