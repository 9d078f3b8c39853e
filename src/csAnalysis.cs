/// <summary>
/// The program's side of analytics: one event per battle result.
/// </summary>
public class csAnalysis
{
	static csAnalysis inst;
	public static csAnalysis Inst
	{
		get
		{
			if (inst == null)
			{
				inst = new csAnalysis();
			}
			return inst;
		}
	}

	public void SendEvent(string category, params string[] fields)
	{
		AnalyticsService.LogEvent(category, fields);
	}
}
