using PrideTra.Versioning;

namespace PrideTra.Messages
{
	/// <summary>
	/// Carries the version check result.
	/// </summary>
	public sealed class VersionCheckCompleteMessage : IMessage
	{
		public VersionCheckResult Result
		{
			get;
			private set;
		}

		public VersionCheckCompleteMessage(VersionCheckResult result)
		{
			Result = result;
		}
	}
}
