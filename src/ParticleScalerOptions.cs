using UnityEngine;

/// <summary>
/// Options to only scale certain properties of a ParticleSystem. This is useful for 
/// particle systems that are made up of other particle systems for some reason.
/// </summary>
public class ParticleScalerOptions {

    /// <summary>
    /// Whether or not to scale shape properties (both shape module and 'size' property)
    /// </summary>
    public bool shape = true;

    /// <summary>
    /// Whether or not to scale velocity properties (only velocity module)
    /// </summary>
    public bool velocity = true;

    /// <summary>
    /// Whether or not to scale clamped velocity properties (only limitVelocity module)
    /// </summary>
    public bool clampVelocity = true;

    /// <summary>
    /// Whether or not to scale force properties (only force module)
    /// </summary>
    public bool force = true;

}
