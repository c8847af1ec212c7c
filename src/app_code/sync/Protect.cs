/*
 * Encrypts and decrypts strings with AES and returns text as Base64 "iv:cipher". encrypt and
 * decrypt share one process-wide key that the static constructor builds from seed. encrypt_online
 * and decrypt_online derive a 256-bit key for each fcm_ token with PBKDF2-HMAC-SHA256 and cache it
 * in _keyCache. Every public method catches all exceptions and returns null, so a null result
 * means either null input or a failure.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Market_Customers.app_code.sync
{
  public static class Protect
  {
    /// <summary>
    /// Fixed once the static constructor has run; its length is 16, 24 or 32 bytes.
    /// </summary>
    private static readonly byte[] s_aesKey;
    /// <summary>
    /// Keyed by fcm_ token, so the 65536-iteration derivation runs once per token per process.
    /// </summary>
    private static readonly ConcurrentDictionary<string, byte[]> _keyCache = new ConcurrentDictionary<string, byte[]>();

    static string seed = "SEED_PLACEHOLDER"; // أي نص تختاره
    public static string seed_online = "ONLINE_SEED_HERE"; // أي نص تختاره
    static Protect()
    {
      // أسهل: اعتماد seed كمصدر ثم اشتقاق 16 بايت منه
      var seedBytes = Encoding.UTF8.GetBytes(seed);
      // A seed whose UTF-8 bytes already have a valid AES key length is used as it is; otherwise
      // the first 16 bytes of its SHA-256 hash become the key.
      if (seedBytes.Length == 16 || seedBytes.Length == 24 || seedBytes.Length == 32)
      {
        s_aesKey = seedBytes;
      }
      else
      {
        using (var sha = SHA256.Create())
        {
          var h = sha.ComputeHash(seedBytes);
          s_aesKey = new byte[16];
          Buffer.BlockCopy(h, 0, s_aesKey, 0, 16); // AES-128
        }
      }
    }

    public static string encrypt(string clearText)
    {
      try
      {
        if (clearText == null) return null;
        var data = Encoding.UTF8.GetBytes(clearText);

        // The helper creates the object in ECB mode; switching to CBC and calling GenerateIV gives
        // each call a fresh random IV, so the same text encrypts differently every time.
        using (var aes = AesCreateEcb())
        {
          aes.Mode = CipherMode.CBC;
          aes.Key = s_aesKey;
          aes.GenerateIV();
          using (var enc = aes.CreateEncryptor())
          {
            var outBytes = enc.TransformFinalBlock(data, 0, data.Length);
            return Convert.ToBase64String(aes.IV) + ":" + Convert.ToBase64String(outBytes);
          }
        }
      }
      catch
      {
        return null;
      }
    }

    public static string decrypt(string encryptedText)
    {
      try
      {
        if (string.IsNullOrWhiteSpace(encryptedText)) return null;
        // "iv:data" in CBC mode; a value without an IV was written in ECB mode and still reads.
        var parts = encryptedText.Split(':');
        // Taking the last part covers both forms: with one part it is the whole string, and with
        // two it is the cipher after the IV. A value with three or more parts is read from its
        // last part without an IV.
        var data = Convert.FromBase64String(parts[parts.Length - 1]);

        using (var aes = AesCreateEcb())
        {
          // With any other part count, the object keeps the ECB mode set by AesCreateEcb and needs
          // no IV.
          if (parts.Length == 2)
          {
            aes.Mode = CipherMode.CBC;
            aes.IV = Convert.FromBase64String(parts[0]);
          }
          aes.Key = s_aesKey;
          using (var dec = aes.CreateDecryptor())
          {
            var outBytes = dec.TransformFinalBlock(data, 0, data.Length);
            return Encoding.UTF8.GetString(outBytes);
          }
        }
      }
      catch
      {
        return null;
      }
    }

    public static string encrypt_online(string clearText, string fcm_)
    {
      try
      {
        if (clearText == null || fcm_ == null) return null;

        // The salt is seed_online followed by the token, and the password is the token itself;
        // under contention GetOrAdd may run the factory more than once, but it stores only one
        // result.
        byte[] aesKey = _keyCache.GetOrAdd(fcm_, (string token) =>
        {
          var aesKeySalt = Encoding.UTF8.GetBytes(seed_online + token);
          return PBKDF2_HMACSHA256(Encoding.UTF8.GetBytes(token), aesKeySalt, 65536, 32);
        });

        using (var aes = Aes.Create())
        {
          aes.Mode = CipherMode.CBC;
          aes.Padding = PaddingMode.PKCS7;
          // KeySize is set before Key, because setting KeySize afterwards would replace the
          // assigned key; the 32-byte derived key matches 256 bits.
          aes.KeySize = 256; // بالبتات
          aes.BlockSize = 128; // بالبتات
          aes.Key = aesKey;
          aes.GenerateIV();
          var iv = aes.IV;

          var data = Encoding.UTF8.GetBytes(clearText);

          using (var enc = aes.CreateEncryptor())
          {
            var outBytes = enc.TransformFinalBlock(data, 0, data.Length);
            return Convert.ToBase64String(iv) + ":" + Convert.ToBase64String(outBytes);
          }
        }
      }
      catch
      {
        return null;
      }
    }

    public static string decrypt_online(string encryptedText, string fcm_)
    {
      try
      {
        if (string.IsNullOrWhiteSpace(encryptedText) || fcm_ == null) return null;

        var parts = encryptedText.Split(':');
        // Unlike decrypt, this method accepts only the two-part iv:cipher form.
        if (parts.Length != 2) return null;

        var iv = Convert.FromBase64String(parts[0]);
        var cipherText = Convert.FromBase64String(parts[1]);

        byte[] aesKey = _keyCache.GetOrAdd(fcm_, (string token) =>
        {
          var aesKeySalt = Encoding.UTF8.GetBytes(seed_online + token);
          return PBKDF2_HMACSHA256(Encoding.UTF8.GetBytes(token), aesKeySalt, 65536, 32);
        });

        using (var aes = Aes.Create())
        {
          aes.Mode = CipherMode.CBC;
          aes.Padding = PaddingMode.PKCS7;
          aes.KeySize = 256;
          aes.BlockSize = 128;
          aes.Key = aesKey;
          aes.IV = iv;

          using (var dec = aes.CreateDecryptor())
          {
            // A wrong token gives a wrong key. That usually fails the PKCS7 padding check and
            // returns null through the catch, but it can also produce unreadable text.
            var outBytes = dec.TransformFinalBlock(cipherText, 0, cipherText.Length);
            return Encoding.UTF8.GetString(outBytes);
          }
        }
      }
      catch
      {
        return null;
      }
    }

    // ===== مساعدات مشتركة =====

    private static Aes AesCreateEcb()
    {
      // Callers change Mode afterwards when they need CBC; the 128-bit KeySize is replaced when a
      // 24- or 32-byte Key is assigned.
      var a = Aes.Create();
      a.Mode = CipherMode.ECB;
      a.Padding = PaddingMode.PKCS7;
      a.BlockSize = 128;
      a.KeySize = 128;
      return a;
    }

    /// <summary>
    /// لو raw غير 128/192/256-bit، نشتق منه عبر SHA-256 ثم نقص إلى 16 بايت (AES-128).
    /// </summary>
    private static byte[] NormalizeAesKey(byte[] raw)
    {
      if (raw == null) throw new ArgumentNullException(nameof(raw));
      if (raw.Length == 16 || raw.Length == 24 || raw.Length == 32) return raw;

      using (var sha = SHA256.Create())
      {
        return sha.ComputeHash(raw).Take(16).ToArray(); // AES-128
      }
    }

    /// <summary>
    /// PBKDF2 باستخدام HMAC-SHA256 لاشتقاق مفتاح بطول dkLen (بايت)
    /// </summary>
    private static byte[] PBKDF2_HMACSHA256(byte[] password, byte[] salt, int iterations, int dkLen)
    {
      if (password == null) throw new ArgumentNullException(nameof(password));
      if (salt == null) throw new ArgumentNullException(nameof(salt));
      if (iterations <= 0) throw new ArgumentOutOfRangeException(nameof(iterations));
      if (dkLen <= 0) throw new ArgumentOutOfRangeException(nameof(dkLen));

      using (var hmac = new HMACSHA256(password))
      {
        // For the calls above, hLen is 32 and dkLen is 32, so l = 1 block and r = 32 bytes; a
        // dkLen of 40 would give l = 2 and r = 8, keeping only 8 bytes of the second block.
        int hLen = hmac.HashSize / 8;          // 32 للـ SHA256
        int l = (int)Math.Ceiling((double)dkLen / hLen);
        int r = dkLen - (l - 1) * hLen;

        byte[] output = new byte[dkLen];

        // salt + INT(i) buffer
        byte[] saltBlock = new byte[salt.Length + 4];
        Buffer.BlockCopy(salt, 0, saltBlock, 0, salt.Length);

        // Each block T is U1 xor U2 xor ... up to the iteration count, where U1 = HMAC(salt
        // followed by i) and each later U is the HMAC of the one before it.
        for (int i = 1; i <= l; i++)
        {
          // i in big-endian
          saltBlock[salt.Length + 0] = (byte)(i >> 24);
          saltBlock[salt.Length + 1] = (byte)(i >> 16);
          saltBlock[salt.Length + 2] = (byte)(i >> 8);
          saltBlock[salt.Length + 3] = (byte)i;

          byte[] U = hmac.ComputeHash(saltBlock);
          byte[] T = (byte[])U.Clone();

          for (int c = 2; c <= iterations; c++)
          {
            U = hmac.ComputeHash(U);
            for (int k = 0; k < T.Length; k++)
              T[k] ^= U[k];
          }

          int offset = (i - 1) * hLen;
          int toCopy = (i == l) ? r : hLen;
          Buffer.BlockCopy(T, 0, output, offset, toCopy);
        }

        return output;
      }
    }
  }
}
