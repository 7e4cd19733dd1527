// Stand-in for the reader's native driver library (the code behind NativeMethods.Code_*).
// A reader or base station is not rebuilt here: this plain stand-in reports the recovery ports
// and readers it is set to (none unless set), and its recovery reports DOWNLOAD_INIT, progress
// up to 100 and DOWNLOAD_SUCCESS through the callback before it returns.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace Aspen.Mvvm.Domain
{
    public enum CodeFileDownloadStatus
    {
        DOWNLOAD_INIT,
        DOWNLOAD_IN_PROG,
        DOWNLOAD_SUCCESS,
        DOWNLOAD_NOT_APPLICABLE,
        DOWNLOAD_AUTH_FAILED,
        DOWNLOAD_FAIL_RESP_TIMEOUT,
        DOWNLOAD_ERR_MFG_SW_VER_CHECK,
    }

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate int downloadProgressNotification(IntPtr handle, CodeFileDownloadStatus status, int progress);

    public static class NativeMethods
    {
        /// <summary>
        /// Stand-in setting: serial ports in recovery mode, e.g. "COM3", "COM7".
        /// </summary>
        public static readonly List<string> RecoveryPorts = new List<string>();

        /// <summary>
        /// Stand-in setting: one entry per attached reader, as
        /// "RawDeviceName|ModelName|SerialNumber|DeviceCode|CommunicationMode".
        /// </summary>
        public static readonly List<string> Readers = new List<string>();

        public const string DriverVersion = "0.0.0.0";

        /// <summary>
        /// Writes the recovery ports run together ("COM3COM7") and returns their count.
        /// </summary>
        public static int Code_GetDFUDevices(StringBuilder comPorts, uint bufferSize)
        {
            return Fill(comPorts, bufferSize, string.Concat(RecoveryPorts), RecoveryPorts.Count);
        }

        /// <summary>
        /// Writes the attached readers one a line and returns their count.
        /// </summary>
        public static int Code_GetDevices(StringBuilder deviceInfos, uint bufferSize)
        {
            return Fill(deviceInfos, bufferSize, string.Join("\n", Readers), Readers.Count);
        }

        public static int Code_GetDriverVersion(StringBuilder version, uint bufferSize)
        {
            return Fill(version, bufferSize, DriverVersion, 0);
        }

        /// <summary>
        /// Blocks until the recovery of the port ends. Returns 0 on success, -1 for a port that
        /// is not in recovery mode.
        /// </summary>
        public static int Code_PerformDFURecovery(StringBuilder portName, StringBuilder directory, downloadProgressNotification callback)
        {
            if (!RecoveryPorts.Contains(portName.ToString()))
            {
                callback(IntPtr.Zero, CodeFileDownloadStatus.DOWNLOAD_NOT_APPLICABLE, 0);
                return -1;
            }
            callback(IntPtr.Zero, CodeFileDownloadStatus.DOWNLOAD_INIT, 0);
            for (int progress = 10; progress <= 100; progress += 10)
            {
                callback(IntPtr.Zero, CodeFileDownloadStatus.DOWNLOAD_IN_PROG, progress);
            }
            callback(IntPtr.Zero, CodeFileDownloadStatus.DOWNLOAD_SUCCESS, 100);
            return 0;
        }

        private static int Fill(StringBuilder buffer, uint bufferSize, string text, int count)
        {
            buffer.Clear();
            buffer.Append(text.Length < bufferSize ? text : text.Substring(0, (int)bufferSize - 1));
            return count;
        }
    }
}
