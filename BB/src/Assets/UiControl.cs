/*
 * Base for content views built on a container node: it keeps the node and its Game for subclasses
 * and calls the InitializeComponents hook at the end of its constructor. Fields that a subclass
 * assigns in its own constructor are not yet set when that hook runs.
 */
using System.Threading.Tasks;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Assets
{
	public class UiControl : ContentView
	{
		protected readonly Game Game;
		protected readonly ContainerNode _rootNode;

		public UiControl(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
			contentManager)
		{
			Game = rootNode.Game;
			_rootNode = rootNode;
			InitializeComponents();
		}

		protected virtual void InitializeComponents()
		{
		}

		/// <summary>
		/// Puts a child view into one of this view's placeholders (BB.Bingo's CommunalSymbolCardView).
		/// </summary>
		protected static void AddChild(ContainerNode placeholder, IContentView child)
		{
			placeholder.AddChild(child);
		}

		/// <summary>
		/// Returns the node's own state-change task for the named state.
		/// </summary>
		protected Task SendEventAsync(ControlNode node, string state)
		{
			return node.ToStateAsync(state);
		}
	}
}
