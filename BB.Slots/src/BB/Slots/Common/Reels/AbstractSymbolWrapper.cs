/*
 * Holds symbol bundles for reels and turns scene nodes into wrapped, animation-ready symbols.
 * Subclasses implement ProcessSymbols to fill the shared list and group dictionary, which
 * FindSymbol searches and the Symbols and SymbolsByGroup properties expose read-only. WrapSymbol
 * moves a node under a new SymbolNode. For animated control nodes it then gathers each named
 * animation found across the node tree into one interval action per name, padding short ones with
 * an empty interval.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Reels.Symbols;
using BB.MonosyneExt;
using BB.Slots.Common.Sounds;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Reels
{
  public abstract class AbstractSymbolWrapper : ISymbolWrapper
  {
    protected readonly IMachineSoundModel SoundModel;
    protected readonly ISymbolNameConvention Convention;

    protected readonly List<SymbolBundle> SymbolsList;
    protected readonly Dictionary<int, List<SymbolBundle>> SymbolsByGroupDict;

    protected AbstractSymbolWrapper(IMachineSoundModel soundModel, ISymbolNameConvention convention)
    {
      SoundModel = soundModel;
      Convention = convention;

      SymbolsList = new List<SymbolBundle>();
      SymbolsByGroupDict = new Dictionary<int, List<SymbolBundle>>();
    }

    public abstract void ProcessSymbols(IReadOnlyList<SymbolDescription> symbolDescriptions);

    public IReadOnlyDictionary<int, List<SymbolBundle>> SymbolsByGroup => SymbolsByGroupDict;

    public IReadOnlyList<SymbolBundle> Symbols => SymbolsList;

    /// <summary>
    /// Exact SymbolId matches win. Only when there is none and searchChildren is set does it return
    /// the first bundle whose ChildIds holds the id, e.g. id 7 listed under symbol 3 yields symbol
    /// 3's bundle. It returns null when neither search matches.
    /// </summary>
    public SymbolBundle FindSymbol(int id, bool searchChildren = false)
    {
      var result = SymbolsList.FirstOrDefault(s => s.Description.SymbolId == id);
      if ((result == null) && searchChildren)
      {
        result = SymbolsList.FirstOrDefault(s => s.Description.ChildIds.Contains(id));
      }

      return result;
    }

    public SymbolNode WrapSymbol(AbstractNode symbol, ContainerNode parent, ISymbolNameConvention convention,
      bool isAnimated)
    {
      var node = new SymbolNode(symbol.Game);

      node.BoundingRect.Width = symbol.BoundingRect.Width;
      node.BoundingRect.Height = symbol.BoundingRect.Height;

      // Detaching first moves the symbol out of its old parent, so it ends up only under the new
      // wrapper node.
      if (symbol.HasParent())
      {
        symbol.RemoveFromParent();
      }

      node.AddChild(symbol);
      // A symbol with Id "A" gives a wrapper with Id "A_wrapped".
      node.Id = symbol.Id + "_wrapped";
      parent.AddChild(node);

      // Only control nodes carry named actions. The convention passed in, not the Convention
      // field, supplies the three animation names.
      if ((symbol is ControlNode control) && isAnimated)
      {
        ProcessActions(control, convention, convention.GetAnimationName(false), convention.GetAnimationName(true),
          convention.GetAppearAnimationName());
      }

      return node;
    }

    protected EnumerationSymbol CreateEnumerationSymbol(SymbolDescription description)
    {
      return description.IsStacked
        ? new EnumerationStack(description.SymbolId, description.RowSpan, description.ColumnSpan)
        : new EnumerationSymbol(description.SymbolId, description.RowSpan, description.ColumnSpan, -1);
    }

    /// <summary>
    /// The sound is looked up by the description's SoundId, while the hit sound below uses its
    /// SymbolId. Both are virtual so subclasses can choose other sounds.
    /// </summary>
    protected virtual ISlotSound GetSound(SymbolDescription description, IMachineSoundModel soundModel)
    {
      return soundModel.GetSymbolSound(description.SoundId);
    }

    protected virtual ISlotSound GetHitSound(SymbolDescription description, IMachineSoundModel soundModel)
    {
      return soundModel.GetSymbolHitSound(description.SymbolId);
    }

    private static void ProcessActions(ControlNode symbol, ISymbolNameConvention convention,
      params string[] activeActions)
    {
      foreach (var actionName in activeActions)
      {
        // A null result means no node in the tree had an interval action under this name, so the
        // symbol's actions for that name are left as they are.
        if (CollectParallelAction(symbol, actionName) is AbstractIntervalAction firstAction)
        {
          // The symbol's own entry under this name is replaced by the action gathered from it and
          // all its control-node descendants, so starting the name plays every part at once.
          symbol.Actions.Remove(actionName);
          // The appear animation and any action of 1000 ms or more are used unchanged. Shorter
          // ones, e.g. 400 ms, run in parallel with an EmptyIntervalAction of 1000.
          var intervalAction =
            (actionName.Equals(convention.GetAppearAnimationName()) || (firstAction.DurationInMilliseconds >= 1000f))
              ? firstAction
              : new ParallelInterval(firstAction, new EmptyIntervalAction(1000));
          symbol.Actions.Add(actionName, intervalAction);
        }
      }
    }

    private static AbstractAction CollectParallelAction(ControlNode node, string actionName)
    {
      var list = new List<AbstractIntervalAction>();
      CollectSingleAction(node, actionName, list);

      return MakeActionFromList(list);
    }

    private static void CollectSingleAction(ControlNode node, string actionName,
      ICollection<AbstractIntervalAction> result)
    {
      // This also filters out the null that the as-cast below yields for children that are not
      // control nodes, which ends recursion on that branch.
      if (node is ControlNode control)
      {
        // The node's own action is added before its children's, so the list is in depth-first
        // order starting at the root.
        if ((control.Actions != null) && control.Actions.TryGetValue(actionName, out var action))
        {
          if (action is AbstractIntervalAction intervalAction)
          {
            result.Add(intervalAction);
          }
        }

        foreach (var child in control.Children)
        {
          CollectSingleAction(child as ControlNode, actionName, result);
        }
      }
    }

    /// <summary>
    /// No matches yield null, so callers skip that action name; one match is returned as is,
    /// several run in parallel.
    /// </summary>
    private static AbstractIntervalAction MakeActionFromList(IList<AbstractIntervalAction> actions)
    {
      if (actions == null)
      {
        return null;
      }

      switch (actions.Count)
      {
        case 0:
          return null;
        case 1:
          return actions[0];
        default:
          var array = new AbstractIntervalAction[actions.Count];
          for (var i = 0; i < actions.Count; i++)
          {
            array[i] = actions[i];
          }

          return new ParallelInterval(array);
      }
    }
  }
}
