// Replaces the DynamicConfig library's build options (stand-in written from the game's callers).
using System;
using System.Collections.Generic;

namespace DynamicConfig
{
    /// <summary>
    /// What Build selects by. Prefixes name the top-level sections that override the rest (a
    /// prefix listed earlier wins); AppVersion, compared with VersionComparer, selects the
    /// "version&gt;=x.y" style sections; SegmentChecker selects the "segment=a-b" sections.
    /// </summary>
    public class DynamicConfigOptions
    {
        public IEnumerable<string> Prefixes { get; set; }

        public Version AppVersion { get; set; }

        public VersionComparer VersionComparer { get; set; }

        public SegmentChecker SegmentChecker { get; set; }
    }
}
