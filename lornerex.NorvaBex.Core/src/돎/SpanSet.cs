/*
 * Keeps a list of Span objects, each running from chn to cho, as disjoint ranges inside two
 * limits. Adding merges a span with every stored span it overlaps or touches; removing cuts a span
 * out and may split one in two. The complement and clip methods build new sets through these two
 * operations. Span objects go into the list themselves, so an added span, or one reached through
 * the list accessor, is shared and is changed by later merges and cuts. Totals, maxima and minute
 * counts only take spans whose chq flag is set.
 */
using 돛;
using 돖;
using System;
using System.Collections.Generic;
using System.Linq;

namespace 돎
{
    /// <summary>
    /// A set of spans clamped to [시작한계, 끝한계]. Adding merges overlaps and removing subtracts. Added
    /// spans are mutated in place.
    /// </summary>
    class SpanSet
    {
        /// <summary>
        /// The defaults leave adding and removing without clamping; the complement uses the limits
        /// as the full range to fill.
        /// </summary>
        DateTime 시작한계 = DateTime.MinValue;
        DateTime 끝한계 = DateTime.MaxValue;
        List<Span> 구간목록 = new List<Span>();

        public SpanSet() { }

        public SpanSet(DateTime 시작시각, DateTime 끝시각)
        {
            시작한계 = 시작시각;
            끝한계 = 끝시각;
        }

        /// <summary>
        /// Returns the live list, not a copy, so changes made through it bypass merging and
        /// clamping.
        /// </summary>
        public List<Span> 덷()
        {
            return 구간목록;
        }

        public void 덷(List<Span> 다른초장)
        {
            // Takes the given list as it is, without clamping, merging or sorting its spans, and
            // the caller's list becomes this set's list.
            구간목록 = 다른초장;
        }

        /// <summary>
        /// Clamps and merges the new span. Spans touching at an endpoint are joined. Nothing is
        /// added when an existing span already covers it.
        /// </summary>
        public virtual void 덷(Span 새돗)
        {
            // A span lying entirely before the lower limit or after the upper one is dropped; one
            // that only crosses a limit is cut back to it in place.
            if (새돗.cho < 시작한계)
            {
                return;
            }
            if (새돗.chn > 끝한계)
            {
                return;
            }
            if (새돗.chn < 시작한계)
            {
                새돗.chn = 시작한계;
            }
            if (새돗.cho > 끝한계)
            {
                새돗.cho = 끝한계;
            }
            List<Span> 지워질가지 = new List<Span>();
            // Example: stored 08:00-10:00, adding 10:00-12:00. The stored span is neither inside
            // the new one nor around it and its chn lies outside, but its cho 10:00 lies within,
            // so the new chn becomes 08:00, the stored span is marked, and one span 08:00-12:00 is
            // left.
            foreach (var 돗 in 구간목록)
            {
                if (돗.chn >= 새돗.chn && 돗.cho <= 새돗.cho)
                {
                    지워질가지.Add(돗);
                }
                else
                {
                    // A stored span that already contains the new one ends the call before
                    // anything is added or removed.
                    if (새돗.chn >= 돗.chn && 새돗.cho <= 돗.cho)
                    {
                        return;
                    }
                    // The new span widens as the loop goes, so later stored spans are compared
                    // with the merged range, and one add can absorb several stored spans.
                    if (돗.chn >= 새돗.chn && 돗.chn <= 새돗.cho)
                    {
                        새돗.cho = 돗.cho;
                        지워질가지.Add(돗);
                    }
                    else if (돗.cho >= 새돗.chn && 돗.cho <= 새돗.cho)
                    {
                        새돗.chn = 돗.chn;
                        지워질가지.Add(돗);
                    }
                }
            }
            // Removals wait until after the loop because changing a List while a foreach walks it
            // throws InvalidOperationException.
            구간목록.Add(새돗);
            foreach (var 돗 in 지워질가지)
            {
                구간목록.Remove(돗);
            }
        }

        public virtual void 덷(SpanSet 새초장)
        {
            // The other set's span objects themselves are added, so afterwards both sets may hold,
            // and change, the same objects.
            foreach (var 초장가지 in 새초장.구간목록)
            {
                this.덷(초장가지);
            }
        }

        /// <summary>
        /// Cuts the given span out of every stored span. A span containing it is split in two, and
        /// its tail is added after the loop so that the list is not changed while it is being
        /// iterated.
        /// </summary>
        public virtual void 돎(Span 붙일초장)
        {
            // Limits are handled as in adding: a cut wholly outside them does nothing, and one
            // crossing a limit is clamped in place first.
            if (붙일초장.cho < 시작한계)
            {
                return;
            }
            if (붙일초장.chn > 끝한계)
            {
                return;
            }
            if (붙일초장.chn < 시작한계)
            {
                붙일초장.chn = 시작한계;
            }
            if (붙일초장.cho > 끝한계)
            {
                붙일초장.cho = 끝한계;
            }
            List<Span> 지워질가지 = new List<Span>();
            List<Span> 추가할가지 = new List<Span>();
            foreach (var 돗 in this.구간목록)
            {
                if (돗.chn >= 붙일초장.chn && 돗.cho <= 붙일초장.cho)
                {
                    지워질가지.Add(돗);
                }
                else if (붙일초장.chn > 돗.chn && 붙일초장.cho < 돗.cho)
                {
                    Span 복사된돗 = 돗.덷();
                    복사된돗.chn = 붙일초장.cho;
                    복사된돗.cho = 돗.cho;
                    추가할가지.Add(복사된돗);
                    돗.cho = 붙일초장.chn;
                }
                else if (돗.chn >= 붙일초장.chn && 돗.chn <= 붙일초장.cho)
                {
                    돗.chn = 붙일초장.cho;
                }
                else if (돗.cho >= 붙일초장.chn && 돗.cho <= 붙일초장.cho)
                {
                    돗.cho = 붙일초장.chn;
                }
            }
            foreach (var 돗 in 지워질가지)
            {
                구간목록.Remove(돗);
            }
            foreach (var 돗 in 추가할가지)
            {
                구간목록.Add(돗);
            }
        }

        /// <summary>
        /// Sums 돛() over the spans whose chq flag is set; an empty set, or one with no flagged
        /// span, gives 0.
        /// </summary>
        public double 돎()
        {
            double 구한값 = 0;
            foreach (var 초장가지 in 구간목록)
            {
                if (초장가지.chq)
                {
                    구한값 += 초장가지.돛();
                }
            }
            return 구한값;
        }

        /// <summary>
        /// The largest 돛() among flagged spans, or 0 when there is none.
        /// </summary>
        public double 돛()
        {
            double 구한값 = 0;
            foreach (var 초장가지 in 구간목록)
            {
                if (초장가지.chq)
                {
                    if (초장가지.돛() > 구한값)
                    {
                        구한값 = 초장가지.돛();
                    }
                }
            }
            return 구한값;
        }

        /// <summary>
        /// Tests whether this set's limits lie inside the given range, not whether it holds spans
        /// there.
        /// </summary>
        public bool 덷(DateTime 시작시각, DateTime 끝시각)
        {
            return 시작한계 >= 시작시각 && 끝한계 <= 끝시각;
        }

        /// <summary>
        /// Both ends count as inside, so a time equal to a span's chn or cho matches.
        /// </summary>
        public bool 덷(DateTime 시각)
        {
            foreach (var 돗 in this.덷())
            {
                if (시각 >= 돗.chn && 시각 <= 돗.cho)
                {
                    return true;
                }
            }
            return false;
        }

        //돗들제거()
        public void 돇()
        {
            // The index only advances when nothing is removed, because RemoveAt shifts the next
            // span into the current position.
            int 색인 = 0;
            while (색인 < 구간목록.Count)
            {
                if (구간목록[색인].돖())
                {
                    구간목록.RemoveAt(색인);
                }
                else
                {
                    색인++;
                }
            }
        }

        public void 돎(DateTime 시각1, DateTime 시각2)
        {
            int 색인 = 0;
            while (색인 < 구간목록.Count)
            {
                var 초장돗 = 구간목록[색인];
                // Only spans lying wholly between the two times are removed; spans that merely
                // overlap them are kept unchanged.
                if (초장돗.chn >= 시각1 && 초장돗.cho <= 시각2)
                {
                    구간목록.RemoveAt(색인);
                }
                else
                {
                    색인++;
                }
            }
        }

        public SpanSet 돛(DateTime 시각1, DateTime 시각2)
        {
            // The result has no limits. Spans that only touch a boundary are skipped by the two
            // continue tests, and each remaining span is clipped through what its 덷() returns, not
            // through the stored span.
            SpanSet 구한값 = new SpanSet();
            foreach (var 초장가지 in 구간목록)
            {
                if (초장가지.cho <= 시각1)
                    continue;
                if (초장가지.chn >= 시각2)
                    continue;
                var 복사된초장가지 = 초장가지.덷();
                if (복사된초장가지.chn < 시각1)
                {
                    복사된초장가지.chn = 시각1;
                }
                if (복사된초장가지.cho > 시각2)
                {
                    복사된초장가지.cho = 시각2;
                }
                구한값.덷(복사된초장가지);
            }
            return 구한값;
        }

        /// <summary>
        /// Complement within the limits: the full range minus every stored span.
        /// </summary>
        public SpanSet 돖()
        {
            // Example: limits 00:00-24:00 with stored 08:00-10:00 and 12:00-13:00 give
            // 00:00-08:00, 10:00-12:00 and 13:00-24:00.
            SpanSet 구한값 = new SpanSet(시작한계, 끝한계);
            구한값.덷(new Span(시작한계, 끝한계));
            foreach (var 돗 in this.덷())
            {
                구한값.돎(돗);
            }
            return 구한값;
        }

        public void 덷(int 첨자추가가능최대값)
        {
            // Drops spans from the end of the list until at most the given number remain, so zero
            // empties the set; which spans survive depends on the current order.
            while (구간목록.Count > 첨자추가가능최대값)
            {
                구간목록.RemoveAt(구간목록.Count - 1);
            }
        }

        public void 뎜()
        {
            구간목록.Clear();
        }

        public void 덷(bool 사용여부)
        {
            foreach (var 초장가지 in 구간목록)
            {
                // Sets the chq flag that the totals and minute counts test.
                초장가지.chq = 사용여부;
            }
        }

        /// <summary>
        /// Minutes of counted spans inside [시각1, 시각2). A fully contained span uses its adjusted
        /// length; clipped spans use raw minutes.
        /// </summary>
        public double 돇(DateTime 시각1, DateTime 시각2)
        {
            double 구한값 = 0;
            foreach (var 초장가지 in this.덷())
            {
                if (초장가지.chq)
                {
                    if (초장가지.cho <= 시각1) continue;
                    if (초장가지.chn >= 시각2) continue;

                    // Example with the window 09:00-11:00. A span 08:00-10:00 is neither inside
                    // nor around it and ends inside, giving 60 minutes. A span 10:00-12:00 begins
                    // inside, giving 60. A span 09:00-12:00 contains the window, giving 120.
                    if (초장가지.chn >= 시각1 && 초장가지.cho <= 시각2)
                    {
                        구한값 += 초장가지.돛();
                    }
                    else if (시각1 >= 초장가지.chn && 시각2 <= 초장가지.cho)
                    {
                        구한값 += (시각2 - 시각1).TotalMinutes;
                    }
                    else if (초장가지.cho > 시각1 && 초장가지.cho < 시각2)
                    {
                        구한값 += (초장가지.cho - 시각1).TotalMinutes;
                    }
                    else if (초장가지.chn > 시각1 && 초장가지.chn < 시각2)
                    {
                        구한값 += (시각2 - 초장가지.chn).TotalMinutes;
                    }
                }
            }
            return 구한값;
        }

        public double 돎(SpanSet 새초장)
        {
            double 구한값 = 0;
            // Each span of the argument is measured separately, so time covered by two of its
            // spans is counted twice.
            foreach (var 돗 in 새초장.덷())
            {
                구한값 += this.돇(돗.chn, 돗.cho);
            }
            return 구한값;
        }

        public void 돎(bool 오름순여부)
        {
            // Orders spans by their 돛(), descending when false. List.Sort is unstable, so spans
            // with equal values may change places.
            구간목록.Sort(new ee(오름순여부));
        }

        public void 돛(bool bl)
        {
            // Orders spans by chn in the same way.
            구간목록.Sort(new ef(bl));
        }

        public class ee : IComparer<Span>
        {
            int 방향 = 1;

            public ee(bool 오름순여부)
            {
                if (!오름순여부)
                {
                    방향 = -1;
                }
                else
                {
                    방향 = 1;
                }
            }

            public int Compare(Span x, Span y)
            {
                return 방향 * x.돛().CompareTo(y.돛());
            }
        }

        public class ef : IComparer<Span>
        {
            int 방향 = 1;

            public ef(bool 오름순여부)
            {
                if (!오름순여부)
                {
                    방향 = -1;
                }
                else
                {
                    방향 = 1;
                }
            }

            public int Compare(Span x, Span y)
            {
                return 방향 * x.chn.CompareTo(y.chn);
            }
        }
    }
}
