/*
 * Chooses which controller class to build for a meta challenge type and hands construction to the
 * create-controller command. The parameters, view context, scoped container and cancellation token
 * pass through unchanged.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.DiceMetaChallange;
using Core;
using Ioc;
using JetBrains.Annotations;

namespace BB.Features.MetaChallenge.Common
{
    public class MetaChallengeControllerFactory : IMetaChallengeControllerFactory
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public MetaChallengeControllerFactory(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        public async Task<IOperationResult<ControllerWithResultBase<bool>>> CreateAsync(MetaChallengeType type, MetaChallengeParameters parameters, IViewContext viewContext, IContainer container, CancellationToken token)
        {
            // Each supported type maps to one controller class, and both use
            // MetaChallengeParameters as their parameter type. Adding a new MetaChallengeType
            // value needs a matching case here.
            switch (type)
            {
                case MetaChallengeType.Elementary:
                    return await _createControllerCommand.CreateControllerAsync<MetaChallengeController, MetaChallengeParameters>(parameters, null, viewContext, null, container, token);
                
                case MetaChallengeType.Dice:
                    return await _createControllerCommand.CreateControllerAsync<DiceMetaController, MetaChallengeParameters>(parameters, null, viewContext, null, container, token);
                
                default:
                    // Any type without a case ends here, so an unmapped value fails loudly instead
                    // of returning an empty operation result.
                    throw new InvalidOperationException($"Undefined type of metachallenge controller: {type}.");
            }
        }
    }
}
