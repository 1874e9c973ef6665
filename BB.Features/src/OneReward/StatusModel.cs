/*
 * Immutable pair of a status id and its display label.
 */
namespace BB.Features.OneReward
{
    public class StatusModel
    {
        public readonly int StatusId;
        public readonly string StatusLabel;

        public StatusModel(int statusId, string statusLabel)
        {
            StatusId = statusId;
            StatusLabel = statusLabel;
        }
    }
}
