/*
 * Sends feature impression and close requests to the features API as silent network requests, and
 * all of them share one dispose token. An impression is built from the repository's stored feature
 * model when one exists, otherwise from a bare model. After the server replies, the feature it
 * reports as expired is passed to the repository and ImpressionSent is raised. Disposing cancels
 * requests in flight, and later calls return before any request is made.
 */
namespace BB.Features.FeaturedSystem{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Features.Communication.Features;
    using BB.Features.Communication.Features.Model;
    using BB.Features.ErrorHandling;
    using BB.Features.FeaturedSystem.Features;
    using BB.Features.FeaturedSystem.Features.Model;
    using Core;
    using Monosyne;
    using XLog;

    internal class FeatureWorkflowProcessor : IFeatureWorkflowProcessor
    {
        private static readonly Logger Log = FeaturedSystemFeature.GetLogger(nameof(FeatureWorkflowProcessor));

        private readonly IFeaturesApi _featuresApi;
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;
        private readonly IFeaturedSystemRepository _featuredSystemRepository;

        private readonly CancellationTokenSource _disposeTcs;
        private readonly CancellationToken _disposeToken;

        public FeatureWorkflowProcessor(
            IFeaturesApi featuresApi,
            Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory,
            IFeaturedSystemRepository featuredSystemRepository)
        {
            this._featuresApi = featuresApi;
            this._executionStrategyBuilderFactory = executionStrategyBuilderFactory;
            this._featuredSystemRepository = featuredSystemRepository;
            this._disposeTcs = new CancellationTokenSource();
            // The token is copied out once because reading Token from a disposed source throws,
            // and later calls still check it after Dispose.
            this._disposeToken = this._disposeTcs.Token;
        }

        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check.
        /// </summary>
        public event Action<ulong> ImpressionSent = a => { };

        public void ProcessImpression(BB.Features.FeaturedSystem.Features.EventTrigger trigger, ulong featureId)
        {
            // When the repository has no model for featureId, the impression is built from the
            // trigger alone, with a null third argument and empty instrumentation.
            ImpressionModel impressionModel =
                this._featuredSystemRepository.TryGet(featureId, out FeatureModel featureModel) ? 
                featureModel.ImpressionModel : 
                new ImpressionModel(
                    featureId,
                    trigger,
                    null,
                    InstrumentationModel.Empty);

            this.ProcessImpression(impressionModel);
        }

        //  Not safe cast (async void with throws)
        public async void ProcessImpression(ImpressionModel impressionModel)
        {
            await this.ProcessImpressionAsync(impressionModel, CancellationToken.None);
        }
        
        public async Task<IOperationResult> ProcessImpressionAsync(ImpressionModel impressionModel, CancellationToken token)
        {
            // The linked source cancels when either the processor is disposed or the caller's
            // token fires; the using block disposes it when the method returns.
            using (CancellationTokenSource cancellation = CancellationTokenSource.CreateLinkedTokenSource(this._disposeToken, token))
            {
                // Already cancelled, for example after Dispose, so no request is sent.
                if (cancellation.IsCancellationRequested)
                {
                    return OperationResult.Cancelled;
                }

                // A new strategy is built from the factory for each impression.
                var result = await this._executionStrategyBuilderFactory()
                    .ForSilentRequest(15800)
                    .Build<ImpressionResponse>()
                    .ExecuteAsync(() => this._featuresApi.ImpressionAsync(impressionModel), cancellation.Token);

                if (result.IsCancelled)
                {
                    return OperationResult.Cancelled;
                }

                var impressionResponse = result.Result;

                if (impressionResponse.expired_feature_id > 0)
                {
                    Log.Info($"Expire feature [{impressionResponse.expired_feature_id}]");
                }

                // Expire is called whatever the ids are, including when expired_feature_id is 0
                // and nothing was logged above.
                this._featuredSystemRepository.Expire(
                    impressionResponse.expired_feature_id,
                    impressionResponse.expired_feature_uid);

                // Raised with the id from the sent model, only after the response arrives and
                // expiry is handled; cancelled requests do not raise it.
                this.ImpressionSent(impressionModel.FeatureId);

                return OperationResult.Completed;
            }
        }

        //  Not safe cast (async void with throws)
        public async void ProcessClose(ulong featureId, InstrumentationModel instrumentationModel)
        {
            await this.ProcessCloseAsync(featureId, instrumentationModel);
        }

        public void Dispose()
        {
            // Cancel comes before Dispose so pending linked sources and requests observe the
            // cancellation.
            this._disposeTcs.Cancel();
            this._disposeTcs.Dispose();
        }

        private async Task ProcessCloseAsync(ulong featureId, InstrumentationModel instrumentationModel)
        {
            // Unlike impressions, close takes no caller token; only disposal stops it, and the
            // response is not inspected.
            if (this._disposeToken.IsCancellationRequested)
            {
                return;
            }

            await this._executionStrategyBuilderFactory()
                .ForSilentRequest(15800)
                .Build()
                .ExecuteAsync(() => this._featuresApi.CloseAsync(featureId, instrumentationModel), this._disposeToken);
        }
    }
}
