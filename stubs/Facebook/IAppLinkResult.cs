// Stand-in for Facebook.Unity.IAppLinkResult (Facebook SDK for Unity).
namespace Facebook.Unity
{
    public interface IAppLinkResult
    {
        string Url { get; }
    }
}
