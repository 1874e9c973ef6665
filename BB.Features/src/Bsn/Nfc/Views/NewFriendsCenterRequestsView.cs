/*
 * A popup for friend requests. It reads tuning values from the "friends_popup" config and passes
 * them to the requests table component. It also attaches navigation whose close action is the
 * popup's HandleCloseButton. Callers play the request sound through PlayRequestCollapsedSound.
 */
using ContentSystem;
using ContentSystem.Scenes;

using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

using BB.Assets;
using BB.Controllers;
using BB.Features.Bsn.Nfc.Models;
using BB.Features.Bsn.Shared.Views;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;

using Rect = Monosyne.Rect;
using Vec2 = Monosyne.Vector2D;

#pragma warning disable 649, 169

namespace BB.Features.Bsn.Nfc.Views
{
	public class NewFriendsCenterRequestsView : Popup<Unit>, INewFriendsCenterRequestsView
	{
		private readonly IControlComponentHolder _requestSoundStates;

		public IFriendsCenterRequestsTableComponent RequestComponent { get; }
		public INewFriendsCenterPopupNavigationComponent NavigationComponent { get; }

		public NewFriendsCenterRequestsView(ContainerNode rootNode, IHierarchicContentManager contentManager, 
			NewFriendsCenterInvitationDataViewBinding binding) : base(rootNode, contentManager)
		{
			var config = LoadConfig<Config>("friends_popup");
			RequestComponent = new NewFriendsCenterRequestsComponent(rootNode, binding, config.shadowVisibilityThreshold,
			                                                         config.animationFrequency);
			NavigationComponent = new NewFriendsCenterPopupNavigationComponent(rootNode, HandleCloseButton);
			// Uses the root node held by the base class, which is set by the base constructor
			// before this line runs.
			_requestSoundStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("request_sound");
		}

		public void PlayRequestCollapsedSound()
		{
			// The sound plays by switching the holder into its "collapse" state.
			_requestSoundStates.ToState("collapse");
		}

		/// <summary>
		/// These fields are never assigned in this code. Their values come only from LoadConfig.
		/// </summary>
		private sealed class Config
		{
			public float shadowVisibilityThreshold;
			public int animationFrequency;
		}
	}
}
