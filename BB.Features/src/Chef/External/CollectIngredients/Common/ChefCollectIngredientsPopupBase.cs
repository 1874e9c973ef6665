/*
 * Serves as the base for ingredient-collection popups, wiring a continue button, an optional share
 * checkbox and hosting for tip views. Clicking the continue button, or pressing Enter when the
 * keyboard settings allow it, raises ContinueButtonClicked with whether sharing was chosen. The
 * back button is ignored, and subclasses supply how templates are created and how the popup hides.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.External.Tips.Common;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Core.Utils;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.External.CollectIngredients.Common
{
    internal abstract class ChefCollectIngredientsPopupBase : Popup<Unit>, IChefCollectIngredientsPopupBase
    {
        /// <summary>
        /// The events start with empty handlers, so they can be raised without a null check.
        /// </summary>
        public event Action<bool> ContinueButtonClicked = _ => { };
        public event Action Shown = () => { };
        public event Action TipShowRequested = () => { };
        private readonly CheckBoxNode _shareCheckBox;
        /// <summary>
        /// Animation control found under "anim_container", exposed for subclasses to drive.
        /// </summary>
        protected readonly Monosyne.Scene.Components.IControlComponentHolder RibbonAnimationControl;

        protected ChefCollectIngredientsPopupBase(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager)
        {
            RibbonAnimationControl = _rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("anim_container");
            _shareCheckBox = rootNode.FindByIdAndVerify<CheckBoxNode>("cb_share");
            var buttonNode = rootNode.FindByIdAndVerify<ButtonNode>("button");
            buttonNode.Clicked += OnContinueButtonClicked;
            buttonNode.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
            IgnoreBackButton();
        }

        public bool ShareCheckBoxHidden { set => _shareCheckBox.Hidden = value; }

        public abstract Task HideAsync();

        public void AddTip(IChefTipView tip)
        {
            // The tip is appended after the existing children of the popup root.
            _rootNode.AddChildAsLast(tip);
        }

        public void RemoveTip(IChefTipView tip)
        {
            _rootNode.RemoveChild(tip);
        }

        protected override void OnShowed()
        {
            base.OnShowed();
            Shown();
        }

        public abstract void CreateIngredientTemplates(string templatePath, int count);

        [UsedImplicitly]
        protected void RaiseTipShowRequested()
        {
            TipShowRequested();
        }

        private void OnContinueButtonClicked()
        {
            // Sharing is reported only when the checkbox is both visible and checked, so hiding it
            // through ShareCheckBoxHidden forces false.
            ContinueButtonClicked(_shareCheckBox.Visible && _shareCheckBox.Checked);
        }
    }
}
