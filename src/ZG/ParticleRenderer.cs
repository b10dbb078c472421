namespace ZG;

/// <summary>The settings of a legacy particle renderer, as the prefab gives them.</summary>
public class ParticleRenderer : Renderer
{
    public float cameraVelocityScale, lengthScale, velocityScale, maxParticleSize, uvAnimationCycles;
    public int particleRenderMode, uvAnimationXTile, uvAnimationYTile;

    internal override Component CloneComponent()
    {
        var copy = new ParticleRenderer
        {
            cameraVelocityScale = cameraVelocityScale, lengthScale = lengthScale, velocityScale = velocityScale,
            maxParticleSize = maxParticleSize, uvAnimationCycles = uvAnimationCycles,
            particleRenderMode = particleRenderMode, uvAnimationXTile = uvAnimationXTile, uvAnimationYTile = uvAnimationYTile,
        };
        CopyRendererState(copy);
        return copy;
    }
}
