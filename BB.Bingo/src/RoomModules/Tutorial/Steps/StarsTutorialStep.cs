/*
 * Shows a clickable focus tooltip positioned at a placeholder inside a given content view instead
 * of a default position. The lookup runs from the view's content to the "stars_ph" container and
 * then to the "bingo_city_tutorial_1_ph" control, and the tooltip uses that control's world
 * position.
 */
using System;
using BB.Assets;
using BB.Bingo.RoomBasis.Header;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Tutorial.Steps
{
    internal class StarsTutorialStep : ClickableTooltipFocusStep<IBingoRoomTutorialStepContext>
    {
        private readonly IContentView _containerNode;

        public StarsTutorialStep(TutorialStepId id, Func<int, string> tooltipNameFactory, TooltipParams tooltipParameters, IContentView containerNode) : base(id, tooltipNameFactory, tooltipParameters)
        {
            _containerNode = containerNode;
        }

        protected override Func<Vector2D> GetCustomPositionSource(IBingoRoomTutorialStepContext context)
        {
            // The lambda walks the node tree again on each call, so the position follows the
            // current layout; each VerifyElementNotNull names the lookup it checks.
            return () =>
                _containerNode
                    .VerifyElementNotNull(nameof(_containerNode.View))
                    .Content
                    .VerifyElementNotNull($"{nameof(_containerNode.View.Content)}:{_containerNode.Content?.Id}")
                    .FindById<ContainerNode>("stars_ph")
                    .VerifyElementNotNull("stars_ph")
                    .FindById<ControlNode>("bingo_city_tutorial_1_ph")
                    .VerifyElementNotNull("bingo_city_tutorial_1_ph")
                    .TransformModel.WorldTransform.Position;
        }
    }
}
