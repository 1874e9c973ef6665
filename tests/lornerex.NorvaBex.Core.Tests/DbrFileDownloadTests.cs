/*
 * Runs an HttpListener on a free loopback port that plays the web service, and has
 * bbDBRIII_Commander.GetFile ask it for a unit's file. The server task reads the posted form,
 * answers with an XML base64Binary body and returns the Index and Filename fields it received. The
 * test compares those fields with the call's arguments and checks the decoded bytes.
 */
using System.Net;
using System.Net.Sockets;
using lornerex.App;
using lornerex.App.Web;
using lornerex.NorvaBex.Core.Services.DBRIII;
using lornerex.NorvaBex.Tools;
using Xunit;

namespace lornerex.NorvaBex.Core.Tests;

/// <summary>A unit's file fetched from the DBR-00 web service (MobileAPI.asmx) on a loopback server.</summary>
public class DbrFileDownloadTests
{
    private static int FreePort()
    {
        // Port 0 lets the OS choose a free port. The probe is stopped right away so HttpListener
        // can bind that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    [Fact]
    public async Task GetFileAsksTheWebServiceForTheUnitsIndexAsANumber()
    {
        var url = $"http://127.0.0.1:{FreePort()}";
        using var listener = new HttpListener();
        listener.Prefixes.Add(url + "/");
        listener.Start();
        var served = Task.Run(async () =>
        {
            var context = await listener.GetContextAsync();
            var form = System.Web.HttpUtility.ParseQueryString(await new StreamReader(context.Request.InputStream).ReadToEndAsync());
            // This is the XML an ASMX method returning a byte array sends. The commander must
            // decode its content into the bytes asserted below.
            var body = "<?xml version=\"1.0\" encoding=\"utf-8\"?><base64Binary xmlns=\"http://tempuri.org/\">AQID</base64Binary>"u8.ToArray();
            context.Response.ContentType = "text/xml; charset=utf-8";
            await context.Response.OutputStream.WriteAsync(body);
            context.Response.Close();
            // The fields are returned rather than asserted here, so the checks run in the test
            // method, where a failure is reported.
            return (form["Index"], form["Filename"]);
        });

        // The service path goes after the host; the test server answers every path below it.
        var commander = new bbDBRIII_Commander(new bbWebClient(url + "/dbr?"), new bbHttpSharedClient(url), new bbAppProgress_ths("DBR test"));
        // The index 7 goes out in the form as the text "7", which is what the assertion expects.
        var file = await commander.GetFile("acme", "secret", 7, "M_20240301.DDD");

        Assert.Equal(("7", "M_20240301.DDD"), await served);
        Assert.Equal(new byte[] { 1, 2, 3 }, file);
    }
}
