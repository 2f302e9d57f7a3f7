/*
 * Shakes its object's position in a 1.5-second loop that repeats forever.
 */
using DG.Tweening;
using UnityEngine;

public class ExtraLightText : MonoBehaviour
{
	void Start()
	{
		transform.DOShakePosition(1.5f, 1f, 10, 90, false, true).SetLoops(-1);
	}
}
