/// <summary>
/// Materials. The example's sound table pairs Wood with Metal.
/// </summary>
public enum SoundType
{
    Wood,
    Metal
}
