/*
 * Points to a narrative through one resource id, stored unchanged.
 */
namespace BB.Features.HiddenObjects.Common.Models
{
    internal class NarrativeModel
    {
        public readonly int ResourceId;

        public NarrativeModel(int resourceId)
        {
            ResourceId = resourceId;
        }
    }
}
