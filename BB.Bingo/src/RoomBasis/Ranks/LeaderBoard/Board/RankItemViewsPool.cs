/*
 * Wraps an object pool of leaderboard row views and prepares each view for a given user as it is
 * taken out. The pool exists only after InitPoolAsync has run, so TakeFromPool and ReturnToPool
 * depend on that call having completed, while Dispose is skipped harmlessly if it never ran.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Features.User.Avatar.Views;
using BB.Utils;
using Core.Threading;
using Core.Utils;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.Board
{
    internal class RankItemViewsPool : IRankItemViewsPool
    {
        private const int PoolInitialCapacity = 10;

        private readonly IRankItemViewFactory _rankItemViewFactory;
        private readonly IThreadEnvironment _threadEnvironment;

        private ObjectPool<IRankItemView> _objectPool;

        public RankItemViewsPool(IRankItemViewFactory rankItemViewFactory
                                ,IThreadEnvironment threadEnvironment)
        {
            _rankItemViewFactory = rankItemViewFactory;
            _threadEnvironment = threadEnvironment;
        }

        public Task InitPoolAsync(CancellationToken token)
        {
            return _threadEnvironment.MarshalAndAwaitAsync(
                /* action = */ () =>
                {
                    // The pool starts with room for 10 views and builds new ones through the
                    // factory; creation runs through the thread environment and is awaited.
                    _objectPool = new ObjectPool<IRankItemView>(_rankItemViewFactory.CreateRankItemView, PoolInitialCapacity);
                },
                /* token = */ token);
        }
        
        public IRankItemView TakeFromPool(RankUser model)
        {
            var itemView = _objectPool.TakeOne();
            // A fresh flag view and avatar view are created on every take, and the avatar is sized
            // to the item's FrameSize.
            var flagView = _rankItemViewFactory.CreateFlag(model.Flag);
            
            itemView.SetFlag(flagView);

            var avatarView = _rankItemViewFactory.CreateUserAvatarView(model, itemView.FrameSize);
            
            itemView.SetAvatarView(avatarView);

            itemView.Fill(model);

            // Rank 0 users get the Light description style and any other rank gets Regular, e.g.
            // rank 3 gives Regular.
            var descriptionType = model.Rank == 0
                ? RankDescriptionType.Light
                : RankDescriptionType.Regular;
            
            itemView.SetDescriptionType(descriptionType);
            
            return itemView;
        }

        public void ReturnToPool(IRankItemView rankView)
        {
            _objectPool.Return(rankView);
        }

        public void Dispose()
        {
            _objectPool?.Dispose();
        }
    }
}
