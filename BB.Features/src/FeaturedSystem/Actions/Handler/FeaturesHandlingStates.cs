/*
 * Per-feature busy flags that ActionHandlerBase uses to stop overlapping handling.
 * GetOrAddHandlingState returns the same instance for an id until ClearHandlingState removes it.
 * After that, a fresh entry starts with IsBeingHandled false.
 */
using System.Collections.Generic;
using BB.Features.Quests;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
    public class FeatureHandlingStateInfo
    {
        public readonly ulong FeatureId;
        public bool IsBeingHandled;
        public FeatureHandlingStateInfo(ulong id)
        {
            FeatureId = id;
        }
    }
    
    public class FeaturesHandlingStates
    {
        private readonly Dictionary<ulong, FeatureHandlingStateInfo> _featuresStates = new Dictionary<ulong, FeatureHandlingStateInfo>();

        public FeatureHandlingStateInfo GetOrAddHandlingState(ulong id)
        {
            if (!_featuresStates.TryGetValue(id, out var state))
            {
                state = new FeatureHandlingStateInfo(id);
                _featuresStates.Add(id, state);
            }

            return state;
        }
        
        public void ClearHandlingState(ulong id)
        {
            // Removing an id that has no entry does nothing.
            _featuresStates.Remove(id);
        }
    }
}
