/*
 * Dock view contract with methods to show an amount, an expiry time, or an expired state.
 */
using BB.Assets;
using ContentSystem.Scenes;
using System;

namespace BB.Features.PickCrab.FeaturedDocks
{
    internal interface IPickCrabDockView : IContentView, IDisposableOwner
    {
        void ShowExpired();

        void ShowExpiredIn(DateTime time);

        void ShowBalance(int amount);
    }
}
