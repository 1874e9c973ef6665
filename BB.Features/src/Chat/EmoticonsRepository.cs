/*
 * Builds a lookup of smiley models from static data, keyed by each smiley's code, once at
 * construction.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Chat.Converters;
using BB.Features.Chat.Models;
using BB.Features.Communication.StaticData;

namespace BB.Features.Chat
{
    internal class EmoticonsRepository : IEmoticonsRepository
    {
        private readonly IReadOnlyDictionary<string, SmileyModel> _smiles;

        public EmoticonsRepository(IStaticDataRepository staticDataRepository)
        {
            // ToDictionary throws ArgumentException if two smilies share a code.
            _smiles = staticDataRepository.Smilies.ToDictionary(s => s.Value.code,
                                                                c => SmileyModelConverter.ToSmileyModel(c.Value));
        }

        public IEnumerable<SmileyModel> List()
        {
            return _smiles.Values;
        }

        /// <summary>
        /// Exact key match using the dictionary's default string comparer; it returns false and a
        /// default model when the code is absent.
        /// </summary>
        public bool TryGet(string smiley, out SmileyModel smileyModel)
        {
            return _smiles.TryGetValue(smiley, out smileyModel);
        }
    }
}
