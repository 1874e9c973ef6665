/*
 * Wraps the quests button and its counter: clicks re-raise Clicked, a state-machine holder
 * switches the counter between "quests_count" (shown) and "default" (hidden), and a text node
 * carries the count.
 */
using System;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Facelift.UserInterface.Widgets.Views
{
	internal class QuestsWidgetComponent : IQuestsWidgetComponent
	{
		public event Action Clicked = delegate
		{
		};

		private readonly IControlComponentHolder _counterStates;

		private readonly AbstractTextRendererNode _counterText;

		public QuestsWidgetComponent(AbstractNode root)
		{
			root.FindByIdAndVerify<AbstractButtonNode>("quests_btn").Clicked += delegate
			{
				Clicked();
			};
			_counterStates = root.FindByIdAndVerify<IControlComponentHolder>("quest_type_stm");
			_counterText = root.FindByIdAndVerify<AbstractTextRendererNode>("count_text");
		}

		public void ShowCounter()
		{
			StateUtils.ToState(_counterStates, "quests_count");
		}

		public void HideCounter()
		{
			StateUtils.ToState(_counterStates, "default");
		}

		/// <summary>
		/// Only writes the text; the counter stays in whatever state ShowCounter or HideCounter
		/// last set.
		/// </summary>
		public void SetCounterValue(string value)
		{
			_counterText.SetText(value);
		}
	}
}
