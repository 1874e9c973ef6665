/*
 * Builds a SymbolBundle for each symbol description and stores each bundle both in a flat list and
 * in a list for its group id. The static and animated views come from the symbols package and go
 * into one destination container. ProcessSymbols creates one draw-order view for the whole batch,
 * falls back to an empty view when creation fails, and disposes it after the loop. Each view is
 * found by a base name of the form symbol_<group>_<id>, which the naming convention turns into
 * instance names.
 */
using System.Collections.Generic;
using BB.Slots.Common.Data;
using BB.Slots.Common.Sounds;
using BB.Slots.Common.Views;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Reels
{
	public class SeparateSymbolWrapper : AbstractSymbolWrapper
	{
		private readonly ContainerNode _destinationContainer;
		private readonly ISlotViewsFactory _viewsFactory;

		public SeparateSymbolWrapper (ContainerNode destinationContainer, ISlotViewsFactory viewsFactory,
			IMachineSoundModel soundModel,
			ISymbolNameConvention convention) : base(soundModel, convention)
		{
			_destinationContainer = destinationContainer;
			_viewsFactory = viewsFactory;
		}

		public override void ProcessSymbols (IReadOnlyList<SymbolDescription> symbolDescriptions)
		{
			ISymbolsDrawOrderView drawOrder;
			// Every symbol in the batch shares this draw-order view, so it must stay alive until
			// the loop ends and is disposed only afterwards.
			if (!_viewsFactory.TryCreateAndInitialize (out drawOrder))
				drawOrder = new EmptySymbolsDrawOrderView();

			foreach (var description in symbolDescriptions)
				ProcessSymbol (description, drawOrder, _destinationContainer, SoundModel, Convention);

			drawOrder.Dispose();
		}

		protected virtual void ProcessSymbol (SymbolDescription description,
			ISymbolsDrawOrderView drawOrderView,
			ContainerNode destinationContainer,
			IMachineSoundModel soundModel,
			ISymbolNameConvention convention)
		{
			// Creates the group's list on first use, so the Add at the end of this method never
			// meets a missing key.
			if (!SymbolsByGroupDict.ContainsKey (description.GroupId))
				SymbolsByGroupDict[description.GroupId] = new List<SymbolBundle>();

			var bundle = new SymbolBundle (description.Label,
				GetSymbolDrawOrder (description, drawOrderView, convention),
				description.ChildIds.ToArray(),
				ProcessStatic (description, destinationContainer, convention),
				ProcessAnimated (description, destinationContainer, convention),
				GetSound (description, soundModel),
				GetHitSound (description, soundModel),
				CreateEnumerationSymbol (description),
				description);
			SymbolsList.Add (bundle);
			SymbolsByGroupDict[description.GroupId].Add (bundle);
		}

		protected virtual int GetSymbolDrawOrder (SymbolDescription description, ISymbolsDrawOrderView drawOrderView,
			ISymbolNameConvention convention)
		{
			string name = GetSymbolName (description);
			return drawOrderView.GetDrawOrder (convention.GetStaticInstanceName (name));
		}

		protected virtual SymbolNode ProcessStatic (SymbolDescription description, ContainerNode destinationContainer,
			ISymbolNameConvention convention)
		{
			string name = GetSymbolName (description);
			string instanceName = convention.GetStaticInstanceName (name);
			ISymbolView view;
			// The container takes ownership of the view before its content is looked up by
			// instance name. A symbol with no matching package object gets a null static node
			// instead of an error.
			if (_viewsFactory.TryCreateAndInitialize (SlotPackages.Symbols, instanceName + ".object", out view))
			{
				destinationContainer.AddOwnership (view);
				var content = view.Content.FindById (instanceName);
				// The last argument is false here and true for the animated path, which tells
				// WrapSymbol which kind of node it wraps.
				return WrapSymbol (content, destinationContainer, convention, false);
			}
			return null;
		}

		protected virtual SymbolNode ProcessAnimated (SymbolDescription description, ContainerNode destinationContainer,
			ISymbolNameConvention convention)
		{
			string name = GetSymbolName (description);
			string instanceName = convention.GetAnimatedInstanceName (name);
			ISymbolView view;
			if (_viewsFactory.TryCreateAndInitialize (SlotPackages.Symbols, instanceName + ".object", out view))
			{
				destinationContainer.AddOwnership (view);
				var content = view.Content.FindById (instanceName);
				return WrapSymbol (content, destinationContainer, convention, true);
			}
			return null;
		}

		private static string GetSymbolName (SymbolDescription description)
		{
			// Group 2 and symbol 5 give symbol_2_5, which the convention then maps to the static
			// or animated instance name.
			return "symbol_" + description.GroupId + "_" + description.SymbolId;
		}
	}
}
