/*
 * Wraps an IApparatus behind the same interface, so the wrapped apparatus can be replaced while
 * listeners stay subscribed to the holder. Setting Apparatus moves event subscriptions from the
 * old instance to the new one, and the holder raises those events again as its own. Every other
 * member simply calls the wrapped apparatus, so Apparatus must be set before any of them is used.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Data;
using BB.Slots.Common.Reels.Units;
using BB.Slots.Common.Sounds;
using BB.Slots.Common.Views;
using Monosyne;
using Monosyne.Scene.V3;
using BB.Slots.Common.Networking.Models.Machine;

namespace BB.Slots.Common.Reels
{
    internal class ApparatusHolder : IApparatus, IDisposable
    {
        /// <inheritdoc />
        public event Action Touched = () => { }, 
                            Activated = () => { }, 
                            Deactivated = () => { };

        #region HelperMethods

        /// <summary>
        /// These handlers raise the wrapped apparatus's events again as the holder's events, so
        /// subscribers never have to resubscribe after a replacement.
        /// </summary>
        private void ApparatusOnDeactivated()
        {
            Deactivated();
        }

        private void ApparatusOnActivated()
        {
            Activated();
        }

        private void ApparatusOnTouched()
        {
            Touched();
        }

        #endregion

        #region InnerImplementation

        private IApparatus _apparatus;

        #endregion

        #region Properties

        public IApparatus Apparatus
        {
            get { return _apparatus; }
            // Unsubscribes from the previous apparatus first so it stops forwarding events; the
            // new value must not be null, since it is subscribed to right away.
            set
            {
                if (_apparatus != null)
                {
                    _apparatus.Touched -= ApparatusOnTouched;
                    _apparatus.Activated -= ApparatusOnActivated;
                    _apparatus.Deactivated -= ApparatusOnDeactivated;
                }

                _apparatus = value;

                _apparatus.Touched += ApparatusOnTouched;
                _apparatus.Activated += ApparatusOnActivated;
                _apparatus.Deactivated += ApparatusOnDeactivated;
            }
        }

        #endregion

        public IFramePulse Pulse => _apparatus.Pulse;

        public ApparatusModel Model => _apparatus.Model;

        public IBackgroundGroupView BackGroup => _apparatus.BackGroup;

        public ContainerNode StaticRender => _apparatus.StaticRender;

        public ISymbolNameConvention AnimationNaming => _apparatus.AnimationNaming;
        
        public IReadOnlyList<IReadOnlyList<int>> ActiveReelStrips => _apparatus.ActiveReelStrips;
        public IReadOnlyList<IReadOnlyList<int>> AdditionalReelStrips => _apparatus.AdditionalReelStrips;

        public IApparatusScheduler Scheduler => _apparatus.Scheduler;

        public int Id => _apparatus.Id;

        public void Initialize()
        {
            _apparatus.Initialize();
        }

        public Task DelayAsync(CancellationToken token)
        {
            return _apparatus.DelayAsync(token);
        }

        public void Activate()
        {
            _apparatus.Activate();
        }

        public void Deactivate()
        {
            _apparatus.Deactivate();
        }

        public TUnit GetUnit<TUnit>() where TUnit : IApparatusUnit
        {
            return _apparatus.GetUnit<TUnit>();
        }

        /// <summary>
        /// Disposes only the wrapped apparatus; the holder's own event subscriptions on it are left
        /// in place.
        /// </summary>
        public void Dispose()
        {
            _apparatus.Dispose();
        }
    }
}
