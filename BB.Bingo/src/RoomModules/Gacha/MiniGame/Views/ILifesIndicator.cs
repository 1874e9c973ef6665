/*
 * Disposable lives indicator; besides Dispose, its one operation switches off a single life per
 * call.
 */
using System;

namespace BB.Bingo.RoomModules.Gacha.MiniGame.Views
{
    interface ILifesIndicator: IDisposable
    {
        void SwitchOffOneLife();
    }
}
