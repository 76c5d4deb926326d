/*
 * Relays the COM WkNetResult event to the owning AxWibukey by calling its RaiseOnWkNetResult.
 */
namespace AxWIBUKEYLib
{
	using System;
	using System.Runtime.InteropServices;

	[ClassInterface(ClassInterfaceType.None)]
	public class AxWibukeyEventMulticaster : WIBUKEYLib._WibukeyEvents
	{
		// parent member
		private AxWibukey parent;

		public AxWibukeyEventMulticaster(AxWibukey parent)
		{
			this.parent = parent;
		}

		public virtual void WkNetResult()
		{
			System.EventArgs e = new System.EventArgs();
			// The parent is passed as sender, and the empty EventArgs carry no result data.
			this.parent.RaiseOnWkNetResult(parent, e);
		}
	}
}
