/*
 * Economy change animation view with an awaitable show and attachable glow and coins effect
 * controls. It raises GlowAnimationPlayed for the glow animation.
 */
namespace BB.Features.EconomyChange
{
    using BB.Assets;
    using System;
    using System.Threading.Tasks;

    internal interface IEconomyChangeAnimationComponent : IContentView
    {
        event Action GlowAnimationPlayed;

        Task ShowAsync();

        void AddGlowEffect(UiControl effects);

        void AddCoinsEffect(UiControl effects);
    }
}
