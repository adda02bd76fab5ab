/*
 * Two enums with explicit values: LensflareStyle34 runs from Ghosting 0 to Combined 2, and
 * TweakMode34 has Basic 0 and Complex 1.
 */
namespace UnityStandardAssets.ImageEffects
{
    public enum LensflareStyle34
    {
        Ghosting = 0,
        Anamorphic = 1,
        Combined = 2,
    }

    public enum TweakMode34
    {
        Basic = 0,
        Complex = 1,
    }
}
