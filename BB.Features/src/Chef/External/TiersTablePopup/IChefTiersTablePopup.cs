/*
 * Internal popup contract with a Unit result; it is initialized from a tiers table model and three
 * item template paths, and can then focus one tier by index.
 */
using BB.Assets;
using BB.Features.Chef.Domain.Models;
using Monosyne;

namespace BB.Features.Chef.External.TiersTablePopup;

internal interface IChefTiersTablePopup : IContentViewWithResult<Unit>
{
    void Initialize(ChefTiersTableModel model, string cellItemPath, string benefitItemPath, string tierItemPath);
    void FocusOnTier(int tierIndex);
}
