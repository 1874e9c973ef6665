/*
 * Turns server wheel, spin and collect responses into client models, checking the mix of wheel
 * types first. A wheel list goes through type validation, then per-wheel conversion of
 * configuration, wedges and purchase button state, then a final check that every wheel kept at
 * least one wedge; any failure yields WheelsModel.Empty. Spin and collect conversions return false
 * on an unexpected wheel-type combination. Spin results also get flags describing which won wedges
 * are black or white, with the elite state holder deciding whether the main wheel is marked
 * locked. Contract violations are logged under the client-server contracts category.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.BlitzyFortune.Common;
using BB.Features.BlitzyFortune.Modules.Wheels.Communication.Dto;
using BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.FeaturedSystem.Features;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.Logging;
using BB.Utils;
using XLog;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models
{
    internal class WheelsConverter : IWheelsConverter
    {
        private static readonly Logger Log = BlitzyFortuneFeature.GetLogger("WheelsConverter");
        private readonly IRewardConverter _rewardConverter;
        private readonly IBlitzyFortuneEliteStateHolder _eliteStateHolder;
        private readonly IFeatureFactory _featureFactory;
        /// <summary>
        /// Accepted ordered pairs for the regular wheels: one inner and one outer in either order,
        /// matched by tuple value equality in Contains.
        /// </summary>
        private readonly (WheelType, WheelType)[] _regularWheelTypeCombinations;

        public WheelsConverter(IRewardConverter rewardConverter, IBlitzyFortuneEliteStateHolder eliteStateHolder, IFeatureFactory featureFactory)
        {
            _rewardConverter = rewardConverter;
            _eliteStateHolder = eliteStateHolder;
            _featureFactory = featureFactory;
            _regularWheelTypeCombinations = new[]
            {
                (WheelType.Inner, WheelType.Outer),
                (WheelType.Outer, WheelType.Inner)
            };
        }

        /// <summary>
        /// Requires exactly one inner and one outer wheel, plus either no bonus wheels or exactly
        /// one of each bonus type; paid wheels are not checked here.
        /// </summary>
        public WheelsModel ConvertWheelDtos(IReadOnlyList<WheelDto> wheels)
        {
            return ValidateWheels(wheels) ? ConvertWheelDtosInternal(wheels) : WheelsModel.Empty;
        }

        /// <summary>
        /// Accepts only a single paid wedge, an inner/outer pair or a bonus inner/outer pair.
        /// Otherwise it returns false with a null model and logs nothing. Example: won wedges of
        /// types Outer, Inner pass, while Inner, Inner fail.
        /// </summary>
        public bool TryConvertSpinResult(WheelSpinResponse response, out SpinResultModel model)
        {
            model = null;

            var wonWedgeDtos = response.spinResult.wonWedges;
            var wheelTypes = wonWedgeDtos.SelectArray(w => w.wheelType);
            if (!CheckWheelTypesSpinCombinations(wheelTypes))
            {
                return false;
            }

            var wonWedges = wonWedgeDtos.SelectArray(w => new WonWedgeModel(
                w.wheelType,
                w.wedgeNumber,
                w.isTopWedge,
                w.wedgeType,
                ConvertPromisedRewardDto(w.promisedReward)));

            // The combination is computed from the converted wedges, which the check above limits
            // to one or two.
            model = new SpinResultModel(wonWedges, GetBlackwhiteWonWedgesCombination(wonWedges));
            return true;
        }

        /// <summary>
        /// Null or empty collected rewards return false without logging, and an unexpected type mix
        /// logs and returns false. Suitable wheels are converted separately; if they come back
        /// empty, the collect still succeeds.
        /// </summary>
        public bool TryConvertCollectResult(WheelCollectResponse response, out CollectResultModel model)
        {
            model = null;

            if (response.collectResult.collectedRewards.IsNullOrEmpty())
            {
                return false;
            }

            var wheelTypes = response.collectResult.collectedRewards.SelectArray(r => r.wheelType);
            if (!CheckWheelTypesCollectCombinations(wheelTypes))
            {
                Log.Error(LogCategory.ClientServerContracts, $"Invalid rewards collection received for wheels of type: {string.Join(", ", wheelTypes.Select(x => x.ToString()))}");
                return false;
            }

            model = new CollectResultModel(
                response.collectResult.collectedRewards.SelectArray(ConvertCollectedReward),
                response.status,
                ConvertCollectedWheelDtos(response.suitableWheels));
            return true;
        }

        /// <summary>
        /// Collect accepts a single Paid, a single Inner, an Inner/Outer pair, or a single
        /// BonusInner. A BonusInner/BonusOuter pair, which is valid for spins, is rejected here.
        /// </summary>
        private bool CheckWheelTypesCollectCombinations(IReadOnlyList<WheelType> wheelTypes)
        {
            return ValidateGoldenWheelTypesCombinations(wheelTypes) ||
                   ValidateRegularWheelTypesCollectCombinations(wheelTypes) ||
                   ValidateBonusWheelTypesCollectCombinations(wheelTypes);
        }

        /// <summary>
        /// Spin accepts a single Paid or an ordered pair from the regular or bonus sets; any single
        /// type other than Paid is rejected.
        /// </summary>
        private bool CheckWheelTypesSpinCombinations(IReadOnlyList<WheelType> wheelTypes)
        {
            return ValidateGoldenWheelTypesCombinations(wheelTypes) ||
                   ValidateRegularWheelTypesCombinations(wheelTypes) ||
                   ValidateBonusWheelTypesCombinations(wheelTypes);
        }

        private static bool ValidateGoldenWheelTypesCombinations(IReadOnlyList<WheelType> wheelTypes)
        {
            return wheelTypes.Count == 1 && wheelTypes[0] == WheelType.Paid;
        }

        private bool ValidateRegularWheelTypesCombinations(IReadOnlyList<WheelType> wheelTypes)
        {
            return wheelTypes.Count == 2 && _regularWheelTypeCombinations.Contains((wheelTypes[0], wheelTypes[1]));
        }

        /// <summary>
        /// Builds the bonus pair array on every call. Matching works as for the regular pairs, so
        /// it needs exactly one BonusInner and one BonusOuter in either order.
        /// </summary>
        private static bool ValidateBonusWheelTypesCombinations(IReadOnlyList<WheelType> wheelTypes)
        {
            (WheelType, WheelType)[] bonusWheelTypeCombinations = {(WheelType.BonusInner, WheelType.BonusOuter), (WheelType.BonusOuter, WheelType.BonusInner)};
            return wheelTypes.Count == 2 && bonusWheelTypeCombinations.Contains((wheelTypes[0], wheelTypes[1]));
        }

        private bool ValidateRegularWheelTypesCollectCombinations(IReadOnlyList<WheelType> wheelTypes)
        {
            return wheelTypes.Count == 1 && wheelTypes[0] == WheelType.Inner
                || wheelTypes.Count == 2 && _regularWheelTypeCombinations.Contains((wheelTypes[0], wheelTypes[1]));
        }

        private static bool ValidateBonusWheelTypesCollectCombinations(IReadOnlyList<WheelType> wheelTypes)
        {
            return wheelTypes.Count == 1 && wheelTypes[0] == WheelType.BonusInner;
        }

        /// <summary>
        /// Suitable wheels after a collect must be exactly one Paid wheel whose state carries a
        /// purchase button; anything else yields WheelsModel.Empty.
        /// </summary>
        private WheelsModel ConvertCollectedWheelDtos(IReadOnlyList<WheelDto> wheels)
        {
            return ValidateGoldenWheel(wheels) ? ConvertWheelDtosInternal(wheels) : WheelsModel.Empty;
        }

        private WheelsModel ConvertWheelDtosInternal(IReadOnlyCollection<WheelDto> wheels)
        {
            // A wheel whose wedges failed validation gets an empty wedge array, and
            // ValidateWheelModels then discards the whole set, not just that wheel.
            var wheelModels = wheels.SelectArray(w => new WheelModel(ConvertWheelConfigurationDto(w.wheelConfiguration), ConvertWheelStateDto(w.wheelState)));
            return ValidateWheelModels(wheelModels) ? new WheelsModel(wheelModels) : WheelsModel.Empty;
        }

        private bool ValidateWheels(IReadOnlyList<WheelDto> wheels)
        {
            return !wheels.IsNullOrEmpty() &&
                   ValidateRegularWheels(wheels) &&
                   ValidateBonusWheelsIfExist(wheels);
        }

        /// <summary>
        /// Keeps only Inner and Outer wheels, then reuses the pair check, so exactly one of each is
        /// needed regardless of their position in the list. Example: two inner and one outer fail,
        /// and the log reports outer count 1, inner count 2.
        /// </summary>
        private bool ValidateRegularWheels(IReadOnlyList<WheelDto> wheels)
        {
            var wheelTypes = wheels
                .Where(w => w.wheelConfiguration.type == WheelType.Inner || w.wheelConfiguration.type == WheelType.Outer)
                .SelectArray(w => w.wheelConfiguration.type);
            if (ValidateRegularWheelTypesCombinations(wheelTypes))
            {
                return true;
            }

            var innerWheelsCount = wheelTypes.Count(t => t == WheelType.Inner);
            var outerWheelsCount = wheelTypes.Count(t => t == WheelType.Outer);
            Log.Error(LogCategory.ClientServerContracts, $"Invalid wheels collection received. Details: outer wheels count - {outerWheelsCount}, inner wheels count - {innerWheelsCount}.");
            return false;
        }

        /// <summary>
        /// Bonus wheels are optional: with none present this passes, otherwise exactly one
        /// BonusInner and one BonusOuter are required.
        /// </summary>
        private static bool ValidateBonusWheelsIfExist(IReadOnlyCollection<WheelDto> wheels)
        {
            var wheelTypes = wheels
                .Where(w => w.wheelConfiguration.type == WheelType.BonusInner || w.wheelConfiguration.type == WheelType.BonusOuter)
                .SelectArray(w => w.wheelConfiguration.type);
            if (wheelTypes.Length == 0 || ValidateBonusWheelTypesCombinations(wheelTypes))
            {
                return true;
            }

            var innerWheelsCount = wheelTypes.Count(t => t == WheelType.BonusInner);
            var outerWheelsCount = wheelTypes.Count(t => t == WheelType.BonusOuter);
            Log.Error(LogCategory.ClientServerContracts, $"Invalid bonus wheels collection received. Details: bonus outer wheels count - {outerWheelsCount}, bonus inner wheels count - {innerWheelsCount}.");
            return false;
        }

        /// <summary>
        /// A null or empty list returns false without logging. The button check reads the raw DTO,
        /// so a button that lacks a product SKU passes here but becomes null later in
        /// ConvertWheelStateDto.
        /// </summary>
        private static bool ValidateGoldenWheel(IReadOnlyList<WheelDto> wheels)
        {
            if (wheels.IsNullOrEmpty())
            {
                return false;
            }

            var wheelTypes = wheels.SelectArray(w => w.wheelConfiguration.type);
            if (!ValidateGoldenWheelTypesCombinations(wheelTypes))
            {
                var goldenWheelsCount = wheelTypes.Count(t => t == WheelType.Paid);
                Log.Error(LogCategory.ClientServerContracts, $"Invalid wheels collection received. Details: golden wheels count - {goldenWheelsCount}.");
                return false;
            }

            if (wheels[0].wheelState.purchaseButton == null)
            {
                Log.Error(LogCategory.ClientServerContracts, "Purchase button for golden wheel is missing.");
                return false;
            }

            return true;
        }

        private static bool ValidateWheelModels(WheelModel[] wheels)
        {
            return wheels.All(w => w.WheelConfiguration.Wedges.Length > 0);
        }

        /// <summary>
        /// Builds a button model only when the DTO has a button and at least one component has a
        /// non-null product SKU. The first such component supplies the SKU; in every other case the
        /// state holds a null button.
        /// </summary>
        private WheelStateModel ConvertWheelStateDto(WheelStateDto wheelStateDto)
        {
            GoldenWheelPurchaseButtonModel goldenWheelPurchaseButton = null;

            if (wheelStateDto.purchaseButton != null)
            {
                var firstBuyInAppComponent = wheelStateDto.purchaseButton.components.FirstOrDefault(c => c.data.product_sku != null);
                if (firstBuyInAppComponent != null)
                {
                    goldenWheelPurchaseButton = new GoldenWheelPurchaseButtonModel(_featureFactory.CreateRenderingModel(wheelStateDto.purchaseButton), firstBuyInAppComponent.data.product_sku);
                }
            }

            return new WheelStateModel(goldenWheelPurchaseButton);
        }

        /// <summary>
        /// Rejects null or empty wedge lists and any list containing a type other than Regular,
        /// Black or White, logging each unsupported wedge before returning false.
        /// </summary>
        private static bool ValidateWedges(IReadOnlyCollection<WedgeDto> wedges)
        {
            if (wedges.IsNullOrEmpty())
            {
                return false;
            }

            if (wedges.Any(w => w.wedgeType.NotIn(WedgeType.Regular, WedgeType.Black, WedgeType.White)))
            {
                wedges
                    .Where(w => w.wedgeType.NotIn(WedgeType.Regular, WedgeType.Black, WedgeType.White))
                    .ForEach(w => Log.Error(LogCategory.ClientServerContracts, $"Received unsupported wedge type: '{w.wedgeType}'."));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Converts every reward in one wheel's collection with the shared reward converter and
        /// keeps the wheel type alongside.
        /// </summary>
        private CollectedRewardModel ConvertCollectedReward(CollectedRewardDto collectedReward)
        {
            return new CollectedRewardModel(collectedReward.collectedRewards.SelectArray(r => _rewardConverter.Convert(r)), collectedReward.wheelType);
        }

        private WheelConfigurationModel ConvertWheelConfigurationDto(WheelConfigurationDto configuration)
        {
            return new WheelConfigurationModel(
                configuration.type,
                ConvertWedgeDtos(configuration.wedges),
                configuration.hash);
        }

        /// <summary>
        /// Invalid wedges turn into the shared empty array instead of throwing, which
        /// ConvertWheelDtosInternal then treats as an invalid wheel.
        /// </summary>
        private WedgeModel[] ConvertWedgeDtos(IReadOnlyCollection<WedgeDto> wedges)
        {
            if (!ValidateWedges(wedges))
            {
                return Core.Utils.Array<WedgeModel>.Empty;
            }

            return wedges.SelectArray(w => new WedgeModel(
                w.number,
                w.wedgeType,
                ConvertPromisedRewardDto(w.promisedReward)));
        }

        /// <summary>
        /// A missing regular reward stays null, and both daily credits fields are passed through as
        /// given.
        /// </summary>
        private PromisedReward ConvertPromisedRewardDto(PromisedRewardDto reward)
        {
            return new PromisedReward(
                reward.regularReward != null ? _rewardConverter.Convert(reward.regularReward) : null,
                reward.dailyCreditsDurationDays,
                reward.dailyCredits);
        }

        /// <summary>
        /// Reached only after spin validation, so the array holds one or two wedges, and index 1 is
        /// read only in the pair branches, where two are present. A single Paid wedge takes the
        /// golden rule. Otherwise the first wedge's type picks the regular or bonus rule and sorts
        /// the pair into inner and outer.
        /// </summary>
        private BlackwhiteWonWedgesCombination GetBlackwhiteWonWedgesCombination(WonWedgeModel[] wonWedges)
        {
            if (wonWedges.Length > 2)
            {
                return BlackwhiteWonWedgesCombination.None;
            }

            var oneWonWedge = wonWedges[0];
            if (wonWedges.Length == 1 && oneWonWedge.WheelType == WheelType.Paid)
            {
                return GetBlackwhiteWonWedgesCombinationForGoldenWheel(oneWonWedge);
            }

            if (oneWonWedge.WheelType == WheelType.Inner || oneWonWedge.WheelType == WheelType.Outer)
            {
                var (innerWedge, outerWedge) = oneWonWedge.WheelType == WheelType.Inner
                    ? (oneWonWedge, wonWedges[1])
                    : (wonWedges[1], oneWonWedge);
                return GetBlackwhiteWonWedgesCombinationForLockableWheel(outerWedge, innerWedge);
            }

            if (oneWonWedge.WheelType == WheelType.BonusInner || oneWonWedge.WheelType == WheelType.BonusOuter)
            {
                var (innerWedge, outerWedge) = oneWonWedge.WheelType == WheelType.BonusInner
                    ? (oneWonWedge, wonWedges[1])
                    : (wonWedges[1], oneWonWedge);
                return GetBlackwhiteWonWedgesCombinationForCompositeWheel(outerWedge, innerWedge);
            }

            return BlackwhiteWonWedgesCombination.None;
        }

        /// <summary>
        /// Adds MainWheelLocked only when some wedge is black or white and the elite wheel is not
        /// unlocked. Example: inner Black with outer Regular gives Inner, which becomes Inner |
        /// MainWheelLocked while the elite wheel is locked.
        /// </summary>
        private BlackwhiteWonWedgesCombination GetBlackwhiteWonWedgesCombinationForLockableWheel(
            WonWedgeModel outerWonWedge, WonWedgeModel innerWonWedge)
        {
            var combination = GetBlackwhiteWonWedgesCombinationForCompositeWheel(outerWonWedge, innerWonWedge);
            if (combination != BlackwhiteWonWedgesCombination.None && !_eliteStateHolder.IsEliteWheelUnlocked)
            {
                combination |= BlackwhiteWonWedgesCombination.MainWheelLocked;
            }

            return combination;
        }

        /// <summary>
        /// Sets Inner for a black or white inner wedge and Main for a black or white outer wedge,
        /// and both can be set together. Bonus wheels use this directly, so they never get the lock
        /// flag.
        /// </summary>
        private static BlackwhiteWonWedgesCombination GetBlackwhiteWonWedgesCombinationForCompositeWheel(
            WonWedgeModel outerWonWedge, WonWedgeModel innerWonWedge)
        {
            var combination = BlackwhiteWonWedgesCombination.None;
            if (innerWonWedge.IsBlackwhite)
            {
                combination |= BlackwhiteWonWedgesCombination.Inner;
            }

            if (outerWonWedge.IsBlackwhite)
            {
                combination |= BlackwhiteWonWedgesCombination.Main;
            }

            return combination;
        }

        /// <summary>
        /// The golden wheel yields a single wedge, so a black or white result maps to Main alone.
        /// </summary>
        private static BlackwhiteWonWedgesCombination GetBlackwhiteWonWedgesCombinationForGoldenWheel(WonWedgeModel wonWedge)
        {
            return wonWedge.IsBlackwhite ? BlackwhiteWonWedgesCombination.Main : BlackwhiteWonWedgesCombination.None;
        }
    }
}
