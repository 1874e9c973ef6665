/*
 * Wraps a character node and switches its "tier_states" component to a tier-specific state. The
 * component is looked up with verification once, in the constructor, and reused on every call.
 */
using BB.Assets;
using JetBrains.Annotations;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.ObstacleTrail.PreRoundProgress.Views
{
    internal class ObstacleTrailPreRoundMaximizedCharacterView : UiControl, IObstacleTrailPreRoundMaximizedCharacterView
    {
        [NotNull] private readonly IControlComponentHolder _elementStates;

        public ObstacleTrailPreRoundMaximizedCharacterView([NotNull] ContainerNode rootNode,
            [NotNull] IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _elementStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tier_states");
        }

        public void SetTierNumber(int number)
        {
            // Number 2 selects state "tier_2". No range check is made, so the number must match a
            // state that the content defines.
            _elementStates.ToState($"tier_{number}");
        }
    }
}
