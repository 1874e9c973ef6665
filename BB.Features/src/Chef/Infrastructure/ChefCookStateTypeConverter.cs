/*
 * Maps a user dish's server cook-state string onto CookStateType. The dish's wasCooked flag splits
 * the ready states into a first-time case and a repeat case.
 */
using System;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Infrastructure.Communication.Dto;

namespace BB.Features.Chef.Infrastructure
{
    internal class ChefCookStateTypeConverter : IChefCookStateTypeConverter
    {
        public CookStateType Convert(UserDishDto userDish)
        {
            switch (userDish.cookState)
            {
                case "ready_to_cook":
                case "just_ready_to_cook":
                    // Both ready strings share this mapping. A dish never cooked gives
                    // ReadyToCookFirstTime, and one cooked before gives ReadyToCook.
                    return !userDish.wasCooked ? CookStateType.ReadyToCookFirstTime : CookStateType.ReadyToCook;
                case "almost_ready_to_cook":
                    return CookStateType.AlmostReadyToCook;
                case "not_ready_to_cook":
                    return CookStateType.NotReadyToCook;
                case "locked":
                    return CookStateType.Locked;
            }

            // Any other string, null included, falls out of the switch and throws, so each new
            // server state has to be listed above.
            throw new ArgumentOutOfRangeException(nameof(userDish.cookState), userDish.cookState, null);
        }
    }
}
