/*
 * Base for pantry pass scroll items: it shows a pass's amount in the "tf_num" text and counts down
 * to the pass's end time. Subclasses call Update with a model. Each item reports its whole Content
 * as its single view and sizes itself from Content's bounding rectangle.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Chef.Domain.Models;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.GoldenPantry.PantryPasses
{
    internal abstract class ChefPantryPassViewBase : UiControl, IScrollItem
    {
        private readonly TextRendererNode _picksText;
        private readonly TimerCountdownComponent _countdown;

        protected ChefPantryPassViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _picksText = rootNode.FindByIdAndVerify<TextRendererNode>("tf_num");
            _countdown = new TimerCountdownComponent(rootNode, TimeFormatter.ToCountdown);
        }

        public IReadOnlyList<GameComponent> Views => new[] {Content};

        /// <summary>
        /// Recomputed on every read, so the size follows changes to the content bounds.
        /// </summary>
        public Monosyne.Size ItemSize => Content.BoundingRect.Size();

        protected override void OnDispose()
        {
            base.OnDispose();

            // The countdown component is created by this class, so it is disposed here after the
            // base disposal.
            _countdown.Dispose();
        }

        protected void Update(ChefPantryPassModel model)
        {
            _picksText.SetText(model.Amount.ToString());
            _countdown.StartTimer(model.EndTime);
        }
    }
}
