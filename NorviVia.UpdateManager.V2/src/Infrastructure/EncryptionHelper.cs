/*
 * Encrypt and Decrypt are inverses bound to the current Windows user account, so text encrypted
 * under one account cannot be decrypted under another. Null and empty strings pass through both
 * unchanged.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace NorviVia.UpdateManager.V2.Infrastructure
{
  /// <summary>
  /// Schützt Texte für den angemeldeten Benutzer (ProtectedData, CurrentUser) und liefert sie als Base64.
  /// </summary>
  public static class EncryptionHelper
  {
    public static string Encrypt(string toEncrypt)
    {
      if (string.IsNullOrEmpty(toEncrypt))
      {
        return toEncrypt;
      }

      var protectedBytes = ProtectedData.Protect(Encoding.UTF8.GetBytes(toEncrypt), null, DataProtectionScope.CurrentUser);
      return Convert.ToBase64String(protectedBytes);
    }

    public static string Decrypt(string encryptedString)
    {
      if (string.IsNullOrEmpty(encryptedString))
      {
        return encryptedString;
      }

      // Throws FormatException for text that is not Base64 and CryptographicException for data
      // that was altered or protected under another account.
      var plainBytes = ProtectedData.Unprotect(Convert.FromBase64String(encryptedString), null, DataProtectionScope.CurrentUser);
      return Encoding.UTF8.GetString(plainBytes);
    }
  }
}
