/*
 * Progress bar fly item built on the mod fly animation view. Its duration is read from the "idle"
 * state of the "item_fly" node, and FlyingCompleted is raised when that node fires
 * "onFlyAnimEnded".
 */
using System;
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Ioc.Attributes;
using Monosyne.Actions;
using Monosyne.Actions.Interval;

namespace BB.Bingo.RoomModules.DynamicPattern.Card.Views
{
	internal class DynamicPatternCardProgressBarFlyItemView : ModFlyAnimView, IDynamicPatternCardProgressBarFlyItemView
	{
		/// <summary>
		/// Starts as an empty delegate, so raising it needs no null check.
		/// </summary>
		public event Action FlyingCompleted = () => { };
		
		public DynamicPatternCardProgressBarFlyItemView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			FlyItemDurationMs = rootNode.FindById<IControlComponentHolder>("item_fly").FindStateDuration("idle");
			
			rootNode.FindById<ContainerNode>("item_fly").AddEventHandler("onFlyAnimEnded", e => FlyingCompleted());
		}

		public float FlyItemDurationMs { get; }
	}
}
