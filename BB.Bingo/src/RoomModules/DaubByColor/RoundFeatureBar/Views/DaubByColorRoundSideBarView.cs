/*
 * Keeps one creature component per indexed "character_" node and tracks which one is active.
 * SetupSideBar must run before SwitchCreatureAsync, because the switch starts from the active
 * component. A switch runs as one cancellable flow: the old creature shows its completion and
 * hides, the next component becomes active, its progress resets, and it changes to the given
 * creature.
 */
using BB.Assets;
using BB.Bingo.RoomModules.DaubByColor.Common.Models;
using BB.UI.ModelView;
using BB.MonosyneExt;
using BB.Utils;
using ContentSystem.Scenes;
using Core.Utils;
using Monosyne.Scene.V3;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.DaubByColor.RoundFeatureBar.Views
{
    internal class DaubByColorRoundSideBarView : UiControl, IDaubByColorRoundSideBarView, IContentView, IDisposableOwner, IDisposable
    {
        private readonly Dictionary<int, IDaubByColorCreatureComponent> _creatureComponents;
        public IDaubByColorCreatureComponent ActiveCreatureComponent { get; private set; }
        public event Action CreatureChanged = delegate() { };
        public event Action TooltipSplashed = delegate() { };
        public DaubByColorRoundSideBarView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager, Func<AbstractNode, IDaubByColorCreatureComponent> creatureComponentFactory) : base(rootNode, contentManager)
        {
            // Keys are the indices FindIndexed reports for "character_" nodes, and ToDictionary
            // throws if an index repeats.
            this._creatureComponents = this._rootNode.FindIndexed<AbstractNode>("character_").ToDictionary((KeyValuePair<int, AbstractNode> kvp) => kvp.Key, (KeyValuePair<int, AbstractNode> kvp) => creatureComponentFactory(kvp.Value));
            this._creatureComponents.ForEach(delegate(KeyValuePair<int, IDaubByColorCreatureComponent> c)
            {
                // The int argument is dropped, so subscribers learn only that some component
                // changed, not which creature.
                c.Value.CreatureChanged += delegate(int _)
                {
                    this.CreatureChanged();
                };
            });
            this._rootNode.FindByIdAndVerify<ContainerNode>("splash_heroes").AddEventHandler("splash_on", delegate (Monosyne.Events.Event _)
            {
                this.TooltipSplashed();
            });
        }
        public void SetupSideBar(DaubByColorCreatureConfigModel creatureConfigModel)
        {
            // CreatureTypeId selects the component, and a type id with no matching node throws
            // KeyNotFoundException.
            this.ActiveCreatureComponent = this._creatureComponents[creatureConfigModel.CreatureTypeId];
            this.ActiveCreatureComponent.SetProgressBar(creatureConfigModel.FillRate);
            this.ActiveCreatureComponent.ShowCreature(creatureConfigModel.CreatureId);
        }
        public Task SwitchCreatureAsync(int nextCreatureId, int creatureId, CancellationToken token)
        {
            // The first two method groups are bound to the old component when the flow is built.
            // The later lambdas read ActiveCreatureComponent when they run, after the
            // reassignment, so they act on the component for nextCreatureId.
            return new Flow(token, "DaubByColorRoundSideBarView.SwitchCreatureAsync").WithTask(new Func<Task>(this.ActiveCreatureComponent.ShowCompleteCreatureAsync), null).WithTask(new Func<Task>(this.ActiveCreatureComponent.HideCreatureAsync), null).WithVoid(delegate
            {
                this.ActiveCreatureComponent = this._creatureComponents[nextCreatureId];
            }, null).WithVoid(delegate
            {
                this.ActiveCreatureComponent.SetProgressBar(0);
            }, null).WithTask(() => this.ActiveCreatureComponent.ChangeCreatureAsync(creatureId), null).Run();
        }
        public IDaubByColorCreatureComponent GetCreature(int creatureTypeId)
        {
            // Looks up a component without changing the active one, and an unknown type id throws.
            return this._creatureComponents[creatureTypeId];
        }
    }
}
