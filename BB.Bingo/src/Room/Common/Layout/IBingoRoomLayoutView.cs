/*
 * Room layout view that hosts feature views in string-named placeholders. A view type is
 * registered against a placeholder together with a null view type, and views are then set, fetched
 * or removed by type. Fixed containers sit over, mid-over and under the room. RoomLayoutIds holds
 * the string ids used for placeholders and nodes.
 */
using BB.Assets;
using BB.Bingo.Common.Views;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Nodes;

namespace BB.Bingo.Room.Common.Layout
{
    public interface IBingoRoomLayoutView : IContentView, IDisposableOwner
    {
        SpriteNode BackgroundSpriteExt { get; }
        ContainerNode OverRoomPlaceholder { get; }
        ContainerNode OverRoomMidPlaceholder { get; }
        ContainerNode UnderRoomPlaceholder { get; }
        T GetNode<T>(string id) where T : AbstractNode;
        /// <summary>
        /// GetView and TryGetView both look views up by type. The Try form hands the view back
        /// through an out parameter and reports success as a bool.
        /// </summary>
        TView GetView<TView>() where TView : class, IContentView;
        bool TryGetView<TView>(out TView view) where TView : class, IContentView;
        void SetView<TView>(TView view) where TView : IContentView;
        void RemoveView<TView>(TView view) where TView : IContentView;

        /// <summary>
        /// TNullView must derive from NullContentViewBase, implement TView and have a parameterless
        /// constructor, so an instance of it can be created from the type alone to stand in for
        /// TView.
        /// </summary>
        void RegisterView<TView, TNullView>(string placeholderId)
            where TView : IContentView
            where TNullView : NullContentViewBase, TView, new();

        /// <summary>
        /// DeregisterView takes only the view type, with no placeholder id or null view type.
        /// </summary>
        void DeregisterView<TView>();
        void Hide();
        void Show();
    }
    
    internal static class RoomLayoutIds
    {
        /// <summary>
        /// These are raw ids of the kind RegisterView and GetNode take, so each string must equal
        /// the id in the layout character for character, whatever its spelling.
        /// </summary>
        public const string RankPlaceholder = "user_list";
        public const string ChatPlaceholder = "chat";
        public const string StatsPlaceholder = "stats"; 
        public const string BallSliderPlaceholder = "ball_slider";
        public const string DisconnectionMessagePlaceholder = "disconection_message";
        public const string CardLayoutPlaceholder = "card_layout";
        public const string CardSpacingHolder = "card_spasing_holder";
        public const string PurchaseBundlesBaseViewPlaceholder = "purchse_bundles_base_view";
        public const string PurchaseCardsPregameRackPlaceholder = "purchase_cards_pregame_rack";
        public const string CardsAnimationsPlaceholder = "cards_animations";
        public const string StarsOverlayHeaderPlaceholder = "stars_over_header";
        public const string AnnouncerPlaceholder = "announcer";
        public const string CancelButtonPlaceholder = "cancel_button";
        public const string PowerUpPlaceholder = "power_up";
        public const string TimerPlaceholder = "timer";
        public const string HeaderPlaceholder = "header";
        public const string HistoryRackPlaceholder = "history_rack";
        public const string HistoricalRackControlComponent = "rack_pl_states";
        public const string CardXpAnimationsCanvas = "xp_animations";
        public const string CardModAnimationsCanvas = "mod_animations";
        public const string WildDaubProgressPlaceholder = "wild_daub_progress";
        public const string LeftScreen = "left_screen";
        public const string RightScreen = "right_screen";
        public const string MiddleTopScreen = "middle_top_screen";
        public const string MiddleCenterScreen = "middle_center_screen";
        public const string MiddleBottomScreen = "middle_bottom_screen";
    }
}
