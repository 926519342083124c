// The fifth argument of HttpRequest: whether the call is logged for analysis (its parameters go with an error report).
public class DataLogStatus
{
	public const int NON_ANALYTIC = 0;
	public const int ANALYTIC_BACKGROUND_REQUEST = 1;
}
