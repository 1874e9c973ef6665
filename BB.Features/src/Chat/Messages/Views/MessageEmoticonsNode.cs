/*
 * Places animated emoticon nodes over the smiley glyphs of one message. It works like the badge
 * node, except that it computes each node's scale itself. SetMessage rebuilds the infos from the
 * view model's smilies, and null clears them.
 */
using BB.Assets.Nodes;
using BB.Features.Chat.Emoticons;
using Monosyne;
using Monosyne.Components;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.Features.Chat.Messages.Views
{
	internal class MessageEmoticonsNode : ReferenceRenderNodeBase<EmoticonRenderNodeInfo, AbstractNode>
	{
		private readonly IEmoticonsProvider _emoticonsProvider;
		private MessageViewModel _model;

		public MessageEmoticonsNode(Game game, IEmoticonsProvider emoticonsProvider)
			: base(game)
		{
			_emoticonsProvider = emoticonsProvider;
		}

		public void SetMessage(MessageViewModel model)
		{
			_model = model;

			CreateEmoticonsInfos();
		}

		protected override AbstractNode PrepareNode(EmoticonRenderNodeInfo info)
		{
			info.Node.TransformModel.Position = info.Position;
			info.Node.TransformModel.Scale = info.Scale;
			return info.Node;
		}

		private void CreateEmoticonsInfos()
		{
			Infos.Clear();

			if (_model != null)
			{
				foreach (SmileyViewModel smiley in _model.Smilies)
				{
					AbstractNode emoticonNode = _emoticonsProvider.GetAnimatedEmoticon(smiley.ResourceId);
					if (emoticonNode != null && !emoticonNode.IsDisposed)
					{
						// The node's bounding size is fitted into the glyph's size with a uniform
						// scale in both directions. The emoticon keeps its proportions within the
						// space the text layout reserved for it.
						SizeF size = new SizeF(smiley.Size);
						SizeF boundingSize = new SizeF(emoticonNode.BoundingRect.Size());
						Vector2D scale = Stretch.CalculateScale(StretchMode.Uniform, StretchDirection.Both, ref size, ref boundingSize);
						Infos.Add(new EmoticonRenderNodeInfo(emoticonNode, smiley.Position, scale));
					}
				}
			}
		}
	}
}
