/*
 * Closed set of chef controller outcomes, compared by reference against the shared instances.
 */
namespace BB.Features.Chef.Popup
{
  internal class ChefControllerResult
  {
    /// <summary>
    /// Being protected, only subclasses such as CloseChefControllerResult can add outcomes.
    /// </summary>
    protected ChefControllerResult()
    {
    }

    public static readonly ChefControllerResult ChefUnderMaintenance = new ChefControllerResult();
    public static readonly ChefControllerResult ChefIsClosed = new ChefControllerResult();

    public static readonly ChefControllerResult Unavailable = new ChefControllerResult();
  }
}
