/*
 * Builds the composition modules for a chef session. The meta set always starts with the chef meta
 * and tutorial modules, then adds one themed meta module chosen by the session id. The tiers table
 * gets a single module.
 */
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.External.TiersTablePopup.Composition;
using BB.Features.Chef.Popup.Composition;
using BB.Features.Chef.Popup.Tutorial.Composition;
using BB.Features.Composition.Infra;
using System.Collections.Generic;

namespace BB.Features.Chef.Infrastructure
{
    internal class ChefRootModulesFactory : IChefRootModulesFactory
    {
        private const int CaribbeanId = 9;
        private const int ClubId = 10;

        public IEnumerable<ICompositionModule> CreateMeta(ChefSession chefSession)
        {
            yield return new ChefMetaModule(chefSession);
            yield return new ChefTutorialModule();

            // Session id 9 picks the cruise module, 10 the sweet shop module, and any other id
            // falls back to the foodie module. The sequence is lazy, so this switch reads the id
            // only when a caller enumerates past the first two modules.
            switch (chefSession.Id)
            {
                case CaribbeanId:
                    yield return new CaribbeanCruiseMetaModule();
                    break;
                case ClubId:
                    yield return new SweetShopMetaModule();
                    break;
                default:
                    yield return new FoodieMetaModule();
                    break;
            }
        }

        public ICompositionModule CreateTiersTable(int chefId)
        {
            return new ChefTiersTableModule();
        }
    }
}
