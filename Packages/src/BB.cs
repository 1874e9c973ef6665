namespace Packages
{
    /// <summary>
    /// The game's own package, which content-socket attributes name as nameof(Packages.BB).
    /// </summary>
    public static class BB
    {
    }
}
