namespace BB.Features.Resources
{
    /// <summary>
    /// Creates a resource the caller can do without: a failure gives a cancelled result instead of
    /// an error.
    /// </summary>
    public interface ICreateOptionalResourceCommand : ICreateResourceCommand
    {
    }
}
