/*
 * Lock returns an IDisposable, and LockChanged publishes the lock state as a historical bool event
 * source.
 */
using System;
using Core.Events;

namespace BB.Features.Chef.Infrastructure;

public interface IGroupLocker
{
    HistoricalEventSource<bool> LockChanged { get; }
    IDisposable Lock();
}
