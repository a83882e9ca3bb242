/*
 * Encrypts a UTF-8 string with an RSA public key using BouncyCastle and PKCS#1 v1.5 padding,
 * returning a success flag with Base64 ciphertext.
 */
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Security;
using System;
using System.Text;

namespace CyleVia.PortalApp.Helpers;

public static class RSAEncrypter
{
    /// <summary>
    /// publicKey is Base64 of a DER SubjectPublicKeyInfo. Only one block is processed, so the input
    /// is limited to the key size minus 11 bytes, for example 245 UTF-8 bytes for a 2048-bit key;
    /// any failure returns (false, "").
    /// </summary>
    public static (bool, string) RSAEncrypt(string publicKey, string encryptString)
    {
        try
        {
            var publicKeyBytes = Convert.FromBase64String(publicKey);
            AsymmetricKeyParameter keyParameter = PublicKeyFactory.CreateKey(publicKeyBytes);
            Pkcs1Encoding cipher = new Pkcs1Encoding(new RsaEngine());
            cipher.Init(true, keyParameter);
            byte[] bdata = Encoding.UTF8.GetBytes(encryptString);
            bdata = cipher.ProcessBlock(bdata, 0, bdata.Length);
            return (true,Convert.ToBase64String(bdata));
        }
        catch (Exception e)
        {
            TextHelper.SendSentryException(e);
            return (false, "");
        }
    }
}
