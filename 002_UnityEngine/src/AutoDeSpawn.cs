using System.Collections;
using UnityEngine;

/// <summary>
/// Returns a pooled effect to the pool after its time.
/// </summary>
public class AutoDeSpawn : MonoBehaviour
{
    public float time = 1f;

    void OnEnable()
    {
        StartCoroutine(YieldDeSpawn());
    }

    IEnumerator YieldDeSpawn()
    {
        yield return new WaitForSeconds(time);
        PoolManager.Despawn(gameObject);
    }
}
