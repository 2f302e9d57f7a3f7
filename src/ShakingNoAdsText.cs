/*
 * Caption that shakes in endless 5-second loops and is removed once no-ads is owned.
 */
using DG.Tweening;
using UnityEngine;

public class ShakingNoAdsText : MonoBehaviour
{

	void Start()
	{
		if(DataManager.Instance.IsNoAds)
		{
			Destroy(gameObject);
		}

		transform.DOShakePosition(5, 1f, 10, 90, false, true).SetLoops(-1);
	}
}
