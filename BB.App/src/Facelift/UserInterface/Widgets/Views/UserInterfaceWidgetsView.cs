/*
 * Builds all of the lobby widget components from one content tree when the view is constructed and
 * exposes each through the view interface. Most components receive the whole content node and find
 * their own container by id. The credits component is instead handed its credits_widget subtree,
 * and the two layout components are handed their bounds layout nodes directly. Only the boosts
 * component is registered with AddOwnership, and the piggy slot is exposed as a plain container
 * for other code to fill.
 */
using System;
using BB.Assets;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Facelift.UserInterface.Widgets.Views
{
	internal class UserInterfaceWidgetsView : ContentView, IUserInterfaceWidgetsView, IContentView, IDisposableOwner, IDisposable
	{
		public IUserProfileWidgetComponent UserProfileWidget { get; }

		public ICreditsBalanceWidgetComponent CreditsBalanceWidget { get; }

		public ICoinsBalanceWidgetComponent CoinsBalanceWidget { get; }

		public IPowerUpsBalanceWidgetComponent PowerUpsBalanceWidget { get; }

		public IBoostsBalanceWidgetComponent BootsBalanceWidget { get; }

		public IMenuWidgetComponent OptionsWidget { get; }

		public IDailyBonusWidgetComponent DailyBonusWidget { get; }

		public IGiftCenterWidgetComponent GiftCenterWidget { get; }

		public IFriendsWidgetComponent FriendsWidget { get; }

		public ITeamsWidgetComponent TeamsWidget { get; }

		public IQuestsWidgetComponent QuestsWidget { get; }

		public ILobbyWidgetLayoutComponent MetaEventWidget { get; }

		public ILobbyWidgetLayoutComponent MetaFeatureLayoutComponent { get; }

		public ContainerNode PiggyPlaceholder { get; }

		public UserInterfaceWidgetsView(ContainerNode content, IHierarchicContentManager contentManager, IUserAvatarViewFactory avatarViewFactory, IUserAvatarViewModelFactory avatarViewModelFactory)
			: base(content, contentManager)
		{
			UserProfileWidget = new UserProfileWidgetComponent(content, avatarViewFactory, avatarViewModelFactory);
			CreditsBalanceWidget = new CreditsBalanceWidgetComponent(content.FindByIdAndVerify<ContainerNode>("credits_widget"));
			CoinsBalanceWidget = new CoinsBalanceWidgetComponent(content);
			PowerUpsBalanceWidget = new PowerUpsBalanceWidgetComponent(content);
			// Kept in a local so it can be passed to AddOwnership, tying it to this view's
			// ownership, before it is assigned to BootsBalanceWidget.
			BoostsBalanceWidgetComponent component = new BoostsBalanceWidgetComponent(content);
			AddOwnership(component);
			BootsBalanceWidget = component;
			DailyBonusWidget = new DailyBonusWidgetComponent(content);
			GiftCenterWidget = new GiftCenterWidgetComponent(content);
			// Looked up from the whole content tree by the same id that GiftCenterWidgetComponent
			// hooks inside gift_center_widget, then handed to the friends component as its
			// GiftCenterButton.
			AbstractButtonNode giftCenterButton = content.FindByIdAndVerify<AbstractButtonNode>("gift_center_btn");
			FriendsWidget = new FriendsWidgetComponent(content, giftCenterButton);
			TeamsWidget = new TeamsWidgetComponent(content);
			QuestsWidget = new QuestsWidgetComponent(content);
			// Both slots reuse LobbyWidgetLayoutComponent, each on its own layout node, so each
			// has its own Show, Hide and widget_ph placeholder.
			MetaEventWidget = new LobbyWidgetLayoutComponent(content.FindByIdAndVerify<BoundsLayoutElementNode>("meta_event_widget"));
			MetaFeatureLayoutComponent = new LobbyWidgetLayoutComponent(content.FindByIdAndVerify<BoundsLayoutElementNode>("meta_feature_widget"));
			OptionsWidget = new MenuWidgetComponent(content);
			PiggyPlaceholder = content.FindByIdAndVerify<ContainerNode>("piggy_widget_ph");
		}
	}
}
