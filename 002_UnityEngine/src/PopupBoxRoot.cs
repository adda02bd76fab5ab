/*
 * Root view for popups: it caches its own Canvas, and on each open it sorts independently, renders
 * through the UI camera and moves last among its siblings so it draws on top.
 */
using UnityEngine;

/// <summary>
/// 弹出框根节点
/// </summary>
public class PopupBoxRoot : UIBase
{

    private Canvas canvas;

    protected override void InitView()
    {
        base.InitView();
        canvas = transform.GetComponent<Canvas>();
    }

    protected override void Open(params object[] values)
    {
        base.Open(values);
        canvas.overrideSorting = true;
        canvas.worldCamera = UIManager.getInstance.UiCamera;
        transform.SetAsLastSibling();
    }
}
