/*
 * Immutable result of the button data load: the chef id for analytics, the request count for the
 * counter and whether ingredient sending is available for the counter flag.
 */
namespace BB.Features.Chef.External.Bsn
{
  internal class ChefHelpFriendsButtonDataViewModel
  {
    public readonly int ChefId;
    public readonly int RequestsCount;
    public readonly bool IsIngredientSendAvailable;

    public ChefHelpFriendsButtonDataViewModel(int chefId, int requestsCount, bool isIngredientSendAvailable)
    {
      ChefId = chefId;
      RequestsCount = requestsCount;
      IsIngredientSendAvailable = isIngredientSendAvailable;
    }
  }
}
