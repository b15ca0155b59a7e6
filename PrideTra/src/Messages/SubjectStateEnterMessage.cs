namespace PrideTra.Messages
{
	/// <summary>
	/// Subject can be changed after construction.
	/// </summary>
	public sealed class SubjectStateEnterMessage : IMessage
	{
		public SubjectName Subject
		{
			get;
			set;
		}

		public SubjectStateEnterMessage(SubjectName subject)
		{
			Subject = subject;
		}
	}
}
