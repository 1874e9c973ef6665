/*
 * Hands out private characters for glyph models and looks the models back up from those
 * characters. Symbols count up from 0xD800 in order of first request, so models A, B, A get
 * 0xD800, 0xD801, 0xD800.
 */
using System;
using System.Collections.Generic;

namespace BB.Features.CustomGlyph
{
    public class GlyphMapSymbolsMapper : IGlyphMapSymbolsMapper
    {
        public const int CustomSymbolUtfOffset = 0xD800;
        private readonly Dictionary<char, GlyphModelBase> _symbolsMap;

        private char _nextChar;

        public GlyphMapSymbolsMapper()
        {
            _symbolsMap = new Dictionary<char, GlyphModelBase>();
            _nextChar = Convert.ToChar(CustomSymbolUtfOffset);
        }

        /// <summary>
        /// Reuse is found by a linear scan using Equals, and entries are never removed, so the map
        /// grows with each distinct model.
        /// </summary>
        public char GetSymbol(GlyphModelBase model)
        {
            char symbol;
            foreach (KeyValuePair<char, GlyphModelBase> kvp in _symbolsMap)
            {
                if (kvp.Value.Equals(model)) return kvp.Key;
            }

            symbol = _nextChar++;
            _symbolsMap[symbol] = model;

            return symbol;
        }

        public bool TryGetModel(char symbol, out GlyphModelBase model)
        {
            if (symbol < CustomSymbolUtfOffset)
            {
                model = null;
                return false;
            }

            return _symbolsMap.TryGetValue(symbol, out model);
        }
    }
}
