namespace ZG;

/// <summary>The settings of a legacy particle animator, as the prefab gives them.</summary>
public class ParticleAnimator : Component
{
    public bool doesAnimateColor, autodestruct;
    public float sizeGrow, damping;
    public Vector3 force, rndForce;
    public Color[] colorAnimation = System.Array.Empty<Color>();

    internal override Component CloneComponent() => new ParticleAnimator
    {
        doesAnimateColor = doesAnimateColor, autodestruct = autodestruct, sizeGrow = sizeGrow, damping = damping,
        force = force, rndForce = rndForce, colorAnimation = colorAnimation,
    };
}
