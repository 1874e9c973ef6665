/*
 * Featured dock view with a reset, expired and expires-at states, a balance amount, and the id of
 * the available arena.
 */
using System;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Pvp.FeaturedDock.Views
{
    internal interface IPvpDockView : IContentView, IDisposableOwner
    {
        void Reset();
        void ShowExpired();
        void ShowExpiredIn(DateTime time);
        void ShowBalance(int amount);
        void ShowAvailableArena(int availableArenaId);
    }
}
