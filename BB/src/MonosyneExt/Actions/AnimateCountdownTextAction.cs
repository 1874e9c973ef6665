/*
 * Shows a countdown in a text node. Every update formats the time left until a fixed zero time and
 * writes it to the node. An optional callback hears about each change of the shown text. All three
 * Create overloads reduce to a zero time, and the action finishes once that moment is reached.
 */
using System;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.MonosyneExt.Actions
{
    public class AnimateCountdownTextAction : AbstractAction
    {
        private readonly AbstractTextRendererNode _textNode;
        private readonly DateTime _zeroTime;
        private readonly Func<TimeSpan, string> _timeFormatFunc;
        private readonly Action<TimeSpan> _textChangedCallback;
        private string _previousText;

        private AnimateCountdownTextAction(AbstractTextRendererNode textNode, DateTime zeroTime,
            Func<TimeSpan, string> timeFormatFunc, Action<TimeSpan> textChangedCallback = null)
        {
            _textNode = textNode;
            _zeroTime = zeroTime;
            _timeFormatFunc = timeFormatFunc;
            _textChangedCallback = textChangedCallback;
        }

        public static AnimateCountdownTextAction Create(AbstractTextRendererNode textNode, int durationMs,
            Func<TimeSpan, string> timeFormatFunc)
        {
            // Durations become a zero time here, so the countdown runs from the Create call rather
            // than from when the action starts.
            return Create(textNode, Time.Now.AddMilliseconds(durationMs), timeFormatFunc);
        }

        public static AnimateCountdownTextAction Create(AbstractTextRendererNode textNode, TimeSpan duration,
            Func<TimeSpan, string> timeFormatFunc, Action<TimeSpan> textChangedCallback = null)
        {
            return Create(textNode, Time.Now.Add(duration), timeFormatFunc, textChangedCallback);
        }

        public static AnimateCountdownTextAction Create(AbstractTextRendererNode textNode, DateTime zeroTime,
            Func<TimeSpan, string> timeFormatFunc, Action<TimeSpan> textChangedCallback = null)
        {
            return new AnimateCountdownTextAction(textNode, zeroTime, timeFormatFunc, textChangedCallback);
        }

        protected override bool Update(float elapsedTime, float lastUpdateTime)
        {
            // Past the zero time the span is clamped to zero, so the formatter never sees a
            // negative value.
            var timeSpan = _zeroTime >= Time.Now ? _zeroTime - Time.Now : TimeSpan.Zero;
            var timeStr = _timeFormatFunc.Invoke(timeSpan);
            _textNode.SetText(timeStr);

            // The text is written every update, but the callback fires only when the formatted
            // string differs. The first update fires it because _previousText starts null, unless
            // the formatter returns null. With a formatter that shows whole seconds, it runs about
            // once a second.
            if (_previousText != timeStr)
            {
                _previousText = timeStr;

                if (_textChangedCallback != null)
                {
                    _textChangedCallback.Invoke(timeSpan);
                }
            }

            return _zeroTime <= Time.Now;
        }
    }
}
