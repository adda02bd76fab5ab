using UnityEngine;

/// <summary>
/// Scene singleton kept across scene loads; Instance is set in Awake.
/// </summary>
public class SingletonMono<T> : MonoBase where T : SingletonMono<T>
{
    public static T Instance { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        Instance = (T)this;
        DontDestroyOnLoad(gameObject);
    }
}
