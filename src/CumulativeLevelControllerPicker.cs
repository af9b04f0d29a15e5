public static class CumulativeLevelControllerPicker
{
    /// <summary>
    /// World ids as the scenes hold them.
    /// </summary>
    public enum Worlds
    {
        Office = 0,
        Lockers = 7,
        Mp = 8
    }
}
