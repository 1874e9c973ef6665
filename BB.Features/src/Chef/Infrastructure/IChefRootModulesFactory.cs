/*
 * Creates composition modules: a sequence of meta modules for a chef session, and a single tiers
 * table module for a chef id.
 */
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Composition.Infra;
using System.Collections.Generic;

namespace BB.Features.Chef.Infrastructure;

internal interface IChefRootModulesFactory
{
    IEnumerable<ICompositionModule> CreateMeta(ChefSession chefSession);
    ICompositionModule CreateTiersTable(int chefId);
}
