/// <summary>
/// Two integer codes that tell non-analytic logs from background analytic requests.
/// </summary>
public class DataLogStatus
{
	public const int NON_ANALYTIC = 0;
	public const int ANALYTIC_BACKGROUND_REQUEST = 1;
}
