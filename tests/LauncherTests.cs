using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;
using DDTLauncher;
using Xunit;

namespace DDTLauncher.Tests
{
    public class LauncherTests
    {
        private static Process StartLauncher()
        {
            ProcessStartInfo startInfo = new ProcessStartInfo("mono", "\"" + typeof(ApplicationWeb).Assembly.Location + "\" 3 alice s3cr&t");
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            startInfo.EnvironmentVariables["http_proxy"] = "http://127.0.0.1:8808";
            return Process.Start(startInfo);
        }

        private static Process[] StartCopies(string name, int count)
        {
            string path = Path.Combine(Path.GetTempPath(), name);
            File.Copy("/bin/sleep", path, true);
            return Enumerable.Range(0, count).Select(i => Process.Start(path, "60")).ToArray();
        }

        [Fact]
        public void StartPrintsTheKeyOfTheLogin()
        {
            Process launcher = StartLauncher();
            Assert.True(launcher.WaitForExit(30000));
            Assert.Matches("^[0-9a-f]{32}$", launcher.StandardOutput.ReadToEnd());
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:8808");
            Task logins = Task.Run(() => { for (int i = 0; i < 3; i++) ApplicationWeb.RandomKey(3, "alice", "s3cr&t"); });
            Assert.True(logins.Wait(10000));
        }

        [Fact]
        public void DebuggerEndsTheLauncher()
        {
            Process debugger = StartCopies("debugger2", 1)[0];
            try
            {
                Process launcher = StartLauncher();
                Assert.True(launcher.WaitForExit(30000));
                Assert.Equal("", launcher.StandardOutput.ReadToEnd());
                Assert.Equal(137, launcher.ExitCode);
            }
            finally
            {
                debugger.Kill();
            }
        }

        [Fact]
        public void ThirdLauncherIsRefusedAndAllEnd()
        {
            Process[] launchers = StartCopies("DDTLauncher", 3);
            Timer timer = new Timer { Interval = 1000 };
            timer.Tick += (sender, e) => Application.OpenForms[0].Close();
            timer.Start();
            ApplicationWeb.CheckAccount();
            timer.Stop();
            Assert.All(launchers, launcher => Assert.True(launcher.WaitForExit(5000)));
        }
    }
}
