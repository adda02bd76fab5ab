/*
 * Floats a text label along one of three paths. Play sets the text, restarts every
 * DOTweenAnimation on the object, then starts a delayed local-path tween from the current
 * position: index 0 rises straight up, while 1 and 2 arc up to the left or right before falling,
 * their three control points turned into a smooth curve by DrawCurve. End heights come from the UI
 * root and label heights; any other index only sets the text and restarts the animations.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class lblTextTweenTool : MonoBehaviour
{
    DOTweenAnimation[] tween;
    Text lblText;

    [Header("属性")]
    public AnimationCurve AnimationCurve_0;
    public float Duration_0 = 1f;
    public float delay_0 = 3f;
    public float MoveUp_1 = 200f;

    [Header("减血")]
    public AnimationCurve AnimationCurve_1;
    public float Duration_1 = 1f;
    public float xOff_1 = 100f;
    public float delay_1 = 3f;

    [Header("加血")]
    public AnimationCurve AnimationCurve_2;
    public float MoveUp_2 = 200f;
    public float Duration_2 = 1f;
    public float xOff_2 = 100f;
    public float delay_2 = 3f;


    public int SEGMENT_COUNT = 20;

    private Vector3 startPos;
    private float screenHeight;
    void Awake()
    {
        tween = transform.GetComponents<DOTweenAnimation>();
        lblText = transform.GetComponent<Text>();
        startPos = transform.localPosition;
        screenHeight = SingleBase<UIManager>.getInstance.UIRoot.rect.size.y;
    }

    void OnEnable()
    {
    }

    public void Play(string text, int index = 0)
    {
        lblText.text = text;
        for (int i = 0; i < tween.Length; i++)
        {
            tween[i].DORestart();
        }

        Vector3 targetStart = transform.localPosition;
        Vector3[] path = null;
        switch (index)
        {
            case 0:
                float height = lblText.rectTransform.rect.size.y;
                // e.g. a 1080-high root and a 40-high label end at y 580.
                float targetEnd = (screenHeight * 0.5f + height);
                path = new Vector3[] { targetStart, new Vector3(targetStart.x, targetEnd, 0) };
                // The delay holds only this path tween, e.g. with defaults the label waits 3
                // seconds, then moves for 1.
                transform.DOLocalPath(path, Duration_0).SetEase(AnimationCurve_0).SetDelay(delay_0);
                break;
            case 1:
                height = lblText.rectTransform.rect.size.y;
                // With the same sizes this ends at y -580.
                float targertEnd2 = -screenHeight * 0.5f - height;

                path = new Vector3[] {
                    targetStart,
                    new Vector3(targetStart.x-xOff_1,targetStart.y+MoveUp_1,0),
                    new Vector3(targetStart.x-xOff_1,targertEnd2,0)
                    };

                // The three points become SEGMENT_COUNT + 1 curve samples; the path starts and
                // ends on the outer points but only bends toward the middle one.
                path = DrawCurve(path);
                transform.DOLocalPath(path, Duration_1).SetEase(AnimationCurve_1).SetDelay(delay_1);
                break;
            case 2:
                height = lblText.rectTransform.rect.size.y;
                float targertEnd3 = -screenHeight * 0.5f - height;

                path = new Vector3[]
                {
                        targetStart,
                        new Vector3(targetStart.x+xOff_2,targetStart.y+MoveUp_2,0),
                        new Vector3(targetStart.x+xOff_2,targertEnd3,0)
                };

                path = DrawCurve(path);
                transform.DOLocalPath(path, Duration_2).SetEase(AnimationCurve_2).SetDelay(delay_2);
                break;
        }

    }

    private Vector3[] DrawCurve(Vector3[] array)
    {
        System.Collections.Generic.List<Vector3> list = new System.Collections.Generic.List<Vector3>();
        // Samples t = i / SEGMENT_COUNT for i from 0 to SEGMENT_COUNT inclusive, 21 points with
        // the default 20.
        for (int i = 0; i <= SEGMENT_COUNT; i++)
        {
            Vector3[] vs = GetLerpPoint(array, i, SEGMENT_COUNT);
            list.Add(vs[0]);
        }
        return list.ToArray();
    }

    private Vector3[] GetLerpPoint(Vector3[] array, int pointNumber, float maxNumber)
    {
        // Bézier evaluation by repeated lerp: each pass blends neighbours at t = pointNumber /
        // maxNumber and drops one point until one remains; for three points at t 0.5 the result is
        // 0.25 P0 + 0.5 P1 + 0.25 P2. maxNumber is a float, so the division keeps its fraction.
        if (array.Length == 1)
        {
            return array;
        }
        else
        {
            Vector3[] vectors = new Vector3[array.Length - 1];

            for (int i = 0; i < vectors.Length; i++)
            {
                vectors[i] = Vector3.Lerp(array[i], array[i + 1], pointNumber / maxNumber);
            }
            return GetLerpPoint(vectors, pointNumber, maxNumber);
        }
    }
}
