/*
 * Keeps drawable ids in step as symbol entities are relocated around a reel: each relocation
 * shifts an entity's enumeration index by one screen of lines, and the new id is fetched from the
 * enumerator. It also listens to RequestingUpdateDrawable so correction entries assigned by the
 * enumerator are written to the matching entity immediately.
 */
using System;
using BB.Features.Reels.Symbols;
using BB.Features.ReelsEngine;
using BB.Features.ReelsEngine.Components;
using BB.Features.ReelsEngine.Systems;
using Monosyne;
using Monosyne.Entities;
using Index = Monosyne.Entities.Index;
using Monosyne.Utils;
using XLog;

namespace BB.Features.Reels.Systems
{
	public class MappedSymbolPlacementSystem : SymbolPlacementSystem
	{
		private readonly Index _relocatedFlagIndex;
		private readonly Index _groupIdIndex;
		private readonly Index _drawableIdIndex;
		private readonly Index _enumerationIndex;

		private readonly IArrayHolder<Entity> _relocatedHolder;

		private readonly ISymbolEnumerator _iconEnumerator;
		private readonly IReelsConfig _config;

		public MappedSymbolPlacementSystem(Engine engine, ISymbolEnumerator iconEnumerator, InternalReelsConfig config) : base(engine, iconEnumerator, config)
		{
			_iconEnumerator = iconEnumerator;
			_config = config;

			_relocatedFlagIndex = engine.GetComponentIndex(ComponentNames.RelocatedFlag);
			_groupIdIndex = engine.GetComponentIndex(ComponentNames.ReelIndex);
			_drawableIdIndex = engine.GetComponentIndex(ComponentNames.DrawableIndex);
			_enumerationIndex = engine.GetComponentIndex(ComponentNames.EnumerationIndex);

			var filter = engine.GetFilterByIndex(_groupIdIndex, _enumerationIndex, _relocatedFlagIndex, _drawableIdIndex);
			_relocatedHolder = engine.GetEntities(filter);

			// Subscribed for the system's lifetime; no unsubscribe is shown.
			iconEnumerator.RequestingUpdateDrawable += OnRequestingUpdateDrawable;
		}

		/// <summary>
		/// Sets the drawable on the first entity in the reel at that enumeration index, and ignores
		/// the event when no such entity exists.
		/// </summary>
		public void OnRequestingUpdateDrawable(int groupId, ulong enumerationId, int drawableId)
		{
			foreach (var entity in _relocatedHolder.Array)
			{
				if (groupId !=entity.Get<int>(_groupIdIndex))
					continue;
				if(enumerationId != entity.Get<uint>(_enumerationIndex))
					continue;

				entity.Set(_drawableIdIndex, drawableId);
				break;
			}
		}

		public override void Update(GameTime time)
		{
			foreach (var entity in _relocatedHolder.Array)
			{
				// Only the sign of the shift is used; zero means the entity was not relocated this
				// frame.
				var groupShift = entity.Get<int>(_relocatedFlagIndex);
				if (groupShift == 0)
				{
					continue;
				}

				var enumeration = entity.Get<uint>(_enumerationIndex);
				// With 3 lines, index 10 becomes 13 on a positive shift and 7 on a negative one.
				if (groupShift > 0)
				{
					enumeration += (uint)_config.LineCount;
				}
				else if (groupShift < 0)
				{
					enumeration -= (uint)_config.LineCount;
				}

				var group = entity.Get<int>(_groupIdIndex);
				// Going through GetNext means win mappings, corrections and queued ids all apply
				// to the relocated position.
				var drawableIndex = _iconEnumerator.GetNext(group, enumeration);

				entity.Set(_enumerationIndex, enumeration);
				entity.Set(_drawableIdIndex, drawableIndex);
			}
		}
	}
}
