/*
 * Component whose Start and Update are empty, so it adds no behaviour.
 */
using DG.Tweening;
using UnityEngine;

public class Present : MonoBehaviour
{
	void Start()
	{
	}

	void Update()
	{
	}
}
