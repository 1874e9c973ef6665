namespace BB.Features.Composition.Infra
{
    /// <summary>
    /// Names of the container's lifetime scopes that registrations match.
    /// </summary>
    public static class LifetimeScopeNames
    {
        /// <summary>
        /// The scope that lives while the player is logged in.
        /// </summary>
        public const string Authenticated = "Authenticated";
    }
}
