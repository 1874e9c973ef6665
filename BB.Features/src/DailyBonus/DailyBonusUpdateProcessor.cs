/*
 * Copies the daily bonus part of each check-updates response into the session model and announces
 * it through Updated, which also carries the dispatches the facade requests.
 */
namespace BB.Features.DailyBonus
{
    using System;
    using BB.Features.Communication;
    using BB.Features.Communication.User.Model;
    using BB.MonosyneExt;
    using BB.Features.DailyBonus.Extensions;
    using BB.Features.DailyBonus.Models;
    
    public class DailyBonusUpdateProcessor : 
        ICheckUpdatesResponseProcessor, 
        IDailyBonusEventProducer, 
        IDailyBonusEventDispatcher
    {
        private readonly GameSession _session;

        public event Action<DailyBonusModel> Updated = delegate { };
        
        public DailyBonusUpdateProcessor(GameSession session)
        {
            _session = session;
        }

        public void Process(CheckUpdatesResponse response)
        {
            // The response timestamp is passed to the conversion along with the bonus data.
            var model = response.daily_bonus.ToModel(response.timestamp.ToDateTime());
            
            // Fields are copied onto the existing session object rather than replacing it, so code
            // holding that object sees the new values.
            _session.DailyBonus.Credits = model.Credits;
            _session.DailyBonus.Coins = model.Coins;
            _session.DailyBonus.NextDate = model.NextDate;
            _session.DailyBonus.State = model.State;
            
            Dispatch(_session.DailyBonus);
        }

        /// <summary>
        /// The argument is ignored; subscribers always receive the session's own model.
        /// </summary>
        public void Dispatch(DailyBonusModel model)
        {
            Updated(_session.DailyBonus);
        }
    }
}
