/*
 * Exercises the miretor helpers without a scene. It covers EncryptUtil round trips and key and IV
 * length handling, the small value and list helpers in Utils, MD5 over text, files and streams,
 * recursive directory moves and the per-platform path helpers. The directory and file tests create
 * their own temporary paths and delete them in finally blocks. The platform test changes
 * Application.platform and restores it at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using miretor;
using UnityEngine;
using Xunit;

public class UtilsTests
{
    /// <summary>
    /// Both values are base64 text that is passed to EncryptUtil unchanged.
    /// </summary>
    private const string Key = "AAECAwQFBgcICQoLDA0ODw==";
    private const string Iv = "EBESExQVFhcYGRobHB0eHw==";

    [Fact]
    public void EncryptThenDecryptGivesTheTextBack()
    {
        string secret = EncryptUtil.Encrypt("连接三个水果 fruit", Key, Iv);

        // The ciphertext is expected to decode to 32 bytes. Encrypting again with a different IV
        // must give different output for the same key and text.
        Assert.Equal(32, Convert.FromBase64String(secret).Length);
        Assert.Equal("连接三个水果 fruit", EncryptUtil.Decrypt(secret, Key, Iv));
        Assert.NotEqual(secret, EncryptUtil.Encrypt("连接三个水果 fruit", Key, Convert.ToBase64String(new byte[16])));
    }

    [Fact]
    public void KeyAndIvLongerThan16BytesAreCutAndShorterOnesThrow()
    {
        // The first bytes of this 24-byte key are the base key and the rest are zero. Equal
        // ciphertexts show that only the first 16 bytes are used, while an 8-byte key raises
        // ArgumentException.
        byte[] longKey = new byte[24];
        Convert.FromBase64String(Key).CopyTo(longKey, 0);

        Assert.Equal(EncryptUtil.Encrypt("fruit", Key, Iv), EncryptUtil.Encrypt("fruit", Convert.ToBase64String(longKey), Iv));
        Assert.Throws<ArgumentException>(() => EncryptUtil.Encrypt("fruit", Convert.ToBase64String(new byte[8]), Iv));
    }

    [Fact]
    public void ValuesAndText()
    {
        // IsInRange accepts its bounds in either order, so 5 counts as lying between 10 and 1.
        Assert.True(Utils.IsInRange(5, 10, 1));
        Assert.False(Utils.IsInRange(11, 1, 10));
        Assert.True(Utils.IsValidIndex(0, new List<int> { 1 }));
        Assert.False(Utils.IsValidIndex(1, new List<int> { 1 }));
        // FloatEqual tolerates a difference of 0.000001, and Vector2Equal ignores z, so (1,2,3)
        // and (1,2,4) compare equal.
        Assert.True(Utils.FloatEqual(1f, 1.000001f));
        Assert.False(Utils.Vector3Equal(new Vector3(1, 2, 3), new Vector3(1, 2, 4)));
        Assert.True(Utils.Vector2Equal(new Vector3(1, 2, 3), new Vector3(1, 2, 4)));
        Assert.True(Utils.ListEqual(new List<int> { 1, 2 }, new List<int> { 1, 2 }));
        // ListEqual compares position by position, so the same elements in another order are
        // unequal.
        Assert.False(Utils.ListEqual(new List<int> { 1, 2 }, new List<int> { 2, 1 }));
        // Sorting after Shuffle checks that it only reorders and never loses or duplicates
        // elements.
        List<int> shuffled = new List<int> { 1, 2, 3, 4 };
        Utils.Shuffle(shuffled);
        shuffled.Sort();
        Assert.Equal(new List<int> { 1, 2, 3, 4 }, shuffled);
        int min, max;
        Utils.GetMinAndMax(new List<int> { 4, -2, 9 }, out min, out max);
        Assert.Equal(new[] { -2, 9 }, new[] { min, max });
        // An empty list yields 0 for both outputs.
        Utils.GetMinAndMax(new List<int>(), out min, out max);
        Assert.Equal(new[] { 0, 0 }, new[] { min, max });
        // A missing z component parses as 0.
        Assert.Equal(new Vector3(1, 2, 0), Utils.ParseVector3("1,2"));
        int a = 1, b = 2;
        Utils.Swap(ref a, ref b);
        Assert.Equal(new[] { 2, 1 }, new[] { a, b });
        // Clamp also takes its bounds in either order: 15 with 10 and 0 gives 10, and -1 with 2
        // and 0.5 gives 0.5.
        Assert.Equal(10, Utils.Clamp(15, 10, 0));
        Assert.Equal(0.5f, Utils.Clamp(-1f, 2f, 0.5f));
        // Wrap jumps to the opposite bound instead of taking a remainder: 12 over max 10 becomes
        // 0, and -1 under min 0 becomes 10.
        Assert.Equal(0f, Utils.Wrap(12f, 0f, 10f));
        Assert.Equal(10f, Utils.Wrap(-1f, 0f, 10f));
        // As these cases show, AngleFromDegree turns π into 180 and DegreeFromAngle turns 180 into
        // π.
        Assert.Equal(180f, Utils.AngleFromDegree((float)Math.PI), 3);
        Assert.Equal((float)Math.PI, Utils.DegreeFromAngle(180f), 5);
        // FixLenNum pads with leading zeros up to the length and never truncates, so 123456 keeps
        // six digits.
        Assert.Equal("00042", Utils.FixLenNum(42, 5));
        Assert.Equal("000", Utils.FixLenNum(0, 3));
        Assert.Equal("123456", Utils.FixLenNum(123456, 3));
    }

    [Fact]
    public void Md5OfTextFileAndStream()
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, "abc");
        try
        {
            // Digests are lowercase hex. The file and stream overloads must agree with the string
            // digest of the same content.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Utils.MD5("abc"));
            Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", Utils.MD5(""));
            Assert.Equal(Utils.MD5("abc"), Utils.MD5file(file));
            using (FileStream stream = File.OpenRead(file))
            {
                Assert.Equal(Utils.MD5("abc"), Utils.MD5file(file));
                // The stream overload hashes from the current position, so skipping one byte gives
                // the digest of "bc". The stream is still readable afterwards.
                stream.Position = 1;
                Assert.Equal(Utils.MD5("bc"), Utils.MD5file(stream));
                Assert.True(stream.CanRead);
            }
            Assert.Equal("00ff0a", Utils.BytesToString(new byte[] { 0, 255, 10 }));
            // A missing file surfaces as a plain Exception whose message starts with a fixed
            // prefix.
            Exception missing = Assert.Throws<Exception>(() => Utils.MD5file(file + ".missing"));
            Assert.StartsWith("MD5file() fail, error:", missing.Message);
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public void MoveDirFileMovesTheTreeAndLeavesTheSourceEmpty()
    {
        string folder = Path.Combine(Path.GetTempPath(), "utils-" + Guid.NewGuid());
        string source = Path.Combine(folder, "src");
        string dest = Path.Combine(folder, "dst");
        Directory.CreateDirectory(Path.Combine(source, "x"));
        Directory.CreateDirectory(Path.Combine(source, "empty"));
        File.WriteAllText(Path.Combine(source, "x/f.txt"), "fruit");
        try
        {
            // With the flag false, the files move with their subfolders, empty folders are not
            // recreated at the destination, and the source ends up with no entries.
            Utils.MoveDirFile(source, dest, false);

            Assert.Equal("fruit", File.ReadAllText(Path.Combine(dest, "x/f.txt")));
            Assert.False(Directory.Exists(Path.Combine(dest, "empty")));
            Assert.Empty(Directory.GetFileSystemEntries(source));

            File.WriteAllText(Path.Combine(source, "f.txt"), "again");
            File.WriteAllText(Path.Combine(dest, "f.txt"), "there");
            // A name clash at the destination throws IOException and leaves the source file where
            // it was.
            Assert.Throws<IOException>(() => Utils.MoveDirFile(source, dest, false));
            Assert.True(File.Exists(Path.Combine(source, "f.txt")));
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void TimeAndPathsPerPlatform()
    {
        // TotalSeconds tracks Unix time in seconds, allowing two seconds of drift.
        Assert.InRange(Utils.TotalSeconds() - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), -2, 2);
        Assert.Equal(new TimeSpan(0, 1, 30), Utils.TimeSpanFromSeconds(90));
        Assert.Equal(Application.streamingAssetsPath, Utils.GenerateABPath);
        try
        {
            Assert.Equal(Application.persistentDataPath, Utils.PersistentDataPath());
            Assert.Equal(Application.streamingAssetsPath, Utils.AppContentPath());
            // Android appends the product name to the persistent path and uses a jar: URL ending
            // in !/assets. iPhone strips spaces from the product name and uses dataPath plus /Raw.
            // OSX falls back to streamingAssetsPath.
            Application.platform = RuntimePlatform.Android;
            Assert.Equal(Application.persistentDataPath + "/" + Application.productName, Utils.PersistentDataPath());
            Assert.Equal("jar:file://" + Application.dataPath + "!/assets", Utils.AppContentPath());
            Application.platform = RuntimePlatform.IPhonePlayer;
            Assert.Equal(Application.persistentDataPath + "/" + Application.productName.Replace(" ", ""), Utils.PersistentDataPath());
            Assert.Equal(Application.dataPath + "/Raw", Utils.AppContentPath());
            Application.platform = RuntimePlatform.OSXPlayer;
            Assert.Equal(Application.streamingAssetsPath, Utils.AppContentPath());
        }
        finally
        {
            // Resetting the platform keeps the Android, iPhone and OSX values from leaking into
            // later tests.
            Application.platform = RuntimePlatform.LinuxPlayer;
        }
    }
}
