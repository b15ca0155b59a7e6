namespace PrideTra.Messages
{
	/// <summary>
	/// UIController maps StateName to a UI layout.
	/// </summary>
	public sealed class StateEnterMessage : IMessage
	{
		public ElviTraStateName StateName
		{
			get;
			set;
		}

		public StateEnterMessage(ElviTraStateName stateName)
		{
			StateName = stateName;
		}
	}
}
