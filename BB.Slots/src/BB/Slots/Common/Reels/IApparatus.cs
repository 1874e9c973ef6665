/*
 * A disposable reel apparatus that is initialized, activated and deactivated, and raises touch and
 * activation events. It exposes its id, model, pulse, background group, static render node, naming
 * convention, active and additional reel strips, and scheduler. Typed units come from GetUnit, and
 * DelayAsync waits under a cancellation token.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Reels.Units;
using BB.Slots.Common.Views;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Reels
{
    internal interface IApparatus : IDisposable
    {
        event Action Touched;
        event Action Activated;
        event Action Deactivated;
        
        void Initialize();
        Task DelayAsync(System.Threading.CancellationToken token);
        void Activate();
        void Deactivate();
        TUnit GetUnit<TUnit>() where TUnit : IApparatusUnit;
        
        IFramePulse Pulse { get; }
        ApparatusModel Model { get; }
        IBackgroundGroupView BackGroup { get; }
        ContainerNode StaticRender { get; }
        ISymbolNameConvention AnimationNaming { get; }
        
        IReadOnlyList<IReadOnlyList<int>> ActiveReelStrips { get; }
        IReadOnlyList<IReadOnlyList<int>> AdditionalReelStrips { get; }
        IApparatusScheduler Scheduler { get; }
        
        int Id { get; }
    }
}
