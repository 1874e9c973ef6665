/*
 * Wraps the small pre-round widget and turns clicks on its unwrap_btn node into the
 * MinigameButtonClicked event.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Lightning.PreRoundBffWidget.Views {
    internal class LightningPreRoundBffWidgetView : UiControl, ILightningPreRoundBffWidgetView {
        #region Constructor

        public LightningPreRoundBffWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager) {
            _rootNode.FindByIdAndVerify<Monosyne.Scene.V3.Widgets.AbstractButtonNode>("unwrap_btn").Clicked += () => {
                                                                                                                    MinigameButtonClicked.Invoke();
                                                                                                                };
        }

        #endregion

        #region Events

        /// <summary>
        /// The event starts with an empty handler, so the Invoke in the click callback works even
        /// before anyone subscribes.
        /// </summary>
        public event Action MinigameButtonClicked = () => { };

        #endregion
    }
}
