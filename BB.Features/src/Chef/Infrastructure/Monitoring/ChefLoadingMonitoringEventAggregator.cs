/*
 * Shared hub of loading-monitoring events. Decorators around the API logger, UI factory,
 * controller factory, controller builder and resource downloader raise events here. The duration
 * providers, the download data provider and the monitoring service subscribe to them. Publishers
 * and subscribers must be given the same instance, or measurements are lost. Tuple payloads either
 * pair an RPC method name with a duration or carry the context used by the opening and page-switch
 * analytics.
 */
using System;
using BB.Features.Chef.Popup;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure.Context;
using Core.Events;

namespace BB.Features.Chef.Infrastructure.Monitoring
{
    internal class ChefLoadingMonitoringEventAggregator
    {
        public readonly EventSource<string> RemoteResourceRequested = new EventSource<string>();
        public readonly EventSource<TimeSpan> ControllerCreated = new EventSource<TimeSpan>();
        public readonly EventSource<TimeSpan> ControllerBuilt = new EventSource<TimeSpan>();
        public readonly EventSource<TimeSpan> ViewCreated = new EventSource<TimeSpan>();
        /// <summary>
        /// ApiRequestExecuted carries the server-reported response time, whereas
        /// ApiResponseDeserialized carries the local time between receiving and processing the
        /// response.
        /// </summary>
        public readonly EventSource<(string rpcMethod, TimeSpan duration)> ApiRequestExecuted = new EventSource<(string rpcMethod, TimeSpan duration)>();
        public readonly EventSource<(string rpcMethod, TimeSpan duration)> ApiResponseDeserialized = new EventSource<(string rpcMethod, TimeSpan duration)>();
        public readonly EventSource<(ChefLinkAction chefLinkAction, ChefStartupContext startupContext)> StartupFinished = new EventSource<(ChefLinkAction chefLinkAction, ChefStartupContext startupContext)>();
        public readonly EventSource PageNavigationStarted = new EventSource();
        public readonly EventSource<(int chefId, ChefPage page, ChefPage additionalPage)> PageNavigationFinished = new EventSource<(int chefId, ChefPage page, ChefPage additionalPage)>();
        public readonly EventSource PageNavigationFailed = new EventSource();
    }
}
