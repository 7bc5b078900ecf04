// Stand-in for the VAIO Care toolkit's KnownPathManager: each known path is read from the environment variable of its name.
using System;

namespace VAIOCareToolkit.KnownPath
{
    public class KnownPathManager
    {
        public enum PathEnum
        {
            ProgramFiles,
            ProgramData
        }

        public string GetKnownPath(PathEnum path)
        {
            return Environment.GetEnvironmentVariable(path.ToString());
        }
    }
}
