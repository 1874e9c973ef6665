/*
 * Immutable data for the dish currently on offer in the stamp card. It adds the dish's name, end
 * time and cook state to the shared id, order and cooked flag.
 */
using System;
using BB.Features.Chef.Domain.Models;

namespace BB.Features.Chef.Popup.SpecialDishStampCard.Models
{
    internal class ChefActiveSpecialDishModel : ChefSpecialDishModelBase
    {
        public readonly DateTime EndTime;
        public readonly string Name;
        public readonly CookStateType CookStateType;
        
        public ChefActiveSpecialDishModel(int id, bool wasCooked, int order, string name, DateTime endTime, CookStateType cookStateType) : base(id, order, wasCooked)
        {
            EndTime = endTime;
            Name = name;
            CookStateType = cookStateType;
        }
    }
}
