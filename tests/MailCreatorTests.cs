/*
 * Tests MailCreator through the registry and the console. Each test writes either the mailto
 * UserChoice progid or the ProductName value, then checks what MailCreator returns or prints.
 * OpenWithOutlookDefault sets an Outlook progid and captures everything written to the console
 * during ParseAndExecute. MailLink saves a small JSON mail to a temp file and builds a link whose
 * path query points to it.
 */
using System;
using System.IO;
using Microsoft.Win32;
using NeoOutlookLib;
using Xunit;

// These tests write the registry (under Mono, files in ~/.mono/registry and /etc/mono/registry) and capture the console, so no tests run in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MailCreatorTests
{
    private const string MailtoChoice = @"HKEY_CURRENT_USER\Software\Microsoft\Windows\Shell\Associations\UrlAssociations\mailto\UserChoice";

    private static string OpenWithOutlookDefault(string link, out bool opened)
    {
        // Setting an Outlook progid first makes the default-client condition hold for every call
        // made through this helper.
        Registry.SetValue(MailtoChoice, "progid", "Outlook.URL.mailto.15");
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        // Restoring Console.Out in finally keeps later tests writing to the real console even when
        // ParseAndExecute throws.
        try
        {
            opened = new MailCreator(link).ParseAndExecute();
        }
        finally
        {
            Console.SetOut(console);
        }
        // Empty output means nothing was displayed.
        return output.ToString();
    }

    private static string MailLink(string scheme)
    {
        string path = Path.GetTempFileName();
        File.WriteAllText(path, "{\"To\":\"a@b.c\",\"Subject\":\"Hello\",\"Body\":\"Plain text\"}");
        // The temp path is percent-escaped, so a path such as /tmp/a.tmp becomes %2Ftmp%2Fa.tmp,
        // the same form as the hand-written links in the next test.
        return scheme + "open?path=" + Uri.EscapeDataString(path);
    }

    [Fact]
    public void ParseAndExecuteOpensTheMailInOutlook()
    {
        bool opened;
        string shown = OpenWithOutlookDefault(MailLink("vidyomail://"), out opened);
        Assert.True(opened);
        Assert.Contains("To: a@b.c", shown);
        Assert.Contains("Subject: Hello", shown);
        Assert.Contains("Plain text", shown);
    }

    [Fact]
    public void ParseAndExecuteRefusesOtherSchemesNetworkPathsAndMissingFiles()
    {
        bool opened, networkOpened;
        // A valid mail file behind a mailto scheme instead of vidyomail must display nothing.
        Assert.Equal(string.Empty, OpenWithOutlookDefault(MailLink("mailto://"), out opened));
        // This path unescapes to //server/share/mail.json, a network-style path, and must also
        // print nothing and report false.
        Assert.Equal(string.Empty, OpenWithOutlookDefault("vidyomail://open?path=%2F%2Fserver%2Fshare%2Fmail.json", out networkOpened));
        Assert.False(opened || networkOpened);
        // With a progid that is not Outlook's, a link to a file that does not exist must return
        // false.
        Registry.SetValue(MailtoChoice, "progid", "Thunderbird.Url.mailto");
        Assert.False(new MailCreator("vidyomail://open?path=%2Fmissing%2Fmail.json").ParseAndExecute());
    }

    [Theory]
    [InlineData("Outlook.URL.mailto.15", true)]
    [InlineData("Thunderbird.Url.mailto", false)]
    public void IsMSOutlookDefaultReadsTheMailtoChoice(string progid, bool isOutlook)
    {
        Registry.SetValue(MailtoChoice, "progid", progid);
        Assert.Equal(isOutlook, MailCreator.IsMSOutlookDefault());
    }

    [Theory]
    [InlineData("Windows 10 Pro", true)]
    [InlineData("Windows 7 Professional", false)]
    public void IsWindows10ReadsTheProductName(string productName, bool isWindows10)
    {
        // Only the ProductName text changes between cases: the Windows 10 name must count and the
        // Windows 7 name must not.
        Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ProductName", productName);
        Assert.Equal(isWindows10, MailCreator.IsWindows10());
    }
}
