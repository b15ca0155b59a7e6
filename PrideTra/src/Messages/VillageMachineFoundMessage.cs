using UnityEngine;

namespace PrideTra.Messages
{
	/// <summary>
	/// Message carrying no data.
	/// </summary>
	public sealed class VillageMachineFoundMessage : IMessage
	{
		public VillageMachineFoundMessage()
		{
		}
	}
}
