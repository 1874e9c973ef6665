/*
 * Holds one content view of a class type, read through View and replaced through SetView.
 */
namespace BB.Features.Pvp.Duel.Layout
{
    using BB.Assets;

    internal interface IPvpDuelViewHolder<TView> where TView : class, IContentView
    {
        TView View { get; }

        void SetView(TView view);
    }
}
