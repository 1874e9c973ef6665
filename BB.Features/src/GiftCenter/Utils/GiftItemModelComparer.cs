/*
 * Sorts gift items newest first. Items with a feature model come before those without and are
 * ordered by Modified time; the rest are ordered by the creation time of their latest gift
 * message. In both cases the arguments are swapped to give descending order.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.GiftCenter.Models;
using BB.Features.Communication.Gifts.Dto;

namespace BB.Features.GiftCenter.Utils
{
    class GiftItemModelComparer : IComparer<GiftItemModel>
    {
        public int Compare(GiftItemModel x, GiftItemModel y)
        {
            if (x.FeatureModel != null && y.FeatureModel != null)
                return y.FeatureModel.Modified.CompareTo(x.FeatureModel.Modified);
            if (x.FeatureModel != null)
                return -1;
            if (y.FeatureModel != null)
                return 1;
            return GetDateCreated(y.GiftMessages).CompareTo(GetDateCreated(x.GiftMessages));
        }

        static long GetDateCreated(GiftedItemMessageDto[] messages)
        {
            return messages.Max(m => m.dateCreated);
        }
    }
}
