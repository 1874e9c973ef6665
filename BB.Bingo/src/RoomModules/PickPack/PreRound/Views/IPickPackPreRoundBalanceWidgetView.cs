/*
 * A disposable balance widget that raises Clicked. It offers separate increase and update calls
 * for the balance, a maximum available pack id, a timer set from an expiration time, and rotation.
 */
using BB.Assets;
using ContentSystem.Scenes;
using System;
namespace BB.Bingo.RoomModules.PickPack.PreRound.Views {
    internal interface IPickPackPreRoundBalanceWidgetView : IContentView, IDisposableOwner, IDisposable {
        event Action Clicked;
        void IncreaseBalance(int balance);

        void UpdateBalance(int balance);

        void SetMaxAvailablePack(int packId);

        void InitializeTimer(System.DateTime expiration);

        void StartRotation();
    }
}
