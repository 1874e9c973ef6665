/*
 * Lazily wraps the scene's jackpot pods in widget views, creating one per jackpot id on first
 * request and reusing it afterwards. Disposing the view disposes every widget created so far.
 */
using BB.Assets;
using BB.Features.User.Avatar.Views;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Networking.Dto.Machine;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Animation;
using Monosyne.Scene.V3.Widgets;
using System.Collections.Generic;

namespace BB.Slots.Common.Flow.Modules.ProgressiveJackpot.Views
{
    public class ProgressiveJackpotView : IProgressiveJackpotView
    {
        private readonly Dictionary<int, IProgressiveJackpotWidgetView> _widgets;

        public ProgressiveJackpotView(ContainerNode content)
        {
            Content = content;
            _widgets = new Dictionary<int, IProgressiveJackpotWidgetView>();
        }

        public ContainerNode Content { get; }

        public IProgressiveJackpotWidgetView GetWidget(int jackpotId)
        {
            if (!_widgets.TryGetValue(jackpotId, out IProgressiveJackpotWidgetView view))
            {
                // Each pod is found by a composed id; jackpot 2 looks up "pod_2". The result is
                // cached, so later calls with the same id return the same instance.
                view = new ProgressiveJackpotWidgetView(Content.FindById<ControlNode>($"pod_{jackpotId}"));
                _widgets[jackpotId] = view;
            }

            return view;
        }

        /// <summary>
        /// Only widgets that were requested get disposed. The dictionary is not cleared.
        /// </summary>
        public void Dispose()
        {
            foreach (IProgressiveJackpotWidgetView item in _widgets.Values)
            {
                item.Dispose();
            }
        }
    }
}
