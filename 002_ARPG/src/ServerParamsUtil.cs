using System;
using System.Text;

/// <summary>
/// The "param=" encoding of request parameters on servers whose ServerWebAccessControl.ConfigParam
/// has encryptParam set: the form text (UTF-8), XOR the account ID (UTF-8, repeated) for calls that
/// need the login session once an account ID is set (ServerComm.SetAccountID), then Base64, then
/// URL-escaped so that it can stand in a query string. Calls without a session, or made while no
/// account ID is set, skip the XOR step.
/// </summary>
public static class ServerParamsUtil
{
	private static string encryptKey = string.Empty;

	public static string EncryptKey {
		set { encryptKey = value; }
	}

	public static string Encrypt(string src, bool sessionExist)
	{
		byte[] abData = Encoding.UTF8.GetBytes(src);
		if (sessionExist && !string.IsNullOrEmpty(encryptKey)) {
			byte[] abKey = Encoding.UTF8.GetBytes(encryptKey);
			for (int i = 0; i < abData.Length; i++) {
				abData[i] = (byte)(abData[i] ^ abKey[i % abKey.Length]);
			}
		}
		return Uri.EscapeDataString(Convert.ToBase64String(abData));
	}
}
