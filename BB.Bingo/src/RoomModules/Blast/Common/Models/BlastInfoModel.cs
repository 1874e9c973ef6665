/*
 * Immutable description of a Blast offer: its id, skin name and optional expiration date.
 */
namespace BB.Bingo.RoomModules.Blast.Common.Models
{
    using BB;
    using System;
    
    internal class BlastInfoModel
    {
        public readonly int Id;
        public readonly string SkinName;
        public readonly DateTime? ExpirationDate;

        public BlastInfoModel(int id, string skinName, DateTime? expirationDate)
        {
            Id = id;
            SkinName = skinName;
            ExpirationDate = expirationDate;
        }
        
        /// <summary>
        /// No expiration date means never expired; a date equal to Time.Now already counts as
        /// expired.
        /// </summary>
        public bool IsExpired => ExpirationDate.HasValue && ExpirationDate.Value <= Time.Now;
    }
}
