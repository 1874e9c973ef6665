/*
 * Holds one stamp's city id, scene path and receiving date, and orders stamps by that date so
 * sorting puts the earliest first.
 */
using BB.Features.Infra;
using System;

namespace BB.Features.Passport.Tabs.UserInfo.Stamps
{
    internal class StampViewModel : ViewModelBase, IComparable<StampViewModel>
    {
        public readonly DateTime ReceivingDate;
        public readonly string ResourcePath;



        public StampViewModel(int cityId, string stampPath, DateTime receivingDate)
        {
            Id = cityId;
            ResourcePath = stampPath;
            ReceivingDate = receivingDate;
        }



        /// <summary>
        /// Result sign follows DateTime.Compare; other must not be null.
        /// </summary>
        public int CompareTo(StampViewModel other)
        {
            return DateTime.Compare(ReceivingDate, other.ReceivingDate);
        }
    }
}
