/*
 * An ingredient with its catalog data and the player's amount, plus flags derived from them.
 * IsSpecial is computed once in the constructor, while IsExpired reads Time.Now each time it is
 * checked. Dishes is a public field linked to DishModel instances after construction, separate
 * from the DishesIds array passed in.
 */
using System;
using System.Collections.Generic;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Features.Chef.Domain.Models
{
    internal class IngredientModel
    {
        public readonly int Id;
        public readonly string Name;
        public readonly string Description;
        public readonly bool IsTradable;
        public readonly RewardRarity Rarity;
        public readonly int[] DishesIds;
        public readonly bool IsSpecial;
        public readonly IngredientSpecialStateType SpecialState;
        public readonly int MinCategoryId;
        public readonly long Amount;
        public readonly bool IsNew;
        public readonly DateTime? ExpirationDate;
        public readonly bool IsFeatured;
        public readonly string SignatureState;
        
        public IReadOnlyList<DishModel> Dishes;

        public IngredientModel(int id, string name, string description, RewardRarity rarity,
            bool isTradable, int[] dishesIds, IngredientSpecialStateType specialState, int minCategoryId,
            long amount, bool isNew, DateTime? expirationDate, bool isFeatured, string signatureState)
        {
            Id = id;
            Name = name;
            Description = description;
            Rarity = rarity;
            IsTradable = isTradable;
            DishesIds = dishesIds;
            SpecialState = specialState;
            MinCategoryId = minCategoryId;
            Amount = amount;
            IsNew = isNew;
            ExpirationDate = expirationDate;
            IsFeatured = isFeatured;
            SignatureState = signatureState;
            // Either special state, active or inactive, counts as special, and any other state
            // leaves this false. It reads SpecialState, so that field must be assigned above this
            // line.
            IsSpecial = SpecialState.In(IngredientSpecialStateType.ActiveSpecial,
                IngredientSpecialStateType.InactiveSpecial);
        }

        /// <summary>
        /// An ingredient with no expiration date is treated as expiring at DateTime.MaxValue, so it
        /// never expires; one with a date counts as expired from that instant on.
        /// </summary>
        public bool IsExpired => ExpirationDate.GetValueOrDefault(DateTime.MaxValue) <= Time.Now;

        /// <summary>
        /// Uses an ordinal, case-sensitive match against the exact string "garden", so a null or
        /// differently cased state is not garden.
        /// </summary>
        public bool IsGarden => SignatureState == "garden";
    }
}
