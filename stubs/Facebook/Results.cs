// Stand-in for the Facebook SDK for Unity: the result interfaces handed to FacebookDelegate callbacks, and the one result class behind them.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult
	{
		/// <summary>Null on success.</summary>
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
		string RawResult { get; }
		bool Cancelled { get; }
	}

	public interface ILoginResult : IResult
	{
		AccessToken AccessToken { get; }
	}

	public interface IGraphResult : IResult
	{
		Texture2D Texture { get; }
	}

	public interface IShareResult : IResult
	{
		string PostId { get; }
	}

	public interface IAppRequestResult : IResult
	{
	}

	internal sealed class FacebookResult : ILoginResult, IGraphResult, IShareResult, IAppRequestResult
	{
		public string Error { get; private set; }
		public IDictionary<string, object> ResultDictionary { get; private set; }
		public string RawResult { get; private set; }
		/// <summary>
		/// Always false, since no dialog here can be cancelled; in the SDK a user closing a login
		/// or share dialog gives a cancelled result.
		/// </summary>
		public bool Cancelled { get { return false; } }
		public AccessToken AccessToken { get; set; }
		public Texture2D Texture { get; set; }
		public string PostId { get; set; }

		FacebookResult(string error, IDictionary<string, object> dictionary)
		{
			Error = error;
			ResultDictionary = dictionary;
			RawResult = JsonSerializer.Serialize(dictionary);
		}

		public static FacebookResult Success(IDictionary<string, object> dictionary)
		{
			return new FacebookResult(null, dictionary);
		}

		/// <summary>As the graph answers an error: {"error": {"message": ...}}.</summary>
		public static FacebookResult Failure(string message)
		{
			var error = new Dictionary<string, object>() { { "message", message } };
			return new FacebookResult(message, new Dictionary<string, object>() { { "error", error } });
		}
	}
}
