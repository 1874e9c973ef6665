/*
 * Holds the latest balloons module state taken from the city module data and publishes round
 * configs to listeners. Collect converts the DTO through the data converter, replacing the info,
 * pre-round and round models, and raises RoundConfigReceived when a round is configured. Reward
 * summaries are kept separately: a non-empty one replaces the stored summary, which stays until
 * GetAndClearSummaryModel takes it.
 */
using System;
using System.Collections.Generic;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.Balloons.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Utils;
using Core.Events;

namespace BB.Bingo.RoomModules.Balloons.Common
{
    internal class BalloonsInfoProvider : IBalloonsInfoProvider, IModuleCollector
    {
        private readonly IBalloonsDataConverter _balloonsDataConverter;

        public BalloonsInfoProvider(IBalloonsDataConverter balloonsDataConverter)
        {
            _balloonsDataConverter = balloonsDataConverter;

            RoundConfigReceived = new HistoricalEventSource<BalloonsRoundModel>();
            SummaryModel = BalloonsSummaryModel.Empty;
        }

        public HistoricalEventSource<BalloonsRoundModel> RoundConfigReceived { get; }
        public bool IsActive => InfoModel != null;
        public string Id => "balloons";
        public ModuleType Type => ModuleType.PlugIn;
        /// <summary>
        /// Reads InfoModel directly, so it is only usable while IsActive is true.
        /// </summary>
        public string SkinName => InfoModel.SkinName;
        
        public BalloonsInfoModel InfoModel { get; private set; }
        public BalloonsSummaryModel SummaryModel { get; private set; }
        public BalloonsRoundModel RoundModel { get; private set; }
        public bool IsRoundConfigured => IsActive && RoundModel != null;
        public IReadOnlyList<BalloonBffModel> PreRoundBalloons { get; private set; }
        public bool IsBffWidgetConfigured => IsActive && !PreRoundBalloons.IsNullOrEmpty();

        public CollectResult Collect(CityModuleDto data)
        {
            var dto = data.balloons;
            if (dto != null)
            {
                InfoModel = _balloonsDataConverter.ConvertToInfoModel(dto);
                PreRoundBalloons = _balloonsDataConverter.ConvertToBalloonPreRoundModels(dto);
                RoundModel = _balloonsDataConverter.ConvertToRoundModel(dto);

                if (IsRoundConfigured)
                {
                    // Clearing runs before Raise, so what the source held from earlier collects is
                    // dropped before this round's model is raised for the round controller's
                    // replayed subscription.
                    RoundConfigReceived.Clear();
                    RoundConfigReceived.Raise(RoundModel);
                }

                var summaryModel = _balloonsDataConverter.ConvertToSummaryModel(dto.rewardViews);

                // An empty summary never overwrites a pending one, so a collect without rewards
                // keeps the previous summary for GetAndClearSummaryModel.
                if (!summaryModel.IsEmpty)
                    SummaryModel = summaryModel;
            }
            else
            {
                // Without module data the round and pre-round state is dropped, so
                // IsRoundConfigured and IsBffWidgetConfigured become false.
                PreRoundBalloons = null;
                RoundModel = null;
            }

            return new CollectResult(Id, Type, IsActive);
        }

        /// <summary>
        /// Hands out the stored summary once; a second call right after returns
        /// BalloonsSummaryModel.Empty.
        /// </summary>
        public BalloonsSummaryModel GetAndClearSummaryModel()
        {
            var result = SummaryModel;
            SummaryModel = BalloonsSummaryModel.Empty;
            return result;
        }

        public void Dispose()
        {
            RoundConfigReceived.Clear();
            RoundConfigReceived.Dispose();
        }
    }
}
