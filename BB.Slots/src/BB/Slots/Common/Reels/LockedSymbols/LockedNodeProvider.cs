/*
 * Scans a scene container once for a "_locked" variant of each known symbol, wraps each one it
 * finds and indexes it by the symbol's ComplexIndex, so ById can serve locked nodes later.
 */
using System.Collections.Generic;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Reels.LockedSymbols
{
	public class LockedNodeProvider : ILockedNodeProvider
	{
		private readonly Dictionary<int, AbstractNode> _lockedNodes;

		public LockedNodeProvider(ContainerNode container, ISymbolWrapper wrapper)
		{
			_lockedNodes = new Dictionary<int, AbstractNode>();
			var namingConvention = new LockedSymbolNameConvention();

			foreach (var symbol in wrapper.Symbols)
			{
				var staticInstanceName = namingConvention.GetStaticInstanceName(symbol.Description.InstanceName);
				var lockedSymbolNode = container.FindById<AbstractNode>(staticInstanceName);
				// Symbols with no locked node in the container get no entry.
				if (lockedSymbolNode != null)
				{
					var symbolWrapped = wrapper.WrapSymbol(lockedSymbolNode, container, namingConvention, false);
					_lockedNodes[symbol.EnumerationInfo.ComplexIndex] = symbolWrapped;
				}
			}
		}

		public AbstractNode ById(int id)
		{
			// A missing id leaves node at its default, so callers get null.
			_lockedNodes.TryGetValue(id, out var node);
			return node;
		}
	}
}
