/*
 * Caption that shakes in endless 5-second loops and is removed once a rating has been recorded.
 */
using DG.Tweening;
using UnityEngine;

public class ShakingRateUsText : MonoBehaviour
{
	void Start()
	{
		if(DataManager.Instance.IsRateUs)
		{
			Destroy(gameObject);
		}

		transform.DOShakePosition(5, 1f, 10, 90, false, true).SetLoops(-1);
	}

	private void Update()
	{
	}
}
