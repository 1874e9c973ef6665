/*
 * Builds symbol bundles from one scene container that holds all the symbol art. ProcessSymbols
 * first maps each description's group id to a root node. For each description it then finds the
 * static and animated instances under that root, wraps them, and records a bundle in the base list
 * and the per-group dictionary. Which instance names are searched depends on the scene layout
 * detected during the mapping step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Slots.Common.Sounds;
using Monosyne.Scene.V3;
using RemoteResources;

namespace BB.Slots.Common.Reels
{
    public class MergedSymbolWrapper : AbstractSymbolWrapper
    {
        private readonly ContainerNode _symbolsContainer;
        /// <summary>
        /// Maps each group id to the node under which that group's symbols are searched. It is
        /// rebuilt on each ProcessSymbols call.
        /// </summary>
        private Dictionary<int, AbstractNode> _rootNodes;
        /// <summary>
        /// Turns a description into the base instance name and is set together with _rootNodes.
        /// ProcessStatic, ProcessAnimated and GetSymbolDrawOrder therefore work only after
        /// FillNodeLookupinfo has run.
        /// </summary>
        private Func<SymbolDescription, string> _instanceNameBuildFunc;
        
        public MergedSymbolWrapper(ContainerNode symbolsContainer, IMachineSoundModel soundModel, ISymbolNameConvention convention) : base(soundModel, convention)
        {
            _symbolsContainer = symbolsContainer;
        }

        protected virtual void ProcessSymbol(SymbolDescription description, AbstractNode symbols, IMachineSoundModel soundModel, ISymbolNameConvention convention)
        {
            if (!SymbolsByGroupDict.ContainsKey(description.GroupId))
            {
                SymbolsByGroupDict[description.GroupId] = new List<SymbolBundle>();
            }
            var bundle = new SymbolBundle(description.Label,
                GetSymbolDrawOrder(description, symbols, convention),
                description.ChildIds.ToArray(),
                ProcessStatic(description, symbols, convention),
                ProcessAnimated(description, symbols, convention),
                GetSound(description, soundModel),
                GetHitSound(description, soundModel),
                CreateEnumerationSymbol(description), 
                description
            );
            SymbolsList.Add(bundle);
            SymbolsByGroupDict[description.GroupId].Add(bundle);
        }

        protected virtual int GetSymbolDrawOrder(SymbolDescription description, AbstractNode symbols, ISymbolNameConvention convention)
        {
            // The draw order is taken from the parent of the static instance, and a missing
            // instance gives 0.
            return symbols.FindById<AbstractNode>(convention.GetStaticInstanceName(_instanceNameBuildFunc(description)))?.Parent.DrawOrder ?? 0;
        }

        protected virtual SymbolNode ProcessStatic(SymbolDescription description, AbstractNode symbols, ISymbolNameConvention convention)
        {
            var container = symbols.FindById<AbstractNode>(convention.GetStaticInstanceName(_instanceNameBuildFunc(description)));

            // A missing instance gives a null node, so a bundle can lack its static or animated
            // form.
            return container == null ? null : WrapSymbol(container, _symbolsContainer, convention, false);
        }

        protected virtual SymbolNode ProcessAnimated(SymbolDescription description, AbstractNode symbols, ISymbolNameConvention convention)
        {
            var instanceName = convention.GetAnimatedInstanceName(_instanceNameBuildFunc(description));
            var container = symbols.FindById<AbstractNode>(instanceName);
            
            return container == null ? null : WrapSymbol(container, _symbolsContainer, convention, true);
        }

        public override void ProcessSymbols(IReadOnlyList<SymbolDescription> symbolDescriptions)
        {
            FillNodeLookupinfo(_symbolsContainer, symbolDescriptions);
            foreach (var description in symbolDescriptions)
            {
                // This lookup cannot miss, because both successful branches of FillNodeLookupinfo
                // add every group id from the descriptions.
                ProcessSymbol(description, _rootNodes[description.GroupId], SoundModel, Convention);
            }
        }
        
        private void FillNodeLookupinfo(AbstractNode symbolsContainer, IReadOnlyList<SymbolDescription> symbolDescriptions)
        {
            var groupIds = symbolDescriptions
                .Select(d => d.GroupId)
                .Distinct()
                .ToArray();
            _rootNodes = new Dictionary<int, AbstractNode>(groupIds.Length);
            // Looks for a container named group_ plus the id for each group, and drops ids that
            // have no such node.
            var groupNodes = groupIds.Select(id => symbolsContainer.FindById<ContainerNode>($"group_{id}"))
                .Where(n => n != null)
                .ToArray();
            
            // With no group containers, all groups share the top container, and instances are
            // found by the description's InstanceName.
            if (groupNodes.Length == 0)
            {
                foreach (var id in groupIds)
                {
                    _rootNodes[id] = symbolsContainer;
                }
                _instanceNameBuildFunc = d => d.InstanceName;
            }
            else if (groupNodes.Length > 0 && groupNodes.Length < groupIds.Length)
            {
                // A scene where only some groups have containers is rejected.
                throw new RemoteResourceInvalidException("Symbol scene contains incorrect symbol data");
            }
            else
            {
                // Every group has a container here. Because Where keeps the order, groupNodes[i]
                // belongs to groupIds[i]. Instances inside are named symbol_ plus the symbol id,
                // for example symbol_7.
                for (var i = 0; i < groupNodes.Length; i++)
                {
                    _rootNodes[groupIds[i]] = groupNodes[i];
                }

                _instanceNameBuildFunc = d => $"symbol_{d.SymbolId}";
            }
        }
    }
}
