/*
 * Tracks the state of one tutorial duel run. Start builds the start DTO from the config, stores
 * both cards and sets a model clock to a negative start delay. Each UpdateTime call moves the
 * clock forward one ball interval, and IsFinished turns true once the clock reaches the ball count
 * times the interval or the player calls bingo. The model also keeps once-only flags for powerup
 * usage and the powerup bar explanation, and answers fog requests by targeting the other player.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Pvp.Duel.Communication.Dtos;
using BB.Features.Pvp.Duel.Communication.Requests;
using BB.Features.Pvp.Duel.Modules.Powerups.Models;
using BB.Features.User.Models;
using BB.MonosyneExt;

namespace BB.Features.Pvp.Duel.Modules.Tutorial.Models
{
    internal class PvpTutorialModel
    {
        private readonly UserProfileModel _userProfile;

        private PvpDuelStartDto _duelStartDto;
        private int _timeFromStartMs;
        private bool _playerBingoCalled;
        private bool _powerupsBarExplained;
        /// <summary>
        /// Each powerup type may enter this list only once; nothing ever removes entries.
        /// </summary>
        private readonly IList<PvpPowerupType> _usedPowerups = new List<PvpPowerupType>();
        private static long TimeNowMs => Time.Now.ToUnixMillisecondsTime();
        public PvpTutorialConfig Config { get; }
        public PvpCardDto UserCard { get; private set; }
        public PvpCardDto OpponentCard { get; private set; }
        public PvpPowerupType NextPowerupToUse { get; private set; }

        public bool IsStarted { get; private set; }

        /// <summary>
        /// With the defaults the limit is 375750 ms. From -15000, 77 UpdateTime calls reach 370770
        /// and 78 calls reach 375780, so the 78th call finishes the tutorial.
        /// </summary>
        public bool IsFinished => this._timeFromStartMs >= Config.BallsCount * Config.BallCallIntervalMs ||
                                 _playerBingoCalled;

        private PvpTutorialModel(PvpTutorialConfig config, UserProfileModel userProfile)
        {
            _userProfile = userProfile;
            Config = config;
        }

        public static PvpTutorialModel Create(PvpTutorialConfig config, UserProfileModel user)
        {
            return new PvpTutorialModel(config, user);
        }

        public PvpDuelStartDto Start(bool isReplay)
        {
            IsStarted = true;
            // The negative start delays when the clock counts towards the finish limit by
            // BallPushStartDelayMs.
            _timeFromStartMs = -Config.BallPushStartDelayMs;
            _duelStartDto = Config.CreateDuelStartDto(isReplay, _userProfile);
            _duelStartDto.Timestamp = TimeNowMs;

            // First throws if no card matches, so the DTO must hold the user's card and a card
            // with a different id.
            UserCard = _duelStartDto.cards.First(c => c.userId == _userProfile.UserId);
            OpponentCard = _duelStartDto.cards.First(c => c.userId != _userProfile.UserId);

            return _duelStartDto;
        }

        public void Stop()
        {
            // Resets only the clock and IsStarted. The bingo flag, used powerups and explanation
            // flag persist, so after a bingo IsFinished stays true across a new Start.
            _timeFromStartMs = 0;
            IsStarted = false;
        }

        /// <summary>
        /// The user is always marked the winner because the flag is set just before, and the
        /// opponent always loses. Both ids come from the cards stored by Start, which must
        /// therefore have run first.
        /// </summary>
        public PvpDuelFinishDto CallPlayerBingo()
        {
            _playerBingoCalled = true;

            var result = new PvpDuelFinishDto
            {
                users = new[]
                {
                    new PvpEndRoundUserDto
                    {
                        userId = UserCard.userId,
                        isWinner = _playerBingoCalled
                    },
                    new PvpEndRoundUserDto
                    {
                        userId = OpponentCard.userId,
                        isWinner = false
                    },
                },
            };
            return result;
        }

        public void UpdateTime()
        {
            _timeFromStartMs += Config.BallCallIntervalMs;
        }

        public PvpFogUsedDto ProcessFogRequest(PvpPowerupUseRequest powerupUsedRequest)
        {
            var result = new PvpFogUsedDto
            {
                durationMs = Config.FogDurationMs,
                targetUserId = powerupUsedRequest.userId == UserCard.userId ? OpponentCard.userId : UserCard.userId,
                Timestamp = TimeNowMs,
            };

            return result;
        }

        /// <summary>
        /// Accepts each powerup type once per model. A second call with the same type returns false
        /// and leaves NextPowerupToUse as it was.
        /// </summary>
        public bool TrySetPowerupForUsage(PvpPowerupType powerupType)
        {
            if (_usedPowerups.Contains(powerupType) == false)
            {
                _usedPowerups.Add(powerupType);
                NextPowerupToUse = powerupType;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true on the first call only, and false on every later call.
        /// </summary>
        public bool TryShowPowerupsBarExplanation()
        {
            if (_powerupsBarExplained == false)
            {
                _powerupsBarExplained = true;
                return true;
            }

            return false;
        }

        public bool DisableFadeDuringPowerup(PvpPowerupType type)
        {
            return type == PvpPowerupType.FogOfWar;
        }
    }
}
