/*
 * Base promo that copies the start and end times, silence flag, timer flag and badge asset from a
 * room event model when it is built. It works out whether it is active from the end time, and
 * subclasses only supply Type.
 */
using BB.Bingo.Room.Common.Promo;
using BB.Features.CityEvents.Events;
using BB.Features.CityEvents.Models;
using BB.MonosyneExt;
using System;

namespace BB.Bingo.RoomModules.RoundEvents.Common
{
    public abstract class PromoBase : IPromo
    {
        protected readonly RoomEventModel Model;

        public abstract PromoType Type { get; }

        protected PromoBase(RoomEventModel model)
        {
            Model = model;

            EndTime = Model.EndTime.ToDateTime();
            StartTime = Model.StartTime.ToDateTime();
            IsSilent = model.IsSilent;
            IsTimerEnabled = model.IsTimerEnabled;
            // The badge asset name is read from the PromoEvent stored in the model.
            BadgeAssetName = model.GetEvent<PromoEvent>().asset;
        }

        public string BadgeAssetName { get; }
        
        public bool IsSilent { get; }

        public bool IsTimerEnabled { get; }
        
        /// <summary>
        /// An end time of zero marks an infinite promo, which counts as active at any moment.
        /// Otherwise the promo is active only while EndTime is later than Time.Now.
        /// </summary>
        public bool IsActive => IsInfinite || EndTime - Time.Now > TimeSpan.Zero;

        public bool IsInfinite => Model.EndTime == 0;

        public int CityId => Model.CityId;

        public DateTime StartTime { get; }
        
        public DateTime EndTime { get; }
    }
}
