/*
 * Validates a dish tip model; dish tips are the only model type it accepts.
 */
using BB.Features.Chef.External.Tips.Models;

namespace BB.Features.Chef.External.Tips.Infrastructure;

public interface IChefTipModelValidator
{
    ChefTipValidationResult Validate(ChefDishExternalTipModel model);
}
