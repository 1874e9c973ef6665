using 돎;

namespace 돛;

/// <summary>
/// 주어진 날짜의 단위 정보
/// </summary>
internal abstract class DayUnitInfo
{
	/// <summary>
	/// Time 정보
	/// </summary>
	/// <returns></returns>
	public abstract string 덷();

	/// <summary>
	/// 라벨링
	/// </summary>
	/// <returns></returns>
	public abstract string 돎();
}

/// <summary>
/// 보상정보(Claimtime)
/// </summary>
internal class AssignmentPeriod
{
	/// <summary>
	/// 고유 id
	/// </summary>
	private long id = 0;
	public long 덷() => this.id;
	public void 덷(long n) => id = n;

	/// <summary>
	/// 로그온
	/// </summary>
	private DateTime logOn = DateTime.MinValue;
	public DateTime 돎() => logOn;
	public void 덷(DateTime n) => logOn = n;

	/// <summary>
	/// 로그오프
	/// </summary>
	private DateTime logOff = DateTime.MinValue;
	public DateTime 돛() => logOff;
	public void 돎(DateTime n) => logOff = n;

	/// <summary>
	/// 경과 시간(분)
	/// </summary>
	/// <returns></returns>
	public double 돇() => (logOff - logOn).TotalMinutes;

	/// <summary>
	/// NormEntry 정보
	/// </summary>
	private NormEntry kind = null;
	public NormEntry 돖() => kind;
	public void 덷(NormEntry n) => kind = n;

	/// <summary>
	/// 보상 설정 시간대
	/// </summary>
	private string timeZone = d.hb.뎚뎍();
	public string 뎜() => timeZone;
	public void 덷(string n) => timeZone = n;

	/// <summary>
	/// 설정 시간대 얻기(없으면 Local)
	/// </summary>
	/// <returns></returns>
	public TimeZoneInfo 뎡()
	{
		// An unknown or invalid time zone id falls back to local time instead of throwing.
		try
		{
			return TimeZoneInfo.FindSystemTimeZoneById(this.뎜());
		}
		catch
		{
			return TimeZoneInfo.Local;
		}
	}
	
	public AssignmentPeriod(NormAssignment n시뮬, DateTime n작성일자)
	{
		this.덷(n시뮬.덷());
		this.덷(n시뮬.돎());
		// The log-off is set to the creation date passed in, not taken from the source.
		this.돎(n작성일자);
		this.덷(n시뮬.돛());
		this.덷(n시뮬.돇());
	}

	public AssignmentPeriod(DateTime n로그인, DateTime n로그오프, NormEntry n돠, string n타임존)
	{
		this.덷(0);
		this.덷(n로그인);
		this.돎(n로그오프);
		this.덷(n돠);
		this.덷(n타임존);
	}
}
