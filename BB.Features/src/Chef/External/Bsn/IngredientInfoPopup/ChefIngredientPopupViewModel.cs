/*
 * Immutable data for the ingredient info popup. The content view uses Amount to switch the
 * highlight, SpecialState for the exclusive mark, SignatureState as a state name, and Dishes to
 * fill the dishes table. Name appears uppercased in the content and as-is in the popup title.
 */
using System.Collections.Generic;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Chef.Popup.IngredientInfoPopup.Table;
using BB.Features.Models.Rewards;

namespace BB.Features.Chef.External.Bsn.IngredientInfoPopup
{
  internal class ChefIngredientPopupViewModel
  {
    public readonly int Id;
    public readonly string Name;
    public readonly RewardRarity Rarity;
    public readonly string SignatureState;
    public readonly IngredientSpecialStateType SpecialState;
    public readonly long Amount;
    public readonly IReadOnlyList<ChefDishIngredientInfoPopupViewModel> Dishes;

    public ChefIngredientPopupViewModel(
      int id,
      string name,
      RewardRarity rarity,
      string signatureState,
      IngredientSpecialStateType specialState,
      long amount,
      IReadOnlyList<ChefDishIngredientInfoPopupViewModel> dishes)
    {
      Id = id;
      Name = name;
      Rarity = rarity;
      SignatureState = signatureState;
      SpecialState = specialState;
      Amount = amount;
      Dishes = dishes;
    }
  }
}
