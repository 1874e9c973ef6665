/*
 * Builds the special dish stamp card model from server DTOs. Each dish becomes a future, active or
 * past model, and each milestone becomes a milestone model with its rewards. A dish counts as
 * active when its id matches the config dish id. Its cook state comes from the cook state
 * converter, or is NotReadyToCook when there is no user dish data.
 */
using System.Linq;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Chef.Infrastructure.Communication.Dto.SpecialDishStampCards;
using BB.Features.Chef.Popup.SpecialDishStampCard.Models;
using BB.Features.Rewards.Converters;
using BB.Utils;
using JetBrains.Annotations;
using BB.MonosyneExt;

namespace BB.Features.Chef.Infrastructure.Communication.Converters
{
    [UsedImplicitly]
    internal class ChefSpecialDishStampCardModelConverter : IChefSpecialDishStampCardModelConverter
    {        
        /// <summary>
        /// Mirrors the server's integer dish state: Existing is 0 and Future is 1. Only Future is
        /// checked explicitly.
        /// </summary>
        private enum SpecialDishState
        {
            Existing,
            Future,
        }
        
        private readonly IChefCookStateTypeConverter _cookStateTypeConverter;
        
        public ChefSpecialDishStampCardModelConverter(IChefCookStateTypeConverter cookStateTypeConverter)
        {
            _cookStateTypeConverter = cookStateTypeConverter;
        }
        
        public ChefSpecialDishStampCardModel Convert(ChefSpecialDishStampCardDto model, 
            Dto.SpecialDishConfigDto specialDishConfig, 
            UserSpecialDishDto specialDishDto)
        {
            var specialDishes = model.specialDishCollection
                .Select(d => CreateFrom(d, specialDishConfig, specialDishDto)).ToList();
            // The milestone list is paired with the card's current progress value.
            var milestones = new ChefSpecialDishMilestonesModel(model.milestones
                .Select(CreateFrom).ToList(), model.currentProgress);   
         
            return new ChefSpecialDishStampCardModel(specialDishes, milestones);
        }

        private ChefSpecialDishModelBase CreateFrom(ChefSpecialDishDto specialDish, 
            Dto.SpecialDishConfigDto specialDishConfig, 
            UserSpecialDishDto specialDishDto)
        {
            // Future dishes carry only id and order and skip the active check.
            if (specialDish.state == (int) SpecialDishState.Future)
            {
                return new ChefFutureSpecialDishModel(specialDish.id, specialDish.order);
            }
            
            // With a null config, the null-conditional id is null and never equals an int, so
            // every non-future dish becomes a past dish.
            if (specialDish.id == specialDishConfig?.id)
            {
                CookStateType state = CookStateType.NotReadyToCook;
                if (specialDishDto != null)
                {
                    state = _cookStateTypeConverter.Convert(specialDishDto);
                }
                // The end time comes only from the config, which is non-null on this path because
                // its id matched.
                return new ChefActiveSpecialDishModel(specialDish.id, specialDish.wasCooked, specialDish.order, 
                    specialDish.name, specialDishConfig.endTime.ToDateTime(), state);
            }

            return new ChefPastSpecialDishModel(specialDish.id, specialDish.wasCooked, specialDish.order,
                specialDish.name);
        } 
        
        private static ChefSpecialDishMilestoneModel CreateFrom(ChefSpecialDishMilestoneDto milestone)
        {
            // The milestone state is a numeric cast from the server integer, and each reward goes
            // through RewardDataConverter.
            return new ChefSpecialDishMilestoneModel(milestone.id, milestone.amount, 
                (ChefSpecialDishMilestoneState)milestone.state,
                milestone.rewards.SelectArraySafe(r => RewardDataConverter.ToModel(r))
            );
        }
    }
}
