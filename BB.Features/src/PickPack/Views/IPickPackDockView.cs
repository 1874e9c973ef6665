/*
 * Dock entry view with several states: reset, expired, expiring at a given time, a new-item
 * counter, or an available item number.
 */
using System;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Features.PickPack.Views
{
    internal interface IPickPackDockView : IContentView
    {
        void Reset();
        void AsExpired();
        void AsExpiredIn(DateTime time);
        void AsNewCounter(int amount);
        void AsNewItemAvailable(int availableItem);
    }
}
