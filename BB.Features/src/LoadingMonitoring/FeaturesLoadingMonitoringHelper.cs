/*
 * Connects UI code to the loading-monitoring events. WrapFeatureOpening announces a feature start
 * and returns a handle whose disposal raises a cancel. TrackFeatureOpened raises the finish once,
 * from a callback on the view node's frame pulse.
 */
using BB.Controllers;

namespace BB.Features.LoadingMonitoring
{
    using System;
    using Core.UI;
    using MonosyneExt;
    using MonosyneExt.Utils;
    using Monosyne.Scene.V3;
    using Monosyne.Utils;

    public static class FeaturesLoadingMonitoringHelper
    {
        public static void TrackFeatureOpened(string name, ControllerBase controller, LoadingMonitoringEventAggregator eventAggregator)
        {
            // The controller's ViewContext must be an IViewContext<ContainerNode>; any other type
            // makes the cast throw.
            TrackFeatureOpened(name, ((IViewContext<ContainerNode>)controller.ViewContext).View, eventAggregator);
        }

        public static void TrackFeatureOpened(string name, ContainerNode node, LoadingMonitoringEventAggregator eventAggregator)
        {
            node.GetFramePulse().AddOnce(() => { eventAggregator.LoadingFinished.Raise(name); });
        }

        public static IDisposable WrapFeatureOpening(string name, LoadingMonitoringEventAggregator eventAggregator)
        {
            eventAggregator.FeatureLoadingStarted.Raise(name);
            return new DisposableSource(() => { eventAggregator.LoadingCancelled.Raise(name); });
        }
    }
}
