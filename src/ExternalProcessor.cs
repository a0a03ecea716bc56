/*
 * Launches one external executable at a time and reports when it exits. StartExternalProcess
 * checks the path, optionally passes an existing file as a quoted argument, and starts a process
 * with exit events enabled. When the process exits, OnProcessExited calls the ExeExited callback
 * and disposes the process.
 */
using Aurora.Api;
using System;
using System.Diagnostics;
using System.IO;

namespace VisionCommon
{
    public class ExternalProcessor
    {
        private static Logger _Logger = new Logger(typeof(ExternalProcessor).Name);

        private static Process _Process;

        /// <summary>
        /// A callback passed to StartExternalProcess replaces whatever is stored here; passing none
        /// keeps the previous one.
        /// </summary>
        public static event Action ExeExited;

        public static void StartExternalProcess(string exePath, string argPath = null, Action exeExited = null)
        {
            try
            {
                if (!File.Exists(exePath))
                {
                    _Logger.FuncE($"Path Error : {exePath}");
                    return;
                }

                if (exeExited != null)
                    ExeExited = exeExited;

                ProcessStartInfo processStartInfo;
                // An argument path that is blank or missing is dropped, and the executable starts
                // with no arguments. Quoting keeps a path with spaces as one argument.
                if (!string.IsNullOrWhiteSpace(argPath) && File.Exists(argPath))
                {
                    processStartInfo = new ProcessStartInfo
                    {
                        FileName = exePath,
                        Arguments = $"\"{argPath}\"",
                        UseShellExecute = false,
                        WindowStyle = ProcessWindowStyle.Normal
                    };
                }
                else
                {
                    processStartInfo = new ProcessStartInfo
                    {
                        FileName = exePath,
                        UseShellExecute = false,
                        WindowStyle = ProcessWindowStyle.Normal
                    };
                }

                _Process = new Process
                {
                    StartInfo = processStartInfo,
                    EnableRaisingEvents = true
                };

                _Process.Exited += OnProcessExited;

                // Each start overwrites _Process, so only the latest process is held here.
                _Process.Start();
            }
            catch (Exception ex)
            {
                _Logger.FuncE(ex.Message);
            }
        }

        /// <summary>
        /// This runs on a thread-pool thread when the process ends, so callback code that touches
        /// UI must marshal to the UI thread itself.
        /// </summary>
        private static void OnProcessExited(object sender, EventArgs e)
        {
            _Logger.FuncI("External process exited.");
            ExeExited?.Invoke();
            (sender as Process)?.Dispose();
        }
    }
}
