/*
 * A trail segment in the maximized view that switches its "tier_states" component to a tier state
 * and can host a character view.
 */
using BB.Assets;
using JetBrains.Annotations;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.ObstacleTrail.PreRoundProgress.Views
{
    internal class ObstacleTrailPreRoundMaximizedTrailElementView : UiControl,
        IObstacleTrailPreRoundMaximizedTrailElementView
    {
        [NotNull] private readonly IControlComponentHolder _elementStates;

        public ObstacleTrailPreRoundMaximizedTrailElementView([NotNull] ContainerNode rootNode,
            [NotNull] IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _elementStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tier_states");
        }

        public void SetTierNumber(int number)
        {
            // Number 1 selects state "tier_1"; no range check is made here.
            _elementStates.ToState($"tier_{number}");
        }

        public void SetCharacter(IObstacleTrailPreRoundMaximizedCharacterView characterView)
        {
            // Unlike the obstacle view, this placeholder is optional. The lookup is unverified and
            // repeats on every call, and an element without "character_ph" just skips the
            // character.
            var characterPlaceholder = _rootNode.FindById<ContainerNode>("character_ph");

            if (characterPlaceholder != null)
            {
                characterPlaceholder.AddChild(characterView);
            }
        }
    }
}
