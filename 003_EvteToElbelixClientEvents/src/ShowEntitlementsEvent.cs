using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
	/// <summary>
	/// Used to show entitlements for the given server.
	/// </summary>
	public class ShowEntitlementsEvent : PubSubEvent<IServer>
	{	
	}
}
