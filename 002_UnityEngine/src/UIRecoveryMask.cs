/*
 * Fades a full-screen black image in over 1.5 seconds when opened; RecoveryMaskComplete fades it
 * back to clear over 1.5 seconds and closes the view once that tween ends.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIRecoveryMask : UIBase
{
    [UIItem("picRecoveryMask")] private Image picRecoveryMask;

    protected override void Open(params object[] values)
    {
        base.Open(values);
        PlayerOnActionOnDieEvent();
    }

    private void PlayerOnActionOnDieEvent()
    {
        picRecoveryMask.color = new Color(0, 0, 0, 0); //恢复透明
        picRecoveryMask.DOColor(new Color(0, 0, 0, 1), 1.5f);
    }

    public void RecoveryMaskComplete()
    {
        picRecoveryMask.DOColor(new Color(0, 0, 0, 0), 1.5f).OnComplete(() =>
        {
            UIManager.getInstance.Close<UIRecoveryMask>();
        });
    }
}
