/*
 * Drives the trail character's animation by switching named states on the "character" state
 * holder. The async methods return the holder's task for the transition, so callers can await it
 * before the next step, while Move, Hide and Change switch state without returning anything to
 * await. The "soundFinalWinAnim" event raised on the "hero" node is passed on as
 * StartFinalAnimation.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Events;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    internal class ObstacleTrailCharacterView : UiControl, IObstacleTrailCharacterView
    {
        private readonly IControlComponentHolder _characterStates;

        /// <summary>
        /// Starts as an empty delegate, so the handler attached in the constructor can invoke it
        /// even when nothing has subscribed.
        /// </summary>
        public event Action StartFinalAnimation = () => { };

        public ObstacleTrailCharacterView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _characterStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("character");

            rootNode
                .FindByIdAndVerify<ContainerNode>("hero")
                .AddEventHandler("soundFinalWinAnim", (Event _) => StartFinalAnimation());
        }  
        
        public Task MoveAsync() => _characterStates.ToStateAsync("move");
        
        public Task ProcessObstacleAsync() => _characterStates.ToStateAsync("process");

        public Task CompleteObstacleAsync() => _characterStates.ToStateAsync("completed");

        public Task StopProcessObstacleAsync() => _characterStates.ToStateAsync("uncompleted");

        public Task EndProcessAsync() => _characterStates.ToStateAsync("end_process");
        
        public void Move() => _characterStates.ToState("move");

        public void Hide() => _characterStates.ToState("hide");
        
        public void Change() => _characterStates.ToState("change");
    }
}
