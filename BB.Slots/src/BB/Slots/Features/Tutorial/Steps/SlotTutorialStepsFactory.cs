/*
 * Supplies the slot tutorial's step list to the base factory, which is backed by a tutorial steps
 * repository. The list holds one composite step that shows four tooltips in order, indexed 0 to 3.
 * The first three tooltips are anchored to scene nodes looked up by id from the canvas's parent,
 * and the last is centred and named through SlotTutorialUtils.GetTooltipName.
 */
using BB.Features.Tutorial.Steps;
using BB.Slots.Features.Tutorial;

namespace BB.Slots.Features.Tutorial.Steps
{
	public class SlotTutorialStepsFactory : AbstractTutorialStepsFactory<ITutorialStepsContext>
	{
		public SlotTutorialStepsFactory(ITutorialStepsRepository repository)
			: base(repository)
		{
		}

		/// <summary>
		/// Steps are returned as delegates, so every invocation builds fresh step objects. Tooltips
		/// 0 and 1 use the same lookup, so both anchor to the slots_level node inside
		/// top_ui_container, while tooltip 2 anchors to experience_container.
		/// </summary>
		protected override System.Func<ITutorialStep<ITutorialStepsContext>>[] GetSteps()
		{
			// All four tooltips run as one composite under SlotTutorialId, and their inner ids are
			// None. Progress is therefore tracked once for the whole tour, not per tooltip.
			return new System.Func<ITutorialStep<ITutorialStepsContext>>[]
			{
				() => new CompositeStep<ITutorialStepsContext>(TutorialStepId.SlotTutorialStepId,
				                                               () => new ShowSlotTooltipStep(
					                                               TutorialStepId.None,
					                                               0,
					                                               canvas => canvas.Parent.FindById("top_ui_container")
					                                                               .FindById("slots_level")),
				                                               () => new ShowSlotTooltipStep(
					                                               TutorialStepId.None,
					                                               1,
					                                               canvas => canvas.Parent.FindById("top_ui_container")
					                                                               .FindById("slots_level")),
				                                               () => new ShowSlotTooltipStep(
					                                               TutorialStepId.None,
					                                               2,
					                                               canvas => canvas.Parent.FindById("experience_container")),
				                                               () => new ShowCenteredTooltipStep<ITutorialStepsContext>(
					                                               TutorialStepId.None,
					                                               3,
					                                               SlotTutorialUtils.GetTooltipName))
			};
		}
	}
}
