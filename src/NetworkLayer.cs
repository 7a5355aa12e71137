using UnityEngine;
using System.Collections.Generic;
using System;

public class NetworkLayer : MonoBehaviour 
{
	static string KEY_DATE = "DATE";
	static string KEY_SECURE_KEY = "SIGNATURE";

	static string EvnotorAdsBaseURL = "https://sdk.adbackend.example/admin";
	static string EvnotorAdsConfigURL = EvnotorAdsBaseURL + "/json/syncApp";
	static string EvnotorAdsSyncURL = EvnotorAdsBaseURL + "/analytics/syncUserDevice";
	static string sendNetworkStatsURL = EvnotorAdsBaseURL + "/analytics/saveNetworkStats";
	static string loadAutoMediation = EvnotorAdsBaseURL + "/analytics/loadAutoMediation";
	static string pluginPatch = EvnotorAdsBaseURL + "/analytics/getPluginPatch";

	private static WWW www_ext;
	private string  signature_value = "";
	private string  date_value = "";

	public WWW syncWithServer( int url_index, string json) 
	{
		Debug.Log("into server");
		string plugin_url ="";
        if(url_index == 0)
        {
            plugin_url = EvnotorAdsConfigURL;
            // Signing must run before the headers are built, because it sets date_value and
            // signature_value, which are read below.
            CreateToken_Salt ("syncApp");
        }else if(url_index == 1)
        {
          plugin_url = EvnotorAdsSyncURL;
          CreateToken_Salt ("syncUserDevice");
        }else if(url_index == 2)
        {
       plugin_url = sendNetworkStatsURL;
           CreateToken_Salt ("saveNetworkStats");
        }else if(url_index == 3)
        {
          plugin_url = loadAutoMediation;
            CreateToken_Salt ("loadAutoMediation");
        }else if(url_index == 4)
        {
          plugin_url = pluginPatch;
            CreateToken_Salt ("getPluginPatch");
        }
		WWWForm form = new WWWForm();

		form.AddField("appJson", json);
		
		Dictionary<string,string> headers =  new Dictionary<string, string>();
		// The DATE header must hold exactly the date string that was signed, or the signature will
		// not match it.
		headers.Add(KEY_DATE,  date_value);
		headers.Add(KEY_SECURE_KEY, signature_value);
		headers.Add("Accept-Encoding", "application/gzip");
		headers.Add("Content-Encoding", "application/gzip");

		// Passing a body makes WWW send a POST, which matches the "post" request target in the
		// signed text.
		return new WWW(plugin_url, form.data, headers);
	}
	/// <summary>
	/// Signs "(request-target): post /" plus the endpoint name, a newline, then "date: " and the
	/// date, e.g. "(request-target): post /syncApp\ndate: ...".
	/// </summary>
	private void CreateToken_Salt(string message){


		// constant key used for the signature of the message
		string PLUGIN_ACCESS_TOKEN = "secret";
		
		// request comes as a post from the plugin
		string message_constant = "(request-target): post /";
        
		// take the current date
		DateTime theDate = DateTime.Now;


        //create the request date in the required format
        string dateFormat = "ddd, d MMM yyyy HH:mm:ss" ;

        // Each call overwrites the stored date, so the header and the signature always come from
        // the same call.
        this.date_value = theDate.ToString(dateFormat, System.Globalization.CultureInfo.InvariantCulture) + " GMT" + string.Format("{0:zzz}",theDate);

        // our message which we will be signing, combining the request target, the message and the date
        string message_request = String.Format ("{0}{1}\ndate: {2}", message_constant, message, this.date_value);
		
        // get the bytes of the UTF8 of the message
        byte[] messageBytes = System.Text.UTF8Encoding.UTF8.GetBytes (message_request);

        using (var hmacsha256 = new System.Security.Cryptography.HMACSHA256 ()) {
			// the secret key is the UTF-8 bytes of the token
			hmacsha256.Key = System.Text.UTF8Encoding.UTF8.GetBytes (PLUGIN_ACCESS_TOKEN);
			// get the hash using the message bytes and secrete salt
            byte[] signatureBytes = hmacsha256.ComputeHash ( messageBytes);

			// setup the signature in the expected order
            this.signature_value = String.Format ("keyId=\"{0}\",algorithm=\"{1}\",headers=\"{2}\",signature=\"{3}\"",
               "pda", "hmac-sha256", "(request-target) date", Convert.ToBase64String (signatureBytes));
			
		}

     
	
	}
}
