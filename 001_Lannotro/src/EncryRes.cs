/*
 * Builds and checks a file header made of a few random printable characters followed by a fixed
 * UTF-8 marker, with the prefix length taken from the byte length of a path name.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class EncryRes
{
	private static readonly UTF8Encoding encoder = new UTF8Encoding(true);

	private static readonly int modLength = 4;

	private static byte[] head = EncryRes.encoder.GetBytes("LANNOTRO.Q5.res");

	public static readonly int HeadLength = EncryRes.head.Length;

	private static readonly string chars = "AaBbCcDdEeFfGgHhIiJjKkLlMmNnOoPpQqRrSsTtUuVvWwXxYyZz0123456789,.<>?/:;{[}]|_-+=~`!@#$%^&*()";

	public static byte[] GenEncryBytes(string name)
	{
		name = name.Replace("\\", "/");
		int byteCount = EncryRes.encoder.GetByteCount(name);
		// Example: name "a/b.txt" is 7 bytes, 7 % 4 = 3, so the header is 3 random one-byte
		// characters plus the 15-byte marker, and GetEncryLength gives 18.
		int length = byteCount % EncryRes.modLength;
		string s = EncryRes.RandomStr(length);
		List<byte> list = new List<byte>();
		list.AddRange(EncryRes.encoder.GetBytes(s));
		list.AddRange(EncryRes.head);
		return list.ToArray();
	}

	private static string RandomStr(int length)
	{
		StringBuilder stringBuilder = new StringBuilder();
		System.Random random = new System.Random();
		for (int i = 0; i < length; i++)
		{
			stringBuilder.Append(EncryRes.chars[random.Next(0, EncryRes.chars.Length)]);
		}
		return stringBuilder.ToString();
	}

	public static int GetEncryLength(string name)
	{
		name = name.Replace("\\", "/");
		int byteCount = EncryRes.encoder.GetByteCount(name);
		int num = byteCount % EncryRes.modLength;
		return num + EncryRes.HeadLength;
	}

	public static bool IsFileEncryed(byte[] key)
	{
		// Compares the whole key with the marker, so key must hold only the marker bytes, not the
		// random prefix.
		return EncryRes.encoder.GetString(EncryRes.head).Equals(EncryRes.encoder.GetString(key));
	}
}
