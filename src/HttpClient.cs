using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using Garmerel.Utils;
using UnityEngine;

/// <summary>
/// Sends HTTP requests off the main thread and runs their callbacks on it, in the next Update.
/// </summary>
public class HttpClient : Singleton<HttpClient>
{
    private static readonly System.Net.Http.HttpClient _client = new System.Net.Http.HttpClient();
    private readonly ConcurrentQueue<Action> _callbacks = new ConcurrentQueue<Action>();

    /// <summary>
    /// POSTs to url with the given headers and no body. onSuccess gets the body of a success
    /// status, onError the body of another status or the failure's message; isLogged logs both.
    /// </summary>
    public void SendPostRequest(string url, Dictionary<string, string> headers, Action<string> onSuccess, Action<string> onError, bool isLogged)
    {
        var request = new HttpRequestMessage(HttpMethod.Post, url);
        foreach (var header in headers)
        {
            request.Headers.TryAddWithoutValidation(header.Key, header.Value);
        }

        if (isLogged) Debug.Log("HttpClient POST " + url);
        Send(request, onSuccess, onError, isLogged);
    }

    private async void Send(HttpRequestMessage request, Action<string> onSuccess, Action<string> onError, bool isLogged)
    {
        try
        {
            using (var response = await _client.SendAsync(request))
            {
                var body = await response.Content.ReadAsStringAsync();
                var isSuccess = response.IsSuccessStatusCode;
                if (isLogged) Debug.Log("HttpClient " + request.RequestUri + " : " + (int) response.StatusCode);
                _callbacks.Enqueue(() => (isSuccess ? onSuccess : onError)(body));
            }
        }
        catch (Exception e)
        {
            if (isLogged) Debug.Log("HttpClient " + request.RequestUri + " failed : " + e.Message);
            _callbacks.Enqueue(() => onError(e.Message));
        }
    }

    private void Update()
    {
        Action callback;
        while (_callbacks.TryDequeue(out callback))
        {
            callback();
        }
    }
}
