/*
 * Declares a disposable character view that reports progress through a float event and exposes its
 * world position and a focus container. Progress can be set at once from int progress and max, or
 * animated through a returned action at a given speed. Some state setters are synchronous and
 * others are awaitable.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    internal interface IStoryTrailCharacterView : IContentView, IDisposableOwner, IDisposable
    {
        event Action<float> ProgressChanged;
     
        Vector2D CurrentWorldPosition { get; }
        
        ContainerNode FocusPlaceholder { get; }

        void SetProgress(int progress, int max);
        AbstractAction GetAnimatedProgressAction(float progress, float movementSpeed);

        void SetStartMovementState();
        Task SetStopMovementStateAsync();
        Task SetTurnStateAsync();
        
        void SetIdleState();
        void SetBackIdleState();
        
        Task HitAsync();
    }
}
