/*
 * Bubbled event carrying a feature and the outcome of its ApiCall action.
 */
using BB.Controllers;
using BB.Features.FeaturedSystem.Features.Model;
using Core;

namespace BB.Features.Boosts {
  public class InboxRedemptionResultReceivedEvent : IEvent {
    public FeatureModel Feature;
    public IOperationResult Result;
  }
}
