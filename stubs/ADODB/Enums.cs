// Stand-in for the ADO COM library (ADODB): the enums that the project names, with ADO's values.
namespace ADODB
{
	public enum ConnectModeEnum
	{
		adModeShareExclusive = 12,
	}

	public enum CursorLocationEnum
	{
		adUseClient = 3,
	}

	public enum CursorTypeEnum
	{
		adOpenUnspecified = -1,
	}

	public enum LockTypeEnum
	{
		adLockOptimistic = 3,
	}

	public enum CommandTypeEnum
	{
		adCmdText = 1,
	}
}
