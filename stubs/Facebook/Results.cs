// Stand-in for the Facebook SDK's result interfaces (Facebook.Unity; SDK stand-in, see README). Every
// answer of the FB stand-in is one FacebookResult: Error is null on success (then RawResult is the JSON
// text of ResultDictionary), Cancelled is never set since there is no dialog to back out of, and PostId
// is set by the shares.
using System.Collections.Generic;
using System.Text.Json;

namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult { }

    public interface IGraphResult : IResult { }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }

    public interface IAppRequestResult : IResult { }

    public interface IAppInviteResult : IResult { }

    sealed class FacebookResult : ILoginResult, IGraphResult, IShareResult, IAppRequestResult, IAppInviteResult
    {
        public string Error { get; private set; }
        public bool Cancelled { get { return false; } }
        public string RawResult { get; private set; }
        public IDictionary<string, object> ResultDictionary { get; private set; }
        public string PostId { get; private set; }

        public static FacebookResult Success(Dictionary<string, object> answer, string postId = null)
        {
            return new FacebookResult { ResultDictionary = answer, RawResult = JsonSerializer.Serialize(answer), PostId = postId };
        }

        public static FacebookResult Failure(string error)
        {
            return new FacebookResult { Error = error, ResultDictionary = new Dictionary<string, object>() };
        }

        public override string ToString()
        {
            return Error != null ? "error: " + Error : RawResult;
        }
    }
}
