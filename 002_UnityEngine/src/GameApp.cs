using UnityEngine;

/// <summary>
/// Boot object: hands the UI root and the UI camera to the UIManager.
/// </summary>
public class GameApp : SingletonMono<GameApp>
{
    public RectTransform UIRoot;
    public Camera UICamera;

    protected override void Awake()
    {
        base.Awake();
        UIManager.getInstance.SetUIRoot(UIRoot);
        UIManager.getInstance.SetUICamera(UICamera);
    }
}
