/*
 * Holds one booster item's data (sequence number, prefab and item names, type, count, berry price
 * and description), each stored in its own GCryptValue instead of a plain field. Every property
 * creates its wrapper on first get or set, so a default-constructed item can be read without null
 * checks.
 */
using UnityEngine;

public class PBoosterItem
{
	private	GCryptValue<int>		m_cvSeq ;
	private	GCryptValue<string>		m_cvPrefab ;
	private	GCryptValue<string>		m_cvItemName ;
	/// <summary>
	/// The enum is kept as an int and cast on each access, so any int stored here comes back as an
	/// E_TYPE even if it names no member.
	/// </summary>
	private	GCryptValue<int>		m_cvType ;
	private	GCryptValue<int>		m_cvCount ;
	private	GCryptValue<int>		m_cvBerry ;
	private	GCryptValue<string>		m_cvDesc ;

	public int seq
	{
		get
		{
			if( null == m_cvSeq ){ m_cvSeq = new GCryptValue<int>() ; }
			return m_cvSeq.value;
		}
		set
		{
			if( null == m_cvSeq ){ m_cvSeq = new GCryptValue<int>() ; }
			m_cvSeq.value = value;
		}
	}
	public string prefabName
	{
		get
		{
			if( null == m_cvPrefab ){ m_cvPrefab = new GCryptValue<string>() ; }
			return m_cvPrefab.value;
		}
		set
		{
			if( null == m_cvPrefab ){ m_cvPrefab = new GCryptValue<string>() ; }
			m_cvPrefab.value = value;
		}
	}
	public string itemName
	{
		get
		{
			if( null == m_cvItemName ){ m_cvItemName = new GCryptValue<string>() ; }
			return m_cvItemName.value;
		}
		set
		{
			if( null == m_cvItemName ){ m_cvItemName = new GCryptValue<string>() ; }
			m_cvItemName.value = value;
		}
	}
	public PItemManager.E_TYPE type
	{
		get
		{
			if( null == m_cvType ){ m_cvType = new GCryptValue<int>() ; }
			return (PItemManager.E_TYPE)m_cvType.value;
		}
		set
		{
			if( null == m_cvType ){ m_cvType = new GCryptValue<int>() ; }
			m_cvType.value = (int)value;
		}
	}
	public int count
	{
		get
		{
			if( null == m_cvCount ){ m_cvCount = new GCryptValue<int>() ; }
			return m_cvCount.value;
		}
		set
		{
			if( null == m_cvCount ){ m_cvCount = new GCryptValue<int>() ; }
			m_cvCount.value = value;
		}
	}
	public int berry
	{
		get
		{
			if( null == m_cvBerry ){ m_cvBerry = new GCryptValue<int>() ; }
			return m_cvBerry.value; 
		}
		set
		{
			if( null == m_cvBerry ){ m_cvBerry = new GCryptValue<int>() ; }
			m_cvBerry.value = value;
		}
	}
	public string desc
	{
		get
		{
			if( null == m_cvDesc ){ m_cvDesc = new GCryptValue<string>() ; }
			return m_cvDesc.value;
		}
		set
		{
			if( null == m_cvDesc ){ m_cvDesc = new GCryptValue<string>() ; }
			m_cvDesc.value = value;
		}
	}

	public PBoosterItem() {}
	/// <summary>
	/// desc defaults to null. seq is not set here and keeps its default until assigned.
	/// </summary>
	public PBoosterItem( string prefabName, string itemName, PItemManager.E_TYPE type, int count, int berry, string desc = null )
	{
		this.prefabName = prefabName;
		this.itemName = itemName;
		this.type = type;
		this.count = count;
		this.berry = berry;
		this.desc = desc ;
	}
	
	/// <summary>
	/// Gives a short debug line, such as "Hammer cnt=3 berry=10" for itemName "Hammer", count 3 and
	/// berry 10. seq, type and desc are left out.
	/// </summary>
	public override string ToString()
	{
		return string.Format( "{0} cnt={1} berry={2}", itemName, count, berry ) ;
	}
}
