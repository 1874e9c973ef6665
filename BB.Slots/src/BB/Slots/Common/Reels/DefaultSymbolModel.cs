/*
 * Resolves symbol lookups to scene nodes, sounds, descriptions and enumeration data from a fixed
 * set of symbol bundles. The constructor indexes every bundle three ways: by complex enumeration
 * index, by plain symbol id, and by each of its mapped ids. The lookup methods then try these maps
 * in a fixed order and return null when none of them matches.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Reels.Symbols;
using BB.Slots.Common.Sounds;

namespace BB.Slots.Common.Reels
{
    public class DefaultSymbolModel : ISymbolModel
    {
        private readonly Dictionary<int, SymbolBundle> _symbolsByComplexId;
        private readonly Dictionary<int, SymbolBundle> _symbolsByPlainId;
        private readonly Dictionary<int, SymbolBundle> _symbolsByMappedId;
        public DefaultSymbolModel(ICollection<SymbolBundle> symbols)
        {
            _symbolsByComplexId = new Dictionary<int, SymbolBundle>(symbols.Count);
            _symbolsByPlainId = new Dictionary<int, SymbolBundle>(symbols.Count);
            _symbolsByMappedId = new Dictionary<int, SymbolBundle>();
            foreach (var symbolBundle in symbols)
            {
                // Dictionary.Add throws ArgumentException on a duplicate key, so construction
                // fails if two bundles share a complex index, a symbol id or a mapped id.
                _symbolsByComplexId.Add(symbolBundle.EnumerationInfo.ComplexIndex, symbolBundle);
                _symbolsByPlainId.Add(symbolBundle.Description.SymbolId, symbolBundle);
                foreach (var mappedId in symbolBundle.MappedIds)
                {
                    _symbolsByMappedId.Add(mappedId, symbolBundle);
                }
            }
        }
        
        public SymbolNode GetSymbol(SymbolLookupInfo info)
        {
            // The complex id is tried first, then the same complex id as a mapped id, and only
            // then the plain symbol id. IsAnimated picks the animated or the static node, and
            // either node may itself be null.
            if (_symbolsByComplexId.TryGetValue(info.ComplexId, out var symbolBundle) || 
                _symbolsByMappedId.TryGetValue(info.ComplexId, out symbolBundle) || 
                _symbolsByPlainId.TryGetValue(info.SymbolId, out symbolBundle))
            {
                return info.IsAnimated ? symbolBundle.AnimatedNode : symbolBundle.StaticNode;
            }
            return null;
        }

        public SymbolNode GetSymbolWithDescription(SymbolLookupInfo info, out SymbolDescription description)
        {
            // Stays null when no bundle matches, so callers must check the out value as well as
            // the returned node.
            description = null;
            if (_symbolsByComplexId.TryGetValue(info.ComplexId, out var symbolBundle) || 
                _symbolsByMappedId.TryGetValue(info.ComplexId, out symbolBundle) || 
                _symbolsByPlainId.TryGetValue(info.SymbolId, out symbolBundle))
            {
                description = symbolBundle.Description;
                return info.IsAnimated ? symbolBundle.AnimatedNode : symbolBundle.StaticNode;
            }
            return null;
        }
        
        public ISlotSound GetSymbolSound(SymbolLookupInfo info)
        {
            // Unlike the node lookups, the sound, description and enumeration lookups skip the
            // mapped-id table. An id that is known only as a mapped id therefore falls through to
            // the plain symbol id.
            if (_symbolsByComplexId.TryGetValue(info.ComplexId, out var symbolBundle) || 
                _symbolsByPlainId.TryGetValue(info.SymbolId, out symbolBundle))
            {
                return symbolBundle.Sound;
            }

            return null;
        }

        public SymbolDescription GetSymbolDescription(SymbolLookupInfo info)
        {
            if (_symbolsByComplexId.TryGetValue(info.ComplexId, out var symbolBundle) ||
                _symbolsByPlainId.TryGetValue(info.SymbolId, out symbolBundle))
            {
                return symbolBundle.Description;
            }

            return null;
        }

        public EnumerationSymbol GetSymbolEnumerationInfo(SymbolLookupInfo info)
        {
            if (_symbolsByComplexId.TryGetValue(info.ComplexId, out var symbolBundle) ||
                _symbolsByPlainId.TryGetValue(info.SymbolId, out symbolBundle))
            {
                return symbolBundle.EnumerationInfo;
            }

            return null;
        }
    }
}
