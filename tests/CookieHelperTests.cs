/*
 * Tests CookieHelper's static cookie store. Cookies are set for a URL with an expiry and read back
 * as a "name=value; name=value" string, either all at once or by name. Removal by past expiry and
 * the error message for a host with no cookies are also checked. Each test uses its own host, so
 * cookies written by one test never show up in another's reads.
 */
using System;
using CalneVel;
using Xunit;

public class CookieHelperTests
{
    /// <summary>
    /// One year past the current UTC time, so cookies set with it stay valid for the whole run.
    /// </summary>
    static readonly DateTime NextYear = DateTime.UtcNow.AddYears(1);

    [Fact]
    public void SetCookies_ThenGetCookiesAllOrByName()
    {
        // SetCookies is expected to return 1 when the cookie is stored.
        Assert.Equal(1, CookieHelper.SetCookies("http://two.example/", "sid", "abc", NextYear));
        Assert.Equal(1, CookieHelper.SetCookies("http://two.example/login", "lang", "zh", NextYear));

        // The test expects both cookies, including the one set from /login, for a /videos URL, in
        // set order and joined by "; ".
        Assert.Equal("sid=abc; lang=zh", CookieHelper.GetCookies("http://two.example/videos?page=1", null));
        // Passing a name narrows the result to that single pair.
        Assert.Equal("lang=zh", CookieHelper.GetCookies("http://two.example/", "lang"));
    }

    [Fact]
    public void GetCookies_ReturnsValueLongerThanFirstBuffer()
    {
        // A 600-character value checks that the whole value comes back untruncated.
        string token = new string('t', 600);
        CookieHelper.SetCookies("http://long.example/", "token", token, NextYear);

        Assert.Equal("token=" + token, CookieHelper.GetCookies("http://long.example/", "token"));
    }

    [Fact]
    public void SetCookies_WithPastExpiryRemovesCookie()
    {
        CookieHelper.SetCookies("http://gone.example/", "sid", "abc", NextYear);
        CookieHelper.SetCookies("http://gone.example/", "keep", "1", NextYear);
        // Setting sid again with an expiry a day in the past deletes it, while keep stays.
        CookieHelper.SetCookies("http://gone.example/", "sid", "abc", DateTime.UtcNow.AddDays(-1));

        Assert.Equal("keep=1", CookieHelper.GetCookies("http://gone.example/", null));
    }

    [Fact]
    public void GetCookies_HostWithoutCookiesGivesNullAndErrMsgExplains()
    {
        // A host with no cookies gives null, not an empty string, and GetErrMsg then returns a
        // non-empty explanation.
        Assert.Null(CookieHelper.GetCookies("http://none.example/", null));
        Assert.False(string.IsNullOrEmpty(CookieHelper.GetErrMsg()));
    }
}
