// Stand-in for the Amazon in-app purchasing plugin (AmazonIAPManager). No store is reached and nothing
// is ever bought here; it only carries the event that the scripts listen to.
using System;

public class AmazonIAPManager
{
	public static event Action<string> purchaseFailedEvent;
}
