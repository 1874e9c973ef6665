/*
 * Processes feature impressions and closes. An impression arrives either as a trigger and an id,
 * or as an ImpressionModel that is handled with no result or awaited with a token for an
 * IOperationResult. ImpressionSent carries a feature id, and the processor is disposable.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;
using Core;

namespace BB.Features.FeaturedSystem
{
	public interface IFeatureWorkflowProcessor : IDisposable
	{
		event Action<ulong> ImpressionSent;

		void ProcessImpression(EventTrigger trigger, ulong featureId);
		
		Task<IOperationResult> ProcessImpressionAsync(ImpressionModel impressionModel, CancellationToken token);

		void ProcessImpression(ImpressionModel impressionModel);

		void ProcessClose(ulong featureId, InstrumentationModel instrumentationModel);
	}
}
