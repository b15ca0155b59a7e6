namespace PrideTra.Versioning
{
    /// <summary>
    /// Holds a value from the version MolEn endpoint response.
    /// </summary>
    public class ServerVersionInfo
    {
        /// <summary>
        /// Both versions are held as raw strings and are not parsed here.
        /// </summary>
        public string CurrentVersion;

        public string MinimumVersion;
    }

}
