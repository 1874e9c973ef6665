/*
 * Draws the text of one message, with an optional highlight background first, using the per-line
 * colour runs computed by MessageViewModel.
 */
using BB.Assets.Nodes;
using BB.MonosyneExt.Scene.Renderers;
using Monosyne;
using Monosyne.Components;
using Monosyne.Graphics.Batching;
using Monosyne.Scene.V3;

namespace BB.Features.Chat.Messages.Views
{
	internal class MessageTextNode : AbstractNode
	{
		/// <summary>
		/// Fill drawn behind highlighted messages.
		/// </summary>
		private static readonly Color HighlitedColor = new Color(254, 203, 203);

		private MessageViewModel _model;

		public MessageTextNode(Game game) : base(game)
		{
		}

		/// <summary>
		/// Throws if read before SetMessage has supplied a model.
		/// </summary>
		public SizeF TextBounds => _model.TextBounds;

		public void SetMessage(MessageViewModel model)
		{
			_model = model;
		}

		/// <summary>
		/// Nothing is drawn until a model is set.
		/// </summary>
		public override void Draw(Monosyne.Graphics.RenderContext renderContext)
	    {
			if (_model != null)
			{
				if (_model.Highlight)
				{
					IQuadBatch quadBatch = renderContext.QuadBatch;
					quadBatch.BeginBatch(null, 1);
					// The highlight spans the model's full row width, not just the text width, and
					// the text height. It is queued before the text so the text lands on top.
					quadBatch.AddQuad(new RectangleF(TransformModel.WorldTransform.Position.X, TransformModel.WorldTransform.Position.Y, _model.Width, _model.TextBounds.Height), 0, 0, 0, 0, TransformModel.Origin, TransformModel.WorldTransform.Transform, HighlitedColor);
				}

				RenderMulticolorGlyphBlockRenderer.Render(
					_model.RenderGlyphBlock,
					TransformModel.WorldTransform.Position,
					TransformModel.Origin,
					TransformModel.WorldTransform.Transform,
					_model.SymbolsCount,
					_model.StartIndexes,
					_model.Counts,
					_model.Colors,
					renderContext.QuadBatch);
			}
		}
	}
}
