/*
 * Start screen that keeps its parent object alive across scene loads and starts loading the Start
 * scene when its button is pressed. Opening it closes it at once and calls
 * GameManager.FirstInGame.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

public class UIStartVoew : UIBase
{
    [UIItem("btnStart")]
    private Button btnStart;

    private bool isFirsf = true;

    public UILoadingView loadingView;

    /// <summary>
    /// The first instance marks its parent DontDestroyOnLoad; a later instance destroys the
    /// previous one's parent after 0.5 seconds and takes its place.
    /// </summary>
    private static UIStartVoew firstIns;
    protected override void InitView()
    {
        if (firstIns == null)
        {
            firstIns = this;
            DontDestroyOnLoad(transform.parent.gameObject);
        }
        else
        {
            Destroy(firstIns.transform.parent.gameObject, 0.5f);
        }

        isFirsf = true;
        firstIns = this;
        base.InitView();
        GameTool.SetBtnFunc(btnStart, OnBtnStartClick);
    }

    protected override void Open(params object[] values)
    {
        base.Open(values);
        Close(0f);
        GameManager.Instance.FirstInGame();
    }

    private async void OnBtnStartClick()
    {
        // isFirsf stops repeated clicks from starting the load more than once; InitView sets it
        // back to true.
        if (!isFirsf)
        {
            return;
        }

        isFirsf = false;
        loadingView.Show(true);
        loadingView.LoadSceneAsync("Start", async () =>
        {
            
        },null,true,false);
    }
}
