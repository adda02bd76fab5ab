/*
 * Shows a loading screen while an Addressables scene replaces the current one. LoadSceneAsync
 * stores the progress range, the fade flags and the callbacks, optionally fades the panel in, then
 * despawns all pooled objects and starts the load. ShowProgress fills the bar each frame until the
 * load is done. LoadingOncompleted then awaits the caller's task, optionally fades out, and closes
 * the view and runs the end callback only when isClose was set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using DG.Tweening;
using System.Threading.Tasks;
using UnityEngine.Networking;
using UnityEngine.EventSystems;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.AddressableAssets;
using UnityEngine.SceneManagement;

public class UILoadingView : UIBase
{
    [UIItemAttribute("picSlider")]
	private Image picSlider;

    [UIItemAttribute("sliderLoad")]
    private Slider sliderLoad;


    AsyncOperationHandle<SceneInstance> loading;

    CanvasGroup canvasGroup;

    protected override void InitView()
    {
        base.InitView();

        canvasGroup = GetComponent<CanvasGroup>();
    }

    protected override void Open(params object[] values)
    {
        base.Open(values);

        // The panel starts fully transparent so the fade-in begins from nothing; without a
        // fade-in, LoadSceneAsync sets alpha to 1 directly.
        canvasGroup.alpha = 0;
    }

    bool isClose = true;

    Func<Task> onComplated;

    Action onEnd;
    /// <summary>
    /// 加载场景
    /// </summary>
    /// <param name="levelName"></param>
    public void LoadSceneAsync(string levelName, Func<Task> funcComplated, Action funcEnd, bool isFadeIn = true, bool isFadeOut = true, bool isClose = true, float numStart = 0, float numEnd = 1)
    {
        this.numStart = numStart;
        this.numEnd = numEnd;
        this.isClose = isClose;
        picSlider.fillAmount = 0;
       

       


        this.isFadeOut = isFadeOut;

        onComplated = funcComplated;

        onEnd = funcEnd;

        // Pooled objects are despawned before the single-mode load replaces the scene; the scene
        // activates when loaded, with load priority 100.
        Action action = delegate
        {
            //开始加载前，先将所有的池子回收
            PoolManager.DespawnAll();

            loading = Addressables.LoadSceneAsync(levelName, LoadSceneMode.Single, true, 100);
            StartCoroutine(ShowProgress());

        };

        if (isFadeIn)
        {
            var time = 1f;

            // The getter always returns 0, so the fade runs from 0 to 1 over one second whatever
            // the current alpha is.
            var _tweener = DOTween.To(delegate
            {
                return 0;
            }, delegate (float num)
            {
                canvasGroup.alpha = num;
            }, 1, time);

            _tweener.onComplete += delegate
            {
                action?.Invoke();
            };
        }
        else
        {
            canvasGroup.alpha = 1;
            action?.Invoke();
        }
    }

    /// <summary>
    /// 进度滑动块
    /// </summary>
    /// <returns></returns>
    IEnumerator ShowProgress()
    {
        sliderLoad.value = 0;
        WaitForEndOfFrame waitForEndOfFrame= new WaitForEndOfFrame();
        //slider开始读取进度条
        while (true)
        {
            //loading.PercentComplete异步操作返回的进度，这个进度值范围在0~1  
            //这个是slider进度条的范围也在0~1之间，这就可以将二者统一  
            //loading.PercentComplete是局部进度， value是整体进度  
            picSlider.fillAmount = numStart + loading.PercentComplete * (numEnd - numStart);

            // Completion needs both IsDone and full progress; LoadingOncompleted is called once,
            // and then the loop exits.
            if (loading.IsDone &&loading.PercentComplete >= 1)
            {
                LoadingOncompleted();
                break;
            }
            yield return waitForEndOfFrame;
        }
    }


    /// <summary>
    /// Share of the whole bar this load covers, set on each call to LoadSceneAsync.
    /// </summary>
    private float numStart;

    private float numEnd;

    private async void LoadingOncompleted()
    {
        if (onComplated != null)
        {
            // The caller's task finishes before any fade-out starts.
            await onComplated();
        }

        if (isFadeOut)
        {
            var time = 1f;

            var _tweener = DOTween.To(delegate
                      {
                          return 1;
                      }, delegate (float num)
                      {
                          canvasGroup.alpha = num;
                      }, 0, time);

            _tweener.onComplete += delegate
            {
                // With isClose false, the view stays open at alpha 0 after fading out and onEnd is
                // not called.
                if(isClose)
                {
                    Close(0);
                    onEnd?.Invoke();
                }
            };
        }
        else if (isClose)
        {
            Close(0);
            onEnd?.Invoke();
        }
    }


    private bool isFadeOut;
}
