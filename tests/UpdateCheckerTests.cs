/*
 * Runs UpdateChecker against TestHttpServer on loopback by pointing the update URL at it. Each
 * test checks the result code, the latest versions parsed from the served JSON and the request the
 * server saw. The last test lets the server act as an HTTP proxy that demands Basic credentials.
 */
using System;
using System.Text;
using PelreNor.Models;
using Xunit;

namespace PelreNor.Tests
{
    public class UpdateCheckerTests
    {
        private const string Manifest = "{ \"keymapTool\": { \"latestVersion\": \"1.2.0.0\" }, \"firmware\": { \"latestVersion\": \"01.05\" } }";

        /// <summary>
        /// xUnit builds a new test-class instance per test, so each test sets its own
        /// UpdateCheckUrl on a fresh loader.
        /// </summary>
        private readonly LiteralResourcesLoader literalResources = new LiteralResourcesLoader();

        [Fact]
        public void LatestVersionsComeFromTheServedManifest()
        {
            using (var server = new TestHttpServer(request => TestHttpServer.Response("200 OK", Manifest)))
            {
                literalResources.UpdateCheckUrl = server.Url + "update.json";
                var updateChecker = new UpdateChecker(literalResources, null);

                Assert.Equal(UpdateCheckingResult.Success, updateChecker.GetLatestVersion().Result);

                Assert.Equal("1.2.0.0", updateChecker.LatestToolVersion);
                Assert.Equal("01.05", updateChecker.LatestFirmVersion);
                // Without a proxy, the request line carries only the path.
                Assert.StartsWith("GET /update.json ", server.Requests[0]);
            }
        }

        [Fact]
        public void ManifestThatCannotBeReadIsAnInternetError()
        {
            // A 404 and, further down, a URL the client cannot reach both give InternetError.
            using (var server = new TestHttpServer(request => TestHttpServer.Response("404 Not Found", "")))
            {
                literalResources.UpdateCheckUrl = server.Url + "update.json";
                Assert.Equal(UpdateCheckingResult.InternetError, new UpdateChecker(literalResources, null).GetLatestVersion().Result);
            }

            literalResources.UpdateCheckUrl = "http://127.0.0.1:1/update.json";
            Assert.Equal(UpdateCheckingResult.InternetError, new UpdateChecker(literalResources, null).GetLatestVersion().Result);
        }

        [Fact]
        public void ProxyAskingForCredentialsIsAProxyAuthenticationError()
        {
            using (var server = new TestHttpServer(request => TestHttpServer.Response("407 Proxy Authentication Required", "")))
            {
                literalResources.UpdateCheckUrl = server.Url + "update.json";
                Assert.Equal(UpdateCheckingResult.ProxyAuthenticationError, new UpdateChecker(literalResources, null).GetLatestVersion().Result);
            }
        }

        [Fact]
        public void GivenProxyIsAskedWithTheGivenCredentials()
        {
            // The proxy accepts a request only if it carries this header, with user and password
            // Base64-encoded as HTTP Basic requires; otherwise it answers 407 with a Basic
            // challenge.
            var credentials = "Proxy-Authorization: Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("user:secret"));
            using (var proxy = new TestHttpServer(request => request.Contains(credentials)
                ? TestHttpServer.Response("200 OK", Manifest)
                : TestHttpServer.Response("407 Proxy Authentication Required", "", "Proxy-Authenticate: Basic realm=\"proxy\"\r\n")))
            {
                // Success here can only come through the proxy, since the fake proxy is what
                // serves the manifest.
                literalResources.UpdateCheckUrl = "http://updates.invalid/update.json";
                var updateChecker = new UpdateChecker(literalResources, null);

                // A wrong password leaves the proxy answering 407, which gives
                // ProxyAuthenticationError.
                Assert.Equal(UpdateCheckingResult.ProxyAuthenticationError, updateChecker.GetLatestVersion(proxy.Url, "user", "wrong").Result);
                Assert.Equal(UpdateCheckingResult.Success, updateChecker.GetLatestVersion(proxy.Url, "user", "secret").Result);

                Assert.Equal("01.05", updateChecker.LatestFirmVersion);
                // Through a proxy the request line carries the full URL; the last request is
                // checked because earlier ones may have gone out without credentials.
                Assert.StartsWith("GET http://updates.invalid/update.json ", proxy.Requests[proxy.Requests.Count - 1]);
            }
        }
    }
}
