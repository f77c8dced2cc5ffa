/*
 * Holds email fields deserialized from JSON and converts them into an Outlook mail draft.
 * JavaScriptSerializer fills the public properties by matching JSON keys to their names.
 */
using Microsoft.Office.Interop.Outlook;
using System;
using System.Web.Script.Serialization;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace NeoOutlookLib
{
    public class NeoMailItem
    {
        public string To { get; set; }
        public string From { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public string HTMLBody { get; set; }
        public bool IsHTML { get; set; }

        public static NeoMailItem CreateNeoMailItem(string mailStr)
        {
            NeoMailItem mailItem = null;
            try
            {
                JavaScriptSerializer ser = new JavaScriptSerializer();
                mailItem = ser.Deserialize<NeoMailItem>(mailStr);
            }
            catch (System.Exception ex )
            {
                // Invalid JSON is logged together with the raw input, and null is returned, which
                // makes ParseAndExecute give up.
                Console.WriteLine(string.Format("Error desirializing string:{0} to object. Exception message:{1}", mailStr, ex.Message));
            }

            return mailItem;
        }

        public MailItem ToOfficeMailItem()
        {

            // Creating the Application object starts Outlook or attaches to a running instance
            // through COM.
            Outlook.Application app = new Outlook.Application();
            MailItem mailItem = (MailItem)app.CreateItem(Outlook.OlItemType.olMailItem);

            mailItem.Subject = Subject;
            // IsHTML picks which body is copied: HTMLBody when true, Body otherwise. The other
            // field is ignored.
            if (IsHTML)
                mailItem.HTMLBody = HTMLBody;

            else
                mailItem.Body = Body;
 
            mailItem.To = To ;

            return mailItem;
        }
    }
}
