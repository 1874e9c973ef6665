/*
 * Provides general helpers: a list guarded by one monitor that can defer its edits while a lock
 * counter is raised, speed and angle conversions, a 2D float vector, min/max bounds trackers, a
 * sparse integer-keyed quad tree that grows outward from the origin, raster line and circle
 * plotting through callbacks, and a time-sliced averaging filter. Most types stand alone; the
 * vector and the filter use the angle helpers for conversion and wrapping, and each 2D bounds type
 * delegates to one 1D tracker per axis. On the list, Lock and Unlock must be paired, and edits
 * made between them are queued and merged by the outermost Unlock. The quad tree routes every
 * coordinate through nested quadrant nodes, so callers see only set, get, delete and traversal by
 * position.
 */
using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.Json.Nodes;
using lornerex;
using lornerex.App.Calc;
using lornerex.App.Collections;

namespace lornerex.App.Collections
{
    /// <summary>
    /// Thread safe list
    /// </summary>
    public class bbSafeList_ths<T> where T : class
    {
        /// <summary>
        /// Guards every field of the list, and every public member takes it. Monitors are
        /// reentrant, so a callback run by ForEach, ForEachDown or Select on the same thread can
        /// still call the list's other members without deadlocking.
        /// </summary>
        private readonly object lockObject = new object();

        /// <summary>
        /// Current committed contents. Every change assigns a new array and no element of an
        /// existing array is written here, so an array reference handed out earlier keeps its old
        /// contents.
        /// </summary>
        private T[] items = [];
        /// <summary>
        /// Returns the live array rather than a copy, and only while the lock counter is raised.
        /// Edits made in that time are queued, so the returned array stays the one in use until the
        /// outermost Unlock swaps in a new array.
        /// </summary>
        public T[] Items
        {
            get
            {
                lock(lockObject)
                {
                    // Access is refused at counter zero because unlocked edits replace the array
                    // at once, and a caller would then be reading a stale array without knowing
                    // it.
                    if (lockCounter == 0)
                    {
                        throw new Exception("bbSafeList_ths.Items : Call Lock() method first before access safe list items. (Do not forget call Unlock after use.)");
                    }

                    return items;
                }
            }
        }

        /// <summary>
        /// Works at any lock count because it copies under the monitor; queued edits are not
        /// included, only the committed array.
        /// </summary>
        public T[] GetCopy()
        {
            lock (lockObject)
            {
                var COPY = new T[items.Length];
                Array.Copy(items, COPY, items.Length);
                return COPY;
            }
        }
        
        /// <summary>
        /// Pending edits recorded only while lockCounter is above zero; Unlock applies them and
        /// then empties them.
        /// </summary>
        private readonly List<T> toAdd = new();
        private readonly List<T> toRem = new();

        /// <summary>
        /// Holds an item and a target index for a queued Insert or Move, to be applied against the
        /// list as it stands when Unlock replays it.
        /// </summary>
        private class InsertMoveRequest
        {
            internal T Item;
            internal int Index;

            internal InsertMoveRequest(T item, int index)
            {
                this.Item = item;
                this.Index = index;
            }
        }

        private readonly List<InsertMoveRequest> toMove = new();
        private readonly List<InsertMoveRequest> toInsert = new();
        /// <summary>
        /// Keeps the caller's list reference, not a copy, so changes the caller makes to that list
        /// before the final Unlock appear in the result.
        /// </summary>
        private List<T>? toSynchronize;
        public bool IsLocked
        {
            get
            {
                lock (lockObject)
                {
                    return lockCounter > 0;
                }
            }
        }

        /// <summary>
        /// Nesting depth of Lock calls; zero means edits apply immediately, above zero means they
        /// are queued.
        /// </summary>
        private int lockCounter = 0;
        public void Lock()
        {
            lock(lockObject)
            {
                lockCounter++;
            }
        }

        /// <summary>
        /// Exit locking and apply changes.
        /// </summary>
        public void Unlock()
        {
            lock (lockObject)
            {
                // An Unlock without a matching Lock drives the counter below zero and throws.
                lockCounter--;
                if (lockCounter < 0)
                {
                    throw new Exception("bbSafeList_ths.Unlock : Too many unlocks !");
                }

                // Only the outermost Unlock applies the queues; inner ones just unwind the count.
                if (lockCounter > 0)
                {
                    return;
                }

                // Replays the queues in a fixed order: adds, then inserts, then removals, then
                // moves, then a pending Synchronize. An insert index is therefore read against the
                // list after all queued adds and earlier inserts.
                var MIX_ITEMS = new List<T>(items);
                foreach (var A in toAdd)
                {
                    MIX_ITEMS.Add(A);
                }

                foreach (var S in toInsert)
                {
                    MIX_ITEMS.Insert(S.Index, S.Item);
                }

                // List.Remove drops only the first element equal by Equals, and an item not
                // present is ignored.
                foreach (var R in toRem)
                {
                    MIX_ITEMS.Remove(R);
                }

                // Each move takes the item out first, so its index is measured on the shorter
                // list.
                foreach (var M in toMove)
                {
                    MIX_ITEMS.Remove(M.Item);
                    // Clamps indexes past the end. Example: four items with one moved to index 5;
                    // after removal Count is 3, 5 > 3, so the item is appended.
                    if (M.Index > MIX_ITEMS.Count)
                    {
                        MIX_ITEMS.Add(M.Item);
                    }
                    else
                    {
                        MIX_ITEMS.Insert(M.Index, M.Item);
                    }
                }

                // A queued Synchronize discards all the merged work above and takes the caller's
                // list as the new contents.
                if (toSynchronize != null)
                {
                    MIX_ITEMS = toSynchronize;
                }

                toAdd.Clear();
                toInsert.Clear();
                toRem.Clear();
                toMove.Clear();
                toSynchronize = null;

                // ToArray copies, so the stored array does not share storage with MIX_ITEMS or the
                // synchronized list.
                items = MIX_ITEMS.ToArray();
            }
        }

        public void Add(T item)
        {
            lock(lockObject)
            {
                // Unlocked edits build a new array at once instead of queueing; the same pattern
                // repeats in Insert, Remove, Move, Synchronize and Clear.
                if (lockCounter == 0)
                {
                    items = new List<T>(items)
                    {
                        item
                    }.ToArray();
                }
                else
                {
                    toAdd.Add(item);
                }
            }
        }
        
        public void Insert(T item, int index)
        {
            lock(lockObject)
            {
                if (lockCounter == 0)
                {
                    // List.Insert accepts indexes 0 through Count; anything else throws
                    // ArgumentOutOfRangeException before items is replaced.
                    var L = new List<T>(items);
                    L.Insert(index, item);
                    items = L.ToArray();
                }
                else
                {
                    toInsert.Add(new(item, index));
                }
            }
        }

        public void Remove(T item)
        {
            lock (lockObject)
            {
                if (lockCounter == 0)
                {
                    var L = new List<T>(items);
                    L.Remove(item);
                    items = L.ToArray();
                }
                else
                {
                    toRem.Add(item);
                }
            }
        }

        /// <summary>
        /// Move item to new index.
        /// </summary>
        public void Move(T item, int index)
        {
            lock (lockObject)
            {
                // Unlocked move removes the first equal item and inserts it at index, so the index
                // refers to the list without that item; an item not present is still inserted.
                if (lockCounter == 0)
                {
                    var L = new List<T>(items);
                    L.Remove(item);
                    L.Insert(index, item);
                    items = L.ToArray();
                }
                else
                {
                    toMove.Add(new(item, index));
                }
            }
        }

        public void Synchronize(List<T> syncList)
        {
            lock(lockObject)
            {
                if (lockCounter == 0)
                {
                    // Unlocked, the contents are copied out of syncList immediately, so later
                    // changes to syncList have no effect.
                    items = syncList.ToArray();
                }
                else
                {
                    toSynchronize = syncList;
                }
            }
        }

        public void Clear()
        {
            lock(lockObject)
            {   
                if (lockCounter == 0)
                {
                    items = [];
                }
                else
                {
                    // While locked, clearing is expressed as a queued removal of each committed
                    // item, and pending adds, inserts and moves are discarded so none of them
                    // survive the final Unlock.
                    foreach (var I in items)
                    {
                        toRem.Add(I);
                    }

                    toAdd.Clear();
                    toInsert.Clear();
                    toMove.Clear();
                }
            }
        }

        /// <summary>
        /// Get index of item. Return negative value if item isn't in list.
        /// </summary>
        public int IndexOf(T item)
        {
            lock(lockObject)
            {
                for (int I = 0; I < items.Length; I++)
                {
                    // T is only constrained to class, so == here compares references, unlike
                    // CountItem, which uses Equals.
                    if (items[I] == item)
                    {
                        return I;
                    }
                }

                return -1;
            }
        }

        /// <summary>
        /// Get item defined by index. Returns null if index is out of range.
        /// </summary>
        public T Get(int index)
        {
            lock(lockObject)
            {
                // Out-of-range indexes, including negatives, return null instead of throwing.
                if (index >= 0 && index < items.Length)
                {
                    return items[index];
                }

                return default!;
            }
        }

        /// <summary>
        /// Count of items in list
        /// </summary>
        public int CurrentCount()
        {
            lock (lockObject)
            {
                return items.Length;
            }
        }

        /// <summary>
        /// Count of items defined by Equals method.
        /// </summary>
        public int CountItem(T item)
        {
            lock (lockObject)
            {
                // Counts committed matches plus queued adds minus queued removals. Example: items
                // [a, a], toAdd [a], toRem [a] gives 2 + 1 - 1 = 2.
                var CNT = 0;

                for (int I = 0; I < items.Length; I++)
                {
                    if (items[I].Equals(item))
                    {
                        CNT++;
                    }
                }

                for (int I = 0; I < toAdd.Count; I++)
                {
                    if (toAdd[I].Equals(item))
                    {
                        CNT++;
                    }
                }

                for (int I = 0; I < toRem.Count; I++)
                {
                    if (toRem[I].Equals(item))
                    {
                        CNT--;
                    }
                }

                return CNT;
            }
        }

        /// <summary>
        /// Execute action for all items in list.
        /// </summary>
        public void ForEach(Action<T> action)
        {
            lock (lockObject)
            {
                // Raises the counter for the duration of the loop, so edits the callback makes are
                // queued; the loop keeps reading the same array, and the edits are applied in the
                // finally block.
                Lock();
                try
                {
                    for (int I = 0; I < items.Length; I++)
                    {
                        action(items[I]);
                    }
                }
                finally
                {
                    // In the finally block, so the counter is restored even when the callback
                    // throws; if the caller already held a Lock, this Unlock only decrements it.
                    Unlock();
                }
            }
        }

        /// <summary>
        /// Execute action for all items in list down from the end.
        /// </summary>
        public void ForEachDown(Action<T> action)
        {
            lock(lockObject)
            {
                Lock();
                try
                {
                    // Same scheme as ForEach, but walks from the last index down to 0.
                    for(int I = items.Length - 1; I >= 0; I--)
                    {
                        action(items[I]);
                    }
                }
                finally
                {
                    Unlock();
                }
            }
        }

        /// <summary>
        /// Return list of items condition defined in input method
        /// </summary>
        public List<T> Select(Func<T, bool> condition)
        {
            lock(lockObject)
            {
                Lock();
                try
                {
                    // Returns a new list of matching elements in array order; queued edits made by
                    // the condition are applied only after the scan.
                    var LIST = new List<T>();
                    for (int I = 0; I < items.Length; I++)
                    {
                        if (condition(items[I]))
                        {
                            LIST.Add(items[I]);
                        }
                    }
                    return LIST;
                }
                finally
                {
                    Unlock();
                }
            }
        }
    }
}

namespace lornerex.App.Calc
{
    /// <summary>
    /// Converts between metres per second and kilometres per hour: 1 m/s is 3.6 km/h, so 10 m/s
    /// gives 36 km/h.
    /// </summary>
    public class bbSpeed
    {
        public static double ms_TO_kmh(double ms) => ms * 3.6;
        public static float ms_TO_kmh(float ms) => ms * 3.6f;

        /// <summary>
        /// The constant is 1 / 3.6, so 36 km/h gives 10 m/s.
        /// </summary>
        public static double kmh_TO_ms(double kmh) => kmh * 0.2777777777777778;
        public static float kmh_TO_ms(float kmh) => kmh * 0.27777778f;
    }

    public class bbAngle
    {
        public static double degrees_TO_radians(double angle) => angle * (Math.PI / 180);
        public static float degrees_TO_radians(float angle) => angle * ((float)Math.PI / 180);
        public static double radians_TO_degrees(double radians) => radians * (180.0 / Math.PI);
        public static float radians_TO_degrees(float radians) => radians * (180.0f / (float)Math.PI);
        
        /// <summary>
        /// Signed shortest turn from angle1 to angle2 in degrees, in the range -180 to 180.
        /// Example: from 350 to 10, 10 - 350 = -340 wraps to 20 and is returned; from 10 to 350,
        /// 340 wraps to 340 and becomes -(360 - 340) = -20.
        /// </summary>
        public static double BetweenAnglesDegrees(double angle1, double angle2)
        {
            var BETWEENANGLE = AlignDegrees(angle2 - angle1);
            if (BETWEENANGLE <= 180)
            {
                return BETWEENANGLE;
            }
            else
            {
                return -(360 - BETWEENANGLE);
            }
        }

        /// <summary>
        /// Wraps value into [0, MAX) by removing whole multiples of MAX; values already in range
        /// return unchanged.
        /// </summary>
        public static double AlignAngleValue(double value, double MAX)
        {
            if (value >= 0 && value < MAX)
            {
                return value;
            }
            else
            {
                if (value < 0)
                {
                    // The (int) cast truncates toward zero, so a negative value is left in (-MAX,
                    // 0] and then shifted up by MAX. Example: -370 with MAX 360 gives -370 - (-1 *
                    // 360) = -10, then 350.
                    value -= (int)(value / MAX) * MAX;
                    value += MAX;
                }
                else
                {
                    // Positive example: 725 with MAX 360 gives 725 - 2 * 360 = 5.
                    value -= (int)(value / MAX) * MAX;
                }
                return value;
            }
        }
        
        public static double AlignRadians(double radians)
        {
            return AlignAngleValue(radians, Math.PI * 2);
        }

        public static double AlignDegrees(double degrees)
        {
            return AlignAngleValue(degrees, 360);
        }
    }

    public struct bbPointVect2D
    {
        /// <summary>
        /// Holds either a point or a vector; the same struct is used for both by MoveObject.
        /// </summary>
        private float x;
        private float y;

        /// <summary>
        /// Compute length of vector.
        /// </summary>
        public static float VectSize(float vx, float vy) => MathF.Sqrt(vx * vx + vy * vy);


        /// <summary>
        /// Compute length (or distance) between two points.
        /// </summary>
        public static float VectSize(float x, float y, float xx, float yy)
        {
            // Distance is the length of the difference vector. Example: (1, 1) to (4, 5) gives (3,
            // 4) and length 5.
            float VX = xx - x;
            float VY = yy - y;
            return VectSize(VX, VY);
        }

        /// <summary>
        /// Move object epsilon.
        /// </summary>
        /// <param name="position"> Currentposition. </param>
        /// <param name="target"> Target psition. </param>
        /// <param name="speedms"> Speed of move in meters per second. </param>
        /// <param name="secDelta"></param>
        /// <returns> Return true if object reached target. </returns>
        public bool MoveObject(ref bbPointVect2D position, bbPointVect2D target, float speedms, float secDelta)
        {
            // Reads only its parameters, never this instance. The vector runs from position to
            // target, and its length is the remaining distance.
            var move = new bbPointVect2D(position.X, position.Y, target.X, target.Y);
            float targetDistance = move.Length;
            // Snaps when already within 0.01 units; this also keeps Normalize from dividing a
            // zero-length vector.
            if (targetDistance <= 0.01)
            {
                position = target;
                return true;
            }
            move.Normalize();
            // Scales the unit direction to the distance covered in secDelta seconds at speedms.
            move *= (speedms * secDelta);
            // Snaps instead of overshooting when this frame's step would reach or pass the target.
            if (move.Length >= targetDistance)
            {
                position = target;
                return true;
            }
            // Example: position (0, 0), target (10, 0), speed 2, secDelta 0.5 gives a step of
            // length 1, so position becomes (1, 0) and false is returned.
            position.X += move.X;
            position.Y += move.Y;
            return false;
        }

        public void Rotate(double degrees) => RotateRadians(bbAngle.degrees_TO_radians(degrees));

        /// <summary>
        /// Math.Atan2 returns (-PI, PI]; aligning maps it to [0, 2PI). Example: (0, -1) gives
        /// -PI/2, which becomes 3PI/2, or 270 degrees.
        /// </summary>
        public double AngleRadians()
        {
            return bbAngle.AlignRadians(Math.Atan2(y, x));
        }

        public double AngleDegrees()
        {
            return bbAngle.radians_TO_degrees(AngleRadians());
        }
    
        /// <summary>
        /// Standard 2D rotation matrix: positive angles turn from +X toward +Y. Example: (1, 0)
        /// rotated 90 degrees becomes about (0, 1), with float rounding leaving tiny residues.
        /// </summary>
        public void RotateRadians(double radians)
        {
            double CS = Math.Cos(radians);
            double SN = Math.Sin(radians);
            double XX = CS * x - SN * y;
            double YY = SN * x + CS * y;
            x = (float)XX;
            y = (float)YY;
        }

        public float X
        {
            get { return x; }
            set { x = value; }
        }
        public float Y
        {
            get { return y; }
            set { y = value; }
        }

        /// <summary>
        /// Length of vector. Get only.
        /// </summary>
        public float Length
        {
            get
            {
                return VectSize(X, Y);
            }
        }

        /// <summary>
        /// Transforms vector length to one (normalization).
        /// </summary>
        public void Normalize()
        {
            // A zero-length vector gives 0/0, which makes both components NaN in float arithmetic.
            float L = Length;
            x /= L;
            y /= L;
        }

        /// <summary>
        /// Create normalized copy of vector.
        /// </summary>
        public bbPointVect2D Normalized()
        {
            // Assigning this to V copies the struct, so the original vector is left unchanged.
            var V = this;
            V.Normalize();
            return V;
        }

        public bbPointVect2D(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
        
        /// <summary>
        /// Builds the vector that points from the first point to the second.
        /// </summary>
        public bbPointVect2D(float x1, float y1, float x2, float y2) : this(x2 - x1, y2 - y1) { }
        

        public static bbPointVect2D operator +(bbPointVect2D p1, bbPointVect2D p2) => new bbPointVect2D(p1.x + p2.x, p1.y + p2.y);
        
        public static bbPointVect2D operator -(bbPointVect2D p1, bbPointVect2D p2) => new bbPointVect2D(p1.x - p2.x, p1.y - p2.y);
        
        public static bbPointVect2D operator *(bbPointVect2D p1, float konst) => new bbPointVect2D(p1.x * konst, p1.y * konst);

        public static bbPointVect2D operator /(bbPointVect2D p1, float konst) => new bbPointVect2D(p1.x / konst, p1.y / konst);

        public override string? ToString()
        {
            // The "0.###" format shows at most three decimals and uses the current culture's
            // decimal separator.
            return "X " + X.ToString("0.###") + "; Y " + Y.ToString("0.###") + "; Length " + Length.ToString("0.###");
        }
    }


    /// <summary>
    /// Compute min-max of float values.
    /// </summary>
    public class bbBounds1D
    {
        /// <summary>
        /// NaN marks the tracker as empty until the first value arrives.
        /// </summary>
        private float minValue = float.NaN;
        private float maxValue = float.NaN;

        /// <summary>
        /// Lowest value.
        /// </summary>
        public float MinValue
        {
            get { return minValue; }
        }

        /// <summary>
        /// Highest value.
        /// </summary>
        public float MaxValue
        {
            get { return maxValue; }
        }

        /// <summary>
        /// Mid (average) value.
        /// </summary>
        public float MidValue
        {
            get
            {
                if (IsEmpty)
                {
                    return float.NaN;
                }
                // Midpoint written as min plus half the span. Example: min 2, max 8 gives 5.
                return minValue + (maxValue - minValue) / 2;
            }
        }

        /// <summary>
        /// Returns true if data for computation was not added.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return float.IsNaN(minValue) || float.IsNaN(maxValue);
            }
        }

        /// <summary>
        /// Get distance between MinValue and MaxValue
        /// </summary>
        public float Length
        {
            get
            {
                if (IsEmpty)
                {
                    return float.NaN;
                }
                // Abs keeps the length non-negative even if a negative AddBorder has pushed min
                // above max.
                return Math.Abs(maxValue - minValue);
            }
        }

        /// <summary>
        /// Add data for computation.
        /// </summary>
        public void AddValue(float value)
        {
            // The first value sets both ends. A NaN value leaves the tracker empty on first use,
            // and on later calls both comparisons are false, so it is ignored.
            if (IsEmpty)
            {
                minValue = value;
                maxValue = value;
            }
            else
            {
                if (value < minValue)
                {
                    minValue = value;
                }
                if (value > maxValue)
                {
                    maxValue = value;
                }
            }
        }

        /// <summary>
        /// Add border to min max values. Use it after data has been added.
        /// </summary>
        /// <param name="size">border size (use +/- 1)</param>
        public void AddBorder(float size)
        {
            // Widens both ends by size, and negative sizes narrow them. Example: 2..8 with size 1
            // becomes 1..9. Has no effect while empty.
            if (!IsEmpty)
            {
                minValue -= size;
                maxValue += size;
            }
        }

        public bool Contains(float value)
        {
            if (IsEmpty)
            {
                return false;
            }
            else
            {
                // Both ends are inclusive, so 2 and 8 are inside 2..8.
                return value >= minValue && value <= MaxValue;
            }
        }
    }

    /// <summary>
    /// Bounds in 2D space, computed from added points. Adding is exclusive XBounds and YBounds.
    /// </summary>
    public class bbBounds2D
    {
        /// <summary>
        /// AddPoint and AddCircle always feed both axes together, so the axes become non-empty at
        /// the same time unless XBounds or YBounds is changed directly.
        /// </summary>
        public bool IsEmpty { get { return XBounds.IsEmpty || YBounds.IsEmpty; } }
        public bbBounds1D XBounds { get; } = new bbBounds1D();
        public bbBounds1D YBounds { get; } = new bbBounds1D();

        public void AddPoint(float x, float y)
        {
            XBounds.AddValue(x);
            YBounds.AddValue(y);
        }

        /// <summary>
        /// Adds the axis-aligned box that encloses the circle. Example: centre (5, 5) with radius 2
        /// spans 3..7 on both axes.
        /// </summary>
        public void AddCircle(float x, float y, float radius)
        {
            XBounds.AddValue(x - radius);
            XBounds.AddValue(x + radius);
            YBounds.AddValue(y - radius);
            YBounds.AddValue(y + radius);
        }

        public void AddBorder(float size)
        {
            XBounds.AddBorder(size);
            YBounds.AddBorder(size);
        }

        public bool Contains(float x, float y)
        {
            // An empty axis never contains anything, so empty bounds reject every point.
            if (!XBounds.Contains(x))
            {
                return false;
            }
            if (!YBounds.Contains(y))
            {
                return false;
            }

            return true;
        }
    }


    /// <summary>
    /// Compute min-max of double values.
    /// </summary>
    public class bbDBounds1D
    {
        /// <summary>
        /// Double-precision counterpart of bbBounds1D with the same NaN-empty rule; it has no
        /// Contains.
        /// </summary>
        private double minValue = double.NaN;
        private double maxValue = double.NaN;

        /// <summary>
        /// Lowest value.
        /// </summary>
        public double MinValue
        {
            get { return minValue; }
        }

        /// <summary>
        /// Highest value.
        /// </summary>
        public double MaxValue
        {
            get { return maxValue; }
        }

        /// <summary>
        /// Mid (average) value.
        /// </summary>
        public double MidValue
        {
            get
            {
                if (IsEmpty)
                {
                    return double.NaN;
                }
                return minValue + (maxValue - minValue) / 2;
            }
        }

        /// <summary>
        /// Returns true if data for computation was not added.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return double.IsNaN(minValue) || double.IsNaN(maxValue);
            }
        }

        /// <summary>
        /// Get distance between MinValue and MaxValue
        /// </summary>
        public double Length
        {
            get
            {
                if (IsEmpty)
                {
                    return double.NaN;
                }
                return Math.Abs(maxValue - minValue);
            }
        }

        /// <summary>
        /// Add data for computation.
        /// </summary>
        public void AddValue(double value)
        {
            if (IsEmpty)
            {
                minValue = value;
                maxValue = value;
            }
            else
            {
                if (value < minValue)
                {
                    minValue = value;
                }
                if (value > maxValue)
                {
                    maxValue = value;
                }
            }
        }

        /// <summary>
        /// Add border to min max values. Use it after data has been added.
        /// </summary>
        /// <param name="size">border size (use +/- 1)</param>
        public void AddBorder(double size)
        {
            if (!IsEmpty)
            {
                minValue -= size;
                maxValue += size;
            }
        }
    }

    /// <summary>
    /// Bounds in 2D space, computed from added points. Adding is exclusive XBounds and YBounds.
    /// </summary>
    public class bbDBounds2D
    {
        /// <summary>
        /// Double-precision counterpart of bbBounds2D; empty while either axis is empty.
        /// </summary>
        public bool IsEmpty { get { return XBounds.IsEmpty || YBounds.IsEmpty; } }
        public bbDBounds1D XBounds { get; } = new bbDBounds1D();
        public bbDBounds1D YBounds { get; } = new bbDBounds1D();

        public void AddPoint(double x, double y)
        {
            XBounds.AddValue(x);
            YBounds.AddValue(y);
        }

        public void AddCircle(double x, double y, double radius)
        {
            XBounds.AddValue(x - radius);
            XBounds.AddValue(x + radius);
            YBounds.AddValue(y - radius);
            YBounds.AddValue(y + radius);
        }

        public void AddBorder(double size)
        {
            XBounds.AddBorder(size);
            YBounds.AddBorder(size);
        }
    }

    /// <summary>
    /// Memory efficiency for static classes.
    /// </summary>
    public class bbQuadTree<T> where T : class
    {
        /// <summary>
        /// Four children stored in a 2x2 array indexed [x, y], where x 0 is left (negative) and 1
        /// is right (non-negative), and y 0 is bottom (negative) and 1 is top (non-negative),
        /// matching GetCoords.
        /// </summary>
        private class bbQuadTreeValues<V> where V : class
        {
            public V LT { get { return Data[0, 1]; } set { Data[0, 1] = value; } }
            public V RT { get { return Data[1, 1]; } set { Data[1, 1] = value; } }
            public V RB { get { return Data[1, 0]; } set { Data[1, 0] = value; } }
            public V LB { get { return Data[0, 0]; } set { Data[0, 0] = value; } }
            public V[,] Data = new V[2, 2];
        }

        private abstract class bbQuadTreeBase<V> where V : class
        {
            protected int level;
            public abstract bool IsEmpty { get; }
            public abstract bool ForEach(int offsetx, int offsety, Func<int, int, V, bool> itemFunction);
            public abstract void SetValue(int x, int y, V value);
            public abstract V GetValue(int x, int y);
            public abstract void Delete(int x, int y);

            public bbQuadTreeBase(int level)
            {
                this.level = level;
            }

            /// <summary>
            /// Smallest level L for which value lies in [-2^L, 2^L). Example: 5 needs BRD 8, so
            /// level 3; -4 fits BRD 4, so level 2.
            /// </summary>
            protected static int GetAxisLevel(int value)
            {
                int LVL = 0;
                int BRD = 1;
                // When a coordinate needs a bound past int range, the doubling overflows and,
                // inside checked, throws OverflowException instead of looping.
                checked
                {
                    while (value < -BRD || value >= BRD)
                    {
                        BRD *= 2;
                        LVL++;
                    }
                }
                return LVL;
            }

            /// <summary>
            /// The larger of the two axis levels, because one node covers a square range on both
            /// axes.
            /// </summary>
            protected static int GetLevel(int x, int y)
            {
                int X_LVL = GetAxisLevel(x);
                int Y_LVL = GetAxisLevel(y);
                if (X_LVL > Y_LVL)
                {
                    return X_LVL;
                }
                else
                {
                    return Y_LVL;
                }
            }

            protected bool OutOfRange(int x, int y)
            {
                // A node of level L covers [-2^L, 2^L) on each axis.
                int BRD = (1 << level);
                return (x < -BRD) || (x >= BRD) || (y < -BRD) || !(y < BRD);
            }

            /// <summary>
            /// Chooses the child quadrant by sign and shifts the coordinate into that child's own
            /// centred range by half this node's width.
            /// </summary>
            protected bbQuadTreeCoords GetCoords(int x, int y)
            {
                var COORDS = new bbQuadTreeCoords();
                // Example at level 2: T_BORDER is 2, so x = 3 goes right with subx 1 and x = -4
                // goes left with subx -2, both inside the level-1 range [-2, 2).
                int T_BORDER = (1 << level) / 2;
                if (x >= 0)
                {
                    COORDS.x = 1;
                    COORDS.subx = x - T_BORDER;
                }
                else
                {
                    COORDS.x = 0;
                    COORDS.subx = x + T_BORDER;
                }
                if (y >= 0)
                {
                    COORDS.y = 1;
                    COORDS.suby = y - T_BORDER;
                }
                else
                {
                    COORDS.y = 0;
                    COORDS.suby = y + T_BORDER;
                }
                return COORDS;
            }
        }

        private class bbQuadTreeRoot<V> : bbQuadTreeBase<V> where V : class
        {
            public V? Value;

            /// <summary>
            /// Leaf that holds one value and ignores the coordinates passed to it; its level is
            /// never used for range checks.
            /// </summary>
            public bbQuadTreeRoot() : base(-1)
            {
                
            }

            public override bool IsEmpty => Value == null;

            public override V? GetValue(int x, int y)
            {
                return Value;
            }

            public override void SetValue(int x, int y, V value)
            {
                Value = value;
            }

            public override void Delete(int x, int y)
            {
                Value = null;
            }

            /// <summary>
            /// A leaf's position is the offset computed by its parents.
            /// </summary>
            public override bool ForEach(int offsetx, int offsety, Func<int, int, V, bool> itemFunction) => itemFunction(offsetx, offsety, Value!);
        }

        private class bbQuadTreeLevel<V> : bbQuadTreeBase<V> where V : class
        {
            /// <summary>
            /// Children are level-1-lower nodes, or leaves when this node is at level 0.
            /// </summary>
            public bbQuadTreeValues<bbQuadTreeBase<V>> Values = new bbQuadTreeValues<bbQuadTreeBase<V>>();

            public bbQuadTreeLevel(int level) : base(level)
            {

            }

            /// <summary>
            /// Visits children in order LT, RT, RB, LB, passing each child the coordinate that maps
            /// to its sub-position 0; a false from the callback stops the whole traversal.
            /// </summary>
            public override bool ForEach(int offsetx, int offsety, Func<int, int, V, bool> itemFunction)
            {
                int ADDX = (1 << level) / 2;
                int DELTA = 0;
                // At level 0, ADDX is 0 and the children are leaves, whose negative-side
                // sub-coordinate is -1 rather than 0. DELTA subtracts that 1, so the left leaf of
                // a node at offset 0 reports x = -1.
                if (level == 0)
                {
                    DELTA = 1;
                }
                if (Values.LT != null && !Values.LT.ForEach(offsetx - ADDX - DELTA, offsety + ADDX, itemFunction))
                {
                    return false;
                }
                if (Values.RT != null && !Values.RT.ForEach(offsetx + ADDX, offsety + ADDX, itemFunction))
                {
                    return false;
                }
                if (Values.RB != null && !Values.RB.ForEach(offsetx + ADDX, offsety - ADDX - DELTA, itemFunction))
                {
                    return false;
                }
                if (Values.LB != null && !Values.LB.ForEach(offsetx - ADDX - DELTA, offsety - ADDX - DELTA, itemFunction))
                {
                    return false;
                }
                return true;
            }

            public override bool IsEmpty
            {
                get
                {
                    // A node counts as empty when every existing child is empty; null children
                    // count as empty.
                    if (Values.LT != null && !Values.LT.IsEmpty)
                    {
                        return false;
                    }
                    if (Values.RT != null && !Values.RT.IsEmpty)
                    {
                        return false;
                    }
                    if (Values.RB != null && !Values.RB.IsEmpty)
                    {
                        return false;
                    }
                    if (Values.LB != null && !Values.LB.IsEmpty)
                    {
                        return false;
                    }
                    return true;
                }
            }

            public override void Delete(int x, int y)
            {
                bbQuadTreeCoords COORDS = GetCoords(x, y);
                var treebase = Values.Data[COORDS.x, COORDS.y];
                if (treebase != null)
                {
                    treebase.Delete(COORDS.subx, COORDS.suby);
                    if (treebase.IsEmpty)
                    {
                        // Prunes a child once it holds nothing, so empty branches do not stay in
                        // memory or show up in traversal.
                        Values.Data[COORDS.x, COORDS.y] = null!;
                    }
                }
            }

            public override V GetValue(int x, int y)
            {
                bbQuadTreeCoords COORDS = GetCoords(x, y);
                var treebase = Values.Data[COORDS.x, COORDS.y];
                // Missing branches mean no value was stored, so null is returned.
                if (treebase == null)
                {
                    return null!;
                }
                else
                {
                    return treebase.GetValue(COORDS.subx, COORDS.suby);
                }
            }

            public override void SetValue(int x, int y, V value)
            {
                var COORDS = GetCoords(x, y);
                var tb = Values.Data[COORDS.x, COORDS.y];
                if (tb == null)
                {
                    // Creates the missing path on demand: leaves under level 0, otherwise a node
                    // one level lower.
                    if (level == 0)
                    {
                        tb = new bbQuadTreeRoot<V>();
                    }
                    else
                    {
                        tb = new bbQuadTreeLevel<V>(level - 1);
                    }
                    Values.Data[COORDS.x, COORDS.y] = tb;
                }
                tb.SetValue(COORDS.subx, COORDS.suby, value);
            }
        }

        /// <summary>
        /// Root node that starts at level 0, covering x and y in [-1, 1), and grows when a value is
        /// set outside its range; it never shrinks after deletes.
        /// </summary>
        private class bbQuadTreeTop<V> : bbQuadTreeLevel<V> where V : class
        {
            public int Level { get { return level; } }
            public bbQuadTreeTop() : base(0)
            {

            }

            public override void SetValue(int x, int y, V value)
            {
                // Growth happens only on set; get and delete outside the range just return.
                if (OutOfRange(x, y))
                {
                    int L = GetLevel(x, y);
                    // Wraps each existing quadrant once per missing level, putting the old child
                    // in the new node's corner nearest the origin so stored coordinates keep their
                    // positions.
                    for (int I = level; I < L; I++)
                    {
                        if (Values.LT != null)
                        {
                            var ql = new bbQuadTreeLevel<V>(I);
                            // Example: a value at (-1, 0) sits in a leaf under LT at level 0.
                            // After growth to level 1, LT maps (-1, 0) to sub (0, -1), which the
                            // new level-0 node routes to RB, where the old leaf now is.
                            ql.Values.RB = Values.LT;
                            Values.LT = ql;
                        }
                        if (Values.RT != null)
                        {
                            var ql = new bbQuadTreeLevel<V>(I);
                            ql.Values.LB = Values.RT;
                            Values.RT = ql;
                        }
                        if (Values.RB != null)
                        {
                            var ql = new bbQuadTreeLevel<V>(I);
                            ql.Values.LT = Values.RB;
                            Values.RB = ql;
                        }
                        if (Values.LB != null)
                        {
                            var ql = new bbQuadTreeLevel<V>(I);
                            ql.Values.RT = Values.LB;
                            Values.LB = ql;
                        }
                    }
                    // The level is raised after the wrapping so that base.SetValue routes with the
                    // new range.
                    level = L;
                }
                base.SetValue(x, y, value);
            }

            public override V GetValue(int x, int y)
            {
                if (OutOfRange(x, y))
                {
                    return null!;
                }
                return base.GetValue(x, y);
            }

            public override void Delete(int x, int y)
            {
                if (OutOfRange(x, y))
                {
                    return;
                }
                base.Delete(x, y);
            }
        }

        private struct bbQuadTreeCoords
        {
            public int x;
            public int y;
            public int subx;
            public int suby;
        }

        /// <summary>
        /// Single top node, replaced by Clear; the public methods simply forward to it.
        /// </summary>
        private bbQuadTreeTop<T> quad = new bbQuadTreeTop<T>();

        public int Level
        {
            get { return quad.Level; }
        }

        public void Clear()
        {
            quad = new bbQuadTreeTop<T>();
        }

        public void Delete(int x, int y)
        {
            quad.Delete(x, y);
        }

        public void Delete(Func<int, int, T, bool> deleteFunction)
        {
            // Deletes matching entries while traversing and always returns true, so every entry is
            // visited once.
            quad.ForEach(0, 0, (x, y, C) =>
            {
                if (deleteFunction(x, y, C))
                {
                    Delete(x, y);
                }
                return true;
            });
        }

        public void SetValue(int x, int y, T value)
        {
            quad.SetValue(x, y, value);
        }

        public T GetValue(int x, int y)
        {
            return quad.GetValue(x, y);
        }

        public void ForEach(Func<int, int, T, bool> itemFunction)
        {
            quad.ForEach(0, 0, itemFunction);
        }

        public int Count()
        {
            int cnt = 0;
            // Counts by full traversal, so the cost grows with the number of stored entries.
            quad.ForEach(0, 0, (x, y, v) =>
            {
                cnt++;
                return true;
            });
            return cnt;
        }
    }

    /// <summary>
    /// Methods for raster graphic output.
    /// </summary>
    public class bbLine
    {
        private static void Swap<T>(ref T lhs, ref T rhs) { T temp = lhs; lhs = rhs; rhs = temp; }

        /// <summary>
        /// Integer-only Bresenham line that plots both endpoints.
        /// </summary>
        public static void Interpolate_Bressenham(int x0, int y0, int x1, int y1, Action<int, int> plot)
        {
            // For steep lines, x and y are swapped so the loop steps along the longer axis and
            // leaves no gaps; plot swaps them back.
            bool STEEP = Math.Abs(y1 - y0) > Math.Abs(x1 - x0);
            if (STEEP)
            {
                Swap<int>(ref x0, ref y0);
                Swap<int>(ref x1, ref y1);
            }

            // Ordering the endpoints left to right means plot runs from the lower x (or lower y
            // when steep) whatever order the points were given in.
            if (x0 > x1)
            {
                Swap<int>(ref x0, ref x1);
                Swap<int>(ref y0, ref y1);
            }

            int dx = x1 - x0;
            int dy = Math.Abs(y1 - y0);

            // Starting the error at half of dx centres the steps. Example: (0, 0) to (4, 2) plots
            // (0,0), (1,0), (2,1), (3,1), (4,2).
            int error = dx / 2;
            int ystep = (y0 < y1) ? 1 : -1;
            int y = y0;

            for (int x = x0; x <= x1; x++)
            {
                if (STEEP)
                {
                    plot(y, x);
                }
                else
                {
                    plot(x, y);
                }

                error = error - dy;
                if (error < 0)
                {
                    y += ystep;
                    error = error + dx;
                }
            }
        }
    }

    /// <summary>
    /// Methods for raster graphic ellipse output.
    /// </summary>
    public class bbCircle
    {
        private static void PaintLine(int x, int xx, int y, Action<int, int> plotPoint)
        {
            // Both ends are included, so a span from x to xx plots xx - x + 1 points.
            while (x <= xx)
            {
                plotPoint(x++, y);
            }
        }

        /// <summary>
        /// Mirrors one octant point into all eight octants, or fills four horizontal spans. Where x
        /// is 0 or x equals y, the same pixel or span can be plotted more than once.
        /// </summary>
        private static void PaintPoints(int x0, int y0, int x, int y, bool fill, Action<int, int> plotPoint)
        {
            if (!fill)
            {
                plotPoint(x0 - x, y0 + y);
                plotPoint(x0 + x, y0 + y);
                plotPoint(x0 - y, y0 + x);
                plotPoint(x0 + y, y0 + x);
                
                plotPoint(x0 - y, y0 - x);
                plotPoint(x0 + y, y0 - x);
                plotPoint(x0 - x, y0 - y);
                plotPoint(x0 + x, y0 - y);
            }
            else
            {
                PaintLine(x0 - x, x0 + x, y0 + y, plotPoint);
                PaintLine(x0 - y, x0 + y, y0 + x, plotPoint);
                
                PaintLine(x0 - x, x0 + x, y0 - y, plotPoint);
                PaintLine(x0 - y, x0 + y, y0 - x, plotPoint);
            }
        }

        /// <summary>
        /// Midpoint circle that walks one octant from the top (0, radius) until x passes y; a
        /// negative radius plots nothing.
        /// </summary>
        public static void Interpolate_Bressenham(int x0, int y0, int radius, bool fill, Action<int, int> plotPoint)
        {
            int x = 0, y = radius;
            // d is the midpoint decision value. On a diagonal step it receives deltaSE plus
            // deltaE, which starts at -2r + 2 + 3 = -2r + 5.
            int d = 1 - radius;
            int deltaE = 3;
            int deltaSE = -2 * radius + 2;
            while (x <= y) 
            { 
                PaintPoints(x0, y0, x, y, fill, plotPoint);

                // d >= 0 means the midpoint lies outside the circle, so y also steps inward.
                // deltaSE grows by 2 only on those steps, while deltaE grows by 2 every step.
                if (d >= 0)
                {
                    d += deltaSE;
                    deltaSE += 2;
                    y--;
                }
                d += deltaE;
                deltaE += 2;
                x++;
            }
        }
    }

    /// <summary>
    /// Filter values from constant interval.
    /// </summary>
    public class bbIntervalFilter
    {
        /// <summary>
        /// One time slot of the ring. For plain values it sums values and counts them; for angles
        /// it sums unit-vector sine and cosine components.
        /// </summary>
        private struct Sample
        {
            public bool Empty;
            
            /// <summary>
            /// Sum of samples (common values). Sinus of angle value (daegrees, radians).
            /// </summary>
            public double SumOrSinus;

            /// <summary>
            /// Count of samples (common values). Cosinus of angle value (daegrees, radians).
            /// </summary>
            public double CountOrCosinus;
            
            public DateTime TimeEnd;

            public void AddValue(double value, bool isAngleInDegrees = false)
            {
                // Resets the stale sums of a slot being reused before the first value is
                // accumulated.
                if (Empty)
                {
                    SumOrSinus = 0;
                    CountOrCosinus = 0;
                }

                if (!isAngleInDegrees)
                {
                    SumOrSinus += value;
                    CountOrCosinus += 1;
                }
                else
                {
                    // Angles are averaged as vectors so that values around 0/360 do not cancel
                    // out; 350 and 10 add up to a vector pointing at 0.
                    SumOrSinus += Math.Sin(bbAngle.degrees_TO_radians(value));
                    CountOrCosinus += Math.Cos(bbAngle.degrees_TO_radians(value));
                }
                Empty = false;
            }
        }

        /// <summary>
        /// milliseconds
        /// </summary>
        public int IntervalLengthMilliSeconds { get; }
        public int SamplesPerInterval { get; }
        public bool ContainsAnglesInDegrees { get; }

        /// <summary>
        /// Width of one slot in milliseconds, by integer division: 1000 ms over 3 slots gives 333.
        /// </summary>
        private readonly int stepDelay;
        private int sampleIndex = 0;
        private readonly Sample[] samples;

        public bbIntervalFilter(int intervalLengthMilliseconds, int samplesPerInterval, bool containsAnglesInDegrees = false)
        {
            this.IntervalLengthMilliSeconds = intervalLengthMilliseconds;
            this.SamplesPerInterval = samplesPerInterval;
            this.ContainsAnglesInDegrees = containsAnglesInDegrees;
            // A samplesPerInterval of 0 makes this integer division throw DivideByZeroException.
            this.stepDelay = intervalLengthMilliseconds / samplesPerInterval;
            this.samples = new Sample[samplesPerInterval];

            for (int I = 0; I < samplesPerInterval; I++)
            {
                samples[I].Empty = true;
            }
        }

        public void AddValue(double value)
        {
            var NOW = DateTime.UtcNow;
            // A fresh slot opens a window that ends one step from now.
            if (samples[sampleIndex].Empty)    // first added value.
            {
                samples[sampleIndex].TimeEnd = NOW.AddMilliseconds(stepDelay);
                samples[sampleIndex].AddValue(value, ContainsAnglesInDegrees);
                return;
            }

            // Values that arrive before the slot's end time join the same slot.
            if (samples[sampleIndex].TimeEnd > NOW)     // next value in curent time interval.
            {
                samples[sampleIndex].AddValue(value, ContainsAnglesInDegrees);
                return;
            }

            // Aligns the next end time to the step grid after the old end, and strictly after now.
            // Example: step 100, now 250 ms past the old end gives 250 / 100 = 2, plus 1 = 3, so
            // the new end is 300 ms past the old end.
            var STEPOFFSET = (int)((NOW - samples[sampleIndex].TimeEnd).TotalMilliseconds / stepDelay) + 1;
            var ENDTIME = samples[sampleIndex].TimeEnd.AddMilliseconds(STEPOFFSET * stepDelay);
            // Advances only one slot however many steps have passed; slots skipped in time keep
            // old data, which GetAverage excludes by their end time.
            sampleIndex++;
            if (sampleIndex >= SamplesPerInterval)
            {
                sampleIndex = 0;
            }

            samples[sampleIndex].TimeEnd = ENDTIME;
            // Marks the reused slot empty so AddValue clears its old sums before adding.
            samples[sampleIndex].Empty = true;
            samples[sampleIndex].AddValue(value, ContainsAnglesInDegrees);
        }

        /// <summary>
        /// Available only if SamplesPerInterval > 0.
        /// </summary>
        public double GetAverage(double defaultValue = 0)
        {
            // Only slots whose window ended within the last interval length take part.
            var BEGIN = DateTime.UtcNow.AddMilliseconds(-IntervalLengthMilliSeconds);
            if (!ContainsAnglesInDegrees)
            {
                double AVG = 0;
                double SMALLAVG = 0;
                foreach (var S in samples)
                {
                    if (S.TimeEnd >= BEGIN && !S.Empty)
                    {
                        AVG++;
                        // Each slot's own mean is weighted equally, not each value. Example: a
                        // slot holding 1 and 3 (mean 2) and a slot holding 10 give 6.
                        SMALLAVG += S.SumOrSinus / S.CountOrCosinus;
                    }
                }
                if (AVG > 0)
                {
                    return SMALLAVG / AVG;
                }
                else
                {
                    return defaultValue;
                }
            }
            else
            {
                //use degrees
                double AVGSIN = 0;
                double AVGCOS = 0;
                foreach (var S in samples)
                {
                    // For angles, the raw component sums are added, so each value counts equally.
                    if (S.TimeEnd >= BEGIN && !S.Empty)
                    {
                        AVGSIN += S.SumOrSinus;
                        AVGCOS += S.CountOrCosinus;
                    }
                }
                // With no contributing slot, both sums remain 0 and the default is returned.
                if (AVGSIN == 0 && AVGCOS == 0)
                {
                    return defaultValue;
                }
                else
                {
                    // Atan2 gives (-180, 180] after conversion, so the average is not wrapped into
                    // 0..360. Example: 340 and 350 give -15.
                    return bbAngle.radians_TO_degrees(Math.Atan2(AVGSIN, AVGCOS));
                }
            }
        }
    }
}
