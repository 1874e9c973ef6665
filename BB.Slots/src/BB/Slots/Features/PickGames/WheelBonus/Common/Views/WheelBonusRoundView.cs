/*
 * Round view for the wheel bonus. It exposes the wheel node, spin button, sector containers and
 * tick sound to whatever drives the spin, and it plays the win sector animation and hides the spin
 * controls afterward. Nodes fixed in the layout are looked up once in the constructor. Sectors are
 * looked up in WithModel because their count comes from the round model.
 */
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Sounds;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.Common.Views.Widgets;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Features.PickGames.WheelBonus.Common.Views
{
	internal class WheelBonusRoundView : PickGameRoundView, IWheelBonusRoundView
	{
		private readonly ControlNode _winSector;
		private readonly ControlNode _spinContainer;
		private readonly ControlNode _instruction;

		public ISlotSound TickSound { get; }
		public ContainerNode[] Sectors { get; private set; }
		public ContainerNode Wheel { get; }
		public ButtonNode SpinButton { get; }

		public WheelBonusRoundView(ControlNode container, IEventSender rootEventSender, IPickGameNodesProvider nodesProvider, IPickGameWidgetsProvider widgetsProvider) : base(container, rootEventSender, nodesProvider, widgetsProvider)
		{
			// The tick sound is driven through the wheel_sound control node, using its on, off,
			// fade_in and fade_out state names.
			TickSound = new ControlSlotSound(container.FindById<ControlNode>("wheel_sound"), "on", "off", "fade_in", "fade_out");

			Wheel = container.FindById<ContainerNode>("wheel");

			SpinButton = container.FindById<ButtonNode>("spin_btn");
			_winSector = container.FindById<ControlNode>("win_sector");
			_spinContainer = container.FindById<ControlNode>("spin_btn_cont");
			_instruction = container.FindById<ControlNode>("instruction");
		}

		public override IPickGameRoundView WithModel(PickGameRoundModel model)
		{
			Model = model;
			// The pick button array is left empty because this round is played through SpinButton
			// rather than by picking items.
			Buttons = new IPickButtonView[0];

			// With an ItemsCount of 8, the nodes sector_0 through sector_7 are stored in index
			// order.
			Sectors = new ContainerNode[model.ItemsCount];
			for (int i = 0; i < model.ItemsCount; i++)
			{
				Sectors[i] = Container.FindById<ContainerNode>("sector_" + i);
			}

			return this;
		}

		public Task AnimateWinSectorAsync(bool isBigWin)
		{
			return _winSector.ToStateAsync(isBigWin ? "anim_2" : "anim_1");
		}

		public Task HideControlsAsync()
		{
			return Task.WhenAll(
				_spinContainer.ToStateAsync("hide"),
				_instruction.ToStateAsync("hide"));
		}
	}
}
