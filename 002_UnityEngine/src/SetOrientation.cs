/*
 * Forces landscape-right and turns vSync off on Awake, then in Start allows auto-rotation between
 * the two landscape orientations only.
 */
using UnityEngine;

public class SetOrientation : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {
        Screen.orientation = ScreenOrientation.LandscapeRight;
        // With vSync off, Application.targetFrameRate takes effect.
        QualitySettings.vSyncCount = 0;
    }

    void Start()
    {
        Screen.orientation = ScreenOrientation.AutoRotation;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;

    }
}
