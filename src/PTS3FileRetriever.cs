/*
 * Downloads objects from an Amazon S3 bucket with Unity WWW coroutines and delivers each result
 * through SendMessage to a named handler method. Bucket, keys and region are copied from
 * PTServerSettings in Awake. S3Request_GET picks between a plain public URL and an AWS Signature
 * Version 2 signed request. In both modes the handler receives an S3ResponseRecievedMessageArgs
 * whose Response is null when there is no network, so handlers must check it before reading it.
 * The SigV2 path retries once with a date from a time server when the first signed request fails,
 * and the static helpers supply hashing, hex and URI encoding.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;
using System.Security.Cryptography;
using System.Text;

using Facebook.MiniJSON;


/// <summary>
/// Wraps the WWW result so SendMessage can pass it as its single argument; Response is null when
/// offline or when the server time could not be read.
/// </summary>
public class S3ResponseRecievedMessageArgs
{
	public WWW Response;

	public S3ResponseRecievedMessageArgs ()
	{
	}

	public S3ResponseRecievedMessageArgs (WWW _Response)
	{
		Response = _Response;
	}
}

public class PTS3FileRetriever : MonoBehaviour
{
	/// <summary>
	/// Selects how S3Request_GET authenticates: None fetches the object by public URL, SigV2 sends
	/// a signed Authorization header.
	/// </summary>
	public enum S3AuthType
	{
		None,
		SigV2
	}

	private bool enableDebugOutput;

	/// <summary>
	/// Fixed final part of the Signature Version 4 credential scope and the last input of the
	/// signing key chain.
	/// </summary>
	private const string AWS4_REQUEST = "aws4_request";

	private string m_awsBucket 				= string.Empty;
	private string m_accessKeyID 			= string.Empty;
	private string m_secretAccessKey 		= string.Empty;

	private string m_s3URLBasePathHosted	= string.Empty;
	private string m_s3URL 					= string.Empty;

	private string m_region					= string.Empty;

	// Use this for initialization
	private void Awake ()
	{
		// Copied once, so changes to PTServerSettings after Awake are not seen by this instance.
		m_awsBucket = PTServerSettings.AWSBucketName;
		m_accessKeyID = PTServerSettings.AWSAccessKeyID;
		m_secretAccessKey = PTServerSettings.AWSSecretAccessKey;
		// For public Buckets!!!
		m_s3URLBasePathHosted = "https://s3.amazonaws.com/" + m_awsBucket + "/";
		m_s3URL = m_s3URLBasePathHosted;

		m_region = PTServerSettings.AWSRegion;
	}

	/// <summary>
	/// Returns at once; the result arrives later, when the coroutine calls responseHandlerFunction
	/// on TargetObject, or on this object if TargetObject is null.
	/// </summary>
	public void S3Request_GET (string itemName, S3AuthType authType, string responseHandlerFunction, GameObject TargetObject = null)
	{
		switch (authType) {
		case S3AuthType.None:
			StartCoroutine (S3Request_GET_NoSecurity (itemName, responseHandlerFunction, TargetObject));
			break;
		case S3AuthType.SigV2:
			StartCoroutine (S3Request_GET_SigV2 (itemName, responseHandlerFunction, TargetObject));
			break;
		}
	}

	/// <summary>
	/// The handler named by responseHandlerFunction must take an S3ResponseRecievedMessageArgs
	/// argument.
	/// </summary>
	private void PassResponseToObject (WWW Response, string responseHandlerFunction, GameObject TargetObject = null)
	{
		S3ResponseRecievedMessageArgs myCallBackData = new S3ResponseRecievedMessageArgs (Response);		

		if (TargetObject != null) {
			TargetObject.SendMessage (responseHandlerFunction, myCallBackData);
		} else {
			// otherwise send it to this game object
			// NOTE: DEFAULT CASE
			SendMessage (responseHandlerFunction, myCallBackData);
		}
	}
	

	private IEnumerator S3Request_GET_NoSecurity (string itemName, string responseHandlerFunction, GameObject TargetObject = null)
	{
		// Polls reachability directly instead of PTInternet's once-per-second cached flag.
		if (PTInternet.IsConnected_())
		{
			string url = "https://s3.amazonaws.com/" + m_awsBucket + "/" + itemName;
	
			WWW request = new WWW (url);
		
			yield return request;

			PassResponseToObject (request, responseHandlerFunction, TargetObject);
		}
		else 
		{
			PassResponseToObject (null, responseHandlerFunction, TargetObject);
		}

		yield return null;
	}

	private IEnumerator S3Request_GET_SigV2 (string itemName, string responseHandlerFunction, GameObject TargetObject = null, 
											bool useServerDate = false)
	{
		if (PTInternet.IsConnected_())
		{
			DateTime utcNowForFormat = System.DateTime.UtcNow;
			// Compact UTC timestamp such as "yyyyMMddTHHmmssZ"; the same format is produced by
			// GetServerTime, so either source fits the x-amz-date header.
			string dateString = utcNowForFormat.ToString ("yyyyMMddTHHmmssZ");
			if( useServerDate )
			{
				WWW requestDate = new WWW ("http://timeserver.example/time.php");
				yield return requestDate;
				// Parsed before the error check; on a failed request the error test below still
				// stops the flow.
				dateString = GetServerTime( requestDate.text );

				// GetServerTime returns null for unparsable JSON and an empty string for a blank body.
				if( !string.IsNullOrEmpty( requestDate.error ) || string.IsNullOrEmpty( dateString ) )
				{
					PassResponseToObject (null, responseHandlerFunction, TargetObject);
					yield break;
				}
			}

			Dictionary<string, string> headers = new Dictionary<string, string> ();
			headers.Add ("x-amz-date", dateString);

			// SigV2 string to sign: the verb, then empty Content-MD5, Content-Type and Date lines
			// (the date travels in x-amz-date instead), the x-amz header line, and the bucket and
			// key as the resource. The x-amz-date header added above must carry exactly this
			// dateString, or the signature will not match.
			string canonicalString = "GET\n\n\n\nx-amz-date:" + dateString + "\n/" + m_awsBucket + "/" + itemName;
			UTF8Encoding encoding = new UTF8Encoding ();
			HMACSHA1 signature = new HMACSHA1 ();
			signature.Key = encoding.GetBytes (m_secretAccessKey);
			byte[] PTData = encoding.GetBytes (canonicalString);
			byte[] hashData = signature.ComputeHash (PTData);
			string encodedCanonical = Convert.ToBase64String (hashData);
			// The signature is the Base64 HMAC-SHA1 of that string under the secret key, sent as
			// "AWS keyId:signature".
			headers.Add ("Authorization", "AWS " + m_accessKeyID + ":" + encodedCanonical);

			string url = m_s3URL + itemName;
			// this is to ensure that the data is pulled multiple times
			url = url + "?make_url_unique" + System.DateTime.UtcNow.Ticks.ToString();
			
			// The ticks query parameter is not part of the signed resource above, so it changes
			// the URL on every call without touching the signature.
			WWW request = new WWW (url, null, headers);
			
			yield return request;
			// At most one retry: a first attempt with the device clock that fails starts a second
			// run with useServerDate true, and that run passes its response on whatever it holds.
			// For example, a request rejected because the device clock is off is re-signed with
			// the server time and its result, success or error, goes to the handler.
			if( useServerDate )
			{
				PassResponseToObject (request, responseHandlerFunction, TargetObject);
			}
			else if( !string.IsNullOrEmpty( request.error ) )
			{
				StartCoroutine( S3Request_GET_SigV2( itemName, responseHandlerFunction, TargetObject, true ) );
			}
			else
			{
				PassResponseToObject (request, responseHandlerFunction, TargetObject);
			}
		} 
		else 
		{
			PassResponseToObject (null, responseHandlerFunction, TargetObject);
		}

		yield return null;
	}


	/// <summary>
	/// Builds an AWS Signature Version 4 request: hashes a canonical request, places that hash in a
	/// string to sign with the date, region and s3 scope, signs it with the key from
	/// getSignatureKey and sends the parts as the Authorization header.
	/// </summary>
	private IEnumerator S3Request_GET_SigV4 (string itemName, string responseHandlerFunction, GameObject TargetObject = null)
	{

		Debug.Log ("Trying To Download: " + itemName + " - Using SigV4");

		// start building the canonical request string
		Dictionary<string, string> headers = new Dictionary<string, string> ();
		
		// Create the Common Header Properties
		DateTime currentDateTime = System.DateTime.UtcNow;
		string dateString = currentDateTime.ToString ("ddd, dd MMM yyyy HH:mm:ss ") + "GMT";
		string dateCondensedString = currentDateTime.ToString ("yyyyMMddTHHmmssZ");
		string date = System.DateTime.UtcNow.ToString ("yyyyMMdd");

		headers.Add ("Host", m_awsBucket + ".s3.amazonaws.com");
		headers.Add ("x-amz-date", dateString);
		
		if( enableDebugOutput ) Debug.Log ("Date: " + dateString);
		if( enableDebugOutput ) Debug.Log ("DateCondensedString: " + dateCondensedString);

		string emptyPayloadEmptyStringHashHex = HashHex( "" );

		headers.Add ("x-amz-content-sha256", emptyPayloadEmptyStringHashHex);


		// create a canonical request
		string canonicalString = "GET\n";
		canonicalString = canonicalString + UriEncode ("/" + itemName, false) + "\n";
		// Query String
		canonicalString = canonicalString + "\n";

		canonicalString = canonicalString + "host" + ":" + m_awsBucket + ".s3.amazonaws.com\n" +
			"x-amz-content-sha256" + ":\n" +
			"x-amz-date" + ":" + dateCondensedString + "\n";

		canonicalString = canonicalString + "host;x-amz-content-sha256;x-amz-date\n";

		// An empty string
		canonicalString = canonicalString + emptyPayloadEmptyStringHashHex;
		string canonicalHashString = HashHex (canonicalString);

		if( enableDebugOutput ) Debug.Log ("canonical string: " + canonicalString);
		if( enableDebugOutput ) Debug.Log ("canonical hash hex string: " + canonicalHashString);
		
		string StringToSign = "AWS4-HMAC-SHA256" + '\n';
		StringToSign = StringToSign + dateCondensedString + '\n';
		StringToSign = StringToSign + date + "/" + m_region + "/s3/" + AWS4_REQUEST + '\n';
		StringToSign = StringToSign + canonicalHashString;

		if( enableDebugOutput ) Debug.Log ("String To Sign = " + StringToSign);
		
		
		// need to compute the signature
		UTF8Encoding encoding = new UTF8Encoding ();
		HMACSHA256 signature = new HMACSHA256 ();
		signature.Key = getSignatureKey (m_secretAccessKey, date, m_region, "s3");
		byte[] PTData = encoding.GetBytes (StringToSign);
		byte[] hashData = signature.ComputeHash (PTData);

		// need to build a hex string
		string signatureHex = BitConverter.ToString (hashData).Replace ("-", string.Empty).ToLower ();

		if( enableDebugOutput ) Debug.Log ("SignatureHex = " + signatureHex);

		string credentialStr = "AWS4-HMAC-SHA256" + " " + "Credential=" + m_accessKeyID + "/" + date + "/" + m_region + "/s3/" + AWS4_REQUEST;
		string signedHeadersStr = "SignedHeaders=" + "host" + ";" + "x-amz-content-sha256" + ";" + "x-amz-date";
		string signatureStr = "Signature=" + signatureHex;

		string AuthorizationHeader = string.Empty;
		AuthorizationHeader = AuthorizationHeader + credentialStr + "," + signedHeadersStr + "," + signatureStr;

		headers.Add ("Authorization", AuthorizationHeader);

		if( enableDebugOutput ) Debug.Log ("AuthorizationHeader = " + AuthorizationHeader);
		
		// need to create the URL
		string url = m_s3URL + itemName;
		
		WWW request = new WWW (url, null, headers);

		if( enableDebugOutput ) Debug.Log ("url = " + url);
		
		yield return request;

		PassResponseToObject (request, responseHandlerFunction, TargetObject);

		yield return null;
	}

	/// <summary>
	/// Keyed hash of the UTF-8 bytes of data; used as one link in the signing key chain.
	/// </summary>
	private static byte[] HmacSHA256 (string data, byte[] key)
	{
		string algorithm = "HmacSHA256";
		KeyedHashAlgorithm kha = KeyedHashAlgorithm.Create (algorithm);
		kha.Key = key;
		
		return kha.ComputeHash (System.Text.Encoding.UTF8.GetBytes (data));
	}

	/// <summary>
	/// Signature Version 4 key derivation: "AWS4" plus the secret keys an HMAC of the date, whose
	/// result keys the region, then the service, then AWS4_REQUEST; each step's 32-byte output is
	/// the next step's key.
	/// </summary>
	private static byte[] getSignatureKey (string key, string dateStamp, string regionName, string serviceName)
	{
		byte[] kSecret = System.Text.Encoding.UTF8.GetBytes(("AWS4" + key).ToCharArray());
		byte[] kDate = HmacSHA256(dateStamp, kSecret);
		byte[] kRegion = HmacSHA256(regionName, kDate);
		byte[] kService = HmacSHA256(serviceName, kRegion);
		byte[] kSigning = HmacSHA256(AWS4_REQUEST, kService);
		return kSigning;
	}

	private string HashHex (string value)
	{
		string hashString = string.Empty;

		UTF8Encoding encoding = new UTF8Encoding ();
		
		// First create a hash to give us the correct length
		HMACSHA256 hasher = new HMACSHA256 ();
		byte[] dataBytesToHash = encoding.GetBytes (value);
		byte[] hashBytes = hasher.ComputeHash (dataBytesToHash);
	
		hashString = ByteArrayToString (hashBytes);
		hashString.ToLower ();
		
		// Now Compute a more useful hash
		string algorithmToCreateMoreUsefulHash = "HmacSHA256";
		HashAlgorithm algToCreateMoreUsefulHash = HashAlgorithm.Create (algorithmToCreateMoreUsefulHash);

		byte[] moredataBytesToHash = encoding.GetBytes (value);
		byte[] hashMoreUsefulBytes = algToCreateMoreUsefulHash.ComputeHash (moredataBytesToHash);

		// Only this value is returned: lowercase hex with no dashes, two characters per hash byte.
		hashString = BitConverter.ToString (hashMoreUsefulBytes).Replace ("-", string.Empty).ToLower ();
	
		return hashString;
	}
	
	/// <summary>
	/// Uppercase hex with the dashes removed, e.g. bytes 0x0A, 0xFF give "0AFF".
	/// </summary>
	public static string ByteArrayToString (byte[] ba)
	{
		string hashString = BitConverter.ToString (ba);
		return hashString.Replace ("-", string.Empty);
	}

	
	/// <summary>
	/// Leaves A-Z, a-z, 0-9, '_', '-', '~' and '.' as they are, and slash unless encodeSlash is
	/// set; other characters become their UTF-8 bytes in uppercase hex, e.g. space gives "%20".
	/// </summary>
	public static string UriEncode (string input, bool encodeSlash)
	{
		StringBuilder result = new StringBuilder ();
		
		for (int i = 0; i < input.Length; i++) {
			char ch = input [i];
			
			if ((ch >= 'A' && ch <= 'Z') || (ch >= 'a' && ch <= 'z') || (ch >= '0' && ch <= '9') || ch == '_' || ch == '-' || ch == '~' || ch == '.') {
				result.Append (ch);
			} else if (ch == '/') {
				result.Append (encodeSlash ? "%2F" : ch.ToString ());
			} else {
				// A character outside ASCII becomes several escapes, one per UTF-8 byte, e.g. 'é'
				// gives "%C3%A9".
				foreach (byte b in Encoding.UTF8.GetBytes (ch.ToString ())) {
					result.AppendFormat ("%{0:X2}", b);
				}
			}
		}
		
		return result.ToString ();
	}

	/// <summary>
	/// Uppercase, two digits per encoded byte, e.g. "AB" in UTF-8 gives "4142".
	/// </summary>
	public static string ConvertStringToHex (string input, Encoding encoding)
	{
		byte[] stringBytes = encoding.GetBytes (input);
		StringBuilder sbBytes = new StringBuilder (stringBytes.Length * 2);
		foreach (byte b in stringBytes) {
			sbBytes.AppendFormat ("{0:X2}", b);
		}
		return sbBytes.ToString ();
	}

	/// <summary>
	/// Returns an empty string for a null or empty body and null when the body is not parsed into a
	/// dictionary; otherwise it rebuilds the time from the year to second fields in the x-amz-date
	/// format.
	/// </summary>
	private string GetServerTime( string wwwResponse )
	{
		string dateString = string.Empty;
		if( !string.IsNullOrEmpty( wwwResponse ) )
		{
			Dictionary<string, object> dict = Parse( wwwResponse );
			if( dict == null )
			{
				return null;
			}
			int year	=	PTJSONUtil.GetInt( dict, "year", 0 );
			int month	=	PTJSONUtil.GetInt( dict, "month", 0 );
			int day		= 	PTJSONUtil.GetInt( dict, "day", 0 );
			int hour	=	PTJSONUtil.GetInt( dict, "hour", 0 );
			int min		=	PTJSONUtil.GetInt( dict, "minute", 0 );
			int sec	=	PTJSONUtil.GetInt( dict, "second", 0 );
			DateTime serverTime = new DateTime( year, month, day, hour, min, sec );
			dateString = serverTime.ToString( "yyyyMMddTHHmmssZ" );
		}

		return dateString;
	}

	/// <summary>
	/// A null from Deserialize comes back as null, which GetServerTime treats as unparsable.
	/// </summary>
	public static Dictionary<string, object> Parse( string json )
	{   
		return (Dictionary<string, object>)Json.Deserialize( json );
	}
}
