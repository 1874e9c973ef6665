/*
 * Keeps the current list of picked golden pantry ingredients and a running total of picks, and
 * raises an event after each change. Increases merge by ingredient id, so picking the same
 * ingredient twice raises its count rather than adding a second entry. Decreases drop an entry
 * when its count reaches zero. Bulk clears and the removal of special ingredients both report the
 * removed entries through one shared event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Chef.Domain.Models;

namespace BB.Features.Chef.Popup.GoldenPantry.Infrastructure
{
    internal class ChefGoldenPantryPickedIngredientsManager : IChefGoldenPantryPickedIngredientsManager
    {
        private readonly System.Collections.Generic.List<PickedIngredientModel> _ingredients;

        public ChefGoldenPantryPickedIngredientsManager() => _ingredients = new System.Collections.Generic.List<PickedIngredientModel>();

        public IReadOnlyList<PickedIngredientModel> Ingredients => _ingredients;

        public int PickedAmount { get; private set; }

        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check even
        /// when no one has subscribed.
        /// </summary>
        public event Action<PickedIngredientModel> PickedIngredientAmountIncreased = _ => { };

        public event Action<PickedIngredientModel> PickedIngredientAmountDecreased = _ => { };

        public event Action<IEnumerable<PickedIngredientModel>> PickedIngredientsRemoved = _ => { };

        public void IncreaseIngredientAmount(IngredientModel ingredient)
        {
            // Entries match by Ingredient.Id, not by reference, so two IngredientModel instances
            // with the same id count as one pick entry.
            var pickedIngredient = _ingredients.FirstOrDefault(x => x.Ingredient.Id == ingredient.Id);
            if (pickedIngredient == null)
            {
                pickedIngredient = new PickedIngredientModel(ingredient);
                _ingredients.Add(pickedIngredient);
            }

            pickedIngredient.PickedAmount++;
            // The total moves in step with the entry count, so PickedAmount stays equal to the sum
            // of every entry's PickedAmount.
            PickedAmount++;

            PickedIngredientAmountIncreased(pickedIngredient);
        }

        public void DecreaseIngredientAmount(IngredientModel ingredient)
        {
            var pickedIngredient = _ingredients.FirstOrDefault(x => x.Ingredient.Id == ingredient.Id);
            // Decreasing an ingredient that was never picked does nothing and raises no event.
            if (pickedIngredient == null) return;

            pickedIngredient.PickedAmount--;
            PickedAmount--;
            // For example, an entry at 1 drops to 0 and is removed from the list. The event still
            // fires with that removed entry, now showing 0.
            if (pickedIngredient.PickedAmount == 0)
            {
                _ingredients.Remove(pickedIngredient);
            }

            PickedIngredientAmountDecreased(pickedIngredient);
        }

        public void ClearIngredients()
        {
            // The snapshot is taken before clearing, so handlers receive the removed entries.
            // Those entries keep their PickedAmount values.
            var ingredients = _ingredients.ToArray();

            _ingredients.Clear();
            PickedAmount = 0;

            PickedIngredientsRemoved(ingredients);
        }

        public void RemoveSpecialIngredients()
        {
            var removedIngredients = new System.Collections.Generic.List<PickedIngredientModel>();

            // The loop walks backwards so that RemoveAt never shifts an index the loop has yet to
            // visit.
            for (var i = _ingredients.Count - 1; i >= 0; i--)
            {
                var pickedIngredient = _ingredients[i];
                if (pickedIngredient.Ingredient.IsSpecial)
                {
                    PickedAmount -= pickedIngredient.PickedAmount;
                    pickedIngredient.PickedAmount = 0;

                    _ingredients.RemoveAt(i);
                    removedIngredients.Add(pickedIngredient);
                }
            };
            
            // The event fires even when no special ingredient was picked, and then it carries an
            // empty list.
            PickedIngredientsRemoved(removedIngredients);
        }
    }
}
