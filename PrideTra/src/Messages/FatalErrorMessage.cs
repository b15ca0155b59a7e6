/*
 * Message carrying an already localized error description, fixed at construction; no translation
 * happens in this class.
 */
namespace PrideTra.Messages
{
	public sealed class FatalErrorMessage : IMessage
	{
		public string LocalizedErrorDescription
		{
			get;
			private set;
		}

		public FatalErrorMessage(string localizedErrorDescription)
		{
			LocalizedErrorDescription = localizedErrorDescription;
		}
	}
}
