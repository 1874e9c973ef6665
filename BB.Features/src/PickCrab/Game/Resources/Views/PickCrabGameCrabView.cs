/*
 * Exposes the crab character's animations as actions that switch its "character" state holder and
 * wait for the state to finish, for callers to combine during show, hide and shuffle.
 */
using BB.Assets;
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

	internal class PickCrabGameCrabView : UiControl, IPickCrabGameCrabView
	{
		private readonly IControlComponentHolder _crabStates;

		public PickCrabGameCrabView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			_crabStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("character");
		}

		public AbstractAction GetShowRewardsAction() => _crabStates.ChangeStateAndWait("show_reward");

		public AbstractAction GetHideRewardsAction() => _crabStates.ChangeStateAndWait("hide_reward");

		public AbstractAction GetShuffleAction() => _crabStates.ChangeStateAndWait("shuffle");

		/// <summary>
		/// After the shell_idle state finishes, SetDefault runs as the next step in the sequence
		/// and returns the crab to "default", so a teaser leaves no state behind.
		/// </summary>
		public AbstractAction GetShowTeaserAction() => new Sequence(_crabStates.ChangeStateAndWait("shell_idle"), new FuncAction(SetDefault, true));

		/// <summary>
		/// Switches the state directly instead of returning an action, so it can also be called
		/// outside a sequence.
		/// </summary>
		public void SetDefault() => _crabStates.ToState("default");
	}

}
