/*
 * Opens the collection-sharing screen for a city. ExecuteAsync packs the city id, the newly gained
 * reward items and the city's collection into CollectionSharingController parameters, then has the
 * controller-creation command build that controller and attach it under the given parent.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Models.Collections;
using BB.Features.Models.Rewards;

namespace BB.Features.Sharing
{
  internal class CollectionSharingCommand : ICollectionSharingCommand
  {
    private readonly ICreateControllerCommand _createControllerCommand;
    
    public CollectionSharingCommand(ICreateControllerCommand createControllerCommand)
    {
      _createControllerCommand = createControllerCommand;
    }

    public Task ExecuteAsync(ControllerBase parent, int cityId, System.Collections.Generic.IEnumerable<RewardModel> newCollectionItems, Collection cityCollection)
    {
      var parameters = new CollectionSharingController.Parameters()
      {
        CityId = cityId,
        NewCollectionItems = newCollectionItems,
        Collection = cityCollection
      };
      // The new controller goes under parent and uses the parent's ViewContext. Its result type is
      // Monosyne.Unit, so it yields no value, and the creation command's task is returned
      // unchanged for the caller to await.
      return _createControllerCommand.CreateAndAddControllerAsync<CollectionSharingController, CollectionSharingController.Parameters, Monosyne.Unit>(parent, parameters, null, null, parent.ViewContext);
    }
  }
}
