/*
 * Values rise from 0 for an unknown system to 7, newest last.
 */
namespace MIBENIX.PCNetMonitor
{
    // Windows operating system versions.
    public enum eOSVersion
    {
        Unknown  = 0,
        Win2K    = 1,
        WinXP    = 2,
        WinVista = 3,
        Win7     = 4,
        Win8     = 5,
        Win81    = 6,
        Win10    = 7,
    }
}
