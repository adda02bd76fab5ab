using UnityEngine;

/// <summary>
/// Base of the game's behaviours: the engine messages as virtual methods, so views and singletons can override them.
/// </summary>
public abstract class MonoBase : MonoBehaviour
{
    protected virtual void Awake()
    {
    }

    protected virtual void OnEnable()
    {
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
    }

    protected virtual void LateUpdate()
    {
    }

    protected virtual void OnDisable()
    {
    }
}
