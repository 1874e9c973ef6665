/*
 * Tip box view that raises TipClicked, takes tip text, and shows the box synchronously but hides
 * it through an awaitable task.
 */
using System;
using BB.Assets;
using ContentSystem.Scenes;
using System.Threading.Tasks;

namespace BB.Bingo.RoomBasis.PreGameRack.WaitRack.Views
{
    internal interface ITipsView: IContentView, IDisposableOwner
    {
        event Action TipClicked;

        void SetText(string tip);

        void ShowTipBox();
        
        Task HideTipBoxAsync();
    }
}
