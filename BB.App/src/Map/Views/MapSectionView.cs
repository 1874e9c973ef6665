/*
 * Wraps one map section's node tree and drives its cities, roads, milestones and labels by
 * switching node states, all keyed by integer ids. Road and milestone nodes are indexed once in
 * the constructor from the direct children of the content. City containers are looked up by id on
 * every call. Milestone views live in ContentOverlay, a separate container that MapView adds to
 * its overlay layer. Labels are tracked per city so they can be fetched or detached later, and the
 * Strip methods hand views back while emptying the section of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.App.Map.Views.Labels;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Fsm;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.App.Map.Views
{
	internal class MapSectionView : UiControl, IMapSectionView
	{
		#region Ids

		/// <summary>
		/// Formatted with the city id, e.g. id 7 gives "city_7_cont"; see FindCityContainer.
		/// </summary>
		private const string CityContainerFormat = "city_{0}_cont";
		private const string MilestoneContainerPrefix = "milestone_";
		private const string RoadPrefix = "road_";

		private const string CityButton = "city_button";
		private const string City = "city";

		private const string Default = "default";
		private const string ShowState = "show";
		private const string Locked = "locked";
		private const string Unlocked = "unlocked";

		private const string BackgroundControl = "bg";
		private const string BackgroundAnimatedState = "animated";
		private const string BackgroundDefaultState = "default";

		#endregion

		/// <summary>
		/// Both events start with empty lambdas, so they can be raised without a null check even
		/// when nobody subscribes.
		/// </summary>
		public event Action<int, Vector2D> CityClicked = (a, b) => { };
		public event Action<int> MapMilestoneClicked = (a) => { };

		/// <summary>
		/// Keyed by the city id the label was registered under, which for the bonus overload of
		/// AttachLabel is not the city whose container shows it.
		/// </summary>
		private readonly Dictionary<int, List<ILabelView>> _labels;
		private readonly Dictionary<int, IMapMilestoneView> _milestones;

		/// <summary>
		/// Filled once at construction, so road or milestone nodes added to the content later are
		/// not indexed.
		/// </summary>
		private readonly Dictionary<int, ControlNode> _roadNode;
		private readonly Dictionary<int, ControlNode> _milestoneNodes;

		private readonly AbstractNode _background;

		/// <summary>
		/// ContentOverlay starts as a fresh container that this view disposes; WithOverlay can swap
		/// it for another one.
		/// </summary>
		public MapSectionView(ContainerNode content, IHierarchicContentManager contentManager, Game game) : base(content,
			contentManager)
		{
			_labels = new Dictionary<int, List<ILabelView>>(4);
			_milestones = new Dictionary<int, IMapMilestoneView>();
			_roadNode = FindRoads(content);
			_milestoneNodes = FindMilestones(content);
			_background = content.FindById(BackgroundControl);
			ContentOverlay = new ContainerNode(game, 1);
		}

		public ICollection<int> RoadIds => _roadNode.Keys;
		public ICollection<int> MilestoneIds => _milestoneNodes.Keys;

		public ContainerNode ContentOverlay { get; private set; }

		/// <summary>
		/// Replaces the overlay without moving any children from the old one, so call it before
		/// AttachMilestone; returns this for chaining.
		/// </summary>
		public IMapSectionView WithOverlay(ContainerNode overlay)
		{
			ContentOverlay = overlay;
			return this;
		}

		public void InitializeCity(int id, bool isAvailable)
		{
			// Cities without a container are skipped silently. Each call adds another Clicked
			// handler, which reports the id and the button's world position at the moment of the
			// click.
			var container = FindCityContainer(id);
			if (container != null)
			{
				var cityButton = (AbstractButtonNode) container[City][CityButton];
				cityButton.Clicked += () => CityClicked(id, cityButton.TransformModel.WorldTransform.Position);
				var state = isAvailable ? "available" : "coming_soon";
				container.ToStateSafe(state);
			}
		}

		public void Show()
		{
			Content.Hidden = false;
			ContentOverlay.Hidden = false;
		}

		public void Hide()
		{
			Content.Hidden = true;
			ContentOverlay.Hidden = true;
		}

		/// <summary>
		/// _milestoneNodes[id] throws KeyNotFoundException when the content has no "milestone_{id}"
		/// node; the view takes that placeholder's local position inside the overlay.
		/// </summary>
		public void AttachMilestone(int id, IMapMilestoneView view)
		{
			_milestones[id] = view;
			view.Content.TransformModel.Position = _milestoneNodes[id].TransformModel.Position;
			view.Clicked += OnMapMilestoneClicked;
			ContentOverlay.AddChild(view);
		}

		public bool TryGetMilestoneView(int id, out IMapMilestoneView view)
		{
			return _milestones.TryGetValue(id, out view);
		}

		/// <summary>
		/// Unknown road ids are ignored; showing moves the node to "show" and HideRoad moves it
		/// back to "default".
		/// </summary>
		public void ShowRoad(int id)
		{
			if (!_roadNode.TryGetValue(id, out var road))
				return;
			road.ToState(ShowState);
		}

		public void HideRoad(int id)
		{
			if (!_roadNode.TryGetValue(id, out var road))
				return;
			road.ToState(Default);
		}

		public void UnlockCity(int id)
		{
			var container = FindCityContainer(id);
			if (container != null)
				((ControlNode) container[City]).ToState(Unlocked);
		}

		public void LockCity(int id)
		{
			var container = FindCityContainer(id);
			if (container != null)
				((ControlNode) container[City]).ToState(Locked);
		}

		public void AddFocusToCity(int id)
		{
			var container = FindCityContainer(id);
			if (container != null)
			{
				var button = (ButtonNode) container[City][CityButton];
				button.Hover = true;
			}
		}

		public void RemoveFocusFromCity(int id)
		{
			var container = FindCityContainer(id);
			if (container != null)
			{
				var button = (ButtonNode) container[City][CityButton];
				button.Hover = false;
			}
		}

		/// <summary>
		/// The label is registered under cityId even when the city container is missing, so it can
		/// still be fetched or stripped. label.Placeholder must name a ContainerNode child of the
		/// city container.
		/// </summary>
		public void AttachLabel(int cityId, ILabelView label)
		{
			var container = FindCityContainer(cityId);
			if (container != null)
				((ContainerNode) container[label.Placeholder]).AddChild(label);
			AddLabelToCollection(cityId, label);
		}

		/// <summary>
		/// Shows the label in cityId's container but files it under bonusCityId, so lookups and
		/// StripLabel must use bonusCityId.
		/// </summary>
		public void AttachLabel(int cityId, int bonusCityId, ILabelView label)
		{
			var container = FindCityContainer(cityId);
			if (container != null)
				((ContainerNode) container[label.Placeholder]).AddChild(label);
			AddLabelToCollection(bonusCityId, label);
		}

		private void AddLabelToCollection(int cityId, ILabelView label)
		{
			// Creates the list when the first label for a city arrives.
			if (!_labels.TryGetValue(cityId, out var labels))
				_labels[cityId] = new List<ILabelView>();
			_labels[cityId].Add(label);
		}

		public TLabelView GetLabelForCity<TLabelView>(int cityId) where TLabelView : ILabelView
		{
			if (_labels.TryGetValue(cityId, out var labelsForCity))
				return labelsForCity.GetFirstOrDefault<TLabelView>();
			return default;
		}

		/// <summary>
		/// Returns the live internal list, so later attaches and strips show through it; unknown
		/// cities get a new empty array.
		/// </summary>
		public IReadOnlyList<ILabelView> GetLabelsForCity(int cityId)
		{
			if (_labels.TryGetValue(cityId, out var labels))
				return labels;
			return new ILabelView[0];
		}
		
		/// <summary>
		/// Null when the city container is missing or its "city" child is not a ContainerNode.
		/// </summary>
		public ContainerNode GetCityContent(int cityId)
		{
			return FindCityContainer(cityId)?[City] as ContainerNode;
		}

		/// <summary>
		/// Iterator: labels are detached only as the caller enumerates, and the dictionary is
		/// cleared only once enumeration runs to the end, so callers must consume it fully.
		/// </summary>
		public IEnumerable<ILabelView> StripLabels()
		{
			foreach (var labelsForCity in _labels.Values)
			{
				foreach (var label in labelsForCity)
				{
					if (label.HasParent())
						label.RemoveFromParent();
					yield return label;
				}
			}

			_labels.Clear();
		}

		/// <summary>
		/// Same lazy pattern as StripLabels; each milestone loses this view's click handler before
		/// leaving the overlay, so OnMapMilestoneClicked cannot fire for a stripped one.
		/// </summary>
		public IEnumerable<IMapMilestoneView> StripMilestones()
		{
			foreach (var milestone in _milestones.Values)
			{
				milestone.Clicked -= OnMapMilestoneClicked;
				ContentOverlay.RemoveChild(milestone);
				yield return milestone;
			}

			_milestones.Clear();
		}

		public void StripLabel<TLabelView>(TLabelView labelView, int cityId) where TLabelView : ILabelView
		{
			if (!_labels.TryGetValue(cityId, out var labelsForCity))
				return;
			// Only the presence of some TLabelView is checked; the passed labelView is what gets
			// removed from the list and detached from its parent.
			var label = labelsForCity.GetFirstOrDefault<TLabelView>();
			if (EqualityComparer<TLabelView>.Default.Equals(label, default))
				return;
			// Remove returns false and changes nothing if labelView is not in this city's list;
			// the label is still detached from its parent below.
			_labels[cityId].Remove(labelView);
			if (labelView.HasParent())
				labelView.RemoveFromParent();
		}

		/// <summary>
		/// Needs a "bg" node carrying a BaseState component, otherwise nothing happens; the sent
		/// event carries "animated" or "default".
		/// </summary>
		public void WithAnimation(bool enabled)
		{
			if (_background == null)
				return;
			var state = _background.GetComponent<BaseState>();
			state?.SendEvent(new ParamEvent<string>(enabled ? BackgroundAnimatedState : BackgroundDefaultState));
		}

		/// <summary>
		/// Reverse lookup by a linear scan over attached milestones; First throws if the view is no
		/// longer in the dictionary.
		/// </summary>
		private void OnMapMilestoneClicked(IMapMilestoneView view)
		{
			var id = _milestones.First(kvp => kvp.Value == view).Key;
			MapMilestoneClicked(id);
		}

		/// <summary>
		/// Scans only direct children whose id begins with "road_" and parses the rest as an int,
		/// e.g. "road_12" maps to 12. A non-numeric suffix makes int.Parse throw, and a repeated
		/// number keeps the last node.
		/// </summary>
		private Dictionary<int, ControlNode> FindRoads(ContainerNode content)
		{
			var result = new Dictionary<int, ControlNode>();
			foreach (var node in content.Children.OfType<ControlNode>())
			{
				var id = node.Id;
				if (string.IsNullOrEmpty(id))
					continue;
				if (!id.StartsWith(RoadPrefix, StringComparison.Ordinal))
					continue;
				var parsedId = int.Parse(id.Substring(RoadPrefix.Length, id.Length - RoadPrefix.Length));
				result[parsedId] = node;
			}

			return result;
		}

		/// <summary>
		/// Same scheme as FindRoads with the "milestone_" prefix.
		/// </summary>
		private Dictionary<int, ControlNode> FindMilestones(ContainerNode content)
		{
			var result = new Dictionary<int, ControlNode>();
			foreach (var node in content.Children.OfType<ControlNode>())
			{
				var id = node.Id;
				if (string.IsNullOrEmpty(id))
					continue;
				if (!id.StartsWith(MilestoneContainerPrefix, StringComparison.Ordinal))
					continue;
				var parsedId = int.Parse(id.Substring(MilestoneContainerPrefix.Length));
				result[parsedId] = node;
			}

			return result;
		}

		/// <summary>
		/// Searches Content by the formatted id; every caller treats a null result as no such city.
		/// </summary>
		private ControlNode FindCityContainer(int cityId)
		{
			var containerId = string.Format(CityContainerFormat, cityId);
			return Content.FindById<ControlNode>(containerId);
		}

		/// <summary>
		/// Disposes the current overlay, including one supplied through WithOverlay, before the
		/// base disposal.
		/// </summary>
		protected override void OnDispose()
		{
			ContentOverlay.DisposeIfNotNull();
			base.OnDispose();
		}
	}
}
