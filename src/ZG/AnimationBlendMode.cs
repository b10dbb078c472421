namespace ZG
{
    /// <summary>How a state combines with the layers below it.</summary>
    public enum AnimationBlendMode
    {
        Blend = 0,
        Additive = 1
    }
}
