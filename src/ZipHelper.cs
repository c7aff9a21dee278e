using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Text;

public class ZipHelper
{
    /// <summary>
    /// zip 을 unZipDir 에 풀고 항목마다 progress (0~1) 후 한 프레임 쉰다, 끝나면 done.
    /// password 는 System.IO.Compression 이 다루지 않아 쓰지 않는다. overWrite 가 false 면 있는 파일은 둔다.
    /// </summary>
    public static IEnumerator UnZipFilesAsyc(string zipFilePath, string unZipDir, string password, bool overWrite, Action<float> progress = null, Action done = null)
    {
        using (ZipArchive archive = ZipFile.OpenRead(zipFilePath))
        {
            int count = 0;
            foreach (ZipArchiveEntry entry in archive.Entries)
            {
                string path = Path.Combine(unZipDir, entry.FullName);
                if (entry.FullName.EndsWith("/"))
                {
                    Directory.CreateDirectory(path);
                }
                else
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    if (overWrite || !File.Exists(path))
                    {
                        entry.ExtractToFile(path, true);
                    }
                }
                progress?.Invoke((float)++count / archive.Entries.Count);
                yield return null;
            }
        }
        done?.Invoke();
    }

    public static string ByteToString(byte[] data)
    {
        return Encoding.UTF8.GetString(data);
    }

    public static byte[] StringToByte(string str)
    {
        return Encoding.UTF8.GetBytes(str);
    }
}
