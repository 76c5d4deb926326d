/*
 * Hosts the ActiveX control named by the CLSID given to AxHost and relays its WkNetResult event to
 * .NET handlers. CreateSink connects a multicaster, given this host, to the control's
 * _WibukeyEvents connection point, and DetachSink disconnects it by the saved cookie.
 */
namespace AxWIBUKEYLib
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// Windows Forms wrapper of the WIBU-KEY ActiveX control; forwards the control's WkNetResult event.
	/// </summary>
	public class AxWibukey : AxHost
	{
		private AxWibukeyEventMulticaster eventMulticaster;
		private AxHost.ConnectionPointCookie cookie;

		public AxWibukey() :
				base("6f618c63-081a-46b9-99a8-03516444f564")
		{
		}

		public event EventHandler OnWkNetResult;

		protected override void CreateSink()
		{
			// A failure here is swallowed, which leaves no sink and no events.
			try
			{
				this.eventMulticaster = new AxWibukeyEventMulticaster(this);
				this.cookie = new AxHost.ConnectionPointCookie(this.GetOcx(), this.eventMulticaster, typeof(WIBUKEYLib._WibukeyEvents));
			}
			catch (Exception)
			{
			}
		}

		protected override void DetachSink()
		{
			try
			{
				this.cookie.Disconnect();
			}
			catch (Exception)
			{
			}
		}

		internal void RaiseOnWkNetResult(object sender, EventArgs e)
		{
			if (this.OnWkNetResult != null)
			{
				this.OnWkNetResult(sender, e);
			}
		}
	}
}
