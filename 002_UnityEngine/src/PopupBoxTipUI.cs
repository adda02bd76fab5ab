using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 文字弹出框
/// </summary>
public class PopupBoxTipUI : PopupBoxUIBase
{
    /// <summary>
    /// 延迟关闭的时间
    /// </summary>
    public float delayCloseTime = 0.75f;
    /// <summary>
    ///播放动画的时间
    /// </summary>
    public float animTime = 0.75f;
    private Text lblText;
    private Coroutine _coroutine;
    private Tweener _tweenerOpen;
    private Tweener _tweenerClose;

    protected override void InitView()
    {
        base.InitView();
        this.lblText = GetChildElement<Text>("lblText");
    }

    public void Open(string text)
    {
        this.Show(true);
        base.Open();
        // The tip grows from zero to full scale over animTime. Any earlier grow or shrink tween is
        // killed so two tweens don't fight over the scale, and a shrink does not close the new tip.
        this.transform.localScale = Vector3.zero;
        if (_tweenerOpen != null)
        {
            _tweenerOpen.Kill();
        }
        if (_tweenerClose != null)
        {
            _tweenerClose.Kill();
        }

        _tweenerOpen = DOTween.To(() => Vector3.zero, x => transform.localScale = x, Vector3.one, animTime);
        lblText.text = text;
        // The close timer restarts on each tip. With the defaults the shrink starts 0.75s after
        // Open and the view closes about 1.5s after Open.
        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);
        }

        _coroutine = StartCoroutine(Close());
    }

    private IEnumerator Close()
    {
        yield return new WaitForSeconds(delayCloseTime);
        if (_tweenerClose != null)
        {
            _tweenerClose.Kill();
        }

        _tweenerClose = DOTween.To(() => Vector3.one, x => transform.localScale = x, Vector3.zero, animTime);
        // The view is closed only after the shrink finishes.
        _tweenerClose.onComplete += () =>
        {
            UIManager.getInstance.Close<PopupBoxTipUI>();
        };
    }
}
