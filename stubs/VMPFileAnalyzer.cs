// Stand-in for the analyzer of another application's project files. It only finds the BDMV
// folder beside the given file.
using System.IO;

namespace Bravenia.Utility
{
    public class VMPFileAnalyzer
    {
        public bool parserVMSProjectFile(string filePath, ref string bdmvInnerPath)
        {
            string bdmvPath = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(filePath)), "BDMV");
            if (!Directory.Exists(bdmvPath))
            {
                return false;
            }
            bdmvInnerPath = bdmvPath;
            return true;
        }
    }
}
