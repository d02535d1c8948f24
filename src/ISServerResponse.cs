/// <summary>
/// Marks a listener of lobby server responses (BCGameController.AddServerResponseListener).
/// </summary>
public interface ISServerResponse
{
}
