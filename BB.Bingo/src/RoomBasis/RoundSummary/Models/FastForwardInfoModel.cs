/*
 * Fast-forward settings for the round summary: the button type, the speed scale while it is on,
 * and an on/off flag that can change after creation.
 */
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomBasis.RoundSummary.Models
{
    internal class FastForwardInfoModel
    {
        public readonly FastForwardButtonType ButtonType;
        public readonly float SpeedScale;
        
        /// <summary>
        /// Builds a new instance on each access, so changing IsTurnedOn on one default does not
        /// affect later ones. The default is Skip, off, scale 3.5.
        /// </summary>
        public static FastForwardInfoModel Default => new FastForwardInfoModel(FastForwardButtonType.Skip, isTurnedOn: false, speedScale: 3.5f);

        public FastForwardInfoModel(FastForwardButtonType type, bool isTurnedOn, float speedScale)
        {
            ButtonType = type;
            IsTurnedOn = isTurnedOn;
            SpeedScale = speedScale;
        }

        /// <summary>
        /// Unlike the two readonly fields, this flag can be changed after construction.
        /// </summary>
        public bool IsTurnedOn { get; set; }
    }
}
