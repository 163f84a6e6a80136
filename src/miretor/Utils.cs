/*
 * Static helpers for a Unity project, sharing no state: inclusive range checks and clamping,
 * fixed-tolerance float and vector comparison, list comparison and shuffling, parsing, zero-padded
 * numbers, epoch seconds, lowercase hex MD5 digests, recursive directory moves and per-platform
 * storage roots. IsInRange relies on Swap. MoveDirFile drives the recursive MoveDirFileImpl and
 * deletes the source only after the whole copy is done.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;

using UnityEngine;

namespace miretor {
    public static class Utils {
        #region Values

        /// <summary>
        /// Bounds are inclusive and may come in either order: IsInRange(5, 10, 1) swaps them to
        /// 1..10 and returns true.
        /// </summary>
        public static bool IsInRange(int target, int min, int max) {
            if (max < min) {
                Swap(ref min, ref max);
            }
            return min <= target && target <= max;
        }

        public static bool IsValidIndex<T>(int index, List<T> list) {
            return 0 <= index && index < list.Count;
        }

        public static bool FloatEqual(float a, float b) {
            // The tolerance is absolute, not relative, so at large magnitudes only nearly
            // identical floats compare equal.
            return Math.Abs(a - b) < 0.00001f;
        }

        public static bool Vector3Equal(Vector3 one, Vector3 two) {
            return FloatEqual(one.x, two.x) && FloatEqual(one.y, two.y) && FloatEqual(one.z, two.z);
        }

        /// <summary>
        /// Takes Vector3 arguments but compares only x and y, ignoring z.
        /// </summary>
        public static bool Vector2Equal(Vector3 one, Vector3 two)
        {
            return FloatEqual(one.x, two.x) && FloatEqual(one.y, two.y);
        }

        /// <summary>
        /// Element order matters, and each element of a calls its own Equals, so a null element in
        /// a throws NullReferenceException.
        /// </summary>
        public static bool ListEqual<T>(List<T> a, List<T> b) {
            if (a.Count != b.Count)
                return false;
            for (int i = 0; i < a.Count; i++) {
                if (!a[i].Equals(b[i]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Walks forward and swaps each position i with a random position from i to the end. A new
        /// Random is built on every call.
        /// </summary>
        public static void Shuffle<T>(List<T> l) {
            int randId = 0;
            System.Random rand = new System.Random();
            for (int i = 0; i < l.Count; i++) {
                randId = rand.Next(i, l.Count);
                if (randId != 0) {
                    T t = l[i];
                    l[i] = l[randId];
                    l[randId] = t;
                }
            }
        }

        /// <summary>
        /// An empty list yields 0 for both values. Otherwise one pass starts from the first
        /// element, so {3, -2, 7} gives min -2 and max 7.
        /// </summary>
        public static void GetMinAndMax(List<int> list, out int min, out int max) {
            if (list.Count > 0) {
                min = max = list[0];
            } else {
                min = max = 0;
                return;
            }
            for (int i = 1; i < list.Count; i++) {
                int temp = list[i];
                if (temp < min)
                    min = temp;
                if (temp > max)
                    max = temp;
            }
        }

        /// <summary>
        /// Reads up to three comma-separated floats, leaving missing ones at 0 and ignoring extras:
        /// "1.5,2" gives (1.5, 2, 0). float.Parse follows the current culture and throws on
        /// non-numeric text.
        /// </summary>
        public static Vector3 ParseVector3(string str) {
            string[] s = str.Split(',');
            Vector3 result = Vector3.zero;
            if (s.Length > 0) {
                result.x = float.Parse(s[0]);
            }
            if (s.Length > 1) {
                result.y = float.Parse(s[1]);
            }
            if (s.Length > 2) {
                result.z = float.Parse(s[2]);
            }
            return result;
        }

        public static void Swap(ref int a, ref int b) {
            int t = a;
            a = b;
            b = t;
        }

        /// <summary>
        /// Reversed bounds are swapped first, so Clamp(15, 10, 0) clamps to 0..10 and returns 10.
        /// </summary>
        public static int Clamp(int target, int min, int max) {
            if (max < min) {
                int t = min;
                min = max;
                max = t;
            }
            if (target < min)
                return min;
            if (target > max)
                return max;
            return target;
        }

        public static float Clamp(float v, float min, float max) {
            if (max < min) {
                float t = min;
                min = max;
                max = t;
            }
            if (v < min)
                return min;
            if (v > max)
                return max;
            return v;
        }

        /// <summary>
        /// Does not wrap modulo the range: anything below min jumps to max and anything above max
        /// jumps to min, so Wrap(-0.1f, 0, 1) returns 1.
        /// </summary>
        public static float Wrap(float v, float min, float max) {
            if (v < min)
                return max;
            if (v > max)
                return min;
            return v;
        }

        /// <summary>
        /// Multiplies by 180/π, so an input of π returns 180.
        /// </summary>
        public static float AngleFromDegree(float degree) {
            return (float)(degree * 180 / Math.PI);
        }

        /// <summary>
        /// Multiplies by π/180, so 180 returns π.
        /// </summary>
        public static float DegreeFromAngle(float angle)
        {
            return (float)((angle * Math.PI) / 180);
        }
        #endregion
        #region Str

        /*定m长度, 前面补0
         *@num:数字
         *@fix_len: 定长
        */
        public static string FixLenNum(int num, int fix_len) {
            // Checks place values from the highest down, emitting a 0 for each empty place, and
            // appends the whole number once its leading digit is reached. FixLenNum(42, 5) gives
            // "00042", zero gives fix_len zeros, and a wider number such as 123456 with 3 comes
            // back whole.
            string str = "";
            for (int i = fix_len; i > 0; i--) {
                if (num / (int)Math.Pow(10, i - 1) != 0) {
                    str += num;
                    break;
                }
                str += "0";
            }
            return str;
        }
        #endregion

        #region Time
        public static long TotalSeconds() {
            // Converts the Unix epoch to local time and subtracts it from the local clock, giving
            // whole seconds since the epoch with the fraction dropped.
            DateTime time = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            return (long)(DateTime.Now - time).TotalSeconds;
        }

        public static TimeSpan TimeSpanFromSeconds(long totalSecs) {
            // A TimeSpan tick is 100 nanoseconds, so one second is 10,000,000 ticks.
            return new TimeSpan(10000000L * totalSecs);
        }

        #endregion

        #region MD5

        public static string MD5(string source) {
            MD5 md5Hash = new MD5CryptoServiceProvider();
            byte[] data = Encoding.UTF8.GetBytes(source);
            byte[] hash = md5Hash.ComputeHash(data, 0, data.Length);
            md5Hash.Clear();
            string result = "";
            // Each byte becomes two lowercase hex digits, so the 16-byte hash always gives 32
            // characters and the PadLeft below never adds anything.
            for (int i = 0; i < hash.Length; i++) {
                result += Convert.ToString(hash[i], 16).PadLeft(2, '0');
            }
            result = result.PadLeft(32, '0');
            return result;
        }

        //calculate file md5 hash
        public static string MD5file(string file) {
            // Any failure, such as a missing file, is rethrown as a plain Exception carrying only
            // the original message.
            try {
                FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read);
                byte[] hash = new MD5CryptoServiceProvider().ComputeHash(fs);
                fs.Close();
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < hash.Length; i++) {
                    sb.Append(hash[i].ToString("x2"));
                }
                return sb.ToString();
            }
            catch (Exception ex) {
                throw new Exception("MD5file() fail, error:" + ex.Message);
            }
        }

        /// <summary>
        /// Hashes from the stream's current position to its end and leaves the stream open for the
        /// caller to close.
        /// </summary>
        public static string MD5file(FileStream fs) {
            try {
                byte[] hash = new MD5CryptoServiceProvider().ComputeHash(fs);
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < hash.Length; i++) {
                    sb.Append(hash[i].ToString("x2"));
                }
                return sb.ToString();
            }
            catch (Exception ex) {
                throw new Exception("MD5file() fail, error:" + ex.Message);
            }
        }

        public static string BytesToString(byte[] val) {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < val.Length; i++) {
                result.Append(val[i].ToString("x2"));
            }
            return result.ToString();
        }

        /// <summary>
        /// Copies the whole tree first, then deletes the source and recreates it empty, so the
        /// files end up only under destdir. If the copy throws, the delete is never reached and the
        /// source keeps its files.
        /// </summary>
        public static void MoveDirFile(string sourcedir, string destdir, bool overwrite) {
            MoveDirFileImpl(sourcedir, sourcedir, destdir, overwrite);
            Directory.Delete(sourcedir, true);
            Directory.CreateDirectory(sourcedir);
        }

        private static void MoveDirFileImpl(string curdir, string sourcedir, string destdir, bool overwrite) {
            string[] files = Directory.GetFiles(curdir);
            for (int i = 0; i < files.Length; i++) {
                string sourcefile = files[i];
                // The destination is built by replacing the sourcedir text in the file path: with
                // sourcedir A/src and destdir B, A/src/x/y.txt becomes B/x/y.txt. Folders are
                // created only for files, so empty subfolders are not recreated.
                string destfile = sourcefile.Replace(sourcedir, destdir);

                string destdirpath = Path.GetDirectoryName(destfile);
                if (!Directory.Exists(destdirpath)) {
                    Directory.CreateDirectory(destdirpath);
                }
                File.Copy(sourcefile, destfile, overwrite);
            }

            string[] dirs = Directory.GetDirectories(curdir);
            for (int i = 0; i < dirs.Length; i++) {
                MoveDirFileImpl(dirs[i], sourcedir, destdir, overwrite);
            }
        }
        #endregion

        #region Relate Path
        public static string GenerateABPath {
            get {
                return Application.streamingAssetsPath;
            }
        }

        public static string PersistentDataPath() {
            // Android adds the product name as a subfolder, iOS adds it with spaces removed, and
            // other platforms use the persistent data path unchanged.
            if (Application.platform == RuntimePlatform.Android) {
                return Application.persistentDataPath + "/" + Application.productName;
            }
            if (Application.platform == RuntimePlatform.IPhonePlayer) {
                return Application.persistentDataPath + "/" + Application.productName.Replace(" ", "");
            }
            return Application.persistentDataPath;
        }

        public static string AppContentPath() {
            string path = string.Empty;
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    path = Application.dataPath + "/Raw";
                    break;
                case RuntimePlatform.OSXPlayer:
                    path = Application.streamingAssetsPath;
                    break;
                case RuntimePlatform.Android:
                    // On Android this is a jar:file URL pointing inside the APK's assets folder,
                    // not a plain filesystem path.
                    path = "jar:file://" + Application.dataPath + "!/assets";
                    break;
                default:
                    path = Application.streamingAssetsPath;
                    break;
            }
            return path;
        }
        #endregion
    }
}
