/*
 * Defines the wire contract of the localization server. LocProtocol holds the header names, the
 * batch limit and short text hashing, and the request and response pairs cover info, language
 * packs, the key index, key updates and key removal. Pack and Index requests carry the hash the
 * caller already holds, and their responses report through Changed whether fresh content follows.
 * The developer sync compares HashShort of each scanned key's text and description with the index
 * entries to build its delta.
 */
using lornerex.App;
using lornerex.App.Localization;
using lornerex.App.Web;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace lornerex.App.Server.Localization.API
{
    /// <summary>Protokol pro centrální localization server</summary>
    public static class LocProtocol
    {
        public const string AppKeyHeader = "X-App-Key";
        public const string DevPasswordHeader = "X-Loc-Dev-Pwd";
        /// <summary>
        /// Upper size of one KeysUpdate request; the developer sync splits its delta into chunks of
        /// this size, so 4500 changed keys go out as 2000, 2000 and 500.
        /// </summary>
        public const int MaxKeysPerBatch = 2000;
        public const int HashLength = 16; //-> prvních 16 hex znaků sha256 (= stačí pro detekci změny)

        /// <summary>
        /// Hashes the UTF-8 bytes with SHA-256 and returns the full digest as 64 lowercase hex
        /// characters; null is hashed as the empty string.
        /// </summary>
        public static string HashText(string text)
        {
            byte[] raw = SHA256.HashData(Encoding.UTF8.GetBytes(text ?? ""));
            return Convert.ToHexString(raw).ToLowerInvariant();
        }
        /// <summary>
        /// Keeps the first 16 hex characters, i.e. 8 of the 32 digest bytes; a key counts as
        /// unchanged only when this equals the index value exactly.
        /// </summary>
        public static string HashShort(string text) => HashText(text).Substring(0, HashLength);
    }

    //INFO - jazyky aplikace + zdrojový
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class LocInfo_Request : bbHttpAPIRequest { }
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class LocInfo_Response : bbHttpAPIResponse
    {
        public string SourceLanguage { get; set; } = "";
        public string SourceLanguageName { get; set; } = "";
        public List<bbLocLanguage> Languages { get; set; } = new List<bbLocLanguage>();
    }

    //PACK - překlad jednoho jazyka
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class LocPack_Request : bbHttpAPIRequest
    {
        public string Language { get; set; } = "";
        public string Hash { get; set; } = ""; //-> hash packu, který už klient má
    }
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class LocPack_Response : bbHttpAPIResponse
    {
        public bool Changed { get; set; }   //-> false = klient má aktuální pack
        public string Hash { get; set; } = "";
        public Dictionary<string, string> Texts { get; set; } = new Dictionary<string, string>();
    }

    //INDEX = [locID] => textHash + popisHash (developer skenování = delta)
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class LocIndexEntry
    {
        public string TextHash { get; set; } = "";
        public string DescHash { get; set; } = "";
        /// <summary>
        /// When set, the developer sync ignores description differences and resends the key only if
        /// it is new or its text hash differs.
        /// </summary>
        public bool Locked { get; set; } //-> popis spravuje server (klient ho pak neposílá)
    }
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class LocIndex_Request : bbHttpAPIRequest
    {
        public string Hash { get; set; } = "";
    }
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class LocIndex_Response : bbHttpAPIResponse
    {
        public bool Changed { get; set; }
        public string Hash { get; set; } = "";
        public Dictionary<string, LocIndexEntry> Index { get; set; } = new Dictionary<string, LocIndexEntry>();
    }

    //KEYS UPDATE - nové/změněné klíče
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class LocKeyItem
    {
        public string Guid { get; set; } = "";
        public string Text { get; set; } = "";
        public string Description { get; set; } = "";
        public bbLocalizationPriority Priority { get; set; } = bbLocalizationPriority.Optional;
        /// <summary>
        /// Last write time (UTC) of the assembly file the key was scanned from; MinValue stays when
        /// the location is empty or unreadable, and matching duplicates keep the newest date.
        /// </summary>
        public DateTime BuildDate { get; set; } = DateTime.MinValue;
    }
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class LocKeysUpdate_Request : bbHttpAPIRequest
    {
        public List<LocKeyItem> Keys { get; set; } = new List<LocKeyItem>();
    }
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class LocKeysUpdate_Response : bbHttpAPIResponse
    {
        public int Created { get; set; }
        public int Updated { get; set; }
        public int Ignored { get; set; }
    }

    //KEYS COMPLETE - odstraněné klíče, server vrátí aktuální index
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class LocKeysComplete_Request : bbHttpAPIRequest
    {
        /// <summary>
        /// Server index keys that no scanned key matched; the response returns the resulting index
        /// and its hash.
        /// </summary>
        public List<string> RemovedGuids { get; set; } = new List<string>();
    }
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class LocKeysComplete_Response : bbHttpAPIResponse
    {
        public string Hash { get; set; } = "";
        public Dictionary<string, LocIndexEntry> Index { get; set; } = new Dictionary<string, LocIndexEntry>()!;
    }
}
