/*
 * Easing curve names: Linear comes first, then In, Out and InOut groups. Each group holds the same
 * ten curves in the same order, from Back to Sine, so InBack is 1, OutBack is 11 and InOutBack is
 * 21.
 */
namespace UnityEngine.UI.Extensions.EasingCore {

    public enum Ease
    {
		Linear,
        InBack,
        InBounce,
        InCirc,
        InCubic,
        InElastic,
        InExpo,
        InQuad,
        InQuart,
        InQuint,
        InSine,
        OutBack,
        OutBounce,
        OutCirc,
        OutCubic,
        OutElastic,
        OutExpo,
        OutQuad,
        OutQuart,
        OutQuint,
        OutSine,
        InOutBack,
        InOutBounce,
        InOutCirc,
        InOutCubic,
        InOutElastic,
        InOutExpo,
        InOutQuad,
        InOutQuart,
        InOutQuint,
        InOutSine,
    }
}
