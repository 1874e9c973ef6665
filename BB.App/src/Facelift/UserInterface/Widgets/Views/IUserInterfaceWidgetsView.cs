/*
 * Declares the lobby widgets view and the component interfaces it exposes. The view is a content
 * view made only of read-only properties, one per widget plus a piggy ContainerNode. Each
 * component keeps a narrow surface, mostly a parameterless Clicked event plus setters for
 * balances, counters, red dots or countdowns, while the two layout components hand out
 * ContainerNode placeholders.
 */
using System;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Facelift.UserInterface.Widgets.Views
{
    public interface IBoostsBalanceWidgetComponent
    {
        event Action Clicked;

        /// <summary>
        /// Boosts balance is a TimeSpan, unlike the coins, credits and power-ups balances, which
        /// each take a long.
        /// </summary>
        void SetBalance(TimeSpan timeSpan);
        void SetInactive();
    }

    public interface ICoinsBalanceWidgetComponent
    {
        event Action Clicked;

        void SetBalance(long balance);
    }

    public interface ICreditsBalanceWidgetComponent
    {
        event Action Clicked;

        /// <summary>
        /// Of the balance components, only credits exposes a ContainerNode for decorations.
        /// </summary>
        ContainerNode DecorationsContainer { get; }
        
        void SetBalance(long balance);
    }

    public interface IDailyBonusWidgetComponent
    {
        event Action Clicked;
    }

    public interface IFriendsWidgetComponent
    {
        event Action Clicked;
        
        bool Visible { get; set; }

        /// <summary>
        /// Exposes the gift center button as a scene button node, not as its own component
        /// interface.
        /// </summary>
        AbstractButtonNode GiftCenterButton { get; }
    }

    public interface IGiftCenterWidgetComponent
    {
        event Action Clicked;

        void ShowRedDotNotification();
        void HideRedDotNotification();

        void SetRedDotNotificationValue(string value);

        void ShowCountdown();
        void HideCountdown();
        void SetCountdownValue(string value);
    }

    public interface ILobbyWidgetLayoutComponent
    {
        /// <summary>
        /// Layout components expose a ContainerNode Placeholder alongside Show and Hide.
        /// </summary>
        ContainerNode Placeholder { get; }
        
        void Show();
        void Hide();
    }

    public interface IMenuWidgetComponent
    {
        event Action Clicked;
        
        bool Visible { get; set; }
    }
    
    public interface IPowerUpsBalanceWidgetComponent
    {
        event Action Clicked;

        void SetBalance(long balance);
    }

    public interface IQuestsWidgetComponent
    {
        event Action Clicked;

        void ShowCounter();
        void HideCounter();

        /// <summary>
        /// The counter value is passed as a string, so any number formatting happens in the caller.
        /// </summary>
        void SetCounterValue(string value);
    }

    public interface ITeamsWidgetComponent
    {
        event Action Clicked;
        
        bool Visible { get; set; }
    }

    public interface IUserInterfaceWidgetsView : IContentView
    {
        IUserProfileWidgetComponent UserProfileWidget { get; }

        ICreditsBalanceWidgetComponent CreditsBalanceWidget { get; }
        ICoinsBalanceWidgetComponent CoinsBalanceWidget { get; }
        IPowerUpsBalanceWidgetComponent PowerUpsBalanceWidget { get; }
        IBoostsBalanceWidgetComponent BootsBalanceWidget { get; }

        IMenuWidgetComponent OptionsWidget { get; }

        IDailyBonusWidgetComponent DailyBonusWidget { get; }

        IGiftCenterWidgetComponent GiftCenterWidget { get; }

        IFriendsWidgetComponent FriendsWidget { get; }
        ITeamsWidgetComponent TeamsWidget { get; }

        IQuestsWidgetComponent QuestsWidget { get; }

        ILobbyWidgetLayoutComponent MetaEventWidget { get; }
        ILobbyWidgetLayoutComponent MetaFeatureLayoutComponent { get; }
        ContainerNode PiggyPlaceholder { get; }
    }

    public interface IUserProfileWidgetComponent
    {
        event Action Clicked;

        void SetLevel(long level);

        /// <summary>
        /// Progress is given as a current value together with a min and a max, all long.
        /// </summary>
        void SetProgress(long current, long min, long max);

        void SetAvatar(BB.Features.User.Avatar.Models.UserAvatarModel model);
    }
}
