/*
 * Keeps the chest info model from the latest chef response and hands it out through a try pattern.
 * Each Process call replaces the model. A response without rulesChestSlideConfig sets it to null,
 * and TryGetModel then returns false with a null out value until a later response provides one.
 */
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Infrastructure.Communication.Dto;

namespace BB.Features.Chef.Domain.DataProviders;

internal class ChefChestInfoManager : IChefChestInfoProvider, IChefResponseProcessor
{
    private ChefChestInfoModel _chefChestInfoModel;
    private bool IsAvailable => _chefChestInfoModel != null;

    #region IChefChestInfoProvider implementation

    public bool TryGetModel(out ChefChestInfoModel model)
    {
        model = IsAvailable ? _chefChestInfoModel : null;
        return IsAvailable;
    }

    #endregion

    #region IChefResponseProcessor implementation

    public void Process(ChefResponseDtoBase response)
    {
        _chefChestInfoModel = response.restaurant.rulesChestSlideConfig?.ToModel();
    }

    #endregion
}
