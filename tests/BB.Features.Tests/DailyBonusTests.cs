using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.DailyBonus;
using BB.Features.DailyBonus.Communication;
using BB.Features.DailyBonus.Communication.Model;
using BB.Features.DailyBonus.Models;
using BB.Features.Communication.User;
using BB.Features.DailyWheel.Communication.Models;
using BB.MonosyneExt;
using Xunit;

namespace BB.Features.Tests
{
    public class DailyBonusTests
    {
        /// <summary>The server's daily bonus answers.</summary>
        private class Server : IDailyBonusApi
        {
            public RedeemFreeCreditsResponse Redeem;
            public int Redeemed;

            public Task<RedeemFreeCreditsResponse> RedeemFreeCreditsAsync()
            {
                Redeemed++;
                return Task.FromResult(Redeem);
            }

            public Task<SpinResponse> SpinAsync(string hash, IReadOnlyDictionary<string, string> serverInstrumentationData, int flowType) => throw new NotSupportedException();
            public Task<WheelResponse> GetWheelAsync() => throw new NotSupportedException();
            public Task<WheelResponse> GetProposeToBuyWheelAsync() => throw new NotSupportedException();
            public Task<GetInfoResponse> GetInfoAsync() => throw new NotSupportedException();
            public Task SendChangeTierAnimationSeenRequestAsync() => Task.CompletedTask;
        }

        /// <summary>The session's check-updates: only its lock is taken around the claim.</summary>
        private class SessionUpdates : ISessionUpdateService, IDisposable
        {
            public int Locks;
            public event Action<CheckUpdatesTriggerSource> Updated = delegate { };
            public void Start(IViewContext viewContext, CancellationToken cancellationToken, CheckUpdatesTriggerSource triggerSource = CheckUpdatesTriggerSource.None, bool preDelay = false, bool checkServerCompromised = false) { }
            public void Stop() { }
            public void FireAndForget(CheckUpdatesTriggerSource triggerSource = CheckUpdatesTriggerSource.None) { }
            public Task RunOnceAsync(IViewContext viewContext, CancellationToken cancellationToken) => Task.CompletedTask;
            public Task WaitUpdateAsync() => Task.CompletedTask;
            public Task<IDisposable> LockThenTriggerAsync(CheckUpdatesTriggerSource triggerSource) => LockAsync();
            public Task<IDisposable> LockAsync()
            {
                Locks++;
                return Task.FromResult<IDisposable>(this);
            }
            public void Dispose() { }
        }

        [Fact]
        public async Task Collecting_the_days_bonus_takes_the_servers_answer_and_moves_to_the_wheel()
        {
            var now = Time.Now;
            var nextDate = DateTimeOffset.UtcNow.AddHours(20).ToUnixTimeSeconds();
            var server = new Server
            {
                Redeem = new RedeemFreeCreditsResponse { rewards = new[] { new RewardDto() }, next_date = nextDate, Timestamp = now }
            };
            var session = new GameSession { DailyBonus = new DailyBonusModel { State = DailyBonusState.ReadyToCollect } };
            var updates = new SessionUpdates();
            var facade = new DailyBonusFacade(session, null, updates, server, null, null);
            var collected = new List<DailyBonusModel>();
            facade.BonusCollected += collected.Add;

            Assert.True(await facade.ClaimAsync(CancellationToken.None));

            Assert.Equal(1, server.Redeemed);
            Assert.Equal(1, updates.Locks);
            Assert.Same(session.DailyBonus, Assert.Single(collected));
            Assert.Equal(DailyBonusState.ReadyToSpin, session.DailyBonus.State);
            Assert.InRange((session.DailyBonus.NextDate - nextDate.ToDateTime()).TotalSeconds, -1, 1);
            Assert.False(session.DailyBonus.Available);

            // An answer without rewards collects nothing, and a cancelled claim does not ask.
            server.Redeem = new RedeemFreeCreditsResponse { next_date = nextDate, Timestamp = Time.Now };
            Assert.False(await facade.ClaimAsync(CancellationToken.None));
            Assert.Single(collected);
            Assert.False(await facade.ClaimAsync(new CancellationToken(true)));
            Assert.Equal(2, server.Redeemed);
        }
    }
}
