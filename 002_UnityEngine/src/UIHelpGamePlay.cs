/*
 * Gameplay help panel: opening it moves it above its sibling views, and its close button closes it
 * at once with a zero close time.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using DG.Tweening;
using UnityEngine.Networking;
using UnityEngine.EventSystems;


public class UIHelpGamePlay : UIBase
{


	[UIItemAttribute("btnCloseHelp")]
	private Button btnCloseHelp;
	protected override void InitView()
	{
		base.InitView();

		GameTool.SetBtnFunc(btnCloseHelp, OnBtnCloseHelpClick);
	}



	protected override void Open(params object[] values)
	{
		base.Open(values);

		transform.SetAsLastSibling();

	}

	private void OnBtnCloseHelpClick()
	{
		Close(0);
	}
}
