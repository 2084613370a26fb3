/*
 * Checks HtmlTabRules, the policy for showing an imported HTML document in a browser tab: which
 * navigations the main frame and subframes may make, and the content security policy and browser
 * arguments that keep out remote sources. It also covers which attachments are served and at which
 * paths, and how encoding, content type, source URL and remote mentions are read from the document
 * bytes. Every check calls the static members directly on strings and byte arrays.
 */
using System.Text;
using SoldaNex;
using Xunit;
using static SoldaNex.HtmlTabRules;

public class HtmlTabRulesTests
{
    static byte[] U(string s) => Encoding.UTF8.GetBytes(s);

    [Fact]
    public void MainFrameStaysOnTheDocumentAndOpensOnlyClickedWebLinksOutside()
    {
        // The arguments are the URL, whether it is the main frame, and whether the user clicked.
        // Only a fragment on DocumentUrl stays; a clicked web or mail link opens outside. An
        // unclicked link, an attachment on Host, a file URL or a relative page is cancelled.
        Assert.Equal(NavKind.Allow, NavigationDecision(DocumentUrl + "#top", true, false));
        Assert.Equal(NavKind.OpenExternally, NavigationDecision("https://example.com/a", true, true));
        Assert.Equal(NavKind.OpenExternally, NavigationDecision("mailto:a@example.com", true, true));
        Assert.Equal(NavKind.Cancel, NavigationDecision("https://example.com/a", true, false));
        Assert.Equal(NavKind.Cancel, NavigationDecision($"https://{Host}/7/a.png", true, true));
        Assert.Equal(NavKind.Cancel, NavigationDecision("file:///etc/passwd", true, true));
        Assert.Equal(NavKind.Cancel, NavigationDecision("page2.html", true, true));
    }

    [Fact]
    public void SubframesLoadInlineAndWebSchemesOnly()
    {
        // Subframes may load blank, data and web URLs without a click, but a click does not let a
        // javascript or file URL through.
        Assert.Equal(NavKind.Allow, NavigationDecision("about:blank", false, false));
        Assert.Equal(NavKind.Allow, NavigationDecision("data:text/html,hi", false, false));
        Assert.Equal(NavKind.Allow, NavigationDecision("https://example.com/embed", false, false));
        Assert.Equal(NavKind.Cancel, NavigationDecision("javascript:alert(1)", false, true));
        Assert.Equal(NavKind.Cancel, NavigationDecision("file:///C:/x.html", false, false));
    }

    [Fact]
    public void CspAndBrowserArgumentsLeaveNoRemoteSource()
    {
        // Every source in every directive must come from this set of local keywords, so no host or
        // remote scheme may appear.
        var allowed = new HashSet<string> { "'self'", "data:", "blob:", "'unsafe-inline'", "'unsafe-eval'", "'none'", "'block'" };
        var directives = BlockedCsp.Split(';', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries)
            .ToDictionary(d => d.Split(' ')[0], d => d.Split(' ').Skip(1).ToArray());

        Assert.All(directives.Values.SelectMany(v => v), source => Assert.Contains(source, allowed));
        Assert.Equal(["'self'", "data:", "blob:"], directives["connect-src"]);
        Assert.Equal(["'none'"], directives["form-action"]);
        // Host resolution maps every name to not found, and UDP that bypasses a proxy is disabled.
        Assert.Contains("MAP * ~NOTFOUND", BlockedBrowserArguments);
        Assert.Contains("disable_non_proxied_udp", BlockedBrowserArguments);
    }

    [Fact]
    public void ServedAttachmentsFollowReferencesAndStylesheetsToAFixedDepth()
    {
        var files = new Dictionary<string, string>
        {
            ["img"] = "/s/img/a b.png", ["wrong"] = "/s/wrong/B.png",
            ["s1"] = "/s/s1/1.css", ["s2"] = "/s/s2/2.css", ["s3"] = "/s/s3/3.css", ["s4"] = "/s/s4/4.css", ["s5"] = "/s/s5/5.png",
            ["..%2Fetc"] = "/etc/passwd",
        };
        var sheets = new Dictionary<string, string>
        {
            ["/s/s1/1.css"] = "@import '../s2/2.css';", ["/s/s2/2.css"] = "url(../s3/3.css)",
            ["/s/s3/3.css"] = "url(../s4/4.css)", ["/s/s4/4.css"] = "url(../s5/5.png)",
        };
        // The first path segment after ../ is the attachment id. The second img asks for b.png
        // while the file is B.png, and the last link uses encoded dots.
        var doc = U("""<img src="../img/a%20b.png"><img src="../wrong/b.png"><link href="../s1/1.css"><a href="../%2E%2E/x">""");

        // The lookups map an id to its file path and a path to stylesheet bytes, returning null
        // when there is none.
        var served = ServedAttachments(doc, id => files.GetValueOrDefault(id),
            path => sheets.TryGetValue(path, out var css) ? U(css) : null);

        // 4.css is found at depth 3: served, but its own references are not followed.
        Assert.Equal(["img", "s1", "s2", "s3", "s4"], served.Keys.Order());
        // A query string is ignored. A different case, an extra leading segment or plain http each
        // make the lookup return null.
        Assert.Equal("/s/img/a b.png", AssetPath($"https://{Host}/img/a%20b.png?v=1", served));
        Assert.Null(AssetPath($"https://{Host}/img/A%20b.png", served));
        Assert.Null(AssetPath($"https://{Host}/wrong/B.png", served));
        Assert.Null(AssetPath($"https://{Host}/x/img/a%20b.png", served));
        Assert.Null(AssetPath($"http://{Host}/img/a%20b.png", served));
        // Encoded slashes, encoded backslashes and encoded dots never yield a reference.
        Assert.Empty(ReferencedAttachments(U("../..%2Fetc/passwd ../a%5Cb/c ../%2E%2E/x")));
    }

    [Fact]
    public void ServedTypesDeclareUtf8OnlyWhenNothingElseDecides()
    {
        // UTF-8 is declared only for valid UTF-8 with no BOM and no meta charset. The charset
        // check tolerates spaces and upper case, and a lone 0xC3 lead byte makes the bytes
        // invalid.
        Assert.Equal("utf-8", TextEncodingName(U("<p>한글</p>")));
        Assert.Null(TextEncodingName([0xEF, 0xBB, 0xBF, (byte)'a']));
        Assert.Null(TextEncodingName(U("<meta http-equiv=content-type content='text/html; CHARSET = euc-kr'>")));
        Assert.Null(TextEncodingName([(byte)'a', 0xC3]));

        // Extensions match regardless of case. CSS gets a charset only when its bytes are valid
        // UTF-8, and an unknown type falls back to octet-stream.
        Assert.Equal("text/css; charset=utf-8", AssetContentType("x/A.CSS", U("a{}")));
        Assert.Equal("text/css", AssetContentType("x/a.css", [0xFF]));
        Assert.Equal("image/png", AssetContentType("x/a.png", U("a")));
        Assert.Equal("application/octet-stream", AssetContentType("x/a.exe", U("a")));
    }

    [Fact]
    public void TheDocumentsRecordedSourceAndRemoteMentionsAreRead()
    {
        // The meta name matches regardless of case, and entities are decoded once, so &amp;lt;
        // becomes &lt; and not <.
        Assert.Equal("https://e.com/?a=1&b=\"&lt;",
            SourceUrl(U("""<META Name="quanotro:source-url" content="https://e.com/?a=1&amp;b=&quot;&amp;lt;">""")));
        Assert.Null(SourceUrl(U("""<meta name="quanotro:source-url" content="">""")));
        // A tag that starts after 8192 bytes of spaces is not found.
        Assert.Null(SourceUrl(U(new string(' ', 8192) + """<meta name="quanotro:source-url" content="x">""")));

        // The scheme matches regardless of case, while a scheme that appears only as link text
        // does not count.
        Assert.True(MentionsRemoteUrl(U("<img src=WSS://x>")));
        Assert.False(MentionsRemoteUrl(U("<a href='../7/a.png'>https:</a>")));
    }
}
