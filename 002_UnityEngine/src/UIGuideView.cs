/*
 * Shows one step of the new-user guide above the other UI: a talk bubble, plus a cut-out hole, a
 * finger and a shrinking aim over a target Image inside another view. RefreshUI is called for each
 * step with that step's data. It resets the highlight and, when the step names both a view and an
 * element, starts FindView, which polls each frame until the target exists and then fits the hole
 * to it. LateUpdate watches for the step's trigger, a mouse release or joystick movement, and
 * calls GuideManager.OnComplateStep. The view closes itself when the GuideManager reports the
 * guide complete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using DG.Tweening;
using UnityEngine.Networking;
using UnityEngine.EventSystems;
using Coffee.UIExtensions;


public class UIGuideView : UIBase
{

    /// <summary>
    /// Both fields bind to the same picTransition object: one component fits the hole to the
    /// target, the other supplies the hole's sprite.
    /// </summary>
    [UIItemAttribute("picTransition")]
    private Unmask unmask;
    [UIItemAttribute("picTransition")]
    private Image picUnmask;
    [UIItemAttribute("picTalk")]
    private Image picTalk;
    [UIItemAttribute("lblTalk")]
    private Text lblTalk;

    [UIItemAttribute("GroupFinger")]
    private Transform GroupFinger;

    [UIItemAttribute("GroupMask")]
    private UnmaskRaycastFilter _unmaskRaycastFilter;

    [UIItemAttribute("btnSkip")]
    private Button btnSkip;


    [UIItemAttribute("picAim")]
    private Image picAim;

    [UIItemAttribute("GroupGuide")]
    private Transform GroupGuide;

    [UIItemAttribute("picWing")]
    private RectTransform rectWing;

    private EventSystem _eventSystem;


    /// <summary>
    /// 重点镂空是否可点击
    /// </summary>
    private bool isVaildRaycast = false;

    /// <summary>
    /// Data of the current step; LateUpdate does nothing until the first RefreshUI sets it.
    /// </summary>
    protected NewUserGuideListDataItem _dataItem;

    /// <summary>
    /// Kept so the next step can stop a shrink that is still running.
    /// </summary>
    protected Tweener _tweenerAim;

    Coroutine coroBtn;

    private Canvas parentCanvas;

    private UIAdTriggerBoxView adView;


    protected override void InitView()
    {
        base.InitView();

        _eventSystem = EventSystem.current;

        // The marker Images are destroyed so the markers draw nothing; RefreshUI still reads their
        // positions to place the talk bubble.
        foreach (var point in listPoints)
        {
            Destroy(point.GetComponent<Image>());
        }
        GroupFinger.gameObject.SetActive(false);

        // Keeps isVaildRaycast equal to the filter's latest raycast result, which LateUpdate reads
        // for forced steps.
        _unmaskRaycastFilter.ActionOnRaycast += UnmaskRaycastFilterOnActionOnRaycast;

        SingletonMono<GameManager>.Instance.GuideManager.ActionOnComplateGuide += GuideManagerOnActionOnComplateGuide;

        GameTool.SetBtnFunc(btnSkip, OnBtnSkipClick);
    }

    private void OnBtnSkipClick()
    {
        SingletonMono<GameManager>.Instance.GuideManager.OnSkip();
    }

    protected override void Open(params object[] values)
    {
        base.Open(values);
        // Moves the view to the end of its parent's children so it draws above its sibling views.
        transform.SetAsLastSibling();
    }

    /// <summary>
    /// Time.time when the current step was shown; non-forced click steps ignore releases in the
    /// first second after it.
    /// </summary>
    private float tempTime;


    private void GuideManagerOnActionOnComplateGuide(int guideId)
    {
        Close(0f);
    }

    private void UnmaskRaycastFilterOnActionOnRaycast(bool isVaild)
    {
        isVaildRaycast = isVaild;
    }

    public async void RefreshUI(NewUserGuideListDataItem dataItem)
    {
        btnSkip.gameObject.SetActive(SingletonMono<GameManager>.Instance.GuideManager.GetCanSkip());

        tempTime = Time.time;
        _dataItem = dataItem;
        lblTalk.text = _dataItem.DataTemp.Text;

        // DataTemp.Position indexes listPoints, so it must lie in 0..Count-1 or the indexer
        // throws.
        picTalk.transform.position = listPoints[_dataItem.DataTemp.Position].position;
        // Toggling the bubble off and on runs OnEnable again on it and its children for each new
        // step.
        picTalk.gameObject.SetActive(false);
        picTalk.gameObject.SetActive(true);

        rectWing.sizeDelta = new Vector2(_dataItem.DataTemp.GuideWidth, _dataItem.DataTemp.GuideHigh);

        // Hides the previous step's hole, finger and aim; FindView turns them back on only once
        // the new target is found.
        unmask.gameObject.SetActive(false);
        GroupFinger.gameObject.SetActive(false);
        picUnmask.sprite = null;
        picAim.gameObject.SetActive(false);
        // Stops a shrink from the previous step that is still running, so it no longer drives
        // picAim's scale.
        if (_tweenerAim != null)
        {
            _tweenerAim.Kill();
        }

        // A step without both a view name and an element name shows only the talk bubble.
        if (!string.IsNullOrEmpty(_dataItem.DataTemp.SystemName) && !string.IsNullOrEmpty(_dataItem.DataTemp.UIName))
        {
            StartCoroutine(FindView());
        }

    }

    WaitForEndOfFrame _waitForEndOfFrame = new WaitForEndOfFrame();

    IEnumerator FindView()
    {
        UIBase view = null;
        // Polls once per frame until the UIManager has an instance of the named view; if the view
        // never appears, the coroutine keeps waiting.
        while (view == null)
        {
            view = SingleBase<UIManager>.getInstance.GetViewInstance(_dataItem.DataTemp.SystemName);

            yield return _waitForEndOfFrame;
        }

        if (view != null)
        {
            Image image = null;
            // A name with '/' is treated as a path under the view and looked up with
            // Transform.Find, retried every frame until it exists; a plain name goes through
            // GetChildElement once.
            if (_dataItem.DataTemp.UIName.Contains("/"))
            {
                Transform tran = null;
                while (tran == null)
                {
                    tran = view.transform.Find(_dataItem.DataTemp.UIName);
                    yield return _waitForEndOfFrame;
                }

                image = tran.GetComponent<Image>();
            }
            else
            {
                image = view.GetChildElement<Image>(_dataItem.DataTemp.UIName);
            }

            if (image != null)
            {
                // The hole fits the target's RectTransform and takes its sprite, so the cut-out
                // matches the target's size and shape.
                unmask.fitTarget = image.transform as RectTransform;
                picUnmask.sprite = image.sprite;
                unmask.gameObject.SetActive(true);
                GroupFinger.position = unmask.transform.position;
                GroupFinger.gameObject.SetActive(true);
                picAim.gameObject.SetActive(true);
                picAim.transform.position = unmask.transform.position;
                // The aim starts at five times its size, shrinks to normal over one second, then
                // hides itself.
                picAim.transform.localScale = Vector3.one * 5;
                _tweenerAim = picAim.transform.DOScale(Vector3.one, 1f);
                _tweenerAim.onComplete += delegate
                {
                    picAim.gameObject.SetActive(false);
                };
            }
            else
            {
                Debug.LogWarning("引导系统组件无法找到:" + _dataItem.DataTemp.UIName);
            }
        }
        else
        {
            Debug.LogWarning("引导系统界面无法找到:" + _dataItem.DataTemp.SystemName);
        }
    }

    protected override void LateUpdate()
    {
        base.LateUpdate();

        if (_dataItem != null)
        {
            // TriggerType is cast to GuideTriggerType; values other than these two cases never
            // complete a step here.
            switch ((GuideTriggerType)_dataItem.DataTemp.TriggerType)
            {
                case GuideTriggerType.Click:

                    // While the ad trigger box is open, releases are ignored, so taps on that box
                    // don't advance the guide.
                    adView = SingleBase<UIManager>.getInstance.GetView<UIAdTriggerBoxView>();

                    if (adView == null || !adView.gameObject.activeSelf)
                    {
                        if (Input.GetMouseButtonUp(0))
                        {
                            if (_dataItem.DataTemp.IsForce == 1)
                            {
                                // For forced steps, a release only advances the guide when the
                                // raycast filter reports the tap as inside the hole.
                                if (!isVaildRaycast)//没有盖在上面，执行下一步
                                {
                                    SingletonMono<GameManager>.Instance.GuideManager.OnComplateStep();
                                }
                            }
                            else
                            {
                                // For example, a step shown at Time.time 10.0 ignores a release at
                                // 10.6 and advances on a release at 11.0.
                                if (Time.time - tempTime >= 1)
                                {
                                    SingletonMono<GameManager>.Instance.GuideManager.OnComplateStep();
                                }
                            }
                        }
                    }

                    break;
                case GuideTriggerType.JoystikMove:

                    UIGamePlayView gamePlayView = SingleBase<UIManager>.getInstance.GetView<UIGamePlayView>();

                    // Any non-zero joystick direction completes the step, checked once per frame.
                    if (gamePlayView != null && gamePlayView.JoystickMove.Direction != Vector2.zero)
                    {
                        //摇杆有移动，执行下一步
                        SingletonMono<GameManager>.Instance.GuideManager.OnComplateStep();
                    }

                    break;
            }


            // While the aim animation runs, the finger and aim follow the hole every frame in case
            // the target moves; after the aim hides, the finger stays at its last position.
            if (unmask.gameObject.activeSelf && picAim.gameObject.activeSelf)
            {
                GroupFinger.position = unmask.transform.position;

                picAim.transform.position = unmask.transform.position;
            }
        }

    }


    /// <summary>
    /// Anchor transforms for the talk bubble, indexed by the step's Position.
    /// </summary>
    public List<Transform> listPoints = new List<Transform>();
}
