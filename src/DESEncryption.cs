using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Class that provides AES encryption and decryption procedures; values saved with DES before still decrypt.
/// </summary>
public class DESEncryption : IEncryption{

  /// <summary>
  /// This count is shared by the AES and legacy DES paths, so changing it stops saved values from
  /// decrypting.
  /// </summary>
  private const Int32 Iterations = 1000;
  private const String AesPrefix = "AES:";

  /// <summary>
  /// Encrypts the specified plain text.
  /// </summary>
  /// <param name="plainText">The text to encrypt.</param>
  /// <param name="password">The password used to encrypt.</param>
  /// <returns>The encrypted string.</returns>
  /// <exception cref="System.ArgumentNullException">
  /// The value of 'plainText' cannot be <code>null</code>.
  /// or
  /// The value of 'password' cannot be <code>null</code> or empty.
  /// </exception>
  public String Encrypt(String plainText, String password)
  {
    if (plainText == null) {
      throw new ArgumentNullException("plainText");
    }
    if (String.IsNullOrEmpty(password)) {
      throw new ArgumentNullException("password");
    }
    // A fresh IV per call also salts the key derivation, so equal texts encrypt differently.
    var cryptoProvider = Aes.Create();
    cryptoProvider.GenerateIV();
    var rfc2898 = new Rfc2898DeriveBytes(password, cryptoProvider.IV, Iterations);
    var key = rfc2898.GetBytes(cryptoProvider.KeySize / 8);
    using (var memoryStream = new MemoryStream()) {
      using (var cryptoStream = new CryptoStream(memoryStream, cryptoProvider.CreateEncryptor(key, cryptoProvider.IV), CryptoStreamMode.Write)) {
        // The IV is written raw before any cipher bytes, and TryDecrypt reads it back as the first
        // block. The output is the prefix plus base64 of the IV followed by the ciphertext.
        memoryStream.Write(cryptoProvider.IV, 0, cryptoProvider.IV.Length);
        var plainBytes = Encoding.UTF8.GetBytes(plainText);
        cryptoStream.Write(plainBytes, 0, plainBytes.Length);
        cryptoStream.FlushFinalBlock();

        return AesPrefix + Convert.ToBase64String(memoryStream.ToArray());
      }
    }
  }

  /// <summary>
  /// Decrypts the specified cipher text.
  /// </summary>
  /// <param name="cipherText">The cipher text.</param>
  /// <param name="password">The password to use while decrypting.</param>
  /// <param name="plainText">The decrypted plain text.</param>
  /// <returns><c>true</c> if the decryption was successful; otherwise, <code>false</code>.</returns>
  public Boolean TryDecrypt(String cipherText, String password, out String plainText)
  {
    if (String.IsNullOrEmpty(cipherText) || String.IsNullOrEmpty(password)) {
      plainText = String.Empty;
      return false;
    }

    try {
      // Without the prefix, the bytes are read in the DES layout: an 8-byte IV, then ciphertext,
      // with a DES-sized key from the same derivation.
      var aes = cipherText.StartsWith(AesPrefix, StringComparison.Ordinal);
      var bytes = Convert.FromBase64String(aes ? cipherText.Substring(AesPrefix.Length) : cipherText);
      using (var memoryStream = new MemoryStream(bytes)) {
        SymmetricAlgorithm cryptoProvider = aes ? (SymmetricAlgorithm)Aes.Create() : new DESCryptoServiceProvider();
        var iv = new byte[cryptoProvider.BlockSize / 8];

        memoryStream.Read(iv, 0, iv.Length);
        var rfc2898 = new Rfc2898DeriveBytes(password, iv, Iterations);
        var key = rfc2898.GetBytes(cryptoProvider.KeySize / 8);

        using (var cryptoStream = new CryptoStream(memoryStream, cryptoProvider.CreateDecryptor(key, iv), CryptoStreamMode.Read)) {
          using (var reader = new StreamReader(cryptoStream)) {
            plainText = reader.ReadToEnd();
            return true;
          }
        }
      }
    } catch (Exception e) {
      Console.WriteLine(e);
      plainText = String.Empty;
      return false;
    }
  }
}
