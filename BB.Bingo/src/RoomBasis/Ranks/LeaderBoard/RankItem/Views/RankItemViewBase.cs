/*
 * Shared base for leaderboard rows that owns the nodes placed into a row from outside: a default
 * avatar, a replaceable active avatar, an achievement badge and a flag. Subclasses supply the
 * placeholders and the display logic, and this class positions, scales and layers the added nodes
 * inside them. SetAchievementBadgeView must be called before Fill or Reset, because both use the
 * badge view. On dispose, all added nodes are detached from their parents.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.AchievementBadge.Views;
using BB.Features.City.Models;
using BB.Features.User.Avatar.Views;
using BB.Assets;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views
{
    internal abstract class RankItemViewBase : UiControl, IRankItemView
    {
        /// <summary>
        /// Avatars get a lower draw order than the badge inside the shared frame placeholder.
        /// </summary>
        private const int AvatarDrawOrder = 1;
        private const int AchievementBadgeDrawOrder = 2;
        
        private IAchievementBadgeView _achievementBadgeView;
        
        private IUserAvatarView _defaultUserAvatar;
        private IUserAvatarView _activeAvatarView;
        
        private AbstractNode _flagNode;

        public abstract Size FrameSize { get; }
        public abstract AbstractButtonNode ShowExpandedListBtn { get; }
        public abstract ContainerNode FlagPlaceholder { get; }
        public abstract ContainerNode UserFramePlaceholder { get; }
        public abstract void Show();
        public abstract Task ShowAsync();
        public abstract Task HideAsync();
        public abstract void SetVisible(bool visible);
        public abstract void SetRank(int rank);
        public abstract void SetMaxBffMode(int mode);
        public abstract void SetDescriptionType(RankDescriptionType type);     
        
        protected RankItemViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager) { }              

        public virtual void Fill(RankUser user)
        {
            _achievementBadgeView.Reset();
            _achievementBadgeView.SetBadge(user.AchievementBadgePath);
        }

        public virtual void Reset(RankRewardsModel rankReward, bool showBffProgress)
        {
            _achievementBadgeView.Reset();
            // The default avatar stays in place. Only the active avatar and the flag are detached,
            // so the row falls back to the default avatar.
            _activeAvatarView.RemoveFromParentSafe();
            _flagNode.RemoveFromParentSafe();
        }
        
        public void SetFlag(AbstractNode flag)
        {
            // Only one flag is kept; the previous one is detached before the new one is added.
            _flagNode.RemoveFromParentSafe();
            
            var placeholderSize = new SizeF(FlagPlaceholder.BoundingRect.Size());
            var flagSize = new SizeF(flag.BoundingRect.Size());
            // Scales the flag uniformly to the placeholder with the UpOnly direction, then places
            // it at the placeholder's centre. For example, a 40x30 placeholder gives position (20,
            // 15).
            var scale = Stretch.CalculateScale(StretchMode.Uniform, StretchDirection.UpOnly, in placeholderSize, in flagSize);
            flag.TransformModel.Position = new Vector2D(placeholderSize.Width / 2f, placeholderSize.Height / 2f);
            flag.TransformModel.Scale = scale;
            
            FlagPlaceholder.AddChild(flag);
            
            _flagNode = flag;
        }
        
        public void SetDefaultAvatarView(IUserAvatarView view)
        {
            _defaultUserAvatar = view;
            // Set once as the base avatar, and Reset does not remove it.
            _defaultUserAvatar.Content.TransformModel.Position = UserFramePlaceholder.BoundingRect.Position();
            UserFramePlaceholder.AddChildWithDrawOrder(_defaultUserAvatar, AvatarDrawOrder);
        }
        
        public void SetAvatarView(IUserAvatarView view)
        {
            // The previous active avatar is detached before the new one takes its place, at the
            // same position and draw order as the default avatar.
            _activeAvatarView.RemoveFromParentSafe();
            _activeAvatarView = view;
            _activeAvatarView.Content.TransformModel.Position = UserFramePlaceholder.BoundingRect.Position();
            UserFramePlaceholder.AddChildWithDrawOrder(_activeAvatarView, AvatarDrawOrder);
        }
        
        public void SetAchievementBadgeView(IAchievementBadgeView view)
        {
            _achievementBadgeView = view;
            // Scaled with UniformToFill to the frame placeholder's size and drawn with a higher
            // draw order than the avatars.
            _achievementBadgeView.Scale(UserFramePlaceholder.BoundingRect.Size(), StretchMode.UniformToFill);
            UserFramePlaceholder.AddChildWithDrawOrder(_achievementBadgeView, AchievementBadgeDrawOrder);
        }           
        
        protected override void OnDispose()
        {
            _defaultUserAvatar.RemoveFromParentSafe();
            _activeAvatarView.RemoveFromParentSafe();
            _achievementBadgeView.RemoveFromParentSafe();
            _flagNode.RemoveFromParentSafe();
            
            base.OnDispose();
        }
    }
}
