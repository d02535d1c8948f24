using System;
using System.Collections.Generic;
using System.Text;
using Studio;
using UnityEngine.Networking;

/// <summary>
/// Posts web-service commands to BCConfig.WebUrl (see BCBaseService.SendWebRequest).
/// </summary>
public class BCWebService
{
    private static BCWebService _api;
    public static BCWebService Api
    {
        get
        {
            if (_api == null)
            {
                _api = new BCWebService();
            }
            return _api;
        }
    }

    /// <summary>
    /// keyValues is the flat list [k1, v1, k2, v2...] of the request fields. The body is the JSON
    /// object {"command": command, k1: v1...}, encoded when BCConfig.isEncryptWebMessage. A reply
    /// with "ec" != 0 goes to onError, as does a failed request ({"ec": -1, "message": error}).
    /// </summary>
    public void CallWebService(Action<Dictionary<string, object>> onComplete, Action<Dictionary<string, object>> onError, string command, params object[] keyValues)
    {
        var body = new Dictionary<string, object> { { "command", command } };
        for (int i = 0; i + 1 < keyValues.Length; i += 2)
        {
            body[(string)keyValues[i]] = keyValues[i + 1];
        }

        var json = body.DictionaryToJson();
        if (BCConfig.Api.isEncryptWebMessage)
        {
            json = Utils.SimpleEncryptDecrypt.Encrypt(json);
        }

        var request = new UnityWebRequest(BCConfig.Api.WebUrl, "POST")
        {
            uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(json)),
            downloadHandler = new DownloadHandlerBuffer(),
            timeout = BCConfig.Api.RequestTimeOut,
        };
        request.SetRequestHeader("Content-Type", "application/json");
        request.SendWebRequest().completed += (operation) =>
        {
            Dictionary<string, object> data;
            if (string.IsNullOrEmpty(request.error))
            {
                // Decrypt returns a plain reply unchanged.
                var text = Utils.SimpleEncryptDecrypt.Decrypt(request.downloadHandler.text);
                data = text.JsonToDictionary() ?? new Dictionary<string, object> { { "ec", -1 } };
            }
            else
            {
                DebugX.LogError("Web service " + command + ": " + request.error);
                data = new Dictionary<string, object> { { "ec", -1 }, { "message", request.error } };
            }
            request.Dispose();

            var callback = data.Get<int>("ec") == 0 ? onComplete : onError;
            if (callback != null)
            {
                callback(data);
            }
        };
    }
}
