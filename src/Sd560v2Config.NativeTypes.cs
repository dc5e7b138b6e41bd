/*
 * Declares the managed forms of native data used by the configuration form. These are a block of
 * host/target packet-traffic counters, a set of status codes, the Win32 process-startup
 * structures, and cdecl delegate types for calling a native entry point with command-line
 * arguments plus output and input callbacks. All of these are nested in the form class except the
 * delegates, which sit in the global namespace.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Sd560v2Config
{
    public partial class Sd560v2Config : Form
    {
        /// <summary>
        /// Sequential layout keeps the fields in declaration order. The struct is therefore one
        /// block of 17 consecutive 32-bit unsigned values (68 bytes) when passed to native code.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct XDS560_CLIENT_STATS
        {
            /// <summary>
            /// StructSz and Version come first, forming an 8-byte header ahead of the traffic
            /// counters.
            /// </summary>
            public uint StructSz;
            public uint Version;

            // Value indicates packets transferred from host(PC) to target(XDS560v2)
            public uint m_h2t_pktcount;
            public uint m_h2t_totalbytes;
            public uint m_h2t_largestpkt;

            // Value indicates packets transferred from target(XDS560v2) to host(PC)
            public uint m_t2h_pktcount;
            public uint m_t2h_totalbytes;
            public uint m_t2h_largestpkt;

            // Debug stuff to indicate message queue overload
            public uint m_err_maxmsgqueue;
            public uint m_h2t_overload_msgcount;
            public uint m_t2h_overload_msgcount;

            public uint m_t2h_memoryallocated;
            public uint m_h2t_memoryallocated;
            public uint m_t2h_packetspending;
            public uint m_h2t_packetspending;
            public uint m_t2h_maxmemallocated;
            public uint m_h2t_maxmemallocated;
        }

        /// <summary>
        /// DTC_IO_SOK takes the default first value of zero, and every failure is a distinct
        /// negative number, so any result below zero signals an error.
        /// </summary>
        public enum DTC_IO_STATUS
        {
            DTC_IO_SOK,
            DTC_IO_EFAIL = -1,
            DTC_IO_EPARAM = -2,
            DTC_IO_ENOTOPEN = -3,
            DTC_IO_EALLOC = -4,
            DTC_IO_EINVALIDOP = -5,
            DTC_IO_EIO = -6,
            DTC_IO_EBADHANDLE = -7,
            DTC_IO_ETIMEOUT = -8,
            DTC_IO_EEOS = -9,
            DTC_IO_EISOPEN = -10,
            DTC_IO_EVERSION = -11,
            DTC_IO_ESTATE = -12,
        }

        #region Functions used for Process startup and Pipes
        /// <summary>
        /// These structs carry no StructLayout attribute, but C# structs default to sequential
        /// layout, so their fields still marshal in the declared order.
        /// </summary>
        public struct PROCESS_INFORMATION
        {
            public IntPtr hProcess;
            public IntPtr hThread;
            public uint dwProcessId;
            public uint dwThreadId;
        }

        public struct SECURITY_ATTRIBUTES
        {
            public int length;
            public IntPtr lpSecurityDescriptor;
            /// <summary>
            /// A bool field in a marshalled struct maps by default to a 4-byte Win32 BOOL.
            /// </summary>
            public bool bInheritHandle;
        }

        public struct STARTUPINFO
        {
            public uint cb;
            public string lpReserved;
            public string lpDesktop;
            public string lpTitle;
            public uint dwX;
            public uint dwY;
            public uint dwXSize;
            public uint dwYSize;
            public uint dwXCountChars;
            public uint dwYCountChars;
            public uint dwFillAttribute;
            public uint dwFlags;
            public short wShowWindow;
            public short cbReserved2;
            public IntPtr lpReserved2;
            public IntPtr hStdInput;
            public IntPtr hStdOutput;
            public IntPtr hStdError;
        }
        #endregion
    }
}

// Callback definitions for the native configuration interface
[UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
public delegate string DCCallBackInput();
[UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
public delegate void DCCallBackOutput(string output);
/// <summary>
/// The entry point takes argc and argv like a C main, along with the output callback it reports
/// text through and the input callback it obtains strings from; Cdecl must match the native
/// function's calling convention.
/// </summary>
[UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
public delegate int SD_DTC_CONF_Main(int argc, string[] argv, DCCallBackOutput x, DCCallBackInput y);
