/*
 * Checks that NeoMailItem reads every field from JSON and returns null for malformed JSON. It also
 * checks that the Office MailItem it builds carries only the body matching IsHTML.
 */
using NeoOutlookLib;
using Xunit;

public class NeoMailItemTests
{
    [Fact]
    public void CreateNeoMailItemReadsJson()
    {
        NeoMailItem mail = NeoMailItem.CreateNeoMailItem("{\"To\":\"a@b.c\",\"From\":\"d@e.f\",\"Subject\":\"S\",\"Body\":\"B\",\"HTMLBody\":\"<b>H</b>\",\"IsHTML\":true}");
        Assert.Equal(new[] { "a@b.c", "d@e.f", "S", "B", "<b>H</b>" }, new[] { mail.To, mail.From, mail.Subject, mail.Body, mail.HTMLBody });
        Assert.True(mail.IsHTML);
    }

    [Fact]
    public void MalformedJsonGivesNull()
    {
        // The missing colon makes this JSON malformed, and the factory must return null rather
        // than throw.
        Assert.Null(NeoMailItem.CreateNeoMailItem("{\"To\" \"a@b.c\"}"));
    }

    [Theory]
    [InlineData(false, "B", null)]
    [InlineData(true, null, "<b>H</b>")]
    public void ToOfficeMailItemTakesTheBodyOfItsKind(bool isHtml, string body, string htmlBody)
    {
        // Both bodies are set, so each case shows which one ToOfficeMailItem drops: plain text
        // leaves HTMLBody null, and HTML leaves Body null.
        var mail = new NeoMailItem { To = "a@b.c", Subject = "S", Body = "B", HTMLBody = "<b>H</b>", IsHTML = isHtml }.ToOfficeMailItem();
        Assert.Equal(new[] { "a@b.c", "S", body, htmlBody }, new[] { mail.To, mail.Subject, mail.Body, mail.HTMLBody });
    }
}
