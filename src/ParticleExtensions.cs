using UnityEngine;

/// <summary>
/// Class containing extension methods for scaling individual particle systems.
/// </summary>
public static class ParticleExtensions {

    /// <summary>
    /// Changes the size of the particle system instantly. This method is meant to be
    /// called as an extension method of a ParticleSystem object.
    /// </summary>
    /// <param name="particles">The particle system to be scaled</param>
    /// <param name="scale">Scaling factor to multiply the size by</param>
    /// <param name="includeChildren">Whether or not to scale any child particle systems as well</param>
    public static void Scale(this ParticleSystem particles, float scale, bool includeChildren = true) {
        // No ParticleScalerOptions are passed. To scale only some properties, call ParticleScaler
        // directly.
        ParticleScaler.Scale(particles, scale, includeChildren, null);
    }

    /// <summary>
    /// Transitions a particle system from its current scale to another scale over time.
    /// This method is meant to be called as an extension method of a ParticleSystem object.
    /// </summary>
    /// <param name="particles">The particle system to be scaled</param>
    /// <param name="scale">Scaling factor to multiply the size by</param>
    /// <param name="time">The duration of the scaling</param>
    /// <param name="includeChildren">Whether or not to scale any child particle systems as well</param>
    public static void Scale(this ParticleSystem particles, float scale, float time, bool includeChildren = true) {
        // The menus call this timed form with 0.5 s so the particles resize in step with their 0.5
        // s move and scale tweens.
        ParticleScaler.Scale(particles, scale, time, includeChildren, null);
    }

    /// <summary>
    /// Changes the size of the particle system based on the scale of the Transform.
    /// This method is meant to be called as an extension method of a ParticleSystem object.
    /// </summary>
    /// <param name="particles">The particle system to be scaled</param>
    /// <param name="scale">Scaling factor to multiply the size by</param>
    /// <param name="includeChildren">Whether or not to scale any child particle systems as well</param>
    public static void ScaleByTransform(this ParticleSystem particles, float scale, bool includeChildren = true) {
        // This form takes no options argument at all.
        ParticleScaler.ScaleByTransform(particles, scale, includeChildren);
    }

}
