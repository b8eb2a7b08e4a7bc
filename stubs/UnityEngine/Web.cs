// Stand-in for the Unity engine: web requests, a real HTTP GET through HttpClient.
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking;

public class UnityWebRequest : System.IDisposable
{
    static readonly HttpClient client = new();
    string url;
    public bool isNetworkError, isHttpError;
    public string error;
    public DownloadHandler downloadHandler = new();

    public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };
    public AsyncOperation SendWebRequest() => new AsyncOperation { task = Task.Run(Send) };

    async Task Send()
    {
        try
        {
            HttpResponseMessage response = await client.GetAsync(url);
            downloadHandler.text = await response.Content.ReadAsStringAsync();
            response.EnsureSuccessStatusCode();
        }
        catch (HttpRequestException e)
        {
            isHttpError = !(isNetworkError = e.StatusCode == null);
            error = e.Message;
        }
    }

    /// <summary>
    /// Releases nothing, unlike Unity, where Dispose frees the request's native resources.
    /// </summary>
    public void Dispose() { }
}

public class DownloadHandler { public string text; }
