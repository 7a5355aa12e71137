/*
 * Checks the WWW that NetworkLayer.syncWithServer builds: index 0 posts form-encoded JSON to
 * /json/syncApp, and indexes 1 to 4 post to /analytics endpoints. Each signature is recomputed
 * from the returned DATE header, so the test needs no fixed clock.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

public class NetworkLayerTests
{
	const string BaseURL = "https://sdk.adbackend.example/admin";

	static void AssertSigned(WWW www, string name)
	{
		// The signed path is only the endpoint name, without the /admin/json or /admin/analytics
		// prefix of the URL, for example "post /syncUserDevice" for index 1.
		string signed = "(request-target): post /" + name + "\ndate: " + www.headers["DATE"];
		byte[] hash = HMACSHA256.HashData(Encoding.UTF8.GetBytes("secret"), Encoding.UTF8.GetBytes(signed));
		Assert.Equal("keyId=\"pda\",algorithm=\"hmac-sha256\",headers=\"(request-target) date\",signature=\""
			+ Convert.ToBase64String(hash) + "\"", www.headers["SIGNATURE"]);
	}

	[Fact]
	public void SyncAppPostsTheSignedJson()
	{
		WWW www = new NetworkLayer().syncWithServer(0, "{\"appId\":\"demo\"}");
		Assert.Equal(BaseURL + "/json/syncApp", www.url);
		Assert.Equal("appJson=%7B%22appId%22%3A%22demo%22%7D", Encoding.UTF8.GetString(www.postData));
		Assert.Equal("application/gzip", www.headers["Accept-Encoding"]);
		Assert.Equal("application/gzip", www.headers["Content-Encoding"]);
		AssertSigned(www, "syncApp");
	}

	[Fact]
	public void DateHeaderIsEnglishAndGregorianInAnyCulture()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// Thai culture defaults to the Buddhist calendar and Thai day names, so a
		// culture-dependent DATE format would fail the invariant parse below.
		CultureInfo.CurrentCulture = new CultureInfo("th-TH");
		try
		{
			string date = new NetworkLayer().syncWithServer(0, "{}").headers["DATE"];
			// The text from " GMT" on is dropped before parsing.
			DateTime sent = DateTime.ParseExact(date.Substring(0, date.IndexOf(" GMT", StringComparison.Ordinal)), "ddd, d MMM yyyy HH:mm:ss", CultureInfo.InvariantCulture);
			Assert.True(Math.Abs((DateTime.Now - sent).TotalMinutes) < 1);
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Theory]
	[InlineData(1, "syncUserDevice")]
	[InlineData(2, "saveNetworkStats")]
	[InlineData(3, "loadAutoMediation")]
	[InlineData(4, "getPluginPatch")]
	public void AnalyticsEndpointsSignTheirOwnName(int index, string name)
	{
		WWW www = new NetworkLayer().syncWithServer(index, "{}");
		Assert.Equal(BaseURL + "/analytics/" + name, www.url);
		AssertSigned(www, name);
	}
}
