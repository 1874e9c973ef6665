/*
 * Big win result: a won flag, a type string and a jackpot wheel. The wheel has an amount, a
 * landing position and wedges, each with a position, a jackpot flag and a reward.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Communication.Authentication.Dto
{
    public class BigWinDto
    {
        public bool is_won;
        public string big_win_type;
        public JackpotWheelDto jackpot_wheel;
    }

    public class JackpotWheelDto
    {
        public int jackpot_amount;
        public int position;
        /// <summary>
        /// Nullable, so a missing or null JSON value leaves it null rather than 0.
        /// </summary>
        public int? bigger_prize_mode_id;
        public JackpotWheelWedgeDto[] wedges;
    }

    public class JackpotWheelWedgeDto
    {
        public int position;
        public bool is_jackpot;
        public RewardDto reward;
    }
}
