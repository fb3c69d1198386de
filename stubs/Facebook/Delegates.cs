// Stand-in for the Facebook SDK's callback types (Facebook.Unity; SDK stand-in, see README): the
// delegates the game hands to FB, and the enums it passes (HttpMethod for FB.API, OGActionType for
// FB.AppRequest).
namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isGameShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET = 0, POST = 1, DELETE = 2 }

    public enum OGActionType { SEND = 0, ASKFOR = 1, TURN = 2 }
}
