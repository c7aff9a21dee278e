using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class CommonFunc
{
    const ushort MasterKeylokNumber = 65535;

    /// <summary>
    /// 문자열을 Enum 으로 (대소문자 무시), 없는 이름이면 default
    /// </summary>
    public static T GetEnum<T>(string str)
    {
        object value;
        return Enum.TryParse(typeof(T), str, true, out value) ? (T)value : default(T);
    }

    public static long Getlong(string str)
    {
        long value;
        return long.TryParse(str, out value) ? value : 0;
    }

    public static float Getfloat(string str)
    {
        float value;
        return float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
    }

    /// <summary>
    /// CSV 한 줄의 column 값, column 이 없으면 빈 문자열
    /// </summary>
    public static string CheckValueData(Dictionary<string, object> data, string column)
    {
        object value;
        return data.TryGetValue(column, out value) && value != null ? value.ToString() : string.Empty;
    }

    /// <summary>
    /// "x,y,z" 또는 "(x, y, z)", 빠진 값은 0
    /// </summary>
    public static Vector3 GetVector3(string str)
    {
        double[] v = GetValues(str);
        return new Vector3((float)v[0], (float)v[1], (float)v[2]);
    }

    public static Vector3d GetVector3d(string str)
    {
        double[] v = GetValues(str);
        return new Vector3d(v[0], v[1], v[2]);
    }

    static double[] GetValues(string str)
    {
        double[] v = new double[3];
        string[] parts = str.Trim('(', ')', ' ').Split(',');
        for (int i = 0; i < parts.Length && i < 3; ++i)
        {
            double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v[i]);
        }
        return v;
    }

    /// <summary>
    /// "level:ego:npc" 항목을 '|' 로 구분 (예 "1:Simple:Simple|2:Full:Simple"), "2" 만 있으면 level 2
    /// </summary>
    public static DynamicsLevelList GetDynamicsLevel(string str)
    {
        List<DynamicsLevel> list = new List<DynamicsLevel>();
        foreach (string item in str.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] parts = item.Split(':');
            list.Add(new DynamicsLevel((int)Getlong(parts[0]), parts.Length > 1 ? parts[1].Trim() : string.Empty, parts.Length > 2 ? parts[2].Trim() : string.Empty));
        }
        return new DynamicsLevelList(list);
    }

    /// <summary>
    /// AES, key 와 IV 는 key 문자열에서 만들어 같은 입력은 항상 같은 결과 (PlayerPrefs key 이름으로도 쓰임)
    /// </summary>
    public static string EncryptString(string text, string key)
    {
        using (Aes aes = CreateAes(key))
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length));
        }
    }

    /// <summary>
    /// 복호화 실패 (Base64 아님, 다른 key) 면 빈 문자열
    /// </summary>
    public static string DecryptString(string text, string key)
    {
        try
        {
            using (Aes aes = CreateAes(key))
            {
                byte[] data = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
            }
        }
        catch (Exception e) when (e is FormatException || e is CryptographicException)
        {
            return string.Empty;
        }
    }

    static Aes CreateAes(string key)
    {
        byte[] hash;
        using (SHA384 sha = SHA384.Create())
        {
            hash = sha.ComputeHash(Encoding.UTF8.GetBytes("CommonFunc.Cipher/" + key));
        }
        Aes aes = Aes.Create();
        aes.Key = hash.Take(32).ToArray();
        aes.IV = hash.Skip(32).ToArray();
        return aes;
    }

    /// <summary>
    /// 동글의 Major 가 65535 면 MASTER, 아니면 Minor 가 UsbOption 번호
    /// </summary>
    public static UsbOption_SUBCATEGORY GetUSBLicense(ushort major, ushort minor)
    {
        if (major == MasterKeylokNumber)
        {
            return UsbOption_SUBCATEGORY.MASTER;
        }
        return minor > (int)UsbOption_SUBCATEGORY._BEGIN && minor < (int)UsbOption_SUBCATEGORY._END ? (UsbOption_SUBCATEGORY)minor : UsbOption_SUBCATEGORY._BEGIN;
    }
}

namespace Single.SystemDefines
{
    public class CommonFunc
    {
        /// <summary>
        /// Application.dataPath 가 있는 드라이브의 남은 용량 (MB, 1000000 byte)
        /// </summary>
        public static long GetDirveFreeSize()
        {
            string path = Path.GetFullPath(Application.dataPath).TrimEnd('/') + "/";
            DriveInfo drive = DriveInfo.GetDrives()
                .Where(x => path.StartsWith(x.RootDirectory.FullName.TrimEnd('/') + "/"))
                .OrderByDescending(x => x.RootDirectory.FullName.Length).First();
            return drive.AvailableFreeSpace / 1000000;
        }
    }
}
