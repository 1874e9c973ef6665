/*
 * Listens for one feature's flag, exposing its id, active state, a change event and a disposable
 * subscription.
 */
using System;

namespace BB.IxtalorMessaging
{
	public interface IFeatureMessagesListener
	{
		event Action<string> FeatureFlagChanged; 
	
		string FeatureId { get; }
		bool IsFeatureActive { get; }
		IDisposable Subscribe();
	}
}
