/*
 * Focuses a named dock button in the featured canvas behind a shade and shows a bingo map tooltip.
 * The button is found again by name both for the focus target and for every overlay position read.
 */
using System;
using BB.App.Tutorial.Common;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.Features.Tutorial.Views;
using Monosyne;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Tutorial.BingoMap.Regular.Steps
{
    public class FeaturedDockStep : ShadeButtonFocusStep<IMapTutorialStepsContext>
    {
        /// <summary>
        /// Kept because the overlay position delegate must find the button again on each
        /// evaluation.
        /// </summary>
        private readonly string _dockBtnName;

        public FeaturedDockStep(int tooltipId, string dockBtnName) :
            base(TutorialStepId.None,
                c => c.SharedScene.Parent.FindInCanvas("featured_canvas", dockBtnName),
                MapTutorialUtils.GetBingoMapTooltipName, true, new TooltipParams(tooltipId))
        {
            _dockBtnName = dockBtnName;
        }

        /// <summary>
        /// The optional tutorial's form: the step's own id, with the tooltip of its dock button
        /// (slots or seasonal).
        /// </summary>
        public FeaturedDockStep(TutorialStepId id, string dockBtnName) :
            base(id,
                c => c.SharedScene.Parent.FindInCanvas("featured_canvas", dockBtnName),
                MapTutorialUtils.GetBingoMapTooltipName, true,
                new TooltipParams(id == TutorialStepId.ClickSlots ? MapTutorialTooltipsIds.FoundSlotsHere : MapTutorialTooltipsIds.CheckSeasonalBingo))
        {
            _dockBtnName = dockBtnName;
        }

        protected override Func<Vector2D> GetOverlayPositionSource(int index, IMapTutorialStepsContext context)
        {
            // Returns a delegate instead of a fixed point, so the overlay follows the button if it
            // moves or is rebuilt.
            return () =>
            {
                var button =
                    context.SharedScene.Parent.FindInCanvas("featured_canvas", _dockBtnName);

                if (button == null)
                {
                    // When the button is missing, the origin is returned rather than null.
                    return Vector2D.Zero;
                }

                var worldPos = TutorialSceneUtils.GetWorldPosition(button);
                var width = button.TouchableArea.Width;
                // Shifts the button's world position right by half its touchable width and keeps
                // y. For example, a width of 120 at (300, 50) gives (360, 50).
                return worldPos + new Vector2D(width * 0.5f, 0);
            };
        }
    }
}
