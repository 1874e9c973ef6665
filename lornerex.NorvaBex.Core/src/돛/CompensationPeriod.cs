using 돎;

namespace 돛;

/// <summary>
/// 보상 기간
/// 처음 미복무의 시작는 제외
/// </summary>
internal class CompensationPeriod
{
	/// <summary>
	/// 기간 시작일
	/// 휴가, 연수 등 최종 종료일 기준
	/// 휴가, 연수 등 미복무기간 고려
	/// (처음 미복무간은 제외)
	/// </summary>
	public DateTime clc = DateTime.MinValue;
	/// <summary>
	/// Start plus the limit in minutes; e.g. clc 08:00 with cle 120 gives 10:00.
	/// </summary>
	public DateTime 덷() => clc.AddMinutes(cle);

	/// <summary>
	/// 보상 대상 행위
	/// </summary>
	public string cld = d.hb.돏();
	
	/// <summary>
	/// 기간 종료일
	/// 기산일부터 7일째 해당일 나머지 로테이션 구간 허용
	/// 최종 종료일이 7일 이후일 수 있음
	/// </summary>
	public DateTime clf = DateTime.MinValue;

	/// <summary>
	/// 보상 한도(분)
	/// </summary>
	public double cle;

	/// <summary>
	/// 휴가, 연수 등 최소 보상 시간
	/// 이 시간 이상만 보상함
	/// </summary>
	public double clh;

	/// <summary>
	/// true : 휴가, 연수 등은 n분 이상만 보상
	/// </summary>
	public bool clg = true;

	/// <summary>
	/// 보상 기간 공제 구간
	/// </summary>
	public List<Span> cli = new();

	/// <summary>
	/// 최종 공제일(보상 종료일)
	/// </summary>
	/// <returns></returns>
	public DateTime 돎()
	{
		// Stays MinValue when no deduction intervals exist.
		var 최종일 = DateTime.MinValue;
		foreach (var r in cli)
		{
			if (최종일 < r.chn)
			{
				최종일 = r.chn;
			}
		}
		return 최종일;
	}

	/// <summary>
	/// 보상 시간(분) 계산
	/// </summary>
	/// <returns></returns>
	public double 돛()
	{
		double nRet = 0;
		foreach (var 공제 in cli)
		{
			nRet += 공제.돛();
		}
		return nRet;
	}

	/// <summary>
	/// 보상 완료 여부
	/// </summary>
	/// <returns></returns>
	public bool 돇() => 돛() >= cle;

	/// <summary>
	/// 보상 잔여 시간(분)
	/// </summary>
	/// <returns></returns>
	public double 돖() => cle - 돛();

	/// <summary>
	/// The end is measured from the start converted through the time zone; e.g. with n근무주간 = 2, clf
	/// falls 21 days after that converted start.
	/// </summary>
	public CompensationPeriod(DateTime n서일, int n근무주간, double n보상시간, TimeZoneInfo nTimeZone)
	{
		clc = n서일;
		
		//clf 계산용
		var sdate = EvaluationTime.돎(clc, nTimeZone);
		
		clf = sdate.AddDays(7 * (n근무주간 + 1));
		cle = n보상시간;
	}
}
