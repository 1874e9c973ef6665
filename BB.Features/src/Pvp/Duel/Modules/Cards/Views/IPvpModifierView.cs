/*
 * A square modifier view that can start its appear animation.
 */
namespace BB.Features.Pvp.Duel.Modules.Cards.Views
{
    using BB.Assets;

    internal interface IPvpModifierView : IContentView
    {
        void StartAppearAnimation();
    }
}
