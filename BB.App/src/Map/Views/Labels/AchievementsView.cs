/*
 * Drives the map's achievements label. It shows a collected/total counter, switches a magnifying
 * glass node between tier looks and hosts a remotely loaded decoration. Each visual change is a
 * named event sent to a node's state machine. The nodes are looked up by id in
 * InitializeComponents, which must have run before the constructor body uses the decoration
 * placeholder. SetCollected, SetTier and SetDecoration each touch different nodes and can be
 * called in any order.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.City.Models;
using BB.Features.Decoration;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.Components;
using PackageAttributes;

namespace BB.App.Map.Views.Labels
{
    [SceneResourceAttribute("builtin/hud/map", "achievements.object")]
    public class AchievementsView : UiControl, IAchievementsView
    {
        public string Placeholder => "achievements_placeholder";

        /// <summary>
        /// Child node that shows the decoration; it is created once in the constructor and
        /// afterwards only its Path changes.
        /// </summary>
        private readonly RemoteResourceNode<RemoteResourceContentView> _decorationRemoteNode;
		
		private ControlNode _achievements;
		private ControlNode _magnifying_glass;
		private BitmapTextNode _status_txt;
		private ContainerNode _decoration_placeholder;

		/// <summary>
		/// _decoration_placeholder is assigned only in InitializeComponents, so this body depends
		/// on the base constructor having already run it.
		/// </summary>
		public AchievementsView(ContainerNode rootNode, IHierarchicContentManager contentManager, IRemoteResourceLoader remoteResourceLoader) : base(rootNode, contentManager) {
			_decorationRemoteNode = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader, true);
			_decoration_placeholder.AddChild(_decorationRemoteNode);
		}

		/// <summary>
		/// Equal amounts switch to the complete state and return before the text is written, so the
		/// label keeps its last counter. For example 5 of 5 completes, while 3 of 5 goes to default
		/// and shows "3/5". 0 of 0 also counts as complete.
		/// </summary>
		public void SetCollected(int collectedAmount, int totalAmount) {
            if (collectedAmount == totalAmount) {
                Achievements_Complete();
                return;
            }

            Achievements_Default();
			_status_txt.SetText($"{collectedAmount}/{totalAmount}");
		}

		public void SetTier(CityTier tier) {
			// Tiers other than the three listed send no event, so the glass keeps its previous
			// state.
			switch (tier) {
				case CityTier.Bronze: {
					Magnifying_glass_Bronze();
					break;
				}
				case CityTier.Silver: {
					Magnifying_glass_Silver();
					break;
				}
				case CityTier.Gold: {
					Magnifying_glass_Gold();
					break;
				}
			}
		}
		
		public void SetDecoration(string path)
		{
			_decorationRemoteNode.Path = path;
		}

		#region StateMachines
		private void Achievements_Default() {
			_achievements.StateMachine.SendEvent("default");
		}

		private Task Achievements_Default_Async() {
			return SendEventAsync(_achievements, "default");
		}

		private void Achievements_Complete() {
			_achievements.StateMachine.SendEvent("complete");
		}

		private Task Achievements_Complete_Async() {
			return SendEventAsync(_achievements, "complete");
		}

		private void Magnifying_glass_General() {
			_magnifying_glass.StateMachine.SendEvent("general");
		}

		private Task Magnifying_glass_General_Async() {
			return SendEventAsync(_magnifying_glass, "general");
		}

		private void Magnifying_glass_Bronze() {
			_magnifying_glass.StateMachine.SendEvent("bronze");
		}

		private Task Magnifying_glass_Bronze_Async() {
			return SendEventAsync(_magnifying_glass, "bronze");
		}

		private void Magnifying_glass_Silver() {
			_magnifying_glass.StateMachine.SendEvent("silver");
		}

		private Task Magnifying_glass_Silver_Async() {
			return SendEventAsync(_magnifying_glass, "silver");
		}

		private void Magnifying_glass_Gold() {
			_magnifying_glass.StateMachine.SendEvent("gold");
		}

		private Task Magnifying_glass_Gold_Async() {
			return SendEventAsync(_magnifying_glass, "gold");
		}
		#endregion

		/// <summary>
		/// All nodes except _achievements are searched inside _achievements, so it must be found
		/// first and the scene resource must nest them there.
		/// </summary>
		protected override void InitializeComponents() {
			_achievements = _rootNode.FindById<ControlNode>("achievements");
			_magnifying_glass = _achievements.FindById<ControlNode>("magnifying_glass");
			_status_txt = _achievements.FindById<BitmapTextNode>("status_txt");
			_decoration_placeholder = _achievements.FindById<ContainerNode>("decoration_placeholder");
			base.InitializeComponents();
		}
	}
}
