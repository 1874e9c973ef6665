/*
 * Turns restricted Facebook use into a notification feature. While the controller is started, it
 * subscribes to the aggregator's FacebookUsageRestricted event. For each raised event it picks
 * predefined feature parameters by the event's source and asks the requestable-features triggering
 * system to trigger that single feature in a child view context.
 */
using BB.Controllers;
using BB.Features.FeaturedSystem.Triggering;

namespace BB.Features.SocialNetwork.Facebook
{
  public class FacebookEventListenerController : ControllerBase
  {
    private readonly FacebookEventAggregator _facebookEventAggregator;
    private readonly IRequestableFeaturesTriggeringSystem _requestableFeaturesTriggeringSystem;

    public FacebookEventListenerController(FacebookEventAggregator facebookEventAggregator, IRequestableFeaturesTriggeringSystem requestableFeaturesTriggeringSystem)
    {
      _facebookEventAggregator = facebookEventAggregator;
      _requestableFeaturesTriggeringSystem = requestableFeaturesTriggeringSystem;
    }

    public override bool HasFastInitialization => true;

    protected override void OnInitialize() {}

    protected override void OnStart()
    {
      // Subscribing in OnStart and unsubscribing in OnStop with the same method keeps the handler
      // attached only between start and stop.
      _facebookEventAggregator.FacebookUsageRestricted.Subscribe(OnFacebookUsageRestricted);
    }

    protected override void OnStop()
    {
      _facebookEventAggregator.FacebookUsageRestricted.Unsubscribe(OnFacebookUsageRestricted);
    }

    protected override void OnDispose() {}

    /// <summary>
    /// Because the handler is async void, it returns control to the raiser at its first await
    /// instead of waiting for the feature to finish.
    /// </summary>
    private async void OnFacebookUsageRestricted(FacebookUsageSource source)
    {
      // The child context is disposed only after the awaited trigger completes or throws, so it
      // lasts for the whole feature run.
      using (var childContext = ViewContext.CreateChild())
      {
        // For example, InviteFriends maps to TryInviteWhenFacebookLimitedNotification. Default,
        // which LimitedFacebookProxy raises, and any other value fall through to
        // FacebookLimitedNotification.
        var featuredParamsType = source switch
        {
          FacebookUsageSource.InviteFriends => PredefinedRequestableFeaturesParams.TryInviteWhenFacebookLimitedNotification,
          FacebookUsageSource.RequestItems => PredefinedRequestableFeaturesParams.TryRequestItemWhenFacebookLimitedNotification,
          _ => PredefinedRequestableFeaturesParams.FacebookLimitedNotification
        };
        // Passes this controller and its StopToken, so the triggered feature is tied to this
        // controller's run.
        await _requestableFeaturesTriggeringSystem.TriggerSingleFeatureAsync(featuredParamsType, this, childContext, StopToken);
      }
    }
  }
}
