/*
 * Save-up entry for pick-pack that records, alongside the base id, which source the game was
 * opened from.
 */
using BB.Features.SaveUpGame;

namespace BB.Features.PickPack
{
    public class PickPackSaveUpData : SaveUpData
    {
        public PickPackSaveUpData(int id, PickPackOpenSource openSource) : base(id)
        {
            OpenSource = openSource;
        }

        public PickPackOpenSource OpenSource { get; }
    }
}
