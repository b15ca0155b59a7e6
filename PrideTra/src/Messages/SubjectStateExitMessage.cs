namespace PrideTra.Messages
{
	/// <summary>
	/// Subject can be changed after construction.
	/// </summary>
	public sealed class SubjectStateExitMessage : IMessage
	{
		public SubjectName Subject
		{
			get;
			set;
		}

		public SubjectStateExitMessage(SubjectName subject)
		{
			Subject = subject;
		}
	}
}
