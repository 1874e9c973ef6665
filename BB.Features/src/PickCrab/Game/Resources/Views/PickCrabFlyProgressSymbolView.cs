/*
 * Wraps the flying progress-symbol node and a rewards component, both built from the same root
 * node.
 */
using BB.Assets;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using Monosyne.Actions;
using Monosyne.Assets;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using static BB.MonosyneExt.Utils.StateUtils;
using static BB.MonosyneExt.NodeExtensions;

namespace BB.Features.PickCrab.Game.Resources.Views {

	internal class PickCrabFlyProgressSymbolView : UiControl, IPickCrabFlyProgressSymbolView
	{
		private readonly IControlComponentHolder _animStates;

		public PickCrabFlyProgressSymbolView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			_animStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("progress_symbol_states");
			// The duration of the "anim" state is read once here, so callers can time other
			// actions against the flight without running it.
			FlyActionDurationMs = _animStates.FindStateDuration("anim");
			RewardsComponent = new RewardsComponent(rootNode);
		}

		public float FlyActionDurationMs { get; }

		public IRewardsComponent RewardsComponent { get; }

		/// <summary>
		/// Plays "anim" and then returns to "default", so the symbol is reset and ready after each
		/// flight.
		/// </summary>
		public AbstractAction GetFlyAction() => new Sequence(_animStates.ChangeStateAndWait("anim"), _animStates.ChangeStateAndWait("default"));
	}

}
