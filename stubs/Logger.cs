// Stand-in for the host framework's logger (Aurora.Api.Logger): writes each line with its
// time, tag, level and text to standard output.
using System;
using System.Runtime.CompilerServices;

namespace Aurora.Api
{
    public class Logger
    {
        private static readonly object _Lock = new object();

        public string Tag { get; }
        public Logger(string tag, string logKey = null)
        {
            Tag = tag;
        }

        public void D(string msg, string funcName = null) => Write("D", msg, funcName);
        public void I(string msg, string funcName = null) => Write("I", msg, funcName);
        public void E(string msg, string funcName = null) => Write("E", msg, funcName);
        public void FuncI(string msg, [CallerMemberName] string funcName = null) => Write("I", msg, funcName);
        public void FuncE(string msg, [CallerMemberName] string funcName = null) => Write("E", msg, funcName);

        private void Write(string level, string msg, string funcName)
        {
            string func = string.IsNullOrEmpty(funcName) ? string.Empty : funcName + "() ";
            lock (_Lock)
            {
                Console.WriteLine($"{DateTime.Now:HH:mm:ss.fff} [{Tag}] {level} {func}{msg}");
            }
        }
    }
}
