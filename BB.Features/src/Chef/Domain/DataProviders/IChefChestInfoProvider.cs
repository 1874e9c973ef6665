/*
 * Follows the Try pattern: the bool result tells whether model was filled with a chest info model.
 */
using BB.Features.Chef.Domain.Models;

namespace BB.Features.Chef.Domain.DataProviders
{
    public interface IChefChestInfoProvider
    {
        bool TryGetModel(out ChefChestInfoModel model);
    }
}
