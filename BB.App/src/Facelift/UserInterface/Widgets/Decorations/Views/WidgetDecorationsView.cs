/*
 * Wraps a loaded decoration scene. The constructor looks up two state-machine holders and a timer
 * text node by id, and the methods either switch those state machines or set the text. Show and
 * Hide move the ribbon state machine to "appear" or "disappear". ShowTimer moves the timer state
 * machine to "timer_on", and SetTimerText writes the countdown string.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.App.Facelift.UserInterface.Widgets.Decorations.Views
{
	public class WidgetDecorationsView : ContentView, IWidgetDecorationsView
	{
		private readonly IControlComponentHolder _decorationStates;
		private readonly IControlComponentHolder _timerStates;
		private readonly AbstractTextRendererNode _timerText;

		public WidgetDecorationsView
		(
			ContainerNode rootNode,
			IHierarchicContentManager contentManager
		)
			: base(rootNode, contentManager)
		{
			_decorationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("ribbon_stm");
			_timerStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("timer_stm");
			_timerText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("timer_text");
		}

		public void Show()
		{
			_decorationStates.ToState("appear");
		}

		public void Hide()
		{
			_decorationStates.ToState("disappear");
		}

		public void SetTimerText(string value)
		{
			_timerText.SetText(value);
		}

		public void ShowTimer()
		{
			_timerStates.ToState("timer_on");
		}
	}
}
