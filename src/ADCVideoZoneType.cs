using Prime31;
using System;
using UnityEngine;

/// <summary>
/// Enum of the ADC SDK video zone type setting.
/// </summary>
public enum ADCVideoZoneType
{
    /// <summary>
    /// First member, so it is the value of an unset zone type.
    /// </summary>
    None,
    Interstitial,
    V4VC,
}
