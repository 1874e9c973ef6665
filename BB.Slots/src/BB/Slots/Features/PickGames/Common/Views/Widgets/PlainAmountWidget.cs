/*
 * Shows an integer, formatted by ToCommaSeparatedString, on every given text node at once.
 * UpdateValueAsync does the same as SetValue and returns a task that has already completed, so
 * awaiting it never waits.
 */
namespace BB.Slots.Features.PickGames.Common.Views.Widgets
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;
    using Monosyne.Scene.V3;
    using Core.Utils;

    internal class PlainAmountWidget : IPickGameWidget<int>
    {
        private readonly IReadOnlyList<AbstractTextRendererNode> _texts;

        public PlainAmountWidget(IReadOnlyList<AbstractTextRendererNode> texts)
        {
            _texts = texts;
        }

        public virtual void SetValue(int value)
        {
            SetTexts(value.ToCommaSeparatedString());
        }

        public virtual Task UpdateValueAsync(int value)
        {
            SetTexts(value.ToCommaSeparatedString());
            return TaskUtils.CompletedTask;
        }

        /// <summary>
        /// Every node receives the same string, so all texts always show the same value.
        /// </summary>
        protected void SetTexts(string text)
        {
            foreach (var node in _texts)
            {
                node.ChangeText(text);
            }
        }

        public virtual void Dispose()
        {
            
        }
    }
}
