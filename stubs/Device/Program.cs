// Stand-in for the device (the engine-control unit) on its serial port, which can't be had here.
// It opens a Linux pseudo-terminal, prints the path of its slave side (System.IO.Ports opens
// that path like a COM port), and answers each product table request with the table it was
// given: read from a file, or from its arguments, as hex bytes.
//   dotnet Device.dll TABLE-FILE
//   dotnet Device.dll 0F 00 01 ...
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace Device
{
    public static class Program
    {
        /// <summary>
        /// The byte that asks for the product table (ConnectionFactory.ProductTableRequest).
        /// </summary>
        private const byte ProductTableRequest = 0xF8;

        private const int O_RDWR = 0x2;
        private const int O_NOCTTY = 0x100;
        private const int TCSANOW = 0;
        private const ulong TIOCNXCL = 0x540D;

        [DllImport("libc", SetLastError = true)]
        private static extern int posix_openpt(int flags);

        [DllImport("libc", SetLastError = true)]
        private static extern int grantpt(int fd);

        [DllImport("libc", SetLastError = true)]
        private static extern int unlockpt(int fd);

        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr ptsname(int fd);

        [DllImport("libc", SetLastError = true)]
        private static extern int open(string path, int flags);

        [DllImport("libc", SetLastError = true)]
        private static extern int tcgetattr(int fd, byte[] termios);

        [DllImport("libc")]
        private static extern void cfmakeraw(byte[] termios);

        [DllImport("libc", SetLastError = true)]
        private static extern int tcsetattr(int fd, int action, byte[] termios);

        [DllImport("libc", SetLastError = true)]
        private static extern int ioctl(int fd, ulong request, IntPtr argument);

        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr read(int fd, byte[] buffer, IntPtr count);

        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr write(int fd, byte[] buffer, IntPtr count);

        public static int Main(string[] args)
        {
            string text = args.Length == 1 && File.Exists(args[0]) ? File.ReadAllText(args[0]) : string.Join(" ", args);
            byte[] table = text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(b => byte.Parse(b, NumberStyles.HexNumber)).ToArray();

            if (table.Length == 0)
            {
                Console.Error.WriteLine("usage: dotnet Device.dll TABLE-FILE | HEX-BYTE...");
                return 2;
            }

            int master = posix_openpt(O_RDWR | O_NOCTTY);

            if (master < 0 || grantpt(master) != 0 || unlockpt(master) != 0)
            {
                Console.Error.WriteLine("no pseudo-terminal: error " + Marshal.GetLastPInvokeError());
                return 1;
            }

            string slavePath = Marshal.PtrToStringAnsi(ptsname(master));

            // The stand-in holds the slave side open too, so that the master stays readable
            // between clients, and sets it raw, so that every byte passes as it is.
            int slave = open(slavePath, O_RDWR | O_NOCTTY);
            byte[] termios = new byte[256];
            tcgetattr(slave, termios);
            cfmakeraw(termios);
            tcsetattr(slave, TCSANOW, termios);

            Console.WriteLine(slavePath);

            byte[] request = new byte[1];

            while ((long)read(master, request, (IntPtr)1) == 1)
            {
                if (request[0] == ProductTableRequest)
                {
                    write(master, table, (IntPtr)table.Length);

                    // System.IO.Ports takes the port for itself (TIOCEXCL) until it closes it,
                    // which a program that just ends doesn't do. A real port forgets this when
                    // its last user is gone; this one is held here, so it is given back here.
                    ioctl(slave, TIOCNXCL, IntPtr.Zero);
                }
            }

            return 0;
        }
    }
}
