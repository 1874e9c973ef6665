/*
 * Plays a duel entirely in memory in place of the messaging service. ConnectAsync fills a pool of
 * balls 1 to 75 and starts a timer. The first tick generates both 5×5 cards and raises
 * DuelStarted. Each tick then may daub one opponent square and call the opponent's bingo, and
 * pushes up to four random balls. Daub and bingo requests from Send are answered through the same
 * service events aggregator. Balls count as called only once the client reports them back through
 * the BallPushed event, so _pushedBalls decides which daubs are accepted on both sides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Communication;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Models;
using BB.Features.Pvp.Duel.Communication;
using BB.Features.Pvp.Duel.Communication.Dtos;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Features.Pvp.Duel.Communication.Requests;
using BB.Features.User.Avatar.Dtos;
using BB.Logging;
using BB.Messaging;
using BB.Utils;
using Core;
using Monosyne;
using XLog;

namespace BB.Features.Pvp.FakeDuel
{
    // ReSharper disable once ClassNeverInstantiated.Global
    internal sealed class PvpDuelCommunicationServiceStub : IPvpDuelCommunicationService
    {
        #region private constants

        /// <summary>
        /// Also sent as ballCallInterval in the start DTO and added to _timeFromStartMs on each
        /// tick.
        /// </summary>
        private const int BallCallIntervalMs = 3000;
        private const int BallsCount = 75;
        /// <summary>
        /// With 75 balls and 4 per tick, the pool runs out after 19 pushes: 18 batches of 4 give
        /// 72, and the last batch has 3.
        /// </summary>
        private const int BallsInBatch = 4;

        private const int UserCardId = 0;
        private const int OpponentCardId = 1;
        /// <summary>
        /// Column i draws from 1 + 15i to 15(i + 1). Column 0 uses 1 to 15, and column 4 uses 61 to
        /// 75.
        /// </summary>
        private const int BallsPerColumn = 15;
        private const int CardCols = 5;
        private const int CardRows = 5;

        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(PvpDuelCommunicationServiceStub), LogCategory.Core);
        private static readonly Random Random = new Random();

        #endregion

        #region private fields

        private readonly PvpDuelCommunicationServiceEventsAggregator _serviceEventsAggregator;
        private readonly PvpEventAggregator _eventAggregator;
        private readonly GameTimer _ballCaller;
        private readonly GameSession _session;

        /// <summary>
        /// These lists hold square indexes as numbered by GenerateCard, not ball numbers.
        /// </summary>
        private readonly IList<int> _daubedOpponentSquares = new List<int>();
        private readonly IList<int> _daubedUserSquares = new List<int>();
        /// <summary>
        /// Keyed by ball number. Dictionary.Add throws ArgumentException if the same ball is
        /// reported twice.
        /// </summary>
        private readonly IDictionary<int, PvpBallModel> _pushedBalls = new Dictionary<int, PvpBallModel>();

        private PvpCardDto _opponentCard;
        private PvpCardDto _userCard;

        /// <summary>
        /// The balls still undrawn. ConnectAsync refills it, and PushBalls removes balls as they
        /// are drawn.
        /// </summary>
        private List<int> _ballsCache;
        private bool _isDuelStarted;
        private int _timeFromStartMs;
        private bool _opponentBingoCalled;
        private bool _userBingoCalled;

        #endregion

        #region constructor

        public PvpDuelCommunicationServiceStub(GameSession session, PvpDuelCommunicationServiceEventsAggregator serviceEventsAggregator,
            PvpEventAggregator eventAggregator, IFramePulse framePulse)
        {
            _session = session;
            _serviceEventsAggregator = serviceEventsAggregator;
            _eventAggregator = eventAggregator;

            // Elapsed is attached in ConnectAsync, not here, so the timer does nothing until
            // connect.
            _ballCaller = new GameTimer(0, BallCallIntervalMs, framePulse);

            // Subscribed here and unsubscribed in Dispose, so pushed balls are recorded for the
            // whole life of the instance.
            _eventAggregator.Duel.BallPushed.Subscribe(OnBallPushed);
        }

        #endregion

        #region IPvPDuelCommunicationService methods

        /// <summary>
        /// Returns an already completed successful result. The duel itself starts only on the first
        /// timer tick, one interval later.
        /// </summary>
        public Task<IOperationResult<PvpDuelMessagingConnectResult>> ConnectAsync(CancellationToken token = new CancellationToken())
        {
            _ballsCache = Enumerable.Range(1, BallsCount).ToList();
            _ballCaller.Elapsed += OnTimerElapsed;
            _ballCaller.Reset();
            _ballCaller.Start();

            return Task.FromResult((IOperationResult<PvpDuelMessagingConnectResult>)new OperationResult<PvpDuelMessagingConnectResult>(new PvpDuelMessagingConnectResult(true)));
        }

        /// <summary>
        /// Plain messages have no effect on the simulated duel.
        /// </summary>
        public void Send(string message)
        {
        }

        /// <summary>
        /// Only daub and bingo requests are acted on. Any other request type is ignored.
        /// </summary>
        public void Send<T>(string message, T dto) where T : MessagingServiceRequest
        {
            switch (dto)
            {
                case PvpSquareDaubRequest pvpSquareDaubRequest:
                    DaubSquare(pvpSquareDaubRequest);
                    break;

                case PvpBingoCallRequest pvpBingoCallRequest:
                    CallBingo(pvpBingoCallRequest);
                    break;
            }
        }

        /// <summary>
        /// Clears the balls, stops the timer and resets the start flag and clock. The cards, daubed
        /// squares and bingo flags are not reset here.
        /// </summary>
        public void Dispose()
        {
            _ballsCache?.Clear();
            _pushedBalls.Clear();

            _ballCaller.Stop();
            _isDuelStarted = false;
            _timeFromStartMs = 0;

            _eventAggregator.Duel.BallPushed.Unsubscribe(OnBallPushed);
        }

        #endregion

        #region private methods

        private void OnTimerElapsed()
        {
            // The clock advances before anything else, so the first tick already counts as 3000
            // ms.
            _timeFromStartMs += BallCallIntervalMs;

            // The duel must start before the daub step below, because RaiseOpponentDaubEvent reads
            // _opponentCard, which exists only after StartDuel.
            if (!_isDuelStarted)
            {
                StartDuel();
                _isDuelStarted = true;
            }

            // 225000 ms is 75 ticks of 3000 ms. The daub and push steps below still run on the
            // same tick after DuelFinished is raised.
            if (_timeFromStartMs >= 225000 || _opponentBingoCalled || _userBingoCalled)
                _serviceEventsAggregator.DuelFinished.Raise(null);

            RaiseOpponentDaubEvent();
            PushBalls();
        }

        private void OnBallPushed(PvpBallModel obj) => _pushedBalls.Add(obj.BallNumber, obj);

        private void PushBalls()
        {
            // Math.Min shrinks the last batch to what is left, so 3 remaining balls give a batch
            // of 3. Balls are drawn without replacement.
            var stubBalls = Enumerable.Range(0, Math.Min(BallsInBatch, _ballsCache.Count))
                                      .Select(_ =>
                                      {
                                          // Ball numbers in the pool are unique, so Remove deletes
                                          // exactly the drawn ball.
                                          var ballNumber = _ballsCache[Random.Next(0, _ballsCache.Count)];
                                          _ballsCache.Remove(ballNumber);

                                          return ballNumber.ToString();
                                      })
                                      .ToArray();

            // Once the pool is empty, ticks push nothing and raise no event.
            if (stubBalls.Length == 0)
                return;

            // The balls go out as one comma-joined string, for example "12,47,3,60".
            var stubBallsStr = string.Join(",", stubBalls);
            Log.Info("Push balls: " + stubBallsStr);
            _serviceEventsAggregator.BallsReceived.Raise(new PvpBallsDto { balls = stubBallsStr });
        }

        private void RaiseOpponentDaubEvent()
        {
            // Candidates are opponent squares whose ball the client has reported as pushed and
            // which are not yet daubed.
            var squaresToPush =
                _opponentCard.squares.Where(s => _pushedBalls.ContainsKey(s.ballNumber) && !_daubedOpponentSquares.Contains(s.index)).ToList();

            // push card update
            if (squaresToPush.Any() && Random.Next(0, 100) < 60)
            {
                // At most one square is daubed per tick, with a 60% chance whenever there is a
                // candidate.
                var squareToPush = squaresToPush[Random.Next(0, squaresToPush.Count)];

                _daubedOpponentSquares.Add(squareToPush.index);

                _serviceEventsAggregator.CardUpdated.Raise(new PvpCardDto
                {
                    cardId = _opponentCard.cardId,
                    squares = new[]
                    {
                        new PvpSquareDto
                        {
                            ballNumber = squareToPush.ballNumber,
                            index = squareToPush.index,
                            modifier = new PvpSquareModifierDto
                            {
                                type = "daub"
                            }
                        }
                    }
                });
            }

            // make fake lose for user
            if (ValidateBingoPattern(_daubedOpponentSquares) && Random.Next(0, 100) < 60 && !_opponentBingoCalled)
            {
                _serviceEventsAggregator.OpponentBingoCalled.Raise(new PvpBingoCalledDto { userId = _opponentCard.userId });
                _opponentBingoCalled = true;
            }
        }

        private void StartDuel()
        {
            Log.Info(nameof(StartDuel));

            // The user's card is generated first, so it is cards[0] with card id 0, and the
            // opponent's card is cards[1].
            _userCard = GenerateCard(true);
            _opponentCard = GenerateCard(false);

            var startPvpDuelDto = new PvpDuelStartDto
            {
                ballCallInterval = BallCallIntervalMs,
                cards = new[] { _userCard, _opponentCard },
                users = new[]
                {
                    new PvpDuelUserDto
                    {
                        userId = _userCard.userId,
                        powerups = new[]
                        {
                            new PvpDuelPowerupDto
                            {
                                amount = 5,
                                price = 3,
                                type = "fog_of_war"
                            },
                            new PvpDuelPowerupDto
                            {
                                amount = 5,
                                price = 6,
                                type = "daub"
                            },
                            new PvpDuelPowerupDto
                            {
                                amount = 5,
                                price = 8,
                                type = "candy"
                            }
                        }
                    },
                    new PvpDuelUserDto
                    {
                        userId = _opponentCard.userId,
                        powerups = new[]
                        {
                            new PvpDuelPowerupDto
                            {
                                amount = 5,
                                price = 8,
                                type = "candy"
                            },
                            new PvpDuelPowerupDto
                            {
                                amount = 5,
                                price = 3,
                                type = "fog_of_war"
                            },
                            new PvpDuelPowerupDto
                            {
                                amount = 5,
                                price = 6,
                                type = "daub"
                            },
                        },
                        profile = new PvpUserProfileDto
                        {
                            avatar = new UserAvatarDto
                            {
                                id = "",
                                type = "stub"
                            },
                            flag = "pl",
                            name = "Mike"
                        },
                        stats = new PvpUserStatisticDto
                        {
                            duelsPlayed = 21,
                            duelsWon = 12,
                            bestStreak = 3
                        }
                    }
                },
                blockingConfig = new PvpBlockingConfigDto
                {
                    badDaubsLimit = 3,
                    badDaubsBlockingDurationMs = 6000,
                    badBingoBlockingDurationMs = 6000,
                },
            };

            // This is raised on the first tick, before that tick's first opponent daub and ball
            // push.
            _serviceEventsAggregator.DuelStarted.Raise(startPvpDuelDto);
        }

        /// <summary>
        /// Builds a card of 25 squares, numbered down each column: index = column × 5 + row. For
        /// example, index 7 is column 1, row 2. The user's card takes the session user id; the
        /// opponent's card takes the fixed id "10000".
        /// </summary>
        private PvpCardDto GenerateCard(bool isUsersCard)
        {
            var squares = new List<PvpSquareDto>();

            for (var i = 0; i < CardCols; i++)
            {
                // Column 2, for example, gets 5 distinct balls from 31 to 45 in random order.
                var shuffled = CreateShuffled(1 + i * BallsPerColumn, (i + 1) * BallsPerColumn, CardRows);
                for (var j = 0; j < shuffled.Count; j++)
                {
                    var ballNumber = shuffled[j];
                    squares.Add(new PvpSquareDto
                    {
                        index = i * CardRows + j,
                        ballNumber = ballNumber
                    });
                }
            }

            return new PvpCardDto
            {
                cardId = isUsersCard ? UserCardId : OpponentCardId,
                userId = isUsersCard ? _session.UserProfile.UserId : "10000",
                squares = squares.ToArray()
            };
        }

        /// <summary>
        /// A daub is confirmed after a 150 ms delay, and only if its ball has been pushed. Whether
        /// the ball belongs to that square is not checked. Daubs that fail the check get no reply.
        /// </summary>
        private async void DaubSquare(PvpSquareDaubRequest obj)
        {
            Log.Info($"{nameof(DaubSquare)}: index={obj.index}, ballNumber={obj.ballNumber}");

            await Task.Delay(150);

            if (_pushedBalls.TryGetValue(obj.ballNumber, out _))
            {
                // The same index can be added again. This is harmless, because the list is only
                // read with Contains.
                _daubedUserSquares.Add(obj.index);

                _serviceEventsAggregator.CardUpdated.Raise(new PvpCardDto
                {
                    cardId = UserCardId,
                    userId = _session.UserProfile.UserId,
                    squares = new[]
                    {
                        new PvpSquareDto
                        {
                            index = obj.index,
                            modifier = new PvpSquareModifierDto
                            {
                                type = "daub"
                            }
                        }
                    }
                });
            }
        }

        private void CallBingo(PvpBingoCallRequest request)
        {
            // _userCard exists only after the first tick, so a bingo call must come after the duel
            // has started.
            var bingoCall = new PvpBingoCalledDto { userId = _userCard.userId };

            // A bingo with a complete line is late if the opponent has already called, and good
            // otherwise. Either way, setting _userBingoCalled makes the next tick raise
            // DuelFinished. A bingo without a complete line is reported as bad, and the flag stays
            // unset.
            if (ValidateBingoPattern(_daubedUserSquares))
            {
                if (_opponentBingoCalled)
                    _serviceEventsAggregator.LateBingoCalled.Raise(bingoCall);
                else
                    _serviceEventsAggregator.GoodBingoCalled.Raise(bingoCall);

                _userBingoCalled = true;
            }
            else
            {
                _serviceEventsAggregator.BadBingoCalled.Raise(bingoCall);
            }
        }

        /// <summary>
        /// Checks ten lines. For each k, it tests indices 5k to 5k+4 and also k, k+5, …, k+20. With
        /// GenerateCard's numbering, these are one full column and one full row. Diagonals never
        /// count. For example, {10,11,12,13,14} is a bingo, since that is column 2.
        /// </summary>
        private static bool ValidateBingoPattern(IList<int> daubedSquares)
        {
            // rows
            for (var row = 0; row < CardRows; row++)
            {
                if (Enumerable.Range(0, CardCols).All(col => daubedSquares.Contains(row * CardRows + col)))
                    return true;
            }

            // columns
            for (var col = 0; col < CardCols; col++)
            {
                if (Enumerable.Range(0, CardRows).All(row => daubedSquares.Contains(col + row * CardCols)))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns count distinct values from min to max inclusive, in random order. For example,
        /// 16 to 30 with count 5 picks 5 of the 15 offsets. count must not exceed max - min + 1, or
        /// the indexes list runs out and indexing it throws.
        /// </summary>
        private static IList<int> CreateShuffled(int min, int max, int count)
        {
            var indexes = Enumerable.Range(0, max - min + 1).ToList();
            var shuffledItems = new List<int>(count);

            Enumerable.Range(0, count).ForEach(_ =>
            {
                var index = indexes[Random.Next(0, indexes.Count)];
                indexes.Remove(index);
                shuffledItems.Add(min + index);
            });

            return shuffledItems;
        }

        #endregion
    }
}
