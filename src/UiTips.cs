/*
 * Shows one tip picked at random from _tipList at start; Random.Range's upper bound is exclusive,
 * so any entry can be chosen.
 */
using System.Collections.Generic;
using Language.Components;
using UnityEngine;
using UnityEngine.UI;

public class UiTips : MonoBehaviour
{
	[SerializeField]
	private StringLanguageSettings _textTip;

	[SerializeField]
	private List<string> _tipList;

	private void Start()
	{
		_textTip.SetIdString(_tipList[Random.Range(0, _tipList.Count)]);
	}

	private void Update()
	{
	}

	public void Close()
	{
		GuiManager.Instance.DestroyGui(base.gameObject);
	}
}
