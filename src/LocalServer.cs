/*
 * Checks for a local license file by scanning the top level of each drive for a fixed folder and
 * file name, and counts it as valid when its contents decrypt without error. OnStart runs that
 * scan on a background thread once per second, which updates m_CheckLocalServer and m_falseCount
 * for other code to poll. Read runs the scan again, this time keeping the file path, and if the
 * file is valid it decrypts it and parses the JSON into LocalServerInfo. Decryption uses Rijndael
 * in CBC mode with PKCS7 padding, and both key and IV come from one constant string.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Security.Cryptography;
using UnityEngine;

public class LocalServer
{
    private const string FOLDER_NAME = "locallicense-win";
    private const string FILE_NAME = "welledor.dbdptmql";
    private const string DECRYPTION_KEY = "PLACEHOLDER_KEY_";

    /// <summary>
    /// Set only by a scan run with _isPath true; Read runs such a scan just before it opens the
    /// file.
    /// </summary>
    private string m_filePath = string.Empty;
    private Thread m_threadHandler;

    public bool m_CheckLocalServer { get; private set; }

    /// <summary>
    /// Counts consecutive failed scans. A valid file resets it to 0, and a missing or undecryptable
    /// file adds one.
    /// </summary>
    public int m_falseCount { get; private set; } = 0;

    public void OnStart()
    {
        m_threadHandler = new Thread(CheckLocalServer);
        m_threadHandler.Start();
    }

    public void OnDisable()
    {       
        if (m_threadHandler != null)
        {
            m_threadHandler.Abort();
        }          
    }

    /// <summary>
    /// True only in the Running state. A thread blocked in Thread.Sleep reports WaitSleepJoin, so
    /// this can return false between scans.
    /// </summary>
    public bool IsOnStartThread()
    {
        if (m_threadHandler == null)
        {
            return false;
        }

        return m_threadHandler.ThreadState == System.Threading.ThreadState.Running;
    }

    private void CheckLocalServer()
    {        
        // Loops until OnDisable aborts the thread. Each pass rescans the drives and then waits
        // 1000 ms.
        while (true)
        {
            CheckLocalServer_StandaloneMode(false);
            Thread.Sleep(1000);
        }
    }

    /// <summary>
    /// Returns at the first file with the expected name, whether or not it is valid, so a copy on a
    /// later drive is never examined. Only folders directly under each drive root are searched.
    /// </summary>
    public void CheckLocalServer_StandaloneMode(bool _isPath)
    {
        //hard disk 전부 검색
        foreach (DriveInfo drive in DriveInfo.GetDrives())
        {
            foreach (DirectoryInfo subFolderInfo in drive.RootDirectory.GetDirectories(FOLDER_NAME))
            {
                FileInfo[] LocalLicenseFile = subFolderInfo.GetFiles(FILE_NAME);

                for (int i = 0; i < LocalLicenseFile.Length; i++)
                {
                    if (FILE_NAME == LocalLicenseFile[i].Name)
                    {
                        if (ExistDataFile(LocalLicenseFile[i].FullName)) // 파일내용을 유효한지 확인
                        {
                            m_falseCount = 0;
                            m_CheckLocalServer = true;
                        }
                        else
                        {
                            m_falseCount++;
                            m_CheckLocalServer = false;
                        }

                        if (_isPath)
                        {
                            m_filePath = LocalLicenseFile[i].FullName;
                        }

                        return;
                    }
                }
            }
        }

        // Reached when no drive holds the folder and file. It counts as a failure, the same as a
        // file that won't decrypt.
        m_falseCount++;
        m_CheckLocalServer = false;
        return;
    }

    /// <summary>
    /// Valid here means only that the text is Base64 and decrypts with correct padding. The
    /// plaintext is thrown away and its JSON isn't checked. Any exception, including a failed read,
    /// is logged and gives false.
    /// </summary>
    public bool ExistDataFile(string _path)
    {
        bool isExist = true;
        try
        {
            string json = File.ReadAllText(_path);
            DecryptText(DECRYPTION_KEY, json);
        }
        catch (Exception ex)
        {
            isExist = false;
            MLog.Log(LOG_LEVEL.LEVEL4, string.Format("LocalServerInfo Error : {0}", ex));
        }

        return isExist;
    }
        
    public LocalServerInfo Read()
    {
        LocalServerInfo localServerInfo = null;
        try
        {
            // Scans with path capture so m_filePath names the file that was just validated. If the
            // scan finds nothing valid, null is returned.
            CheckLocalServer_StandaloneMode(true);
            if (m_CheckLocalServer)
            {
                string json = File.ReadAllText(m_filePath);
                localServerInfo = JsonUtility.FromJson<LocalServerInfo>(DecryptText(DECRYPTION_KEY, json));
            }
        }
        catch (Exception ex)
        {
            MLog.Log(LOG_LEVEL.LEVEL4, string.Format("LocalServerInfo Error : {0}", ex));
        }

        return localServerInfo;
    }

    private string DecryptText(string _key, string _encryptedString)
    {
        string plainText = string.Empty;
        // Hex-encoding the key and decoding it again gives the key string's bytes under
        // Encoding.Default. The same bytes also serve as the IV, which must match the default
        // 16-byte block, so the key must encode to exactly 16 bytes.
        string password = StringToHexString(_key);

        using (RijndaelManaged rijndaelManaged = new RijndaelManaged())
        {
            rijndaelManaged.Key = HexStringToByte(password);
            rijndaelManaged.IV = HexStringToByte(password);
            rijndaelManaged.Mode = CipherMode.CBC;
            rijndaelManaged.Padding = PaddingMode.PKCS7;

            // Throws FormatException if the file text is not Base64; both callers catch it.
            byte[] cipher = Convert.FromBase64String(_encryptedString);
            // Decrypt
            plainText = DecryptStringFromBytes(cipher, rijndaelManaged.Key, rijndaelManaged.IV);
        }
            
        return plainText;
    }

    private string StringToHexString(string _string)
    {
        return BitConverter.ToString(Encoding.Default.GetBytes(_string)).Replace("-", "");
    }

    private string DecryptStringFromBytes(byte[] _cipherText, byte[] _key, byte[] _iv)
    {
        if (_cipherText == null || _cipherText.Length <= 0)
        {
            throw new ArgumentNullException("cipherText");
        }
                    
        if (_key == null || _key.Length <= 0)
        {
            throw new ArgumentNullException("Key");
        }

        if (_iv == null || _iv.Length <= 0)
        {
            throw new ArgumentNullException("Key");
        }

        // Declare the string used to hold
        // the decrypted text.
        string plaintext = null;

        // Create an RijndaelManaged object
        // with the specified key and IV.
        using (RijndaelManaged rijAlg = new RijndaelManaged())
        {

            rijAlg.Key = _key;
            rijAlg.IV = _iv;

            // Create a decrytor to perform the stream transform.
            ICryptoTransform decryptor = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);

            // Create the streams used for decryption.
            using (MemoryStream msDecrypt = new MemoryStream(_cipherText))
            {
                using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                {
                    using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                    {
                        // Read the decrypted bytes from the decrypting stream
                        // and place them in a string.
                        plaintext = srDecrypt.ReadToEnd();
                    }
                }
            }
        }

        return plaintext;
    }

    private byte[] HexStringToByte(string _hexString)
    {
        try
        {
            // Input of odd length drops its last character. For example, "4A6" gives a single
            // byte, 0x4A.
            int bytecount = _hexString.Length / 2;
            byte[] bytes = new byte[bytecount];
            for (int i = 0; i < bytecount; ++i)
            {
                bytes[i] = Convert.ToByte(_hexString.Substring(i * 2, 2), 16);
            }

            return bytes;
        }
        catch
        {
            throw;
        }
    }
}
