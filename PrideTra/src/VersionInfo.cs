/*
 * Holds static build information: a fixed version number and platform string, plus an environment
 * and a staging flag that start at their default values and can be overridden at runtime.
 */
using System;
using PrideTra.Versioning;
using UnityEngine;

namespace PrideTra
{
	public static class VersionInfo
	{
        private static MB20Environment _environment;

	    public static System.Version Version
	    {
	        // Parses a new Version object on every read.
	        get { return new System.Version("2.1.472.3657"); }
	    }

	    public static MB20Environment Environment 
	    {
	        get { return _environment; }
	    }

	    public static bool IsStaging { get; private set; }

	    public static void OverrideEnvironment(int environmentId)
	    {
	        // Only defined enum values are accepted. Any other number logs a warning and leaves
	        // the current environment unchanged.
	        if (Enum.IsDefined(typeof(MB20Environment), environmentId)) {
	            _environment = (MB20Environment) environmentId;
	            return;
	        }
	        Debug.LogWarningFormat("Environment '{0}' is not known; It remains set as {1}", environmentId, _environment);
	    }

	    public static void OverrideStagingStatus(bool isStaging)
	    {
	        IsStaging = isStaging;
	    }
        
        public static string Platform
        {
            get
            {
                return "standalonewindows";
            }
        }
    }
}
