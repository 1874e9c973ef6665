/*
 * Builds the slot's machine scene and color-data view when the component initializes, stores both
 * in the shared scenes provider, and disposes both when the component is disposed.
 */
using BB.MonosyneExt;
using BB.Slots.Common.Data;
using BB.Slots.Common.Info;
using BB.Slots.Common.Views;
using BB.Slots.Common.Views.Bottom.V1;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Components.Framework
{
    internal class SlotSceneComponent :
        FrameworkSlotComponentBase
    {
        private readonly ISlotViewsFactory _sceneFactory;
        private readonly ISlotScenesProvider _slotScenesProvider;

        public SlotSceneComponent(ISlotViewsFactory sceneFactory, ISlotScenesProvider slotScenesProvider)
        {
            _sceneFactory = sceneFactory;
            _slotScenesProvider = slotScenesProvider;
        }

        #region Lifetime

        protected override void OnInitialize()
        {
            var machineScene = _sceneFactory.CreateAndInitialize<IMachineView>();
            this._slotScenesProvider.MachineScene = machineScene;

            // When the factory cannot create a color-data view, an empty one over a new container
            // node in the layout's game content is used instead, so ColorData is set either way.
            this._slotScenesProvider.ColorData = !this._sceneFactory.TryCreateAndInitialize<IColorDataView>(out var colorData)
                ? new EmptyColorDataView(new ContainerNode(_slotScenesProvider.Layout.Content.Game))
                : colorData;
        }

        protected override void OnDispose()
        {
            _slotScenesProvider.MachineScene.DisposeIfNotNull();
            _slotScenesProvider.ColorData.DisposeIfNotNull();
        }
        #endregion
    }
}
