using System;
using System.Security.Cryptography;

/// <summary>
/// RSA with PKCS#1 padding on keys in Java's base64 form: the public key an X.509
/// SubjectPublicKeyInfo, the private key PKCS#8. Encrypt uses the public key, Decrypt the private
/// one. A key is read when it is first used, so a key that cannot be read fails that call.
/// </summary>
public class RSACryptoService
{
    private readonly string _privateKey;
    private readonly string _publicKey;

    public RSACryptoService(string privateKey, string publicKey)
    {
        _privateKey = privateKey;
        _publicKey = publicKey;
    }

    public byte[] Encrypt(byte[] data)
    {
        using (RSA rsa = RSA.Create()) {
            rsa.ImportSubjectPublicKeyInfo(Convert.FromBase64String(_publicKey), out _);
            return rsa.Encrypt(data, RSAEncryptionPadding.Pkcs1);
        }
    }

    public byte[] Decrypt(byte[] data)
    {
        using (RSA rsa = RSA.Create()) {
            rsa.ImportPkcs8PrivateKey(Convert.FromBase64String(_privateKey), out _);
            return rsa.Decrypt(data, RSAEncryptionPadding.Pkcs1);
        }
    }
}
