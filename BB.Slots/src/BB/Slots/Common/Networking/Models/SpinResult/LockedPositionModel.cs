/*
 * Immutable value naming a locked position by symbol, group and order ids, set once in the
 * constructor. Equality compares all three ids, and null or an object of an unrelated type
 * compares unequal, so equal instances can be used as dictionary or set keys.
 */
namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class LockedPositionModel
    {
        public readonly int SymbolId;
        public readonly int GroupId;
        public readonly int OrderId;

        public LockedPositionModel(int symbolId, int groupId, int orderId)
        {
            SymbolId = symbolId;
            GroupId = groupId;
            OrderId = orderId;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            
            var other = obj as LockedPositionModel;
            if (other == null)
            {
                return false;
            }

            return SymbolId == other.SymbolId && GroupId == other.GroupId && OrderId == other.OrderId;
        }

        public override int GetHashCode()
        {
            // XOR of the three ids keeps equal models hashing alike; unequal ones may collide,
            // e.g. (1,2,3) and (3,2,1) both give 0.
            return SymbolId ^ GroupId ^ OrderId;
        }
    }
}
