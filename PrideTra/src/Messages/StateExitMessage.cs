namespace PrideTra.Messages
{
	/// <summary>
	/// StateName can be changed after construction.
	/// </summary>
	public sealed class StateExitMessage : IMessage
	{
		public ElviTraStateName StateName
		{
			get;
			set;
		}

		public StateExitMessage(ElviTraStateName stateName)
		{
			StateName = stateName;
		}
	}
}
