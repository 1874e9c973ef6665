using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Nodes;
using BB.MonosyneExt.Components;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Events;
using Monosyne.Events.Filters;
using Monosyne.Input;
using Monosyne.Layouts;
using Monosyne.Layouts.Segments;
using Monosyne.Models;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Sprite;
using Monosyne.Utils;
using Monosyne.Video;
using TextBlockRendererNode = Monosyne.Scene.V3.TextBlockRendererNode;

namespace BB.MonosyneExt
{
	public static class NodeExtensions
	{
		/// <summary>
		/// The centre of the widget's touch area in world space (where ShadeFocusNode centres its mask).
		/// </summary>
		public static Vector2D GetWorldCenteredPosition(this WidgetNode target)
		{
			// Target must already have a parent. Its position is converted to world space and the
			// centre of its touch area is added.
			return target.Parent.CalculateLocalToWorld(target.TransformModel.Position) + target.TouchableArea.GetMidpoint();
		}

		private const string Ellipsis = "...";

		private static readonly List<ISizeResolver> SizeResolvers = new List<ISizeResolver>
		{
			new SizeResolver<AbstractNode>(c => c.BoundingRect),
			new SizeResolver<TextRendererNode, ITextLineRenderer>(n => n.TextLineRenderer, c => new Rectangle(0, 0, (int) c.TextBounds.Width, (int) c.TextBounds.Height)),
			new SizeResolver<SpriteRendererNode, AbstractSpriteRenderer>(n => n.SpriteRenderer, c =>
			{
				if (c.SpriteFrameSheet == null) return Rectangle.Empty;
				var currentSpriteFrame = c.SpriteFrameSheet.FrameArray[Math.Max(0, c.Frame)];
				return new Rectangle(0, 0, currentSpriteFrame.Width, currentSpriteFrame.Height);
			}),
			new SizeResolver<VideoFrameSourceNode, VideoDescription>(n => n.VideoDescription, c => new Rectangle(0, 0, (int)c.FrameWidth, (int)c.FrameHeight)),
			new SizeResolver<VideoStreamingNode, VideoDescription>(n => n.VideoDescription, c => new Rectangle(0, 0, (int)c.FrameWidth, (int)c.FrameHeight)),
			new SizeResolver<VideoFrameNode, AbstractVideoFrame>(n => n.VideoFrame, c =>
			{
				Size size = default(Size);
				if (c.FrameTexture != null)
				{
					size.Width = c.FrameTexture.Width;
					size.Height = c.FrameTexture.Height;
				}
				return new Rectangle(size);
			}),
			new SizeResolver<TextureRendererNode, TextureRenderer>(n => n.TextureRenderer, c =>
			{
				var textureSize = c.SourceDimension;
				if (Size.IsValueZero(ref textureSize))
				{
					if (c.Texture != null)
					{
						textureSize.Width = c.Texture.Width;
						textureSize.Height = c.Texture.Height;
					}
				}
				return new Rectangle(textureSize);
			}),
			new SizeResolver<ContainerNode, ILayoutElement>(n =>  (n as ILayoutElementHolder)?.LayoutElementInterface, c =>
			{
				var layoutRectF = default(RectangleF);
				c.GetCalculatedRect(ref layoutRectF);
				return new Rectangle((int) layoutRectF.X, (int) layoutRectF.Y, (int) layoutRectF.Width, (int) layoutRectF.Height);
			}),
		};

		public static List<ContainerNode> WrapChildren(this ContainerNode node)
		{
			if (node == null)
			{
				throw new ArgumentNullException(nameof(node));
			}

			var children = node.Children.ToList();
			node.RemoveAllChildren(ComponentRemoveMode.MANUAL);

			var containers = new List<ContainerNode>(children.Count);
			foreach (var child in children)
			{
				var wrappingNode = new ContainerNode(child.Game)
				{
					DrawOrder = child.DrawOrder,
					Id = child.Id
				};
				wrappingNode.AddChild(child);
				containers.Add(wrappingNode);
			}

			return containers;
		}

		public static void AddWithScaling(this ContainerNode parent, IContentView view, StretchMode stretchMode = StretchMode.UNIFORM)
		{
			if (view is IScaleComponentHolder)
			{
				parent.AddChild(view);
				return;
			}
			parent.AddOwnership(view);
			parent.AddWithScaling(view.Content, stretchMode);
		}

		public static void AddWithScaling(this ContainerNode parent, AbstractNode node, StretchMode stretchMode = StretchMode.UNIFORM)
		{
			if (!(node is IScaleComponentHolder) && !node.BoundingRect.IsEmpty() && !parent.BoundingRect.IsEmpty())
			{
				node.Scale(parent, mode: stretchMode);
			}
			parent.AddChild(node);
		}

		public static int GetMinChildDrawOrder(this ContainerNode node)
		{
			var result = 1;
			foreach (var child in node.Children)
			{
				if (child.DrawOrder < result)
				{
					result = child.DrawOrder;
				}
			}
			return result;
		}

		public static int GetMaxChildDrawOrder(this ContainerNode node)
		{
			var result = -1;
			foreach (var child in node.Children)
			{
				if (child.DrawOrder > result)
				{
					result = child.DrawOrder;
				}
			}
			return result;
		}

		public static void AddChildAsFirst(this ContainerNode node, AbstractNode child)
		{
			child.DrawOrder = node.GetMinChildDrawOrder() - 1;
			node.AddChild(child);
		}

		public static void AddChildAsLast(this ContainerNode node, AbstractNode child)
		{
			child.DrawOrder = node.GetMaxChildDrawOrder() + 1;
			node.AddChild(child);
		}
		
		public static int GetMaxSiblingsDrawOrder(this AbstractNode node)
		{
			if (node.Parent == null || !(node.Parent is ContainerNode parentNode)) return node.DrawOrder;
			return parentNode.GetMaxChildDrawOrder() + 1;
		}

		public static void AddContentViewWithDrawOrder(this TableNode node, IContentView child, int drawOrder)
		{
			child.Content.DrawOrder = drawOrder;
			node.AddOwnership(child);
			node.AddContent(child.Content);
		}
		
		/// <summary>
		/// The HUD's form for its back layer: draw order 0.
		/// </summary>
		public static void AddChildWithDrawOrder(this ContainerNode node, AbstractNode child)
		{
			AddChildWithDrawOrder(node, child, 0);
		}

		public static void AddChildWithDrawOrder(this ContainerNode node, AbstractNode child, int drawOrder)
		{
			child.DrawOrder = drawOrder;
			node.AddChild(child);
		}
		public static void AddEventHandler(this ContainerNode node, string eventName, Action<Event> handler)
		{
			var countChangingEventFilter = new NodeEventCallbackFilter(e => e is ParamEvent<string> pe && pe.Param.Equals(eventName, StringComparison.Ordinal));
			node.EventFilters.Add(countChangingEventFilter);
			countChangingEventFilter.EventPosted += handler;
		}
		public static IDisposable AddEventHandlerAndThenRemove(this ContainerNode node, string eventName, Action<Event> handler)
		{
			var countChangingEventFilter = new NodeEventCallbackFilter(e => e is ParamEvent<string> pe && pe.Param.Equals(eventName, StringComparison.Ordinal));
			node.EventFilters.Add(countChangingEventFilter);
			countChangingEventFilter.EventPosted += handler;
			return new DisposableSource(() => { countChangingEventFilter.EventPosted -= handler;
				node.EventFilters.Remove(countChangingEventFilter);
			});
		}
		public static void AddEventHandler(this ContainerNode node, Action<ParamEvent<string>> handler)
		{
			var stringEventFilter = new NodeEventCallbackFilter(e => e is ParamEvent<string>);
			node.EventFilters.Add(stringEventFilter);
			stringEventFilter.EventPosted += e =>
			{
				handler((ParamEvent<string>) e);
				e.Capture(node);
			};
		}

		/// <summary>
		/// Calls the handler with every event of type TEvent that reaches the node, and keeps it from
		/// going further.
		/// </summary>
		public static void AddEventHandler<TEvent>(this ContainerNode node, Action<TEvent> handler) where TEvent : Event
		{
			var eventFilter = new NodeEventCallbackFilter(e => e is TEvent);
			node.EventFilters.Add(eventFilter);
			eventFilter.EventPosted += e =>
			{
				handler((TEvent) e);
				e.Capture(node);
			};
		}

		public static async Task WaitUntilEventTriggeredAsync(this ContainerNode node, string eventName, CancellationToken cancellationToken = new CancellationToken())
		{
			var countChangingEventFilter = new NodeEventCallbackFilter(e => e is ParamEvent<string> pe && pe.Param.Equals(eventName, StringComparison.Ordinal));
			try
			{
				node.EventFilters.Add(countChangingEventFilter);
				await TaskUtils.FromEvent<Event>(subscriber => countChangingEventFilter.EventPosted += subscriber, subscriber => countChangingEventFilter.EventPosted -= subscriber, cancellationToken);
			}
			catch (TaskCanceledException)
			{
				return;
			}
			finally
			{
				node.EventFilters.Remove(countChangingEventFilter);
			}
		}
		public static void PostEvent(this ControlNode node, string state)
		{
			node.StateMachine.SendEvent(new ParamEvent<string>(state));
		}

		public static bool HasParent(this AbstractNode node)
		{
			return node.Parent != null;
		}

		public static IDisposable RemoveFromParent(this AbstractNode node, ComponentRemoveMode mode = ComponentRemoveMode.DETACH)
		{
			if (node.Parent == null) throw new InvalidOperationException("Content must have the parent");
			if (!(node.Parent is ContainerNode parent)) throw new InvalidOperationException("Parent must have type ContainerNode");
			
			parent.RemoveChild(node, mode);
			return new DisposableSource(() => parent.AddChild(node));
		}

		public static IDisposable RemoveFromParentSafe(this AbstractNode node, ComponentRemoveMode mode = ComponentRemoveMode.DETACH)
		{
			if (node != null)
			{
				var parent = node.Parent;
				if (parent is ContainerNode parentNode)
				{
					parentNode.RemoveChild(node, mode);
					return new DisposableSource(() => parentNode.AddChild(node));
				}
			}
			return Disposable.NullDisposable;
		}
		public static IDisposable RemoveFromParentSavingPosition(this AbstractNode node)
		{
			var parent = (ContainerNode) node.Parent;
			var position = node.TransformModel.Position;
			var origin = node.TransformModel.Origin;
			var transformModel = node.CalculateTransformModel();
			parent.RemoveChild(node, ComponentRemoveMode.MANUAL);
			node.TransformModel.Origin = Vector2D.Zero - transformModel.WorldTransform.Position; 
			node.TransformModel.Position = Vector2D.Zero;
			return new DisposableSource(() =>
			{
				parent.AddChild(node);
				node.TransformModel.Position = position;
				node.TransformModel.Origin = origin;
			});
		}

		public static IDisposable SwapParent(this AbstractNode node, ContainerNode newParent)
		{
			var removeDisposable = node.RemoveFromParent(ComponentRemoveMode.MANUAL);
			newParent.AddChild(node);
			return new DisposableSource(() =>
			{
				UnlinkFromParent();
				removeDisposable.Dispose();

				void UnlinkFromParent()
				{
					newParent.RemoveChild(node, mode: ComponentRemoveMode.MANUAL);
				}
			});
		}

		public static IDisposable SwapParentSavingPosition(this AbstractNode node, ContainerNode newParent)
		{
			var currentPositionWorld = node.Parent.CalculateLocalToWorld(node.TransformModel.Position);
			var origin = node.TransformModel.Origin;
			var nodeScale = node.TransformModel.Scale;
			
			var diffScale = GetDiffScale(node.Parent, newParent);

			var removeDisposable = node.RemoveFromParentSavingPosition();
			newParent.AddChild(node);

			node.TransformModel.Origin = origin;
			node.TransformModel.Position = node.Parent.CalculateWorldToLocal(currentPositionWorld);
			node.TransformModel.Scale = nodeScale * diffScale; 
			
			
			return new DisposableSource(() =>
			{
				UnlinkFromParent();
				removeDisposable.Dispose();
				node.TransformModel.Scale = nodeScale;
			});

			void UnlinkFromParent()
			{
				newParent.RemoveChild(node, mode: ComponentRemoveMode.MANUAL);
			}
		}

		
		public static Vector2D GetTotalScale(this AbstractNode node)
		{
			var totalScale = Vector2D.One;
			do
			{
				totalScale *= node.TransformModel.Scale;
				node = node.Parent;
			} while (node != null);

			return totalScale;
		}

		public static void Scale(this AbstractNode node, Size size,
			StretchMode mode = StretchMode.UNIFORM,
			StretchDirection stretchDirection = StretchDirection.BOTH)
		{
			Stretch.CalculateScale(mode, stretchDirection, new SizeF(size), new SizeF(node.BoundingRect.Size()), out var result);

#if DEV_BUILD
			if (result.X <= 0 || result.Y <= 0 || float.IsInfinity(result.X) || float.IsInfinity(result.Y))
			{
				ThrowZeroBoundsScalingException();
			}
#endif

			node.Scale(result);
		}

		public static void Scale(this AbstractNode node, AbstractNode parent,
			StretchMode mode = StretchMode.UNIFORM,
			StretchDirection stretchDirection = StretchDirection.BOTH)
		{
			node.Scale(parent.BoundingRect.Size(), mode, stretchDirection);
		}

		public static void Scale(this AbstractNode node, Vector2D scale)
		{
			node.TransformModel.Scale = scale;
		}

		public static Rectangle CalculateBoundingRect(this AbstractNode node)
		{
			var size = ResolveSize(node);
			var pos = node.TransformModel.WorldTransform.Position + size.Position();
			var origin = node.TransformModel.Origin;
			var transform = node.TransformModel.WorldTransform;
			var points = ObjectRectPoints(node, ref pos, ref origin, size.Size(), ref transform.Transform);

			var maxX = points.Max(p => p.X);
			var minX = points.Min(p => p.X);
			var maxY = points.Max(p => p.Y);
			var minY = points.Min(p => p.Y);
			return new Rectangle(0, 0, (int) (maxX - minX), (int) (maxY - minY));
		}

		public static Rectangle CalculateWorldToLocal(this AbstractNode @this, Rectangle rectangle)
		{
			var leftTopWorld = @this.CalculateWorldToLocal(new Vector2D(0, 0));
			var rightBottomWorld = @this.CalculateWorldToLocal(new Vector2D(rectangle.Width, rectangle.Height));
			var leftTopLocal = @this.CalculateWorldToLocal(new Vector2D(rectangle.X, rectangle.Y));
			return new Rectangle(
				(int) Math.Round(leftTopLocal.X - leftTopWorld.X),
				(int) Math.Round(leftTopLocal.Y - leftTopWorld.Y),
				(int) Math.Round(rightBottomWorld.X - leftTopWorld.X),
				(int) Math.Round(rightBottomWorld.Y - leftTopWorld.Y));
		}

		public static string GetText(this AbstractTextRendererNode textNode)
		{
			return textNode.TextRenderer.Text;
		}
		public static void SetText(this IEnumerable<AbstractTextRendererNode> textNodes, string text)
		{
			foreach (var textNode in textNodes)
			{
				textNode.SetText(text);
			}
		}
		public static void SetText(this AbstractTextRendererNode textNode, string text)
		{
			textNode.TextRenderer.Text = text;
		}

		/// <summary>
		/// The form the friends centre's dialog calls; how an overflowing text shows is the renderer's.
		/// </summary>
		public static void SetText(this AbstractTextRendererNode textNode, string text, bool showOverflow)
		{
			textNode.SetText(text);
		}

		public static void SetShortenedText(this AbstractTextRendererNode textNode, string text, int limit)
		{
			var trimmedText = text.Trim();
			textNode.SetText(trimmedText.Length <= limit ? trimmedText : trimmedText.Substring(0, limit - 1).TrimEnd() + Ellipsis);
		}

		public static void SetShortenedVisualText(this AbstractTextRendererNode textNode, string text, int limit)
		{
			textNode.SetText(text);
			var visualText = textNode.TextRenderer.VisualText;
			if (visualText.Length > limit)
			{
				var diff = visualText.Length - textNode.TextRenderer.Text.Length;
				var correctedLimit = limit - diff;
				textNode.SetShortenedText(text, correctedLimit + 1);
			}
		}

		public static string GetText(this AbstractTextEditNode textNode)
		{
			return textNode.TextLineRenderer.Text;
		}

		public static void SetText(this AbstractTextEditNode textNode, string text)
		{
			textNode.TextLineRenderer.Text = text;
		}

		public static void FitText(this TextBlockRendererNode node, string text)
		{
			if (!node.IsInitialized)
			{
				throw new InvalidOperationException("This method should only be called on Initialized nodes");
			}

			node.SetText(text);
			node.FitTextInternal();
		}

		public static void FitText(this TextBlockRendererNode node)
		{
			if (!node.IsInitialized)
			{
				throw new InvalidOperationException("This method should only be called on Initialized nodes");
			}

			node.FitTextInternal();
		}

		[Conditional("DEV_BUILD")]
		private static void ThrowZeroBoundsScalingException()
		{
			throw new InvalidOperationException("You are trying to scale something with zero bounds, your view will be collapsed.");
		}

		public static void SetTrimmedText(this TextBlockRendererNode node, string text)
		{
			node.SetTrimmedText(text, node.GetLinesCount());
		}

		public static void SetTrimmedText(this TextBlockRendererNode node, string text, int maxLines, int margin = 0)
		{
			if (!node.IsInitialized)
			{
				throw new InvalidOperationException("This method should only be called on Initialized nodes");
			}

			if (string.IsNullOrEmpty(text) || maxLines < 1)
			{
				node.SetText(text);
				return;
			}

			node.SetText(text = text.Trim());

			if (node.GetLinesCount() > maxLines)
			{
				var currentMaxPossibleCharCount = maxLines * text.Length / node.GetLinesCount();

				do
				{
					var trimmedText = text.Substring(0, currentMaxPossibleCharCount++);
					node.SetText(trimmedText);
				} while (currentMaxPossibleCharCount <= text.Length && node.GetLinesCount() <= maxLines);
			}

			var containerSize = node.TextRenderer.Size.Width - margin;
			TrimText(node, () => containerSize < node.TextRenderer.TextBounds.Width || maxLines < node.GetLinesCount());
		}

		public static void SetTextInToBounds(this AbstractTextRendererNode node, string text)
		{
			node.SetText(text);
			TrimText(node, () => node.TextRenderer.Size.Width < node.TextRenderer.TextBounds.Width);
		}

		public static void SetTextWithWidth(this AbstractTextRendererNode node, string text, int width)
		{
			node.SetText(text);
			TrimText(node, () => width < node.TextRenderer.TextBounds.Width);
		}

		public static int GetLinesCount(this TextBlockRendererNode node)
		{
			if (!node.IsInitialized)
			{
				throw new InvalidOperationException("This method should only be called on Initialized nodes");
			}
			return (int) Math.Ceiling((1d * node.TextRenderer.TextBounds.Height) / node.TextRenderer.GlyphMap.LineHeight);
		}

		public static T PositionToProjectionMidpoint<T>(this T node) where T : AbstractNode
		{
			var midpoint = node.Game.GetCurrentProjection().GetMidpoint();
			node.TransformModel.Position = midpoint;
			node.TransformModel.Origin = midpoint;
			return node;
		}

		public static bool IsNodeWillMatchScreenInPlaceholder(this ContainerNode content, AbstractNode placeholder)
		{
			var projection = placeholder.Game.GetCurrentProjection();
			var worldPosition = placeholder.TransformModel.WorldTransform.Position;

			const StretchMode STRETCH_MODE = StretchMode.UNIFORM;
			const StretchDirection STRETCH_DIRECTION = StretchDirection.BOTH;

			Stretch.CalculateScale(STRETCH_MODE, STRETCH_DIRECTION,
				new SizeF(placeholder.BoundingRect.Size()), new SizeF(content.BoundingRect.Size()),
				out var scale);

			var halfHeight = (content.BoundingRect.Size().Height / 2d) * scale.Y;
			var halfWidth = (content.BoundingRect.Size().Width / 2d) * scale.X;

			return worldPosition.Y - halfHeight >= projection.Y &&
			       worldPosition.X - halfWidth >= projection.X &&
			       worldPosition.Y + halfHeight <= projection.Bottom() &&
			       worldPosition.X + halfWidth <= projection.Right();
		}

		public static Animator AddFadeAnimator(this AbstractNode node, IFramePulse pulse, int duration = 500)
		{
			var animator = new Animator(pulse);
			var transform = node.TransformModel;

			var colorA = transform.ColorA;
			transform.ColorA = 0;
			animator.LinearDiscreteInterpolation(duration, 0, colorA, v => transform.ColorA = (byte) v, null);
			node.AddOwnership(animator);
			return animator;
		}
		
		public static Animator AddFadeAnimator(this ContainerNode node, int duration = 500)
		{
			var controlNode = new ControlNode(node.Game);
			node.AddChild(controlNode);
			
			var disposable = new Disposable(() => node.RemoveChild(controlNode));
			
			node.AddOwnership(disposable);
			var animator = node.AddFadeAnimator(controlNode.FramePulse, duration);

			Action onDone = null;
			onDone = () =>
			{
				animator.Done  -= onDone;
				node.RemoveOwnership(disposable);
				disposable.Dispose();
			};
			animator.Done += onDone;
			return animator;
		}

		public static IEnumerable<TNode> FindByIdPattern<TNode>(this ContainerNode parent, string idPattern) where TNode : AbstractNode
		{
			var children = parent.FindByType<TNode>();
			if(children.Any())
			{
				var regEx = new Regex(idPattern, RegexOptions.CultureInvariant | RegexOptions.Singleline);
				foreach (var child in children)
				{
					if(!string.IsNullOrEmpty(child.Id) && regEx.IsMatch(child.Id))
					{
						yield return child;
					}
				}
			}
		}

		public static IEnumerable<Tuple<TNode, Match>> FindByIdPatternEx<TNode>(this ContainerNode parent, string idPattern) where TNode : AbstractNode
		{
			var children = parent.FindByType<TNode>();
			if(children.Any())
			{
				var regEx = new Regex(idPattern, RegexOptions.CultureInvariant | RegexOptions.Singleline);
				foreach (var child in children)
				{
					if(child.Id != null)
					{
						var match = regEx.Match(child.Id);
						if (match.Success)
						{
							yield return new Tuple<TNode, Match>(child, match);
						}
					}
				}
			}
		}

		public static IEnumerable<T> FindByIndexFormat<T>(this AbstractNode parent, string format, int baseIndex = 0)
			where T: class
		{
			var index = baseIndex;
			T child;

			
			while((child = parent.FindById<T>(string.Format(format, index++))) != null)
			{
				yield return child;
			}
		}

		/// <summary>
		/// The meta challenge popup's form without a node type: the indexed container nodes.
		/// </summary>
		public static IEnumerable<ContainerNode> FindByIndexFormat(this AbstractNode parent, string format, int baseIndex = 0)
		{
			return parent.FindByIndexFormat<ContainerNode>(format, baseIndex);
		}

		public static IEnumerable<List<T>> FindAllByIndexFormat<T>(this AbstractNode parent, string format, int baseIndex = 0)
			where T: class
		{
			var index = baseIndex;
			
			List<T> children;

			while(!(children = parent.FindAllById<T>(string.Format(format, index++))).IsNullOrEmpty())
			{
				yield return children;
			}
		}

		public static T FindByIdAndVerify<T>(this AbstractNode source, string id) where T : class
		{
			return source.FindById<T>(id).VerifyElementNotNull(id);
		}

		public static AbstractNode FindByIdAndVerify(this AbstractNode source, string id)
		{
			return source.FindByIdAndVerify<AbstractNode>(id);
		}

		public static IDisposable WrapToFillScreen(this SpriteNode spriteNode)
		{
			var spriteNodeStretchDirection = spriteNode.NormalSpriteRenderer.StretchDirection;
			spriteNode.NormalSpriteRenderer.StretchDirection = StretchDirection.BOTH;

			var spriteNodeStretchMode = spriteNode.NormalSpriteRenderer.StretchMode;
			spriteNode.NormalSpriteRenderer.StretchMode = StretchMode.UNIFORM;

			var spriteNodeHorizontalAlignment = spriteNode.NormalSpriteRenderer.HorizontalAlignment;
			spriteNode.NormalSpriteRenderer.HorizontalAlignment = HAlignment.NONE;

			var spriteNodeVerticalAligment = spriteNode.NormalSpriteRenderer.VerticalAlignment;
			spriteNode.NormalSpriteRenderer.VerticalAlignment = VAlignment.NONE;

			var spriteNodePosition = spriteNode.TransformModel.Position;
			spriteNode.TransformModel.Position = Vector2D.Zero;

			var spriteNodeOrigin = spriteNode.TransformModel.Origin;
			spriteNode.TransformModel.Origin = Vector2D.Zero;

			var spriteNodeParent = (ContainerNode)spriteNode.Parent;
			spriteNodeParent.RemoveChild(spriteNode, ComponentRemoveMode.MANUAL);

			var spriteLayoutElementNode = new SpriteLayoutElementNode(spriteNode.Game);
			spriteLayoutElementNode.LayoutElement.FreeSpacePart = new Size(1, 1);
			spriteLayoutElementNode.SetContentAsChild(spriteNode);

			var linearLayoutGroupNode = new LinearLayoutGroupNode(spriteNode.Game, StrategyCollection.DefaultStrategyCollection[1], StrategyCollection.DefaultStrategyCollection[1])
			{
				LinearLayoutGroup =
				{
					HorizontalAlign = SegmentAlignMode.CENTER,
					VerticalAlign = SegmentAlignMode.CENTER
				}
			};
			linearLayoutGroupNode.AddLayoutElementAsChild(spriteLayoutElementNode);

			var boundsNode = new ProjectionBoundsNode(spriteNode.Game)
			{
				StickToProjection = false
			};
			boundsNode.AddChild(linearLayoutGroupNode);

			var screenAlignmentNode = new ScreenAlignmentNode(spriteNode.Game)
			{
				Padding = Rectangle.Empty,
				IgnoreDefaultPadding = true,
				HAlignment = HAlignment.CENTER,
				VAlignment = VAlignment.CENTER,
				DrawOrder = spriteNode.DrawOrder
			};
			screenAlignmentNode.AddChild(boundsNode);

			spriteNodeParent.AddChild(screenAlignmentNode);
			return new DisposableSource(() =>
			{
				spriteLayoutElementNode.RemoveChild(spriteNode, ComponentRemoveMode.MANUAL);

				spriteNode.NormalSpriteRenderer.StretchDirection = spriteNodeStretchDirection;
				spriteNode.NormalSpriteRenderer.StretchMode = spriteNodeStretchMode;
				spriteNode.NormalSpriteRenderer.HorizontalAlignment = spriteNodeHorizontalAlignment;
				spriteNode.NormalSpriteRenderer.VerticalAlignment = spriteNodeVerticalAligment;
				spriteNode.TransformModel.Position = spriteNodePosition;
				spriteNode.TransformModel.Origin = spriteNodeOrigin;

				spriteNodeParent.RemoveChild(screenAlignmentNode);
				spriteNodeParent.AddChild(spriteNode);
			});
		}

		public static IDisposable WrapWithScalableNode(this AbstractNode node)
		{
			return node.WrapWithNode(() => new ScalableNode(node.Game));
		}

		public static IDisposable WrapWithScalableNode(this AbstractNode node, float[] scales, float[] ratios)
		{
			return node.WrapWithNode(() => new ScalableNode(node.Game, scales, ratios));
		}
		
		public static IDisposable WrapWithScalableNodeAsLastChild(this AbstractNode node)
		{
			return node.WrapWithNode(() => new ScalableNode(node.Game), true);
		}
		
		public static IDisposable WrapWithScalableNodeAsLastChild(this AbstractNode node, float[] scales, float[] ratios)
		{
			return node.WrapWithNode(() => new ScalableNode(node.Game, scales, ratios), true);
		}
		
		public static IDisposable WrapWithNode(this AbstractNode node, Func<ContainerNode> nodeFactory, bool asLastChild = false)
		{
			var nodeParent = (ContainerNode)node.Parent;
			nodeParent.RemoveChild(node, ComponentRemoveMode.MANUAL);

			var scalableNode = nodeFactory();
			scalableNode.AddChild(node);
			if (asLastChild)
			{
				nodeParent.AddChildAsLast(scalableNode);
			}
			else
			{
				nodeParent.AddChild(scalableNode);
			}
			
			return new DisposableSource(() =>
			{
				scalableNode.RemoveChild(node, ComponentRemoveMode.MANUAL);
				nodeParent.AddChild(node);
				nodeParent.RemoveChild(scalableNode);
			});
		}
		

		public static IDisposable Disable(this WidgetNode node)
		{
			var isDisabled = node.Disabled;
			node.Disabled = true;
			return new DisposableSource(() => { node.Disabled = isDisabled; });
		}

		public static IDisposable AddDisplayModeChangedBehavior(this AbstractNode node, IDisplayModeChangedBehavior behavior)
		{
			var gameView = node.Game.GameView;

			behavior.SetTarget(node);

			gameView.DisplayModeChange += behavior.HandleDisplayModeChanged;
			behavior.HandleDisplayModeChanged(gameView.CurrentDisplayMode);

			return new DisposableSource(() => gameView.DisplayModeChange -= behavior.HandleDisplayModeChanged);
		}
		
		private static void TrimText(AbstractTextRendererNode node, Func<bool> predicate)
		{
			var currentText = node.GetText();
			while (predicate())
			{
				if (currentText.Length == 0)
				{
					return;
				}

				currentText = currentText.Remove(currentText.Length - 1).TrimEnd();
				node.SetText(currentText + Ellipsis);
			}
		}

		public static void SetShortenedTextWithEllipsis(this AbstractTextRendererNode node, string text, int maxTextLength)
		{
			var trimmedText = text.Trim();
			if (maxTextLength > Ellipsis.Length && trimmedText.Length > maxTextLength)
			{
				node.SetText(trimmedText.Substring(0, maxTextLength - Ellipsis.Length).Trim() + Ellipsis);
			}
			else
			{
				node.SetText(trimmedText);
			}
		}

		private static void FitTextInternal(this TextBlockRendererNode node)
		{
			const float tolerance = 0.00001f;
			var marginFactor = 0.05 * node.TextRenderer.Size.Height;
			var stepSize = 0.0f;
			var currentScale = node.TransformModel.Scale.Y;

			var initialScale = node.TransformModel.Scale;
			var initialSize = node.TextRenderer.Size;
			var initialBounds = node.TextBlockRenderer.FormatBounds;
			
			while (Math.Abs(currentScale - stepSize) > tolerance && Math.Abs(node.TextRenderer.Size.Height - node.TextRenderer.TextBounds.Height) > marginFactor)
			{
				var factor = (stepSize + currentScale) / 2;
				if (Math.Abs(factor - 0.99999) < 1E-5f)
				{
					factor = 1.00000f;
				}

				node.TransformModel.Scale = new Vector2D(factor, factor);
				var inverseScale = new Vector2D(1 / factor, 1 / factor);
				node.TextRenderer.Size = new Size(
					(int) (inverseScale.X * initialSize.Width),
					(int) (inverseScale.Y * initialSize.Height));
				
				node.TextBlockRenderer.FormatBounds = new Size(
					(int) (inverseScale.X * initialBounds.Width),
					(int) (inverseScale.Y * initialBounds.Height));
				
				if (node.TextRenderer.Size.Height < node.TextRenderer.TextBounds.Height)
				{
					currentScale = factor;
				}
				else
				{
					stepSize = factor;
				}
			}

			var resultScale = node.TransformModel.Scale;
			node.TransformModel.Scale = new Vector2D(resultScale.X * initialScale.X, resultScale.Y * initialScale.Y);
		}

		private static Tuple<Vector2D, Vector2D> ObjectBoundingRect(AbstractNode parentNode, Tuple<Vector2D, Vector2D> pts)
		{
			foreach (var child in parentNode.Children)
			{
				var size = ResolveSize(child);
				var xMin = (float) int.MaxValue;
				var yMin = (float) int.MaxValue;
				var xMax = 0f;
				var yMax = 0f;
				if (!size.IsEmpty())
				{
					var pos = child.TransformModel.WorldTransform.Position;
					var origin = child.TransformModel.Origin;
					var transform = child.TransformModel.WorldTransform.Transform;

					var result = default(RectangleF);
					RectangleF.BoundingRectangle(
						pos,
						origin,
						size,
						transform,
						ref result);

					if (!result.IsZero())
					{
						xMin = result.X;
						xMax = result.X + result.Width;
						yMin = result.Y;
						yMax = result.Y + result.Height;
					}
				}
				else
				{
					var childrenPts = ObjectBoundingRect(child, pts);
					xMin = childrenPts.Item1.X;
					xMax = childrenPts.Item2.X;
					yMin = childrenPts.Item1.Y;
					yMax = childrenPts.Item2.Y;
				}

				var leftTopPoint = new Vector2D(Math.Min(pts.Item1.X, xMin), Math.Min(pts.Item1.Y, yMin));
				var rightBottomPoint = new Vector2D(Math.Max(pts.Item2.X, xMax), Math.Max(pts.Item2.Y, yMax));

				pts = new Tuple<Vector2D, Vector2D>(leftTopPoint, rightBottomPoint);
			}

			return pts;
		}

		private static List<Vector2D> ObjectRectPoints(AbstractNode node, ref Vector2D pos, ref Vector2D origin, Size size, ref Matrix2D transform)
		{
			if (node != null)
			{
				if (size.Width != 0 && size.Height != 0)
				{
					var p0 = origin * -1;
					p0 = (Matrix2D.Multiply(transform, p0) + pos);

					var p1 = new Vector2D(-origin.X + size.Width, -origin.Y);
					p1 = (Matrix2D.Multiply(transform, p1) + pos);

					var p2 = new Vector2D(-origin.X + size.Width, -origin.Y + size.Height);
					p2 = (Matrix2D.Multiply(transform, p2) + pos);

					var p3 = new Vector2D(-origin.X, -origin.Y + size.Height);
					p3 = (Matrix2D.Multiply(transform, p3) + pos);

					return new List<Vector2D>() { p0, p1, p2, p3 };
				}
				Tuple<Vector2D, Vector2D> startPtsTuple = new Tuple<Vector2D, Vector2D>(node.TransformModel.WorldTransform.Position, node.TransformModel.WorldTransform.Position);
				var childrenPts = ObjectBoundingRect(node, startPtsTuple);
				return new List<Vector2D>() {
					new Vector2D(childrenPts.Item1.X, childrenPts.Item1.Y),
					new Vector2D(childrenPts.Item2.X, childrenPts.Item1.Y),
					new Vector2D(childrenPts.Item2.X, childrenPts.Item2.Y) ,
					new Vector2D(childrenPts.Item1.X, childrenPts.Item2.Y),
				};
			}
			return new List<Vector2D>();
		}

		public static Rectangle ResolveSize(this AbstractNode node)
		{
			return SizeResolvers
				.Select(resolver => resolver.Resolve(node))
				.FirstOrDefault(size => !size.IsZero());
		}

		public static float GetColumnOffset(this TableNode tableNode, int column)
		{
			var result = 0f;
			for (var i = 0; i < column; i++)
			{
				result += tableNode.ColumnWidth(i);
			}
			return result;
		}

		public static float GetRowOffset(this TableNode tableNode, int row)
		{
			var result = 0f;
			for (var i = 0; i < row; i++)
			{
				result += tableNode.RowHeight(i);
			}
			return result;
		}
		
		public static void SetIdIfEmpty(this AbstractNode node, string id, params object[] data)
		{
			if (!string.IsNullOrEmpty(node.Id))
			{
				return;
			}

			var key = string.Empty;
			for (var i = 0; i < data.Length; i++)
			{
				key += (i == 0 ? string.Empty : "|") + data[i]?.ToString();
			}

			node.Id = id + "::" + key;
		}

		public static Vector2D CalculateRelativePosition(this AbstractNode node, AbstractNode relativeNode)
		{
			var globalPos = node.CalculateTransformModel().WorldTransform.Position;
			return relativeNode.CalculateTransformModel().InvertTransformVector(globalPos);
		}
		
		public static Dictionary<int, TNode> GetNodesDictionaryByIndexFormat<TNode>(this AbstractNode @this, string format) where TNode : AbstractNode
		{
			var pattern = format.Replace("{0}", string.Empty);
			return @this.FindByIndexFormat<TNode>(format)
				.ToDictionary(c => int.Parse(c.Id.Replace(pattern, string.Empty)), c => c);
		}

		public static void AddSibling(this AbstractNode @this, AbstractNode node)
		{
			if (!(@this.Parent is ContainerNode))
			{
				throw new InvalidOperationException("Parent of [" + @this.Id + "] should be [ContainerNode]");
			}

			var parentAsContainer = (ContainerNode) @this.Parent;

			parentAsContainer.AddChild(node);
		}

		public static void RemoveSibling(this AbstractNode @this, AbstractNode node, ComponentRemoveMode mode = ComponentRemoveMode.DETACH)
		{
			if (!(@this.Parent is ContainerNode))
			{
				throw new InvalidOperationException("Parent of [" + @this.Id + "] should be [ContainerNode]");
			}

			var parentAsContainer = (ContainerNode) @this.Parent;

			parentAsContainer.RemoveChild(node, mode);
		}
		
		public static void SetCenteredOrigin(this AbstractNode node, Rectangle centerByRectangle, Vector2D newOrigin)
		{
			// Do not change the math here without at least a basic understanding of the entire process
			// We do not place the node in the *middle* of a rectangle, we forbid node getting *out* of selected boundaries.
			// This is important because once we get something off the screen it's very difficult to bring it back.
			// 1. Narrow the input rectangle, because our node's hit point have a technical area (commonly a square the same size as the node)
			//    and we need to ensure it fits in the input rectangle.
			var narrowRectWidth = centerByRectangle.Width / node.TransformModel.Scale.X;
			var narrowRectHeight = centerByRectangle.Height / node.TransformModel.Scale.Y;
			// 2. Place the narrow rectangle in the center: its top left is shifted by half of the narrowed size
			//    and its size is the node's bounds reduced by the narrowed size.
			var narrowRect = new RectangleF(narrowRectWidth / 2, narrowRectHeight / 2, node.BoundingRect.Width - narrowRectWidth, node.BoundingRect.Height - narrowRectHeight);
			// 3. Through a simple trick we now get new origin moved into space of our narrow rectangle; this provides to movement limitation.
			var originAfterMovingIntoLimitedRectangle = newOrigin.MoveIntoRectangle(narrowRect);
			// 4. The final step: ready to set new origin.
			node.TransformModel.Origin = originAfterMovingIntoLimitedRectangle;
		}
		
		public static IDisposable AttachMultipleClickHandler(this AbstractButtonNode buttonNode, Action clickHandler, int multipleClickIntervalMs, int clicksCount = 2)
		{
			var clickTimes = new List<DateTime>(clicksCount);

			void AttachedClickHandler() // schedule 'clickTimes' cleaning by 'multipleClickIntervalMs' and handle multiple click if possible
			{
				RestrictHistory();

				// handle click only if it's enough for multiple click
				if (clickTimes.Count == clicksCount)
				{
					clickHandler(); // callback from outside
					clickTimes.Clear();
				}
			}
			
			void CancelClickHistoryIfMoving(WidgetNode node, Event e) // cancel clicks history if moving occurred
			{
				if (e is PointerMoveEvent)
				{
					clickTimes.Clear();
				}
			}
			
			void RestrictHistory()
			{
				var currentTime = DateTime.Now;
				clickTimes.RemoveAll(t => t.AddMilliseconds(multipleClickIntervalMs) < currentTime);
				clickTimes.Add(currentTime);
			}

			buttonNode.Clicked += AttachedClickHandler;
			buttonNode.EventOccured += CancelClickHistoryIfMoving;
			var buttonClickHandler = new DisposableSource(() =>
			{
				buttonNode.Clicked -= AttachedClickHandler;
				buttonNode.EventOccured -= CancelClickHistoryIfMoving;
			}); // disposable to detach the click handler
			buttonNode.AddOwnership(buttonClickHandler); // attached handler will be detached on component unloading
			return buttonClickHandler;
		}
		
		public static void AddEnterKeyHandler(this AbstractButtonNode button)
		{
			button.AddKeyHandler(Keys.ENTER, KeyState.UP);
		}
		public static void AddKeyHandler(this AbstractButtonNode button, Keys key, KeyState state)
		{
			button.EventFilters.Add(new KeyEventFilter(e => e.KeyCode == key && e.State == state && (button.WidgetState != WidgetState.DISABLED), button.DoClick));
		}

		public static void AddEnterKeyHandlerIf(this AbstractButtonNode button, bool condition)
		{
			if (condition)
			{
				button.AddEnterKeyHandler();
			}
		}

		private static Vector2D GetDiffScale(AbstractNode currentNode, AbstractNode targetNode)
		{
			var currentScale = currentNode.GetTotalScale();
			var destinedScale = targetNode.GetTotalScale();

			return Vector2D.Divide(currentScale, destinedScale);
		}

		[Conditional("DEV_BUILD")]
		public static void SetId(this AbstractNode node, string nodeId)
		{
			node.Id = nodeId;
		}

		public static AbstractNode GetFirstChildLeadingTo(this ContainerNode sourceNode, AbstractNode targetNode)
		{
			var previousNode = targetNode;
			foreach (var node in targetNode.GetParentNodes())
			{
				if (node == sourceNode)
				{
					return previousNode;
				}

				previousNode = node;
			}

			return previousNode;
		}

		public static IEnumerable<AbstractNode> GetParentNodes(this AbstractNode targetNode)
		{
			while (true)
			{
				var parentNode = targetNode.Parent;
				if (parentNode == null)
				{
					break;
				}

				yield return parentNode;
				targetNode = parentNode;
			}
		}

		public static IDisposable IgnoreEvents(this AbstractNode node)
		{
			node.BlockEvents = true;
			return new DisposableSource(() => node.BlockEvents = false);
		}

		private interface ISizeResolver
		{
			Rectangle Resolve(GameComponent gameComponent);
		}

		private sealed class SizeResolver<TGameComponent> : ISizeResolver where TGameComponent : GameComponent
		{
			private readonly Func<TGameComponent, Rectangle> _resolver;

			public SizeResolver(Func<TGameComponent, Rectangle> resolver)
			{
				_resolver = resolver;
			}

			public Rectangle Resolve(GameComponent gameComponent)
			{
				if (!(gameComponent is TGameComponent component)) return Rectangle.Empty;

				return _resolver(component);
			}
		}

		private sealed class SizeResolver<TNode, TProperty> : ISizeResolver where TNode : AbstractNode where TProperty : class
		{
			private readonly Func<TNode, TProperty> _nodePropertyResolver;
			private readonly Func<TProperty, Rectangle> _resolver;

			public SizeResolver(Func<TNode, TProperty> nodePropertyResolver, Func<TProperty, Rectangle> resolver)
			{
				_nodePropertyResolver = nodePropertyResolver;
				_resolver = resolver;
			}

			public Rectangle Resolve(GameComponent gameComponent)
			{
				TProperty properties = null;
				if (gameComponent is TNode node)
				{
					properties = _nodePropertyResolver(node);
				}

				if (properties == null) return Rectangle.Empty;
				return _resolver(properties);
			}
		}
	}
}
