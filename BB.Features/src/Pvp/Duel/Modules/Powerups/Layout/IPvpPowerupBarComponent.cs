/*
 * Powerup bar layout with a frame pulse and a content node. It is set up with a maximum and a
 * current value, updated with a round value and a value, given a current value directly, or
 * animated toward a value supplied by a function.
 */
namespace BB.Features.Pvp.Duel.Modules.Powerups.Layout
{
    using System;
    using System.Threading.Tasks;

    using BB.Features.Pvp.Duel.Layout;

    using Monosyne;
    using Monosyne.Scene.V3;

    internal interface IPvpPowerupBarComponent : IPvpDuelComponent
    {
        IFramePulse FramePulse { get; }

        AbstractNode Content { get; }

        void UpdateValue(int roundValue, float value);

        void Setup(int maxValue, float currentValue);

        void SetCurrentValue(float currentValue);

        Task AnimateToCurrentValueAsync(Func<float> getCurrentValueFunc);
    }
}
