using System;
using System.Collections.Generic;

/// <summary>
/// A listener of lobby server responses (BCGameController.AddServerResponseListener): each response is handed on to it.
/// </summary>
public interface ISServerResponse
{
    void OnServerResponse(string cmd, Dictionary<string, object> data, Action<Dictionary<string, object>> onComplete);
}
