// Stand-in for the WIBU-KEY control's type library (WIBUKEYLib): the event interface that the control's wrapper sinks.
using System.Runtime.InteropServices;

namespace WIBUKEYLib
{
	[Guid("a3e1a211-f9f7-440e-b9a9-d64e5f439983")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface _WibukeyEvents
	{
		[DispId(1)]
		void WkNetResult();
	}
}
