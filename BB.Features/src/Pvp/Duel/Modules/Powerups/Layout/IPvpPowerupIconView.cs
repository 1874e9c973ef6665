/*
 * Powerup icon view: a settable index, an animation node, a price, active and inactive states, a
 * cooldown given as time left and full length, and awaitable use and show.
 */
namespace BB.Features.Pvp.Duel.Modules.Powerups.Layout
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    using BB.Assets;

    using Monosyne.Scene.V3;

    internal interface IPvpPowerupIconView : IContentView
    {
        int Index { get; set; }
        
        AbstractNode AnimationNode { get; }

        void SetPrice(int price);

        Task MakeActiveAsync();

        void MakeInactive();

        void SetCooldown(TimeSpan cooldownLeft, TimeSpan cooldown);

        Task UseAsync(CancellationToken token);

        Task ShowAsync();
    }
}
