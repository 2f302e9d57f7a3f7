/*
 * Singleton label that shows the saved gold total, refreshed on Start and on each UpdateAmount
 * call; Punch briefly enlarges the icon.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class GoldCoinsDisplayer : MonoBehaviour
{
	public static GoldCoinsDisplayer Instance;

	[SerializeField]
	private TextMesh _textMesh;
	[SerializeField]
	private GameObject _icon;

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
		else
		{
			Destroy(gameObject);
		}
	}

	private void Start()
	{
		UpdateAmount();
	}
	private void Update()
	{
	}

	public void UpdateAmount()
	{
		// The n0 format adds group separators and drops decimals, so 12345 shows as 12,345 in an
		// English culture.
		_textMesh.text = String.Format("{0:n0}", DataManager.Instance.GoldCoins);
	}

	public void Punch()
	{
		_icon.transform.DOScale(1.5f, 0.1f).SetLoops(2, LoopType.Yoyo);
	}
}
