// Stand-in for the phone's web view: shows the app's BlazorWebView in a browser on this machine. The host page
// and its files come over HTTP; the web view's messages go both ways over one WebSocket.
using System.Net.WebSockets;
using System.Text;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebView;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.FileProviders;

namespace UIArt01.Phone;

class PhoneWebViewManager : WebViewManager
{
    /// <summary>
    /// Appended to blazor.webview.js: the two functions that a phone's web view gives the page, carried by
    /// the socket, and the start that autostart="false" leaves to the host.
    /// </summary>
    const string Bridge = @"
(() => {
    const socket = new WebSocket(location.origin.replace('http', 'ws'));
    const waiting = [];
    let receive;
    socket.onopen = () => waiting.splice(0).forEach(message => socket.send(message));
    socket.onmessage = event => receive(event.data);
    window.external = {
        sendMessage: message => socket.readyState === WebSocket.OPEN ? socket.send(message) : waiting.push(message),
        receiveMessage: callback => receive = callback
    };
    Blazor.start();
})();
";

    readonly Uri baseUri;
    readonly object sending = new();
    WebSocket socket;

    public PhoneWebViewManager(IServiceProvider services, Uri baseUri, IFileProvider files, string hostPage)
        : base(services, Microsoft.AspNetCore.Components.Dispatcher.CreateDefault(), baseUri, files, new JSComponentConfigurationStore(), hostPage)
    {
        this.baseUri = baseUri;
    }

    /// <summary>
    /// Nothing to load: the browser is already on the page.
    /// </summary>
    protected override void NavigateCore(Uri absoluteUri)
    {
    }

    protected override void SendMessage(string message)
    {
        lock (sending)
        {
            if (socket?.State == WebSocketState.Open)
            {
                socket.SendAsync(Encoding.UTF8.GetBytes(message), WebSocketMessageType.Text, true, CancellationToken.None).GetAwaiter().GetResult();
            }
        }
    }

    /// <summary>
    /// A WebSocket request carries the messages of the page that opened it; any other request gets the
    /// host page or one of its files.
    /// </summary>
    public async Task Serve(HttpContext context)
    {
        if (context.WebSockets.IsWebSocketRequest)
        {
            await Receive(await context.WebSockets.AcceptWebSocketAsync());
            return;
        }
        var url = new Uri(baseUri, context.Request.Path + context.Request.QueryString).ToString();
        if (!TryGetResponseContent(url, true, out var status, out _, out var content, out var headers))
        {
            context.Response.StatusCode = StatusCodes.Status404NotFound;
            return;
        }
        context.Response.StatusCode = status;
        foreach (var header in headers)
        {
            if (header.Key != "Content-Length")
            {
                context.Response.Headers[header.Key] = header.Value;
            }
        }
        await using (content)
        {
            await content.CopyToAsync(context.Response.Body);
        }
        if (context.Request.Path.Value.EndsWith("/blazor.webview.js"))
        {
            await context.Response.WriteAsync(Bridge);
        }
    }

    async Task Receive(WebSocket socket)
    {
        this.socket = socket;
        var buffer = new byte[16 * 1024];
        using var message = new MemoryStream();
        try
        {
            while (true)
            {
                var result = await socket.ReceiveAsync(buffer, CancellationToken.None);
                if (result.MessageType == WebSocketMessageType.Close)
                {
                    return;
                }
                message.Write(buffer, 0, result.Count);
                if (result.EndOfMessage)
                {
                    MessageReceived(baseUri, Encoding.UTF8.GetString(message.ToArray()));
                    message.SetLength(0);
                }
            }
        }
        catch (WebSocketException)
        {
            // The browser left the page.
        }
    }
}
