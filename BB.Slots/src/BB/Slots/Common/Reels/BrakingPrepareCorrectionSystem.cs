/*
 * Decides once per reel how many symbols a stopping reel must shift, and runs just before braking
 * calculation. The first entity of a reel seen in a frame asks the symbol enumerator for the value
 * and caches it. Every entity of that reel then has its braking offset pulled back by that many
 * symbol heights and gets a BrakingCorrection component, which BrakingCorrectionSystem later
 * applies.
 */
using System;
using BB.Features.Reels.Symbols;
using BB.Features.ReelsEngine;
using BB.Features.ReelsEngine.Components;
using Monosyne;
using Monosyne.Entities;
using Index = Monosyne.Entities.Index;
using Monosyne.Utils;

namespace BB.Slots.Common.Reels
{
    public class BrakingPrepareCorrectionSystem : AbstractSystem
    {
        private readonly Index _brakingInfoIndex;
        private readonly Index _reelIndex;
        private readonly Index _enumerationIndex;
        private readonly IArrayHolder<Entity> _stoppable;
        private readonly InternalReelsConfig _config;
        private readonly ISymbolEnumerator _symbolEnumerator;
        /// <summary>
        /// Holds one entry per reel, where null means not yet computed. The array is sized by
        /// ReelCount, so every reel index must be below it.
        /// </summary>
        private int?[] _correctionData;

        public BrakingPrepareCorrectionSystem(Engine engine, InternalReelsConfig config, ISymbolEnumerator symbolEnumerator) : base(engine)
        {
            _config = config;
            _symbolEnumerator = symbolEnumerator;
            _correctionData = new int?[config.ReelCount];
            _brakingInfoIndex = engine.GetComponentIndex(ComponentNames.BrakingCalculationInfo);
            _reelIndex = engine.GetComponentIndex(ComponentNames.ReelIndex);
            _enumerationIndex = engine.GetComponentIndex(ComponentNames.EnumerationIndex);
            var filter = engine.GetFilterByIndex(_brakingInfoIndex, _reelIndex);
            _stoppable = engine.GetEntities(filter);
        }

        public override void Update(GameTime time)
        {
            var entities = _stoppable.Array;
            foreach (var entity in entities)
            {
                var reelIndex = entity.Get<int>(_reelIndex);
                var brakingInfo = entity.Get<BrakingCalculationInfo>(_brakingInfoIndex);

                if (_correctionData[reelIndex] == null)
                {
                    // Finds the row at the braking position. For example, Y 350 with a symbol
                    // height of 100 gives row 3, and Math.Floor makes negative positions round
                    // down.
                    var currentIndex = (int) Math.Floor(brakingInfo.Position.Y / _config.SymbolSize.Y);
                    // Looks one full screen of LineCount symbols ahead in the direction of travel.
                    var enumerationIndex = entity.Get<uint>(_enumerationIndex) +
                                           (uint) (_config.LineCount * Math.Sign(brakingInfo.Velocity.Y));
                    _correctionData[reelIndex] =
                        _symbolEnumerator.GetCorrectionWinIndex(reelIndex, currentIndex, enumerationIndex, Math.Sign(brakingInfo.Velocity.Y));
                }

                var correction = _correctionData[reelIndex].Value;
                if (correction != 0)
                {
                    brakingInfo.Offset.Y -= correction * _config.SymbolSize.Y;
                    entity.AddComponent("BrakingCorrection", correction);
                }
            }

            // The cache resets only after a frame that had stoppable entities, so each new stop
            // recomputes its correction.
            if (entities.Length > 0)
            {
                _correctionData = new int?[_config.ReelCount];
            }
        }
    }
}
