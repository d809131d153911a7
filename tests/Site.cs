/*
 * Each instance acts as one visitor to the running site. Its cookie container carries the session
 * from one request to the next, and the address falls back to a local default when SITE_URL is
 * unset.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;

// The started site (run.sh sets SITE_URL), through a client that keeps its cookies as a browser does.
public class Site
{
    public readonly HttpClient Http;

    public Site(bool followRedirects = true)
    {
        // Passing false keeps a 302 response, with its Location header, for the test to inspect.
        var handler = new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = followRedirects };
        Http = new HttpClient(handler) { BaseAddress = new Uri(Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080/"), Timeout = TimeSpan.FromMinutes(2) };
    }

    public static Site SignedIn(string userId, string sysType)
    {
        var site = new Site();
        // The sign-in result is not checked, so a failed sign-in leaves a guest client.
        site.Post("Login.aspx", new Dictionary<string, string> { ["userId"] = userId, ["sysType"] = sysType });
        return site;
    }

    /// <summary>
    /// Blocks on .Result; Page returns the body whatever the status code.
    /// </summary>
    public HttpResponseMessage Get(string url) => Http.GetAsync(url).Result;

    public string Page(string url) => Get(url).Content.ReadAsStringAsync().Result;

    public string Post(string url, Dictionary<string, string> form) => Http.PostAsync(url, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
}
