using BB.Assets;

namespace BB.Features.Passport.Elements.Flags
{
    /// <summary>
    /// A country flag of the player's passport, made by IFlagViewFactory from the flag's id.
    /// </summary>
    public interface IFlagView : IContentView
    {
    }
}
