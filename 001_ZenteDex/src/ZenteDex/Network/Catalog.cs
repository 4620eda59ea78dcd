/*
 * Holds two plain data types: HttpPostError carries text fields describing a failed HTTP post, and
 * RsBuildVersion exposes a version string, a revision number and two build numbers as static
 * read-only properties.
 */
namespace ZenteDex.Network
{
    public class HttpPostError
    {   
        public string message;
        public string stackTrace;
        public string ip;
        public string account;
        public string nickName;
        public string cmd;
        public string jsonData;
        
    }
}

 
public class RsBuildVersion
{
    static public string BuildVersion { get { return _BuildVersion ; } }
    static public int RevisionNumber { get { return _RevisionNumber; } }
    static public int AOSBuildNumber { get { return _AOSBuildNumber; } }
    static public int IOSBuildNumber { get { return _IOSBuildNumber; } }

    /// <summary>
    /// The getters have no setters, so a new build means editing these initializers.
    /// </summary>
    static string _BuildVersion = "0.6.10";
    static int _RevisionNumber = 14791;
    static int _AOSBuildNumber = 21;
    static int _IOSBuildNumber = 277;
}
