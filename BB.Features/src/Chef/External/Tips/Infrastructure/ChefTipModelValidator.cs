/*
 * Checks a dish tip model and returns an immutable result that says whether it is valid and, if
 * not, gives an error context and message.
 */
using BB.Features.Chef.Common.ErrorContext;
using BB.Features.Chef.External.Tips.Models;
using BB.Utils;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.ErrorHandling.ErrorReporter;

namespace BB.Features.Chef.External.Tips.Infrastructure
{
    class ChefTipModelValidator : IChefTipModelValidator
    {
        public ChefTipValidationResult Validate(ChefDishExternalTipModel model)
        {
            // A missing dish is checked first, so the next check can read Dish.MissingIngredients
            // without a null dish.
            if (model.Dish == null)
            {
                var errorContext = ChefTipDishValidationErrorContext.CreateWithoutDish(model.Type, model.ChefId);
                return ChefTipValidationResult.CreateInvalid(errorContext, "Chef tip dish model is null.");
            }
            
            // Only DishProgressedNotReady needs missing ingredients. A null or empty array fails
            // this check, and the other dish tip types pass whatever their ingredient list holds.
            if (model.Type == ChefDishTipType.DishProgressedNotReady && model.Dish.MissingIngredients.IsNullOrEmpty())
            {
                var errorContext = ChefTipDishValidationErrorContext.CreateWithoutMissingIngredients(model.Type, model.ChefId, model.Dish.Id);
                return ChefTipValidationResult.CreateInvalid(errorContext, "Chef tip has no missing ingredients for not ready to be cooked dish.");
            }
            
            return ChefTipValidationResult.CreateValid();
        }
    }

    public class ChefTipValidationResult
    {
        public readonly bool IsValid;
        public readonly ErrorContextBase ErrorContext;
        public readonly string ErrorMessage;
        
        /// <summary>
        /// The constructor is private, so results can only come from CreateValid and CreateInvalid.
        /// A valid result therefore always has a null context and a null message.
        /// </summary>
        ChefTipValidationResult(bool isValid, ErrorContextBase errorContext = null, string errorMessage = null)
        {
            IsValid = isValid;
            ErrorContext = errorContext;
            ErrorMessage = errorMessage;
        }

        public static ChefTipValidationResult CreateValid()
        {
            return new ChefTipValidationResult(true);
        }
        
        public static ChefTipValidationResult CreateInvalid(ErrorContextBase errorContext, string errorMessage)
        {
            return new ChefTipValidationResult(false, errorContext, errorMessage);
        }
    }
}
