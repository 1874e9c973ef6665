/*
 * Fields shared by the player and friend achievement view models, which the comparers use for
 * ordering by dates, rewards and Id.
 */
using System;
using BB.Features.City.Models;

namespace BB.Features.Inventory.Achievements.Models
{
    public class AchievementViewModelBase : InventoryViewModelBase
    {
        public string Description;
        public AchievementCategory Category;
        public int Credits;
        public int Coins;
        public int OrderId;
        public bool IsOpen;
        public bool IsLocked;
        public bool IsCollected;
        public DateTime CollectedDate;
        public CollectionType CollectionType;
    }
}
