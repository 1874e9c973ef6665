/*
 * Places achievement badge nodes over the badge glyphs of one message. SetMessage rebuilds the
 * render infos from the view model's badges, and PrepareNode applies each info's position and
 * scale to its node. Passing null leaves no infos.
 */
using BB.Assets.Nodes;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chat.Messages.Views
{
	internal class AchievementBadgeSymbolNode : ReferenceRenderNodeBase<EmoticonRenderNodeInfo, AbstractNode>
	{
		private readonly IAchievementBadgeSymbolProvider _symbolProvider;
		private MessageViewModel _model;

		public AchievementBadgeSymbolNode(Game game, IAchievementBadgeSymbolProvider symbolProvider)
			: base(game)
		{
			_symbolProvider = symbolProvider;
		}

		public void SetMessage(MessageViewModel model)
		{
			_model = model;

			CreateInfos();
		}

		protected override AbstractNode PrepareNode(EmoticonRenderNodeInfo info)
		{
			info.Node.TransformModel.Position = info.Position;
			info.Node.TransformModel.Scale = info.Scale;
			return info.Node;
		}

		private void CreateInfos()
		{
			Infos.Clear();

			if (_model != null)
			{
				foreach (AchievementBadgeViewModel achievementBadge in _model.AchievementBadges)
				{
					// The provider receives the glyph size, so the node is used at scale one here.
					// Missing or already disposed nodes are skipped.
					AbstractNode badgeNode = _symbolProvider.GetAchievementBadge(achievementBadge.Badge, achievementBadge.Size);
					if (badgeNode != null && !badgeNode.IsDisposed)
					{
						Infos.Add(new EmoticonRenderNodeInfo(badgeNode, achievementBadge.Position, Vector2D.One));
					}
				}
			}
		}
	}
}
