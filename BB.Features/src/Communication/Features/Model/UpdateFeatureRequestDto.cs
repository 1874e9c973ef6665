/*
 * One feature update. state is typed object, so any serializable shape can be sent.
 */
namespace BB.Features.Communication.Features.Model
{
    public class UpdateFeatureRequestDto
    {
        public ulong feature_id;
        public object state;
    }
}
