/*
 * Cell data for the active dish, adding its end time, cook state, image paths and a cooked flag.
 * The controller sets that flag only in the Default popup mode.
 */
using System;
using BB.Features.Chef.Domain.Models;
using BB.Features.Infra;

namespace BB.Features.Chef.Popup.SpecialDishStampCard.SpecialDishCollectionTable.ViewModels
{
    internal class ChefActiveSpecialDishViewModel : ChefSpecialDishViewModelBase
    {
        public readonly DateTime EndTime;
        public readonly bool WasCooked;
        public readonly string DishImagePath;
        public readonly string SignatureImagePath;
        public readonly CookStateType CookStateType;
        public ChefActiveSpecialDishViewModel(int id, string name, int order, bool wasCooked, DateTime endTime,
            CookStateType cookStateType, string dishImagePath, string signaturePath,
            bool isFirstItem, bool isLastItem) : base(id, order, isFirstItem, isLastItem)
        {
            EndTime = endTime;
            WasCooked = wasCooked;
            DishImagePath = dishImagePath;
            SignatureImagePath = signaturePath;
            Name = name;
            CookStateType = cookStateType;
        }
        
        /// <summary>
        /// Computed against Time.Now on every read, so it turns true without the model being
        /// rebuilt. An EndTime equal to the current time already counts as expired.
        /// </summary>
        public bool Expired => EndTime <= Time.Now;
    }
}
