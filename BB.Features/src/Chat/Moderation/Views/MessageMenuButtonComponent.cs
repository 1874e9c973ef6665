using System;
using System.Collections.Generic;
using System.Linq;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.MonosyneExt.Utils;
using BB.MonosyneExt;

namespace BB.Features.Chat.Moderation.Views
{
	/// <summary>
	/// A button with a text, icon and shared input area.
	/// notifies when it's clicked.
	/// </summary>
	public class MessageMenuButtonComponent : IMessageMenuButtonComponent
	{
		/// <summary>
		/// One feature per factory passed to AddFeature, kept in insertion order; lookups return
		/// the first match of a type.
		/// </summary>
		private readonly List<IMessageMenuButtonFeature> _features;
		private readonly ControlNode _buttonHolder;

		private readonly AbstractButtonNode _button;
		private readonly AbstractTextRendererNode _text;

		private bool _isShown;

		/// <summary>
		/// The holder must contain nodes with ids "chat_btn" and "btn_txt"; otherwise
		/// VerifyElementNotNull fails here during construction.
		/// </summary>
		public MessageMenuButtonComponent(
		    ControlNode buttonHolder
		)
		{
		    _features = new List<IMessageMenuButtonFeature>();

		    _buttonHolder = buttonHolder;

		    _button = buttonHolder.FindById<AbstractButtonNode>("chat_btn").VerifyElementNotNull("chat_btn");
		    _text = buttonHolder.FindById<AbstractTextRendererNode>("btn_txt").VerifyElementNotNull("btn_txt");

		    // Forwards through the event so subscribers added after construction still receive
		    // clicks.
		    _button.Clicked += () =>
		    {
		        Clicked();
		    };
		}


		/// Gets the bounds of the text and icon.
		/// They don't include the bounds of the shared input area.
		public Rectangle VisibleBounds
		{
		    get
		    {
		        // A hidden holder may keep its old layout, so report empty bounds instead of stale
		        // ones.
		        if (!_isShown)
		            return Rectangle.Empty;

		        return _button.BoundingRect;
		    }
		}

		/// <summary>
		/// Disable button.
		/// </summary>
		public void Disable()
		{
		    _button.ToState("disabled");
		}

		/// <summary>
		/// Enable button.
		/// </summary>
		public void Enable()
		{
		    _button.ToState("up");
		}

		/// <summary>
		/// Show button.
		/// </summary>
		public void Show()
		{
		    _buttonHolder.ToState("show");
		    _isShown = true;
		}

		/// <summary>
		/// Hide button.
		/// </summary>
		public void Hide()
		{
		    _buttonHolder.ToState("hide");
		    _isShown = false;
		}

		/// <summary>
		/// Set text of the button
		/// </summary>
		public void SetText(string text)
		{
		    _text.SetText(text);
		}

		/// <summary>
		/// Hit testing ignores the button while hidden, matching VisibleBounds.
		/// </summary>
		public bool IsInPoint(Point point)
		{
		    return _isShown && _button.IsInPoint(point);
		}

		/// <summary>
		/// Starts with an empty handler so Clicked() can be invoked without a null check.
		/// </summary>
		public event Action Clicked = () => { };

		/// <summary>
		/// The factory receives the holder, not the button, so features can find nodes anywhere
		/// inside it.
		/// </summary>
		public void AddFeature(Func<ControlNode, IMessageMenuButtonFeature> featureFactory)
		{
		    _features.Add(featureFactory(_buttonHolder));
		}

		/// <summary>
		/// Throws InvalidOperationException when no feature of that type was added; use
		/// TryGetFeature when it may be absent.
		/// </summary>
		public TFeature GetFeature<TFeature>()
		    where TFeature : class, IMessageMenuButtonFeature
		{
		    return _features
		        .OfType<TFeature>()
		        .First();
		}

		public bool TryGetFeature<TFeature>(out TFeature feature)
		    where TFeature : class, IMessageMenuButtonFeature
		{
		    feature = _features
		        .OfType<TFeature>()
		        .FirstOrDefault();

		    return feature != null;
		}
	}
}
