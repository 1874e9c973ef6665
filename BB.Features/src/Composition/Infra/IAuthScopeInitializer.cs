namespace BB.Features.Composition.Infra
{
    /// <summary>
    /// Marks a class the authenticated scope creates when it starts (the scope controller takes
    /// every registration); what it does lives in its constructor and, if disposable, its Dispose.
    /// </summary>
    public interface IAuthScopeInitializer
    {
    }
}
