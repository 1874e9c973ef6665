/*
 * Lets a holder read or be given its symbol placement system.
 */
namespace BB.Features.ReelsEngine.Systems
{
    public interface ISymbolPlacementSystemAware
    {
        SymbolPlacementSystem SymbolPlacementSystem { get; set; }
    }
}
