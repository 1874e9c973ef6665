/*
 * Finds stretches of days where a moving average of a per-day value, taken from 일단위자료.돎().덷 with
 * the given filter, stays above 기준기온. It returns each stretch's first-day start, last-day end and
 * highest average. An empty day list returns an empty result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using 돛;

namespace 돎
{
    static class MovingAverageStretches
    {
        public static List<(DateTime, DateTime, double)> 덷(EvaluationData 일단위자료, int 이동평균크기, double 기준기온, string[] 로그필터)
        {
            var 결과 = new List<(DateTime, DateTime, double)>();
            int 일총계 = 일단위자료.뎛().Count;
            if (일총계 == 0) return 결과;

            double[] 일별평균기온배열 = new double[일총계];
            for (int i = 0; i < 일총계; i++)
            {
                일별평균기온배열[i] = 일단위자료.돎().덷(일단위자료.뎛()[i].덷(), 일단위자료.뎛()[i].돎(), 로그필터, string.Empty);
            }

            int 구간시작 = -1;
            int 구간끝 = -1;
            double 최대평균 = 0;

            // Windows slide past both ends and every sum is divided by the full window size, so
            // partial windows weigh less. With size 3, values 6, 6, 6 and threshold 5, the
            // averages are 2, 4, 6, 4 and 2, giving one stretch from day 0 to day 2 with average
            // 6.
            for (int i = 0; i < 일총계 + 이동평균크기 - 1; i++)
            {
                int 시작점 = Math.Max(0, i - 이동평균크기 + 1);
                int 끝점 = Math.Min(일총계 - 1, i);

                double 합 = 0;
                for (int j = 시작점; j <= 끝점; j++) 합 += 일별평균기온배열[j];
                double 현재평균 = 합 / 이동평균크기;

                if (현재평균 > 기준기온)
                {
                    if (구간시작 < 0) 구간시작 = 시작점;
                    구간끝 = 끝점;
                    최대평균 = Math.Max(최대평균, 현재평균);
                }
                else if (구간시작 >= 0)
                {
                    결과.Add((일단위자료.뎛()[구간시작].덷(), 일단위자료.뎛()[구간끝].돎(), 최대평균));
                    구간시작 = -1; 최대평균 = 0;
                }
            }
            if (구간시작 >= 0) 
                결과.Add((일단위자료.뎛()[구간시작].덷(), 일단위자료.뎛()[구간끝].돎(), 최대평균));
            return 결과;
        }
    }
}
