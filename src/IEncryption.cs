using System;

/// <summary>
/// A reversible string encryption keyed by a password.
/// </summary>
public interface IEncryption {
  String Encrypt(String plainText, String password);
  Boolean TryDecrypt(String cipherText, String password, out String plainText);
}
