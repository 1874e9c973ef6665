namespace BB.App.Composition
{
    /// <summary>
    /// Tags of the container's lifetime scopes: "Authenticated" is the scope RootController opens after login.
    /// </summary>
    public static class Scopes
    {
        public const string Authenticated = "Authenticated";
    }
}
