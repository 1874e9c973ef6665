/*
 * Empty response type for the action call; it adds nothing to FeaturesResponseBase.
 */
namespace BB.Features.Communication.Features.Model
{
  public class ActionResponse : FeaturesResponseBase
  {
  }
}
