/*
 * Binds player models to table scroll items by placing a player view inside each item. Every item
 * has the same type and comes from the injected factory. A cached view is applied at once;
 * otherwise the view loads asynchronously, and a per-item token discards the result if the item
 * was rebound while the load ran.
 */
using System;
using System.Collections.Generic;
using BB.Bingo.RoomModules.RoundPlayers.Common.Models;
using BB.Bingo.RoomModules.RoundPlayers.Players.Views;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;

namespace BB.Bingo.RoomModules.RoundPlayers.Players.Table
{
    internal class PlayerItemBinding : DataViewBinding
    {
        private readonly Func<PlayerScrollItemView> _scrollItemFactory;

        private readonly IPlayersTableViewProvider _playerViewProvider;

        private readonly Dictionary<PlayerScrollItemView, object> _bindTokens = new Dictionary<PlayerScrollItemView, object>();

        public PlayerItemBinding(
            Func<PlayerScrollItemView> scrollItemFactory,
            IPlayersTableViewProvider playerViewProvider)
        {
            _scrollItemFactory = scrollItemFactory;
            _playerViewProvider = playerViewProvider;
        }

        protected override IScrollItem CreateItemByType(Type type) => _scrollItemFactory.Invoke();

        protected override Type DataTypeToItemType(Type type, Index index) => typeof(PlayerScrollItemView);

        /// <summary>
        /// Being async void, the table does not wait for the view, and exceptions after the await
        /// do not reach the caller.
        /// </summary>
        protected override async void SetDataInternal(IScrollItem so, Index index, object data, int role)
        {
            if (so is PlayerScrollItemView scrollItem)
            {
                var playerModel = (PlayerModel) data;
                var token = new object();
                // A fresh token is stored before any await, so a later bind to the same item
                // supersedes this one.
                _bindTokens[scrollItem] = token;

                if (_playerViewProvider.TryGet(playerModel, out var playerView))
                {
                    scrollItem.SetView(playerView, role);
                    return;
                }

                var view = await _playerViewProvider.GetAsync(playerModel);
                // Example: item A is bound to player 1 and starts loading, then is rebound to
                // player 2. When player 1's view arrives, the stored token belongs to the second
                // bind, so that view is not applied.
                if (view.IsCompleted && ReferenceEquals(_bindTokens[scrollItem], token))
                {
                    scrollItem.SetView(view.Result, role);
                }
            }
        }
    }
}
