namespace ZG;

/// <summary>Base of the texture assets.</summary>
public class Texture : Object
{
}
