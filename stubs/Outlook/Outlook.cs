// Stand-in for Outlook's interop assembly (Microsoft.Office.Interop.Outlook), which neither NuGet
// nor this machine has: only the members that NeoOutlookLib calls. Outlook itself does not run
// here, so Display writes the new mail to standard output in place of Outlook's window.
using System;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlItemType
    {
        olMailItem = 0
    }

    public class Application
    {
        public object CreateItem(OlItemType itemType)
        {
            return new MailItem();
        }
    }

    public class MailItem
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public string HTMLBody { get; set; }

        public void Display(object modal)
        {
            Console.WriteLine("To: {0}", To);
            Console.WriteLine("Subject: {0}", Subject);
            Console.WriteLine(HTMLBody ?? Body);
        }
    }
}
