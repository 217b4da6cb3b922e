/*
 * Three enums, each starting with Undefined as zero: error severity, progression status, resource
 * flow.
 */
namespace GameAnalyticsSDK
{
	public enum GAErrorSeverity
	{
		Undefined,
		Debug,
		Info,
		Warning,
		Error,
		Critical
	}
	
	public enum GAProgressionStatus
	{
		Undefined,
		Start,
		Complete,
		Fail
	}
	
	public enum GAResourceFlowType
	{
		Undefined,
		Source,
		Sink
	}
}
