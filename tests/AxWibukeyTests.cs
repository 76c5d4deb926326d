/*
 * Checks that raising WkNetResult through an AxWibukeyEventMulticaster built on the wrapper runs
 * every OnWkNetResult handler, each given the wrapper as sender.
 */
using System;
using System.Collections.Generic;
using AxWIBUKEYLib;
using Xunit;

public class AxWibukeyTests
{
	[Fact]
	public void WkNetResultReachesEveryHandlerWithTheWrapperAsSender()
	{
		using (var ax = new AxWibukey())
		{
			var senders = new List<object>();
			ax.OnWkNetResult += (s, e) => senders.Add(s);
			// A second handler shows that the event reaches every subscriber, not only the first.
			ax.OnWkNetResult += (s, e) => senders.Add(s);

			new AxWibukeyEventMulticaster(ax).WkNetResult();

			Assert.Equal(new object[] { ax, ax }, senders);
		}
	}
}
