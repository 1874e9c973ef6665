/*
 * Disposable holder of piggy state. It exposes config and availability flags, the current info, a
 * purchase feature and a settable credits delta. It also offers a per-city check and a wait for
 * the first update, which returns the info.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Models.Piggy;
using Core;

namespace BB.Features.Piggy.Common.Data
{
    public interface IPiggyService : IDisposable
    {
        bool IsConfigEnabled { get; }
        
        bool IsNotDisabled { get; }

        bool IsAvailable { get; }
        
        PiggyInfoModel Info { get; }

        FeatureModel PurchaseFeature { get; }

        float CreditsDelta { get; set; }

        bool IsEnabledInCity(int cityId);
        
        Task<OperationResult<PiggyInfoModel>> WaitForFirstUpdateAsync(CancellationToken token);
    }
}
