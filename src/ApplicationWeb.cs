using DDTLauncher;
using System.Net;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Diagnostics;
using System.Web;
using d2dwinform;

namespace DDTLauncher
{
    public static class ApplicationWeb
    {
        private static CookieContainer cookieContainer;

        static ApplicationWeb()
        {
            cookieContainer = new CookieContainer();
        }

        public static void EndDebuggers()
        {
            Process[] processes = Process.GetProcessesByName("debugger1");
            Process[] processes2 = Process.GetProcessesByName("debugger2");
            Process[] processes3 = Process.GetProcessesByName("debugger3");
            Process[] processes4 = Process.GetProcessesByName("debugger4");
            Process[] processes5 = Process.GetProcessesByName("debugger5");
            // One match under any of the five names ends all launcher processes. Once the current
            // process is killed, the remaining loops do not run.
            foreach (Process process in processes)
            {
                EndLauncher();
            }
            foreach (Process process2 in processes2)
            {
                EndLauncher();
            }
            foreach (Process process3 in processes3)
            {
                EndLauncher();
            }
            foreach (Process process4 in processes4)
            {
                EndLauncher();
            }
            foreach (Process process5 in processes5)
            {
                EndLauncher();
            }
        }

        public static void CheckAccount()
        {
            // The limit is above two, so up to two launcher processes may run; a third triggers
            // the message and then ends every instance, including those already open.
            if (Process.GetProcessesByName("DDTLauncher").Length > 2)
            {
                MessageBox.Show("The launcher is already running.");
                EndLauncher();
            }
        }

        public static void EndLauncher()
        {
            // This includes the current process, so whether other instances are killed first
            // depends on the order the array comes back in.
            foreach (Process process in Process.GetProcessesByName("DDTLauncher"))
            {
                process.Kill();
            }
        }

        public static string RandomKey(int ZoneID, string Username, string Password)
        {
            string key = "";
            HttpWebRequest httpWebRequest = (HttpWebRequest) WebRequest.Create(string.Format("http://game-portal.example/login.aspx?zoneid={0}&username={1}", ZoneID, HttpUtility.UrlEncode(Username)));
            string postData = HttpUtility.UrlEncode("pwd") + "=" + HttpUtility.UrlEncode(Password);
            // The container is static, so cookies set by one login call are sent on later calls.
            httpWebRequest.CookieContainer = cookieContainer;
            httpWebRequest.UserAgent = "KHTML";
            httpWebRequest.Method = "POST";
            httpWebRequest.KeepAlive = true;
            httpWebRequest.Headers.Add("Cache-Control: no-cache");
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";
            httpWebRequest.Host = "game-portal.example";
            byte[] bytes = Encoding.UTF8.GetBytes(postData);
            httpWebRequest.ContentLength = bytes.Length;
            using (Stream requestStream = httpWebRequest.GetRequestStream())
            {
                requestStream.Write(bytes, 0, bytes.Length);
            }
            httpWebRequest.MaximumAutomaticRedirections = 1;
            httpWebRequest.AllowAutoRedirect = true;
            // Error statuses throw a WebException rather than reaching the check below, so a
            // non-OK result here returns an empty key.
            HttpWebResponse httpWebResponse = (HttpWebResponse) httpWebRequest.GetResponse();
            if (httpWebResponse.StatusCode == HttpStatusCode.OK)
            {
                Stream responseStream = httpWebResponse.GetResponseStream();
                StreamReader streamReader = null;
                if (string.IsNullOrWhiteSpace(httpWebResponse.CharacterSet))
                {
                    streamReader = new StreamReader(responseStream);
                }
                else
                {
                    // An unrecognised charset name makes GetEncoding throw instead of falling
                    // back.
                    streamReader = new StreamReader(responseStream, Encoding.GetEncoding(httpWebResponse.CharacterSet));
                }
                key = streamReader.ReadToEnd();
            }
            httpWebResponse.Close();
            return key;
        }
    }
}
