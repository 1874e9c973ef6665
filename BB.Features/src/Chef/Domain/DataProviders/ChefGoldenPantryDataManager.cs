/*
 * Rebuilds the golden pantry model from each chef response, using the response timestamp. It also
 * keeps the selected pantry pass in step with that model. CurrentPantryPass is set from outside,
 * and after each response it is looked up by id in the new model, so it refers to the fresh
 * instance. The tooltip counter is created once, and responses never reset it.
 */
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Infrastructure.Communication.Dto;

namespace BB.Features.Chef.Domain.DataProviders;

internal class ChefGoldenPantryDataManager : IChefGoldenPantryDataProvider, IChefResponseProcessor
{
    public ChefGoldenPantryModel Model { get; private set; }
    public ChefPantryPassModel CurrentPantryPass { get; set; }
    public ChefTooltipsShowsCounter PantryPassTooltipsShowsCounter { get; } = new();

    #region Implementation of IChefResponseProcessor

    public void Process(ChefResponseDtoBase response)
    {
        Model = ChefGoldenPantryModelConverter.Convert(response.goldenPantry, response.Timestamp);
        if (CurrentPantryPass != null)
        {
            CurrentPantryPass = Model.GetPantryPassById(CurrentPantryPass.Id);
        }
    }

    #endregion
}
