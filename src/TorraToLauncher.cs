/*
 * Starts the main program by having schtasks.exe run a named scheduled task; if that throws, times
 * out or exits nonzero, it launches TorraToEdu.exe from the launcher's own folder instead. The
 * process returns 0 when either route starts something and 1 otherwise.
 */
using System;
using System.IO;
using System.Diagnostics;

// 启动器：通过计划任务启动主程序
internal static class TorraToLauncher
{
    /// <summary>
    /// Passed to schtasks /tn; if no task has this name, schtasks exits nonzero and the direct
    /// launch runs.
    /// </summary>
    private const string TaskName = "TorraToEdu_Launch";

    static int Main()
    {
        // 通过计划任务启动
        try
        {
            ProcessStartInfo psi = new ProcessStartInfo();
            psi.FileName = "schtasks.exe";
            psi.Arguments = "/run /tn \"" + TaskName + "\"";
            psi.CreateNoWindow = true;
            psi.UseShellExecute = false;
            psi.WindowStyle = ProcessWindowStyle.Hidden;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            
            Process p = Process.Start(psi);
            if (p != null)
            {
                // A timeout after 5000 ms or any nonzero exit code falls through to the direct
                // launch below.
                if (p.WaitForExit(5000) && p.ExitCode == 0) // 最多等5秒
                {
                    // 计划任务启动成功，退出启动器
                    return 0;
                }
            }
        }
        catch { }

        // 回退：尝试直接启动
        try
        {
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            string exeName = Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName);

            // Only the main program is started; other executables in the folder are left alone.
            string[] candidates = Directory.GetFiles(baseDir, "TorraToEdu.exe");
            foreach (string exe in candidates)
            {
                string name = Path.GetFileName(exe);
                // Skips the launcher itself if it carries the same file name, so it never restarts
                // itself.
                if (string.Equals(name, exeName, StringComparison.OrdinalIgnoreCase)) continue;
                if (name.StartsWith("unins", StringComparison.OrdinalIgnoreCase)) continue;

                ProcessStartInfo psi = new ProcessStartInfo();
                psi.FileName = exe;
                psi.WorkingDirectory = baseDir;
                psi.UseShellExecute = true;
                // Only the first match is started; a start failure throws and ends with exit code
                // 1.
                Process.Start(psi);
                return 0;
            }
        }
        catch { }

        return 1;
    }
}
