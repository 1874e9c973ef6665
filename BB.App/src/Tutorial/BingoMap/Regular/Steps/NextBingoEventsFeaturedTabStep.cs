/*
 * Focuses the events dock button with tooltip 8 and switches the tooltip's text container to its
 * "bonus" state.
 */
using BB.App.Tutorial.Common;
using BB.Assets;
using BB.Features.Tutorial.Views;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.App.Tutorial.BingoMap.Regular.Steps
{
    public class NextBingoEventsFeaturedTabStep : FeaturedDockStep
    {
        public NextBingoEventsFeaturedTabStep() :
            base(8, "button_events")
        {
        }

        protected override (ITutorialTooltip, System.IDisposable) CreateAndAddTooltip(int index, System.Func<Vector2D> positionSource, IMapTutorialStepsContext context)
        {
            // The base method builds and adds the tooltip first; only then is its content changed.
            // The returned tuple is passed back untouched.
            var tupleData = base.CreateAndAddTooltip(index, positionSource, context);
            var contentView = tupleData.Item1.Content;
            
            var cont = contentView.FindById<IControlComponentHolder>("text_cont");
            
            cont.ToState("bonus");

            return tupleData;
        }
    }
}
