using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication.StaticData.Dto;
using BB.MonosyneExt;
using Monosyne.Scene.V3;
using XLog;

namespace BB.Features.Communication.StaticData
{
    /// <summary>
    /// Process-wide text table for one language, filled from static data.
    /// </summary>
    public static class LanguageManager
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("LanguageManager");

        private static readonly string[] Tokens = {"[x]", "[y]", "[z]"};

        private static readonly Dictionary<int, string> Texts = new Dictionary<int, string>();

        private static readonly Dictionary<string, string> NamedTexts = new Dictionary<string, string>();

        /// <summary>
        /// Replaces the whole table, so only texts of the latest isoCode remain; entries whose code
        /// is not an integer go to the named texts, and a repeated code keeps the last content.
        /// </summary>
        public static void Initialize(string isoCode, IStaticDataRepository repository)
        {
            Log.Info($"Initializing for isoCode[{isoCode}]");

            Texts.Clear();
            NamedTexts.Clear();

            foreach (LanguageDto it in repository.Language.Values)
            {
                if (it.iso_code == isoCode && int.TryParse(it.code, out int textId))
                {
                    Texts[textId] = it.content;
                }
                else if (it.iso_code == isoCode)
                {
                    NamedTexts[it.code] = it.content;
                }
            }
        }

        public static bool ContainsKey(int textId)
        {
            return Texts.ContainsKey(textId);
        }

        /// <summary>
        /// A missing id is logged and returns a placeholder containing the id, so the UI never gets
        /// null.
        /// </summary>
        public static string GetText(int textId, params string[] @params)
        {
            if (!Texts.TryGetValue(textId, out string text))
            {
                Log.Error($"Failed to get text for {nameof(textId)}[{textId}]");

                return $"{{textId_{textId}]}}";
            }

            // Parameters fill [x], [y], [z] in order; extra parameters are ignored, e.g. ("Win [x]
            // of [y]", "3", "5") gives "Win 3 of 5".
            if (@params.Length != 0)
            {
                int length = Math.Min(Tokens.Length, @params.Length);

                for (int i = 0; i < length; ++i)
                {
                    // Replace swaps every occurrence of the token, not just the first.
                    text = text.Replace(Tokens[i], @params[i]);
                }
            }

            return text;
        }

        /// <summary>
        /// A text whose code is a name, not a number (e.g. "no_participants"); a missing name is
        /// logged and returns a placeholder containing it.
        /// </summary>
        public static string GetText(string textName)
        {
            if (NamedTexts.TryGetValue(textName, out string text)) return text;

            Log.Error($"Failed to get text for {nameof(textName)}[{textName}]");
            return $"{{textId_{textName}]}}";
        }

        public static void Localize(this AbstractTextRendererNode node, int textId, params string[] @params)
        {
            node.SetText(GetText(textId, @params));
        }
    }
}
