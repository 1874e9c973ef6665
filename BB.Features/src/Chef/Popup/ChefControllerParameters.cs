/*
 * Holds the link action and open source that ChefController reads when it starts.
 */
namespace BB.Features.Chef.Popup
{
  internal class ChefControllerParameters
  {
    public readonly ChefLinkAction LinkAction;
    public readonly ChefOpenSource Source;

    public ChefControllerParameters(ChefLinkAction linkAction, ChefOpenSource source)
    {
      this.LinkAction = linkAction;
      this.Source = source;
    }
  }
}
