using Microsoft.Win32;
using System;
using System.Collections.Specialized;
using System.IO;
using Microsoft.Office.Interop.Outlook;
using System.Web;

namespace NeoOutlookLib
{
    public class MailCreator
    {
        public MailCreator(string uri)
        {
            URI = uri;
        }

        private static readonly String Win7OutlookRegKey = @"HKEY_CURRENT_USER\Software\Clients\Mail";
        private static readonly String Win10OutlookRegKey = @"HKEY_CURRENT_USER\Software\Microsoft\Windows\Shell\Associations\UrlAssociations\mailto\UserChoice";

        public string URI { get; set; }

        public bool ParseAndExecute()
        {
            bool isOperationSuccessful = false;
            // IndexOf returning 0 means the URI must begin with the scheme; any other URI returns
            // false without doing anything.
            if (URI.IndexOf("vidyomail://") == 0)
            {
                // A missing "path" key gives null from the collection, which GetJsonFromFile
                // treats as no file. Repeated "path" keys come back joined with commas.
                NeoMailItem mailItem = NeoMailItem.CreateNeoMailItem( GetJsonFromFile(ParseUri(URI)["path"]));
                if (mailItem == null)
                {
                    return isOperationSuccessful;
                }
                if (IsMSOutlookDefault())
                {
                    isOperationSuccessful = OpenMail(mailItem);
                }
                else
                {
                    isOperationSuccessful = SendUsingMailTo(mailItem);
                }
            }
            return isOperationSuccessful;
        }
  
        /// <summary>
        /// will be done for Win 8 and 10
        /// </summary>
        /// <returns></returns>
        public static bool IsMSOutlookDefault()
        {
            bool isMSOutlook = true;
            try
            {
                // If the key exists but has no "progid", the "none" default yields false and the
                // mailto route is used. If the key is absent, GetValue returns null, and ToString
                // throws. The catch then leaves the result true.
                isMSOutlook = Registry.GetValue(Win10OutlookRegKey, "progid", "none").ToString().ToLower().Contains("outlook");
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return isMSOutlook;     
        }

        public static bool IsWindows10()
        {
            return ((string)Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion").GetValue("ProductName")).StartsWith("Windows 10");
        }

        public bool SendUsingMailTo(NeoMailItem neoMail)
        {
            // Subject and body are percent-escaped, so spaces, '&' and '=' cannot split the mailto
            // query. Null fields become empty.
            System.Diagnostics.Process.Start(string.Format("mailto://?&subject={0}&body={1}", Uri.EscapeDataString(neoMail.Subject ?? string.Empty), Uri.EscapeDataString(neoMail.Body ?? string.Empty)));
            return true;
        }

        private static string GetJsonFromFile(string path)
        {
            string strFromFile = string.Empty;
            if(!string.IsNullOrEmpty(path))
            try
            {
                // The path arrives URL-encoded inside the URI, so it is decoded before GetFullPath
                // resolves relative segments against the current directory.
                path = HttpUtility.UrlDecode(path);
                path = Path.GetFullPath(path);
                // UNC or network paths yield an empty string instead of being read.
                if (IsNetworkPath(path))
                {
                    return strFromFile;
                }

                FileInfo file = new System.IO.FileInfo(path);
                if (file.Exists)
                {
                    strFromFile = File.ReadAllText(path);
                }
            }
            catch (System.Exception)
            {
                
            }
            // Any exception above also ends here with an empty string.
            return strFromFile;
        }

        private static bool IsNetworkPath(string fullPath)
        {
            return fullPath.StartsWith(@"\\", StringComparison.Ordinal)
                || fullPath.StartsWith("//", StringComparison.Ordinal)
                || new Uri(fullPath).IsUnc;
        }


        private static NameValueCollection ParseUri(string uriParam)
        {
            NameValueCollection param = new NameValueCollection();
            try
            {
                string[] parsed = uriParam.Substring(12).Split('?');
                param["Action"] = parsed[0];
                string[] parameters = parsed[1].Split('&');
                foreach (var parameter in parameters)
                {
                    // Values stay encoded here. A pair without '=' throws, which ends parsing but
                    // keeps the pairs already added. Text after a second '=' is dropped.
                    string[] kvp = parameter.Split('=');
                    param.Add(kvp[0], kvp[1]);
                }
            }
            catch (System.Exception e)
            {
                Console.WriteLine(string.Format("Parsing failed, error: {0}", e.Message));
            }
            return param;
        }

        public bool OpenMail(NeoMailItem mailItem)
        {
            bool isLaunchSuccessful = false;
            try
            {
                MailItem nativeMailItem = mailItem.ToOfficeMailItem();
                if (nativeMailItem != null)
                {
                   // Display shows the draft window without sending it.
                   nativeMailItem.Display(Type.Missing);
                    isLaunchSuccessful = true;
                }
                else
                {
                    isLaunchSuccessful = OpenMailTo(mailItem);
                }             
            }
            catch (System.Exception)
            {
                // Any interop failure, such as Outlook not being available, falls back to the
                // mailto route.
                isLaunchSuccessful = OpenMailTo(mailItem);
            }
            return isLaunchSuccessful;
        }

        /// <summary>
        /// Open mail client via mailto command
        /// </summary>
        /// <param name="mailItem">Contains info for email, including Subject line and text body </param>
        /// <returns></returns>
        public bool OpenMailTo(NeoMailItem mailItem)
        {
            // The result is true only when Process.Start returns a process object.
            return System.Diagnostics.Process.Start(string.Format("mailto://?subject={0}&body={1}", Uri.EscapeDataString(mailItem.Subject ?? string.Empty), Uri.EscapeDataString(mailItem.Body ?? string.Empty))) != null;
        }

        public bool SendMailTo(NeoMailItem mail)
        {
            return false;
        }

    }
}
