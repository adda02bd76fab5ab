using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Radar scan on the main camera: a wave that runs for scanTime, then calls back.
/// </summary>
public class ScanEffect : MonoBehaviour
{
    public float scanTime = 1f;

    public void StartScan(Action onComplete)
    {
        StartCoroutine(YieldScan(onComplete));
    }

    private IEnumerator YieldScan(Action onComplete)
    {
        yield return new WaitForSeconds(scanTime);
        onComplete?.Invoke();
    }
}
