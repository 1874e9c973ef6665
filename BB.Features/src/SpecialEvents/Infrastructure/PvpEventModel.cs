/*
 * PvP event model that carries only the inherited id.
 */
namespace BB.Features.SpecialEvents.Infrastructure
{
    internal class PvpEventModel : SpecialEventModelBase
    {
        public PvpEventModel(int id) : base(id)
        {
        }
    }
}
