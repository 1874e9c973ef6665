/*
 * Event that carries a pending operation whose result is an IMarketPresenter. The constructor
 * stores the operation as given, and the field is marked NotNull.
 */
using BB.Controllers;
using BB.Features.Market.Presenters;
using JetBrains.Annotations;
using Core;

namespace BB.Features.Market.Common.Events
{
    internal class CreateMarketPresenterOperationEvent : IEvent
    {
        [NotNull]
        public readonly IOperationResult<IMarketPresenter> CreateMarketOperation;

        public CreateMarketPresenterOperationEvent([NotNull] IOperationResult<IMarketPresenter> createMarketOperation)
        {
            CreateMarketOperation = createMarketOperation;
        }
    }
}
