/*
 * Shows the "tf_counter" text of a widget, built by turning a current and a goal value into
 * comma-separated strings and placing them into a format string.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Views
{
    internal class UnifiedProgressiveCounterView : UnifiedProgressiveWidgetView, IUnifiedProgressiveCounterView
    {
        private readonly AbstractTextRendererNode _text;

        public UnifiedProgressiveCounterView(ContainerNode content)
            : base(content)
        {
            _text = content.FindById<AbstractTextRendererNode>("tf_counter");
        }

        /// <summary>
        /// Both values are always passed to string.Format, so the format decides what shows: the
        /// default "{0}" shows current only, while "{0}/{1}" shows current, a slash, then goal.
        /// </summary>
        public void SetProgress(int current, int goal, string format = "{0}")
        {
            var value = string.Format(format, TypeExtensions.ToCommaSeparatedString(current), TypeExtensions.ToCommaSeparatedString(goal));
            _text.ChangeText(value);
        }
    }
}
