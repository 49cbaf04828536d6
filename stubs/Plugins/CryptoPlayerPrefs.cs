// Stand-in for CryptoPlayerPrefs (encrypted PlayerPrefs). Nothing is encrypted: values go to PlayerPrefs
// under "Crypto_<salt>_<key>", so, as with the real package, they are apart from plain PlayerPrefs keys
// and only read back under the salt they were written with.
using UnityEngine;

public static class CryptoPlayerPrefs
{
	static int salt;

	public static void setSalt (int s)
	{
		salt = s;
	}

	static string Key (string key)
	{
		return "Crypto_" + salt + "_" + key;
	}

	public static int GetInt (string key)
	{
		return PlayerPrefs.GetInt (Key (key));
	}

	public static int GetInt (string key, int defaultValue)
	{
		return PlayerPrefs.GetInt (Key (key), defaultValue);
	}

	public static void SetInt (string key, int value)
	{
		PlayerPrefs.SetInt (Key (key), value);
	}

	public static string GetString (string key, string defaultValue)
	{
		return PlayerPrefs.GetString (Key (key), defaultValue);
	}

	public static void SetString (string key, string value)
	{
		PlayerPrefs.SetString (Key (key), value);
	}
}
