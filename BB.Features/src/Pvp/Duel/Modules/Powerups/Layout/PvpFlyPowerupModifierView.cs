/*
 * Wraps a modifier view's states for the powerup fly animation. The length of its fly_delay state
 * is read once at construction. Fly and land steps are built as actions that switch the modifier
 * states and wait for the new state to finish.
 */
using BB.Features.Pvp.Duel.Modules.Cards.Views;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Layout
{
    internal class PvpFlyPowerupModifierView : PvpModifierView, IPvpFlyPowerupModifierView
    {
        public PvpFlyPowerupModifierView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            FlyDelayDurationMs = StateUtils.FindStateDuration(ModifierStates, "fly_delay");
        }
        
        public float FlyDelayDurationMs { get; }

        public AbstractIntervalAction GetFlyAction()
        {
            return StateUtils.ChangeStateAndWait(ModifierStates, "fly_daub");
        }
        
        public AbstractAction GetLandAction()
        {
            return StateUtils.ChangeStateAndWait(ModifierStates, "land_daub");
        }
    }
}
