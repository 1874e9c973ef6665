/*
 * Holds the views that make up a slot scene in plain settable properties with no logic, so the
 * code that builds the scene can store them in one place and others can read them back.
 */
using BB.Slots.Common.Ui;
using BB.Slots.Common.Views;
using BB.Slots.Common.Views.Bottom.V1;
using BB.Slots.Common.Views.Layout;
using BB.Slots.Common.Views.Sounds;
using BB.Slots.Common.Views.Top.V1;
using Monosyne.Scene.V3;
using Telrania.BB.Ioc.Attributes;

namespace BB.Slots.Common.Data
{
	[BindSingleton]
	internal class SlotScenesProvider : ISlotScenesProvider
	{
		/// <summary>
		/// Every property stays null until something assigns it, so readers depend on scene setup
		/// having run first.
		/// </summary>
		public ContainerNode CityContainer { get; set; }

		public ISlotLayoutView Layout { get; set; }

		public IBackgroundView BackgroundScene { get; set; }

		public IMachineView MachineScene { get; set; }

		public ISymbolsView SymbolsScene { get; set; }

		public ISlotSoundsView SoundsScene { get; set; }

		public ISharedSoundsView SharedSoundsScene { get; set; }

		public ITopUiV1View TopUiScene { get; set; }

		public IColorDataView ColorData { get; set; }

		public ClickAnywhereNode ClickAnywhereNode { get; set; }
	}
}
