namespace BB.Features.Shared.Common
{
    /// <summary>
    /// Marks an entity kept whole by a repository and the aggregate cache.
    /// </summary>
    public interface IAggregateRoot
    {
    }
}
