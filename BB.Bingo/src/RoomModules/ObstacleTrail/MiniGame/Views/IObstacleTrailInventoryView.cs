/*
 * Disposable content view for the tool inventory. It is shown with a bag amount and hidden
 * asynchronously, sets tool amounts from an int-to-int map, switches bag mode and animates the bag
 * counter. It also hands out per-tool components through GetTool and exposes a fly point node.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    internal interface IObstacleTrailInventoryView : IContentView, IDisposableOwner, IDisposable
    {
        AbstractNode FlyPoint { get; }

        Task ShowAsync(int bagAmount);
        Task HideAsync();
        void SetToolsAmount(Dictionary<int, int> initialInventoryTools);
        void SetBagMode(int modeIndex);
        Task ChangeBagCounterAsync(int bagAmount);
        IObstacleTrailInventoryToolComponent GetTool(int toolType);
        Task DecreaseAsync(CancellationToken token);
        Task AppearAsync(CancellationToken token);
    }
}
