namespace PrideTra.Messages
{
	/// <summary>
	/// Carries the chosen SubjectName.
	/// </summary>
	public sealed class SubjectSelectedMessage : IMessage
	{
		public SubjectName SelectedSubject
		{
			get;
			private set;
		}

		public SubjectSelectedMessage(SubjectName subject)
		{
			SelectedSubject = subject;
		}
	}
}
