namespace ZG;

/// <summary>The settings of a legacy particle emitter, as the prefab gives them.</summary>
public class ParticleEmitter : Component
{
    public bool emit;
    public float minSize, maxSize, minEnergy, maxEnergy, minEmission, maxEmission;
    public float emitterVelocityScale, angularVelocity, rndAngularVelocity, minEmitterRange;
    public bool rndRotation, oneShot, useWorldSpace, enabled;
    public Vector3 worldVelocity, localVelocity, rndVelocity, tangentVelocity, ellipsoid;

    internal override Component CloneComponent() => new ParticleEmitter
    {
        emit = emit, minSize = minSize, maxSize = maxSize, minEnergy = minEnergy, maxEnergy = maxEnergy,
        minEmission = minEmission, maxEmission = maxEmission, emitterVelocityScale = emitterVelocityScale,
        angularVelocity = angularVelocity, rndAngularVelocity = rndAngularVelocity, minEmitterRange = minEmitterRange,
        rndRotation = rndRotation, oneShot = oneShot, useWorldSpace = useWorldSpace, enabled = enabled,
        worldVelocity = worldVelocity, localVelocity = localVelocity, rndVelocity = rndVelocity,
        tangentVelocity = tangentVelocity, ellipsoid = ellipsoid,
    };
}
