/*
 * Finds the longest unbroken stretch, in minutes, of entries coded d.hb.돐(), 뎚뎴() or 뎚돬() within a
 * time window. Each such entry adds its part clipped to the window, any other code resets the
 * running total, and the largest total seen is returned.
 */
using System;
using System.Linq;
using 돛;

namespace 돎
{
    static class LongestActivityRun
    {
        public static double 덷(EvaluationData 일단위자료, System.DateTime 시작시각, System.DateTime 끝시각)
        {
            double 최대 = 0;
            double 임시 = 0;
            foreach (ChangePoint 로그 in 일단위자료.돎())
            {
                if (로그.돛() <= 시작시각) continue;
                if (로그.덷() >= 끝시각) break;
                if (로그.돎() == d.hb.돐() || 로그.돎() == d.hb.뎚뎴() || 로그.돎() == d.hb.뎚돬())
                {
                    System.DateTime 시작 = (로그.덷() < 시작시각) ? 시작시각 : 로그.덷();
                    System.DateTime 끝 = (로그.돛() > 끝시각) ? 끝시각 : 로그.돛();

                    임시 += (끝 - 시작).TotalMinutes;
                    최대 = Math.Max(최대, 임시);
                }
                else
                {
                    임시 = 0;
                }
            }
            return 최대;
        }
    }
}
