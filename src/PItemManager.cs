/*
 * Keeps the player's booster stock as a list of encrypted counts indexed by E_TYPE, while Add
 * forwards hearts, clovers, berries and chestnuts to PUserManager instead. The whole list is
 * persisted as one string through PCommon, either to the cloud service or to GCryptPlayerPrefs,
 * and the changed flag decides whether a local save is needed. Static helpers map display names
 * and prefab names to E_TYPE and map E_TYPE to a prefab path. MakeBoosterIcon spawns that prefab
 * from the pool under a holder.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PItemManager : GSingletonMono<PItemManager>
{
    /// <summary>
    /// Values are used directly as list indexes; Total is the entry count and is also what the
    /// lookups return for an unknown or empty result.
    /// </summary>
    public enum E_TYPE
    {
        // 부스터 7가지.
        PetDelete = 0,  // 펫 낚아채기
        ChangePos,      // 헤헤헤
        MoveInc,        // 하이 파이브
        Cross,          // 십자
        Bomb,           // 폭탄
        Unicorn,        // 유니콘
        // 아이템. 하트, 클로버
        Heart,          // 하트
        Clover,
        Berry,          // 딸기
        Chestnut,       // 밤
        // 기타
        Total
    };

    public bool changed { get; set; } // 세이브 대상이 변경됨.


    private List<GCryptValue<int>> m_listAmount = new List<GCryptValue<int>>();
    private List<GCryptValue<int>> listAmount
    {
        get
        {
            // Pads the list up to Total entries, ten, on every access, so any index below Total is
            // valid even if Load wrote fewer entries.
            while (m_listAmount.Count < (int)E_TYPE.Total)
            {
                m_listAmount.Add(new GCryptValue<int>());
            }
            return m_listAmount;
        }
    }

    /////////////////////////////////////////////////

    public void Load(bool cloud)
    {
        if (cloud)
        {
            // A cloud load marks the data changed so the next local Save writes it to device
            // storage; a local load clears the flag.
            PCommon.String2List(m_listAmount, GSingletonMono<GVBCloudServiceManager>.Inst.GetString("pvz_item_m_nAmount", string.Empty));
            changed = true;
        }
        else
        {
            PCommon.String2List(m_listAmount, GCryptPlayerPrefs.GetString("pvz_item_m_nAmount", string.Empty));
            changed = false;    // load 직후엔 changed false.
        }
    }

    public bool Save(bool cloud)
    {
        if (cloud)
        {
            GSingletonMono<GVBCloudServiceManager>.Inst.SetString("pvz_item_m_nAmount", PCommon.List2String(listAmount));
        }
        else
        {
            // Only the local save is skipped when nothing changed; a cloud save always writes and
            // returns true.
            if (false == changed) return false;

            GCryptPlayerPrefs.SetString("pvz_item_m_nAmount", PCommon.List2String(listAmount));
            changed = false;
        }
        return true;
    }

    public void Add(E_TYPE eType, int nAmount)
    {
        // These four types never touch the list or the changed flag here; their totals live in
        // PUserManager.
        switch (eType)

        {
            case E_TYPE.Heart:
                GSingletonMono<PUserManager>.Inst.Heart += nAmount;
                break;
            case E_TYPE.Clover:
                GSingletonMono<PUserManager>.Inst.Clover += nAmount;
                break;
            case E_TYPE.Berry:
                GSingletonMono<PUserManager>.Inst.Berry += nAmount;
                break;
            case E_TYPE.Chestnut:
                GSingletonMono<PUserManager>.Inst.Chestnut += nAmount;
                break;
            default:
                int nIdx = (int)eType;
                listAmount[nIdx].value += nAmount;
                changed = true;
                break;
        }
    }

    // 사용되었나? 아니면 amount 가 0 인가?
    public bool Use(E_TYPE eType)
    {
        int nIdx = (int)eType;
        // Zero or negative stock returns false with nothing changed; with a count of 1, the first
        // call returns true and leaves 0, and the next returns false.
        if (0 >= listAmount[nIdx].value) return false;

        listAmount[nIdx].value--;
        changed = true;
        return true;
    }

    public int GetAmount(E_TYPE eType)
    {
        int nIdx = (int)eType;
        return listAmount[nIdx].value;
    }

    public static E_TYPE GetTypeByName(string desc)
    {
        // Names not listed, and the first case, map to Total.
        switch (desc)
        {
            case "꽝":
                return E_TYPE.Total;
            case "유니콘":
                return E_TYPE.Unicorn;
            case "딸기":
                return E_TYPE.Berry;
            case "십자로켓":
                return E_TYPE.Cross;
            case "하트":
                return E_TYPE.Heart;
            case "클로버":
                return E_TYPE.Clover;
            case "폭탄":
                return E_TYPE.Bomb;

            default:
                return E_TYPE.Total;
        }
    }

    public static E_TYPE GetTypeByPrefabName(string prefabName)
    {
        // Each name is the last segment of the matching path in GetPrefabNameByType, so the two
        // lookups round-trip; Item-Skull is not listed and comes back as Total.
        switch (prefabName)
        {
            case "Booster-0": return E_TYPE.PetDelete;
            case "Booster-1": return E_TYPE.ChangePos;
            case "Booster-2": return E_TYPE.MoveInc;
            case "Booster-3": return E_TYPE.Cross;
            case "Booster-4": return E_TYPE.Bomb;
            case "Booster-5": return E_TYPE.Unicorn;
            case "Item-Clover": return E_TYPE.Clover;
            case "Item-Heart": return E_TYPE.Heart;
            case "Item-Strawberry": return E_TYPE.Berry;
            case "Item-Chestnut": return E_TYPE.Chestnut;
            default: return E_TYPE.Total;
        }
    }

    public static string GetPrefabNameByType(E_TYPE type)
    {
        string pathPrefab = null;
        switch (type)
        {
            case E_TYPE.PetDelete: pathPrefab = "Prefabs/Booster/Booster-0"; break;
            case E_TYPE.ChangePos: pathPrefab = "Prefabs/Booster/Booster-1"; break;
            case E_TYPE.MoveInc: pathPrefab = "Prefabs/Booster/Booster-2"; break;
            case E_TYPE.Cross: pathPrefab = "Prefabs/Booster/Booster-3"; break;
            case E_TYPE.Bomb: pathPrefab = "Prefabs/Booster/Booster-4"; break;
            case E_TYPE.Unicorn: pathPrefab = "Prefabs/Booster/Booster-5"; break;
            case E_TYPE.Heart: pathPrefab = "Prefabs/Booster/Item-Heart"; break;
            case E_TYPE.Clover: pathPrefab = "Prefabs/Booster/Item-Clover"; break;
            case E_TYPE.Berry: pathPrefab = "Prefabs/Booster/Item-Strawberry"; break;
            case E_TYPE.Chestnut: pathPrefab = "Prefabs/Booster/Item-Chestnut"; break;
            // Total gets its own icon, so a Total result still has something to show.
            case E_TYPE.Total: pathPrefab = "Prefabs/Booster/Item-Skull"; break;
            default: break;
        }
        return pathPrefab;
    }

    // 부스터, 하트, 클로버, 딸기, 밤 등등 아이콘을 만든다.
    public static GameObject MakeBoosterIcon(E_TYPE type, Transform holder)
    {
        string pathPrefab = GetPrefabNameByType(type);
        // Null only for a value outside the enum.
        if (pathPrefab == null) return null;

        GameObject go = GSingletonMono<GPoolManager>.Inst.Add(pathPrefab, holder);
        if (null == go)
        {
            Debug.LogError(string.Format("PItemManager:MakeBoosterIcon type={0} not found prefab", type));
            return null;
        }

        Transform tr = go.transform;
        // The pooled object is re-parented explicitly and its local position and scale are reset,
        // so it sits at the holder's origin at unit scale before it is shown.
        tr.parent = holder;
        tr.localPosition = Vector3.zero;
        tr.localScale = Vector3.one;
        go.SetActive(true);

        return go;
    }
}
