namespace BB.Features.Composition.Infra
{
    /// <summary>
    /// Marks a class the root scope creates when the game initializes (the initialize controller
    /// takes every registration); what it does lives in its constructor and, if disposable, its
    /// Dispose.
    /// </summary>
    public interface IRootScopeInitializer
    {
    }
}
