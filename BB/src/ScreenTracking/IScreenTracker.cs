/*
 * Tracks screens by content view and name and raises an event when the top screen changes. It is
 * initialized from a dynamic config and is disposable.
 */
using System;
using BB.Assets;
using DynamicConfig;

namespace BB.ScreenTracking
{
    public interface IScreenTracker : IDisposable
    {
        void InitializeFromConfig(global::DynamicConfig.IDynamicConfig dynamicConfig);
        event Action<IContentView, string> OnTopScreenChanged;
        void AddScreen(IContentView view, string screenName);
        void UpdateScreen(IContentView view, string screenName);
    }
}
