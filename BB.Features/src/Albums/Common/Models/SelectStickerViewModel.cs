/*
 * Wraps a sticker for choosing how many copies to use. It tracks the chosen amount and forwards
 * plus and minus clicks to subscribers as events that carry this model.
 */
using System;

namespace BB.Features.Albums.Common.Models
{
    public class SelectStickerViewModel
    {
        #region Events

        /// <summary>
        /// The no-op initial handlers let the Do methods raise these events even when nobody has
        /// subscribed.
        /// </summary>
        public event Action<SelectStickerViewModel> IncreaseClicked = a => { };
        public event Action<SelectStickerViewModel> DecreaseClicked = a => { };

        #endregion

        #region Fields

        public readonly StickerViewModel BaseModel;
        /// <summary>
        /// Fixed at construction, unlike SelectedAmount, which the subscribers change.
        /// </summary>
        public readonly long AmountForCrafting;
        public long SelectedAmount;
        public bool EnoughRarity = true;

        #endregion

        #region Constructors

        public SelectStickerViewModel(StickerViewModel baseModel, long amountForCrafting)
        {
            BaseModel = baseModel;
            AmountForCrafting = amountForCrafting;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Owned copies still free to choose, e.g. Amount 5 with 2 selected gives 3.
        /// </summary>
        public long AvailableAmount => BaseModel.Amount - SelectedAmount;

        #endregion

        #region Public Methods

        public void DoIncreaseClick() => IncreaseClicked(this);
        
        public void DoDecreaseClick() => DecreaseClicked(this);

        #endregion
    }
}
