/*
 * On start, copies iOSCouponStartDay from the SceneWorldMap object's PSceneWorldMap component,
 * then shows enterCoupon.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckCouponDate : MonoBehaviour {
	
	public GameObject enterCoupon;
    public string couponStartDay;

	void Start () {
        couponStartDay = GameObject.Find("SceneWorldMap").GetComponent<PSceneWorldMap>().iOSCouponStartDay;
        enterCoupon.SetActive(true);
	}
	
}
