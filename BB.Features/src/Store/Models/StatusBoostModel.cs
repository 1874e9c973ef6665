/*
 * Describes a status boost: its text, its expiry and the tier held before it. It also keeps a
 * mutable flag that records whether the change-status animation has already played.
 */
using System;

namespace BB.Features.Store.Models
{
    public class StatusBoostModel
    {
        public StatusBoostModel(
            string boostText,
            DateTime expiration,
            PrsInfoModel previousTier)
        {
            BoostText = boostText;
            Expiration = expiration;
            PreviousTier = previousTier;
            IsChangeStatusAnimationShown = false;
            HasPreviousTier = !previousTier.IsEmpty;
        }

        public bool IsActive => Expiration > Time.Now;
        /// <summary>
        /// True only while the boost is active and the flag is still false. Setting
        /// IsChangeStatusAnimationShown on this instance turns it off for good.
        /// </summary>
        public bool NeedToShowChangeStatusAnimation => !IsChangeStatusAnimationShown && IsActive;
        public bool HasPreviousTier { get; }

        public string BoostText;
        public bool IsChangeStatusAnimationShown;
        public readonly DateTime Expiration;
        public readonly PrsInfoModel PreviousTier;

        /// <summary>
        /// Built with PrsInfoModel.Empty, so HasPreviousTier is false.
        /// </summary>
        public static readonly StatusBoostModel Empty = new StatusBoostModel(string.Empty, Time.UndefinedTime, PrsInfoModel.Empty);
    }
}
