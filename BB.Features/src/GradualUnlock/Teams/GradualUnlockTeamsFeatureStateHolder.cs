/*
 * Presents the Teams gradual-unlock model as a teams feature state by turning its Updated
 * notifications into Unlocking and Unlocked events. The constructor fetches the model and
 * subscribes to it once, and Dispose removes that subscription.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Core.Utils;
using BB.Features.GradualUnlock.Infrastructure;
using BB.Features.GradualUnlock.Model;
using BB.Features.Teams.Common;

namespace BB.Features.GradualUnlock.Teams
{
    internal sealed class GradualUnlockTeamsFeatureStateHolder : ITeamsFeatureStateHolder, IDisposable
    {
        private readonly GradualUnlockModel _model;
    
        /// <summary>
        /// Both events start with an empty delegate, so raising them with no subscribers does not
        /// throw.
        /// </summary>
        public event Action Unlocking = delegate {};
        public event Action Unlocked = delegate {};
    
        public GradualUnlockTeamsFeatureStateHolder(IGradualUnlockRepository repository)
        {
            _model = repository.Get(GradualUnlockFeature.Teams);
            _model.Updated += OnModelUpdated;
        }
    
        public bool IsLocked
        {
            // Unlocking still counts as locked, and only the Unlocked state clears it.
            get => _model.State != GradualUnlockState.Unlocked;
        }
    
        public Task UnlockAsync(CancellationToken token)
        {
            // The task is built from Unlocked before Unlocking is raised, so an Unlocked raised
            // while the Unlocking handlers run still completes it.
            Task result = TaskUtils.FromEventSafe(a => Unlocked += a, a => Unlocked -= a, token);
            Unlocking();
            return result;
        }
        
        public void SetUnlocked() {
            _model.State = GradualUnlockState.Unlocked;
        }
    
        public void Dispose()
        {
            _model.Updated -= OnModelUpdated;
        }
    
        private void OnModelUpdated()
        {
            // An update that leaves the model Locked raises no event.
            switch (_model.State)
            {
                case GradualUnlockState.Unlocking:
                    Unlocking();
                    break;
                case GradualUnlockState.Unlocked:
                    Unlocked();
                    break;
            }
        }
    }
}
