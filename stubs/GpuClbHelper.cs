// Stand-in for the GPU calibration helper (a device); it does nothing.
namespace Bravenia.Utility
{
    public static class GpuClbHelper
    {
        public static void InitializeCalib()
        {
        }
    }
}
