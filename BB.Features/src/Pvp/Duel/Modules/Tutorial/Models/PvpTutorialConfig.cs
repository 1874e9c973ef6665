/*
 * Holds every tunable value of the scripted tutorial duel, with a built-in Default, and turns them
 * into a PvpDuelStartDto. CreateDuelStartDto builds both cards from fixed ball-number lists and
 * fills in two player entries with profile, powerup bar and powerup list. It picks the start
 * countdown by the replay flag. The model uses the time values to step and end the tutorial, and
 * the event handlers read the fade values.
 */
using BB.Features.Pvp.Duel.Communication.Dtos;
using BB.Features.Pvp.Duel.Modules.Powerups.Models;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Dtos;
using BB.Features.User.Models;
using BB.Utils;

namespace BB.Features.Pvp.Duel.Modules.Tutorial.Models
{
    internal class PvpTutorialConfig
    {
        /// <summary>
        /// GenerateCard does not read these; the card size comes from the length of the square
        /// arrays.
        /// </summary>
        public int CardCols;
        public int CardRows;

        public int BallCallIntervalMs;
        /// <summary>
        /// With BallCallIntervalMs this sets when PvpTutorialModel.IsFinished turns true: 75 × 5010
        /// = 375750 ms of model time.
        /// </summary>
        public int BallsCount;

        public int TimeToFillOnePowerupBarPartMs;
        /// <summary>
        /// Applied to both bars by the HighlightPowerups handler in place of
        /// TimeToFillOnePowerupBarPartMs.
        /// </summary>
        public int UpdatedTimeToFillOnePowerupBarPartMs;
        public int PowerupBarMaxValue;
        public int PowerupCooldownMs;

        public int RoundDurationSec;
        public int RoundStartCountdownSec;
        public int ReplayRoundStartCountdownSec;
        /// <summary>
        /// PvpTutorialModel.Start sets its clock to minus this value. With the defaults, -15000 + 3
        /// × 5010 = 30, so the clock passes zero after three UpdateTime calls.
        /// </summary>
        public int BallPushStartDelayMs;
        public int FogDurationMs;

        /// <summary>
        /// These arrays and BlockingConfig go into the start DTO by reference, so the DTO and this
        /// config share the same objects.
        /// </summary>
        public PvpDuelPowerupDto[] UserPowerupsConfig;
        public PvpDuelPowerupDto[] OpponentPowerupsConfig;

        public PvpBlockingConfigDto BlockingConfig;

        public int[] BallsOrder;

        /// <summary>
        /// The position of each number becomes the square index, read five per row as laid out
        /// below. GenerateCard writes to index 12, so each array needs at least 13 entries.
        /// </summary>
        public int[] UserSquares;
        public int[] OpponentSquares;

        public int[] JackInABoxDaubedSquares;
        public int[] HammerDaubedSquares;
        public int[] MoleDaubedSquares;

        /// <summary>
        /// Target value of the fade animations, which run from 0 to this value.
        /// </summary>
        public float FadeValue;
        public int FadeInDurationMs;
        public int FadeOutDurationMs;

        public int DelayBeforeAnimationMs;

        public string OpponentName;

        /// <summary>
        /// Used by the factory as the fallback when no tutorial config is loaded. It is one shared
        /// static instance with public mutable fields and arrays, so changing it changes it for
        /// every later use.
        /// </summary>
        public static readonly PvpTutorialConfig Default = new PvpTutorialConfig
        {
            CardCols = 5,
            CardRows = 5,

            BallCallIntervalMs = 5010,
            BallsCount = 75,

            TimeToFillOnePowerupBarPartMs = 7500,
            UpdatedTimeToFillOnePowerupBarPartMs = 1500,
            PowerupBarMaxValue = 10,
            PowerupCooldownMs = 10000,

            RoundDurationSec = 120,
            RoundStartCountdownSec = 15,
            ReplayRoundStartCountdownSec = 2,
            BallPushStartDelayMs = 15000,
            FogDurationMs = 3000,

            BallsOrder = new[] { 7, 61, 46, 22, 31, 19, 69, 23, 1, 35},

            UserPowerupsConfig = new[]
            {
                new PvpDuelPowerupDto
                {
                    price = 9,
                    type = "WHACK_A_MOLE"
                },
                new PvpDuelPowerupDto
                {
                    price = 6,
                    type = "FOG"
                },
                new PvpDuelPowerupDto
                {
                    price = 4,
                    type = "JACK_IN_A_BOX"
                },
            },

            OpponentPowerupsConfig = new[]
            {
                new PvpDuelPowerupDto
                {
                    price = 9,
                    type = "WHACK_A_MOLE"
                },
                new PvpDuelPowerupDto
                {
                    price = 6,
                    type = "FOG"
                },
                new PvpDuelPowerupDto
                {
                    price = 4,
                    type = "JACK_IN_A_BOX"
                },
            },

            BlockingConfig = new PvpBlockingConfigDto
            {
                badDaubsLimit = int.MaxValue
            },

            UserSquares = new[]
            {
                7, 16, 43, 47, 69,
                11, 17, 31, 49, 74,
                4, 19, 32, 46, 64,
                12, 18, 36, 52, 61,
                8, 23, 35, 53, 65
            },

            OpponentSquares = new[]
            {
                1, 17, 38, 59, 62,
                7, 24, 31, 48, 75,
                5, 22, 33, 46, 65,
                6, 23, 45, 49, 63,
                8, 26, 43, 58, 74
            },

            JackInABoxDaubedSquares = new[] { 4, 23, 53 },
            HammerDaubedSquares = new[] { 69 },
            MoleDaubedSquares = new[] { 64 },

            FadeValue = 0.7f,
            FadeInDurationMs = 100,
            FadeOutDurationMs = 200,

            DelayBeforeAnimationMs = 600,

            OpponentName = "Trainer"
        };

        /// <summary>
        /// Builds the start DTO for both players. The user entry carries the real id, avatar, flag
        /// and name; the opponent gets the literal id "opponent" and only OpponentName. Each player
        /// gets a fresh powerup bar DTO and an empty stats object.
        /// </summary>
        public PvpDuelStartDto CreateDuelStartDto(bool isReplay, UserProfileModel user)
        {
            return new PvpDuelStartDto
            {
                cards = new[] { GenerateCard(user.UserId, UserSquares), GenerateCard("opponent", OpponentSquares), },
                timeBetweenBallsMs = BallCallIntervalMs,
                users = new[]
                {
                    new PvpDuelUserDto
                    {
                        userId = user.UserId,
                        powerupBar = CreatePowerupBarDto(),
                        powerUps = UserPowerupsConfig,
                        profile = new PvpUserProfileDto
                        {
                            avatar = new UserAvatarDto()
                            {
                                id = user.Avatar.Id,
                                type = UserAvatarConverter.GetStringValue(user.Avatar.Type)
                            },
                            flag = user.Flag,
                            name = user.UserName
                        },
                        stats = new PvpUserStatisticDto()
                    },
                    new PvpDuelUserDto
                    {
                        userId = "opponent",
                        powerupBar = CreatePowerupBarDto(),
                        powerUps = OpponentPowerupsConfig,
                        profile = new PvpUserProfileDto
                        {
                            name = OpponentName
                        },
                        stats = new PvpUserStatisticDto()
                    }
                },
                blockingConfig = BlockingConfig,
                roundDurationSec = RoundDurationSec,
                roundStartCountdownSec = isReplay ? ReplayRoundStartCountdownSec : RoundStartCountdownSec,
                powerupCooldownMs = PowerupCooldownMs,
            };
        }

        /// <summary>
        /// SelectArray pairs each ball number with its array position. Each square gets its own
        /// modifier object with an empty type, so changing one square's modifier does not touch the
        /// others.
        /// </summary>
        private static PvpCardDto GenerateCard(string userId, int[] numbers)
        {
            PvpCardDto result = new PvpCardDto()
            {
                userId = userId,
                squares = numbers.SelectArray((ball, index) => new PvpSquareDto
                {
                    ballNumber = ball,
                    index = index,
                    modifier = new PvpSquareModifierDto()
                    {
                        type = string.Empty
                    }
                })
            };
            // Index 12 is the centre of a 5×5 card (row 2 × 5 + column 2, counting from 0). A
            // shorter array throws IndexOutOfRangeException here.
            result.squares[12].modifier.type = "FREE_SPACE";
            return result;
        }

        /// <summary>
        /// A new object on every call, so the two players do not share one bar DTO.
        /// </summary>
        private PvpPowerupBarDto CreatePowerupBarDto()
        {
            return new PvpPowerupBarDto()
            {
                maxValue = PowerupBarMaxValue,
                timeToFillOnePartMs = TimeToFillOnePowerupBarPartMs
            };
        }
    }
}
