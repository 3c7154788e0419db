/*
 * Status codes numbered from one: Continue is 1, CancelbyUser 2, IncorrectPassword 3.
 */
using System.Runtime.InteropServices;

namespace EvteDor
{
    [ComVisible(false)]
    public enum DownloadStatus
    {
        Continue = 1,

        CancelbyUser,

        IncorrectPassword,
    };
}
