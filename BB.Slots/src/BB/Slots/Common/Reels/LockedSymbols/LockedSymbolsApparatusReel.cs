/*
 * Reel that overlays locked symbols. Its stopped strip swaps each locked row to its locked symbol,
 * and an extra static render for locked symbols sits in the anim layer while the reel is active.
 * Its engine receives that render and the node provider. Animation calls go to a row's sticky
 * entity when one exists, hiding the stopped entity below until the animation stops, and locked
 * rows get a "locked_" animation prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.ReelsEngine;
using BB.Features.ReelsEngine.Systems;
using BB.MonosyneExt;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using BB.Features.Reels;
using BB.Features.Reels.Symbols;
using BB.Features.Reels.Render;

namespace BB.Slots.Common.Reels.LockedSymbols
{
	internal class LockedSymbolsApparatusReel : ApparatusReel
	{
		private readonly ContainerNode _staticContainer;
		private readonly ContainerNode _animLayer;
		private readonly IList<SymbolBundle> _symbolBundles;
		private readonly ILockedNodeProvider _lockedNodeProvider;

		private StaticSymbolRenderNode _lockedRender;
		private LockedSymbolsReelsEngine _engine;

		/// <summary>
		/// Set from outside and read only here; every reader treats null as no locked cells.
		/// </summary>
		public IReadOnlyList<LockedCellModel> CurrentLockedCells
		{
			private get;
			set;
		}

		public LockedSymbolsApparatusReel(
			Game game,
			CellGroupModel model,
			ClientBehaviorModel behavior,
			ContainerNode staticContainer,
			ContainerNode animContainer,
			ContainerNode croppedAnimContainer,
			ContainerNode animLayer,
			IReelSymbolsSource originalSymbolsSource,
			IList<SymbolBundle> symbolBundles,
			IReadOnlyList<LockedCellModel> initialLockedCells,
			ILockedNodeProvider lockedNodeProvider,
			IReelEnumeratorFactory enumeratorFactory,
			IReelsEngineFactory reelsEngineFactory)
			: base(game, model, behavior, staticContainer, animContainer, croppedAnimContainer, originalSymbolsSource, symbolBundles, enumeratorFactory, reelsEngineFactory)
		{
			CurrentLockedCells = initialLockedCells;

			_staticContainer = staticContainer;
			_animLayer = animLayer;
			_symbolBundles = symbolBundles;
			_lockedNodeProvider = lockedNodeProvider;
		}

		protected override ReelsEngine CreateEngine(IReelsConfig config)
		{
			// Assumes the engine factory builds a LockedSymbolsReelsEngine, otherwise the cast
			// throws. The animation overrides rely on _engine.
			_engine = (LockedSymbolsReelsEngine)base.CreateEngine(config);
			return _engine;
		}

		protected override ReelsEngineParams CreateReelsEngineParams(IReelsConfig config)
		{
			var baseParams = base.CreateReelsEngineParams(config);

			// Reads _lockedRender, so the engine gets the locked render only if
			// InitializeRenderNodes has already run.
			return new LockedSymbolsReelsEngineParams
			{
				SymbolModel = baseParams.SymbolModel,
				Enumerator = baseParams.Enumerator,
				LockedRender = _lockedRender,
				AnimRender = baseParams.AnimRender,
				LockedNodeProvider = _lockedNodeProvider,
				Config = baseParams.Config,
				LongAnimRender = baseParams.LongAnimRender,
				StaticRender = baseParams.StaticRender
			};
		}

		protected override void InitializeRenderNodes(Game game, Vector2D symbolSize, RasterizerNode staticRenderNodeHolder)
		{
			base.InitializeRenderNodes(game, symbolSize, staticRenderNodeHolder);
			
			var orderComparer = new DrawOrderComparer(_symbolBundles);
			var yComparer = new YPositionComparer();
			var comparer = new CompositeComparer<StaticSymbolInfo>(orderComparer, yComparer);

			_lockedRender = new StaticSymbolRenderNode(game, symbolSize, comparer);
			_lockedRender.DrawOrder = -1;
			// Placed at the static container's position so that locked symbols line up with the
			// static ones.
			_lockedRender.TransformModel.Position = _staticContainer.TransformModel.Position;
		}

		public override void Activate()
		{
			base.Activate();

			// The locked render stays in the anim layer only while the reel is active, and Dispose
			// frees it either way.
			_animLayer.AddChild(_lockedRender);
		}

		public override void Deactivate()
		{
			base.Deactivate();

			_animLayer.RemoveChild(_lockedRender);
		}

		public override void Dispose()
		{
			base.Dispose();

			_lockedRender.DisposeIfNotNull();
		}

		protected override List<ReelSymbol> GetStoppedStrip(int stopIndex)
		{
			var strip = base.GetStoppedStrip(stopIndex);
			if (CurrentLockedCells.IsNullOrEmpty())
				return strip;

			// Copies the base strip. Example: rows [A, B, C] with a locked cell at Row 1 for
			// symbol X become [A, X', C], where X' is the first reel symbol whose OriginId is X. A
			// row that already shows X is kept, and First throws if no reel symbol matches.
			var result = new List<ReelSymbol>(strip);
			foreach (var cell in CurrentLockedCells)
			{
				var stripSymbol = result[cell.Row];
				if (stripSymbol.ActiveId != cell.SymbolId)
				{
					var lockedSymbol = SymbolsSource.ReelSymbols.First(s => s.OriginId == cell.SymbolId);
					result[cell.Row] = lockedSymbol;
				}
			}

			return result;
		}

		public void PinSymbol(int row)
		{
			// Looks up the enumeration of the symbol stopped in this row and pins it as a sticky
			// entity. Column 0 is used because each reel builds its own engine.
			var symbol = StoppedSymbols[row];
			var stopSymbolInfo = new SymbolLookupInfo(row, symbol.ActiveId, -1, false);
			var enumerationSymbol = SymbolModel.GetSymbolEnumerationInfo(stopSymbolInfo);

			ReelsEngineUtils.PlaceStickyEntity(Engine, 0, row, enumerationSymbol.ComplexIndex);
		}

		public void UnpinSymbol(int row)
		{
			ReelsEngineUtils.RemoveStickyEntity(Engine, 0, row);
		}

		public override void StartAnimation(int row, string name, bool keep, float timeScale)
		{
			var stopedEntity = _engine.GetStopedEntity(0, row);
			var stickyEntity = ReelsEngineUtils.GetStickyEntity(_engine, 0, row);
			var targetEntity = stopedEntity;
			// When a sticky entity is present, the stopped entity beneath it is hidden and the
			// sticky one animates; StopAnimation shows the stopped entity again.
			if (stickyEntity != null)
			{
				_engine.SetVisible(stopedEntity, false);
				targetEntity = stickyEntity;
			}

			_engine.StartAnimation(targetEntity, new AnimationParams(GetAnimationName(row, name), keep, timeScale));
		}

		public override void StopAnimation(int row, bool keep, string name)
		{
			var stopedEntity = _engine.GetStopedEntity(0, row);
			var stickyEntity = ReelsEngineUtils.GetStickyEntity(_engine, 0, row);
			var targetEntity = stopedEntity;
			if (stickyEntity != null)
			{
				_engine.SetVisible(stopedEntity, true);
				targetEntity = stickyEntity;
			}

			_engine.StopAnimation(targetEntity, new AnimationParams(GetAnimationName(row, name), keep, 1f));
		}

		public override float GetAnimationDuration(int row, string name, bool isSticky = false)
		{
			var stopedEntity = _engine.GetStopedEntity(0, row);
			var stickyEntity = ReelsEngineUtils.GetStickyEntity(_engine, 0, row);
			// The sticky entity is measured when isSticky is set or when one exists in the row.
			if (isSticky || stickyEntity != null)
				stopedEntity = stickyEntity;

			return _engine.GetAnimationDuration(stopedEntity, new AnimationParams(GetAnimationName(row, name), false, 1f));
		}

		public override void StopAllAnimations(bool keep)
		{
			// Shows every stopped entity again, undoing any hides left by StartAnimation, before
			// the base stops the animations.
			for (var row = 0; row < RowsCount; row++)
			{
				var stopedEntity = _engine.GetStopedEntity(0, row);
				_engine.SetVisible(stopedEntity, true);
			}

			base.StopAllAnimations(keep);
		}

		protected override string GetAnimationName(int row, string name)
		{
			var baseName = base.GetAnimationName(row, name);
			const string prefix = "locked_";
			// Example: with a locked cell in row 2, the name "win" becomes "locked_" plus the base
			// name. Names that already start with "locked_", in any case, stay as they are. Only
			// the row is matched.
			var isLockedCell = !CurrentLockedCells.IsNullOrEmpty() &&
			    CurrentLockedCells.Any(c => c.Row == row) &&
			    !name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase);

			if (isLockedCell)
				baseName = prefix + baseName;

			return baseName;
		}
	}
}
