// Stand-in for the Unity engine: just the members NetworkLayer uses. It sends nothing.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class MonoBehaviour
	{
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public class WWWForm
	{
		private readonly List<string> fields = new List<string>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value));
		}

		public byte[] data
		{
			get { return Encoding.UTF8.GetBytes(string.Join("&", fields)); }
		}
	}

	public class WWW
	{
		public readonly string url;
		public readonly byte[] postData;
		public readonly Dictionary<string, string> headers;

		/// <summary>
		/// Unity's WWW starts the request here, but this constructor only keeps its arguments.
		/// </summary>
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			this.postData = postData;
			this.headers = headers;
		}
	}
}
