/*
 * Two enums: BloomScreenBlendMode with Screen 0 and Add 1, and HDRBloomMode with Auto, On and Off.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public enum BloomScreenBlendMode
    {
        Screen = 0,
        Add = 1,
    }

    public enum HDRBloomMode
    {
        Auto,
        On,
        Off,
    }
}
