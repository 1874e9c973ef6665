/*
 * Model of a newly collected chef ingredient, mostly readonly flags and values. IngredientId comes
 * from PickedIngredientModel. Setting ShuffleAvailable raises ShuffleAvailabilityChanged on every
 * assignment, including one that repeats the current value and the one in the constructor.
 * AmountInPantry is a mutable field where -1 means no usable pantry amount.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Chef.External.CollectIngredients.Common
{
  internal class ChefNewIngredientModel
  {
    /// <summary>
    /// Reads through PickedIngredientModel, so a null picked model throws here.
    /// </summary>
    public int IngredientId => PickedIngredientModel.IngredientId;

    public event System.Action<bool> ShuffleAvailabilityChanged = (_) => { };

    private bool _shuffleAvailable;

    public readonly int ChefId;
    public readonly RewardRarity Rarity;
    public readonly bool IsTradable;
    public readonly bool IsSpecial;
    public readonly bool IsFeatured;
    public readonly bool IsNew;
    public readonly bool IsIngredientFromUncookedDish;
    public readonly string SignatureState;
    public readonly int SummaryOrder;
    public readonly ChefPickedIngredientModel PickedIngredientModel;

    public ChefNewIngredientModel(
      int chefId,
      RewardRarity rarity,
      bool isTradable,
      bool isSpecial,
      bool isFeatured,
      bool isNew,
      bool isIngredientFromUncookedDish,
      string signatureState,
      int summaryOrder,
      ChefPickedIngredientModel pickedIngredientModel,
      bool shuffleAvailable)
    {
      ChefId = chefId;
      Rarity = rarity;
      IsTradable = isTradable;
      IsSpecial = isSpecial;
      IsFeatured = isFeatured;
      IsNew = isNew;
      IsIngredientFromUncookedDish = isIngredientFromUncookedDish;
      SignatureState = signatureState;
      SummaryOrder = summaryOrder;
      PickedIngredientModel = pickedIngredientModel;
      // This goes through the property setter, so the event fires during construction.
      ShuffleAvailable = shuffleAvailable;
    }

    public bool ShuffleAvailable
    {
      get { return _shuffleAvailable; }
      set
      {
        _shuffleAvailable = value;
        ShuffleAvailabilityChanged(_shuffleAvailable);
      }
    }

    public long AmountInPantry = -1;
    /// <summary>
    /// For example, -1 gives false while 0 gives true.
    /// </summary>
    public bool CanUsePantryAmount => AmountInPantry >= 0;
  }
}
