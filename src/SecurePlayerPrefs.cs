/*
 * Wraps `PlayerPrefs` so that keys are stored as MD5 hashes and values as `DESEncryption`
 * ciphertext under a caller-supplied password. Reads hash the key the same way, so the same key
 * and password must be used for writing and reading.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

public static class SecurePlayerPrefs {
  public static void SetString(String key, String value, string password) {
    DESEncryption aesEncryption = new DESEncryption();
    string hashedKey = GenerateMD5(key);
    string encryptedValue = aesEncryption.Encrypt(value, password);
    PlayerPrefs.SetString(hashedKey, encryptedValue);
  }

  public static String GetString(String key, string password) {
    string hashedKey = GenerateMD5(key);
    // A missing key returns an empty string. A value that fails to decrypt also comes back empty,
    // because `TryDecrypt` then sets its output to an empty string.
    if (PlayerPrefs.HasKey(hashedKey))
    {
      DESEncryption aesEncryption = new DESEncryption();
      string encryptedValue = PlayerPrefs.GetString(hashedKey);
      string value;
      aesEncryption.TryDecrypt(encryptedValue, password, out value);
      return value;
    }
    return String.Empty;
  }

  public static string GetString(string key, string defaultValue, string password)
  {
    if (HasKey(key))
    {
      // The default applies only when the key is absent; a stored value that fails to decrypt
      // still returns an empty string.
      return GetString(key, password);
    }
    return defaultValue;
  }

  public static bool HasKey(string key)
  {
    string hashedKey = GenerateMD5(key);
    bool hasKey = PlayerPrefs.HasKey(hashedKey);
    return hasKey;
  }

  private static String GenerateMD5(String text) {
    var md5 = MD5.Create();
    var inputBytes = Encoding.UTF8.GetBytes(text);
    var hash = md5.ComputeHash(inputBytes);

    var sb = new StringBuilder();
    // Each hash byte becomes two uppercase hex digits, giving a 32-character key.
    for (var i = 0; i < hash.Length; i++) {
      sb.Append(hash[i].ToString("X2"));
    }
    return sb.ToString();
  }
}
