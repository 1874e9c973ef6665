/*
 * Store entry for one power-up. Type, name, description and group are fixed at construction, while
 * Amount stays settable after creation.
 */
using BB.Features.PowerUps.Models;

namespace BB.Features.Store.Tabs.PowerUps.Models
{
    public class StorePowerUpsModel
    {
        public readonly PowerUpType Type;
        public readonly string Name;
        public readonly string Description;
        public readonly string Group;
        public int Amount { get; set; }

        public StorePowerUpsModel(PowerUpType type, int amount, string name, string description, string group)
        {
            Type = type;
            Amount = amount;
            Name = name;
            Description = description;
            Group = group;
        }
    }
}
