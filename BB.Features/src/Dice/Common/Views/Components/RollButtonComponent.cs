/*
 * Extends the base button with a rolls counter and a push-arrow hint, all found under one
 * component root. The counter text is always replaced, and the blink state is triggered only when
 * asked. The arrow is switched between its "wait" and "default" states.
 */
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Dice.Common.Views.Components
{
	internal class RollButtonComponent : ButtonComponent, IRollButtonComponent
	{

		private readonly AbstractTextRendererNode _dicesCountText;
		private readonly IControlComponentHolder _counterStates;
		private readonly IControlComponentHolder _pushArrowStates;

		public RollButtonComponent(AbstractNode componentRootNode) : base(componentRootNode.FindById<AbstractButtonNode>("roll_btn"))
		{
			_counterStates = componentRootNode.FindById<IControlComponentHolder>("roll_btn_counter_states");
			_dicesCountText = componentRootNode.FindById<AbstractTextRendererNode>("value_txt");
            _pushArrowStates = componentRootNode.FindById<IControlComponentHolder>("push_arrow");
        }

        public void SetRollsCount(string rollsCountString, bool withBlink)
		{
			_dicesCountText.SetText(rollsCountString);
			// When withBlink is false the counter state is left as it was, so a previous "change"
			// state is not cleared here.
			if (withBlink)
				_counterStates.ToState("change");
		}

        public void ShowPushArrow()
        {
            _pushArrowStates.ToState("wait");
        }

        public void HidePushArrow()
        {
            _pushArrowStates.ToState("default");
        }
    }
}
