/*
 * Exposes two argument-less events: one requests cancellation of showing tips, the other requests
 * hiding a tip.
 */
using System;

namespace BB.Features.Chef.External.Tips.Infrastructure;

public interface IChefTipsEventsProducer
{
    event Action ShowTipsCancellationRequested;
    event Action HideTipRequested;
}
