namespace PrideTra
{
    /// <summary>
    /// The environment a build runs in; Live is the default.
    /// </summary>
    public enum MB20Environment
    {
        Live,
        Dev
    }
}
