/*
 * Speeds up the frame pulses of attached holders while started. Start raises Started with the
 * multiplier, and each holder's handler sets its pulse's time scale to the saved scale times that
 * multiplier; Stop restores the saved scale. Start and Stop do nothing when already in that state.
 * Dispose stops first, then removes all per-holder handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.Utils;
using Monosyne.Utils;

namespace BB.Features.Utils
{
    public class FastForwardManager : IFastForwardManager, IDisposable
    {
        private readonly float _timeScaleModifier;
        private bool _isStarted;
        private readonly IList<IDisposable> _disposables = new List<IDisposable>();

        public FastForwardManager(float timeScaleModifier)
        {
            _timeScaleModifier = timeScaleModifier;
        }
        
        public event Action<float> Started = _ => { };
        public event Action Stopped = () => { };

        public void Start()
        {
            if (_isStarted)
            {
                return;
            }
            
            _isStarted = true;
            Started(_timeScaleModifier);
        }
        
        public void Stop()
        {
            if (!_isStarted)
            {
                return;
            }
            
            _isStarted = false;
            Stopped();
        }

        public void Attach(params IControlComponentHolder[] holders)
        {
            foreach (var holder in holders)
            {
                // Captured once at attach time, and Stop writes it back over any later change to
                // the scale. Example: scale 1 with multiplier 3 becomes 3 while started and
                // returns to 1 on stop.
                var previousScale = holder.FramePulse.TimeScale;
                void StartedFunc(float scaleModifier) => holder.FramePulse.TimeScale = previousScale * scaleModifier;
                void StopFunc() => holder.FramePulse.TimeScale = previousScale;
                
                Started += StartedFunc;
                Stopped += StopFunc;
                _disposables.Add(new DisposableSource(() =>
                {
                    Stopped -= StopFunc;
                    Started -= StartedFunc;
                }));

                // A holder attached while started is sped up at once.
                if (_isStarted)
                {
                    StartedFunc(_timeScaleModifier);
                }
            }
        }

        public void AttachAll(ContainerNode node)
        {
            // Attaches every holder FindByType returns at this moment; holders added to the node
            // later are not included.
            Attach(node.FindByType<IControlComponentHolder>().ToArray());
        }
        
        public void Dispose()
        {
            // Stop runs before unsubscribing so every holder gets its saved scale back.
            Stop();
            UnsubscribeAll();
        }
        
        private void UnsubscribeAll()
        {
            _disposables.ForEach(s => s.Dispose());
            _disposables.Clear();
        }
    }
}
