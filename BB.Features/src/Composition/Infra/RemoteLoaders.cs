namespace BB.Features.Composition.Infra
{
    /// <summary>
    /// Keys under which the infrastructure registers its remote resource loaders.
    /// </summary>
    public static class RemoteLoaders
    {
        public const string SafeRemoteResourceLoader = "SafeRemoteResourceLoader";
    }
}
