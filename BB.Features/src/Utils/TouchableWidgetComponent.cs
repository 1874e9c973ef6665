/*
 * Turns a widget node's events into a Clicked event, raised when a touch both starts and ends
 * inside the widget. When AcceptTouch is set, it also accepts the events it handles. Enabling
 * subscribes to the node's EventOccured and disabling unsubscribes.
 */
using System;
using Monosyne;
using Monosyne.Events;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Utils
{
    public class TouchableWidgetComponent
    {
        private readonly WidgetNode _widgetNode;

        public TouchableWidgetComponent(WidgetNode widgetNode, bool isEnabled = true)
        {
            _widgetNode = widgetNode;
            // _isEnabled starts false, so only passing true subscribes here.
            IsEnabled = isEnabled;
        }

        public event Action<Point> Clicked = _ => { };

        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                // Skipping unchanged values keeps the handler from being subscribed twice.
                if (_isEnabled == value) return;

                _isEnabled = value;

                if (_isEnabled)
                {
                    _widgetNode.EventOccured += OnNodeEventOccured;
                }
                else
                {
                    _widgetNode.EventOccured -= OnNodeEventOccured;
                }
            }
        }

        public bool AcceptTouch { get; set; }

        private bool _wasTouched;
        private bool _isEnabled;

        public void Untouch()
        {
            _wasTouched = false;
        }

        /// <summary>
        /// Virtual so a subclass can change the hit test.
        /// </summary>
        protected virtual bool IsInPoint(WidgetNode widgetNode, Point point)
        {
            return widgetNode.IsInPoint(point);
        }

        private void OnNodeEventOccured(WidgetNode node, Event e)
        {
            // Events on an inactive node are ignored, and _wasTouched stays as it was.
            if (!node.Active) return;

            switch (e)
            {
                case TouchEvent touchEvent:

                    // Each touch-down overwrites the flag, so only the latest touch counts.
                    _wasTouched = IsInPoint(node, touchEvent.Touch.Location);
                    if (_wasTouched && AcceptTouch)
                    {
                        touchEvent.Accept();
                    }

                    break;
                case UpEvent upEvent:

                    // Clicked fires once per touch because Untouch clears the flag first. The
                    // event carries upEvent.Touch.Location.
                    if (_wasTouched && IsInPoint(node, upEvent.UpTouch.Location))
                    {
                        Untouch();

                        Clicked(upEvent.Touch.Location);

                        if (AcceptTouch)
                        {
                            upEvent.Accept();
                        }
                    }

                    break;
                case CancelTouchEvent _:

                    Untouch();
                    break;
            }
        }
    }
}
