/*
 * Controls the first-time boost expiry notice through activate, deactivate, pause and resume
 * calls, and exposes the expiry as an event.
 */
using System;

// ReSharper disable once CheckNamespace
namespace BB.Features.Ftue.BoostTooltip {
    public interface IFtueBoostTooltipManager {
        event Action FirstTimeBoostExpired;
        void TryNotifyBoostExpired();
        void Activate();
        void Deactivate();
        void Pause();
        void Resume();
    }
}
