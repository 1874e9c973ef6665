/*
 * Feeds the server session's RandomSeed into RandomBeanBase, reading it again on every Seed
 * access.
 */
namespace BB.Features.Communication.Common
{
    public class RandomBean : RandomBeanBase
    {
        private readonly ServerSession _session;

        public RandomBean(ServerSession session)
        {
            _session = session;
        }

        public override uint Seed => _session.RandomSeed;
    }
}
