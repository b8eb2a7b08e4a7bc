// Stand-in for the Unity engine: web requests, a real HTTP GET through HttpClient.
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking;

public class UnityWebRequest
{
    static readonly HttpClient client = new();
    string url;
    public bool isNetworkError;
    public string error;
    public DownloadHandler downloadHandler = new();

    public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };
    public AsyncOperation SendWebRequest() => new AsyncOperation { task = Task.Run(Send) };

    async Task Send()
    {
        try
        {
            downloadHandler.text = await (await client.GetAsync(url)).Content.ReadAsStringAsync();
        }
        catch (HttpRequestException e)
        {
            isNetworkError = true;
            error = e.Message;
        }
    }
}

public class DownloadHandler { public string text; }
