/*
 * Serializable enum of the two bloom blend modes, Screen as 0 and Add as 1.
 */
using System;

namespace UnityStandardAssets.ImageEffects
{
    [Serializable]
    public enum BloomScreenBlendMode
    {
        Screen = 0,
        Add = 1,
    }
}
