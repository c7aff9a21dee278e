/*
 * Exercises the shared helpers on their own inputs. CSVReader turns text into header-keyed rows
 * that CommonFunc.CheckValueData reads, and ZipHelper and the string encryption round-trip text.
 * CommonFunc also turns cells into enums, numbers, vectors, dynamics levels and a USB licence
 * value, and ZipHelper unzips an archive as a coroutine. The free-size test swaps
 * Application.dataPath and restores it in a finally.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using Xunit;

public class CommonTests
{
    [Fact]
    public void CsvRowsAreKeyedByHeader()
    {
        // The input has a byte-order mark before the header, blank lines, both CRLF and LF
        // endings, a quoted field with a comma and doubled quotes, and one with a newline; the
        // asserts show the mark stripped, blank lines dropped (two rows) and quotes unescaped.
        string text = "\uFEFFoption_id,option_name,Info\r\n\r\n101,\"Map, \"\"big\"\"\",\"two\nlines\"\r\n\n102,Short\r\n";
        List<Dictionary<string, object>> rows = CSVReader.ReadCSV(text);

        Assert.Equal(2, rows.Count);
        Assert.Equal("101", rows[0]["option_id"]);
        Assert.Equal("Map, \"big\"", rows[0]["option_name"]);
        Assert.Equal("two\nlines", rows[0]["Info"]);
        // Row 102 stops after option_name, yet its Info key holds an empty string, so a short row
        // still carries every header.
        Assert.Equal("", rows[1]["Info"]);
        // A key the header lacks gives an empty string rather than an exception.
        Assert.Equal("", CommonFunc.CheckValueData(rows[1], "Offset"));
        Assert.Equal("Short", CommonFunc.CheckValueData(rows[1], "option_name"));
    }

    [Theory]
    [InlineData("한글 ÄÖ 漢字 ✓")]
    [InlineData("")]
    public void TextRoundTrips(string text)
    {
        Assert.Equal(text, ZipHelper.ByteToString(ZipHelper.StringToByte(text)));
        // Bytes from plain UTF8.GetBytes decode too, so ByteToString reads UTF-8.
        Assert.Equal(text, ZipHelper.ByteToString(System.Text.Encoding.UTF8.GetBytes(text)));

        string secret = CommonFunc.EncryptString(text, "test-key");
        // Encryption is deterministic for a given text and key, so ciphertexts can be compared as
        // strings.
        Assert.Equal(secret, CommonFunc.EncryptString(text, "test-key"));
        Assert.Equal(text, CommonFunc.DecryptString(secret, "test-key"));
        Assert.NotEqual(secret, CommonFunc.EncryptString(text, "other-key"));
    }

    [Theory]
    [InlineData("not base64 !")]
    [InlineData("AAAAAAAAAAAAAAAAAAAAAA==")]
    public void DecryptOfForeignTextIsEmpty(string text)
    {
        // Failure to decrypt returns an empty string instead of throwing.
        Assert.Equal("", CommonFunc.DecryptString(text, "test-key"));
    }

    [Fact]
    public void CellsMapToValues()
    {
        // Names match without regard to case, and an empty cell gives _BEGIN.
        Assert.Equal(VEHICLE_SUBCATEGORY.SUV, CommonFunc.GetEnum<VEHICLE_SUBCATEGORY>("suv"));
        Assert.Equal(MAP_SUBCATEGORY._BEGIN, CommonFunc.GetEnum<MAP_SUBCATEGORY>(""));
        Assert.Equal(LAUNCHER_COMMAND.LAUNCHER_QUIT, CommonFunc.GetEnum<LAUNCHER_COMMAND>("LAUNCHER_QUIT"));
        Assert.Equal(0, CommonFunc.Getlong("x"));
        Assert.Equal(1.5f, CommonFunc.Getfloat("1.5"));

        // The parenthesised x, y, z form is accepted, with each part kept as a double.
        Vector3d offset = CommonFunc.GetVector3d("(1.25, -2, 3000000.5)");
        Assert.Equal(new[] { 1.25, -2, 3000000.5 }, new[] { offset.x, offset.y, offset.z });
        Assert.Equal(4f, CommonFunc.GetVector3("4,5").x);
        // With only two components, z is 0.
        Assert.Equal(0f, CommonFunc.GetVector3("4,5").z);

        // Levels are split on | and each reads level:ego:npc; 2:Full has no npc part, so npc is an
        // empty string.
        DynamicsLevelList levels = CommonFunc.GetDynamicsLevel("1:Simple:Simple|2:Full");
        Assert.Equal(2, levels.dynamics.Count);
        Assert.Equal((2, "Full", ""), (levels.dynamics[1].level, levels.dynamics[1].status.ego, levels.dynamics[1].status.npc));
        Assert.Empty(CommonFunc.GetDynamicsLevel("").dynamics);
    }

    [Theory]
    [InlineData(65535, 0, UsbOption_SUBCATEGORY.MASTER)]
    [InlineData(1, 3, UsbOption_SUBCATEGORY.SOLVOTIX)]
    [InlineData(0, 0, UsbOption_SUBCATEGORY._BEGIN)]
    [InlineData(1, 99, UsbOption_SUBCATEGORY._BEGIN)]
    public void UsbLicenseFromDongleNumbers(int major, int minor, UsbOption_SUBCATEGORY expected)
    {
        // Major 65535 gives MASTER whatever the minor; major 0, or the unknown minor 99, falls
        // back to _BEGIN.
        Assert.Equal(expected, CommonFunc.GetUSBLicense((ushort)major, (ushort)minor));
    }

    [Fact]
    public void FreeSizeIsOfTheDataFoldersDrive()
    {
        string data = UnityEngine.Application.dataPath;
        UnityEngine.Application.dataPath = "/dev/shm/launcher-data";   // a tmpfs mount inside the root drive
        // The expected value is the free space of the drive holding dataPath divided by 1,000,000,
        // so the result is in decimal megabytes.
        try { Assert.Equal(new DriveInfo("/dev/shm").AvailableFreeSpace / 1000000, Single.SystemDefines.CommonFunc.GetDirveFreeSize()); }
        finally { UnityEngine.Application.dataPath = data; }
    }

    [Fact]
    public void UnzipReportsProgressThenDone()
    {
        string root = Path.Combine(AppContext.BaseDirectory, "ziptest");
        // A previous run's out/b.txt would otherwise change the overwrite checks.
        if (Directory.Exists(root)) Directory.Delete(root, true);
        Directory.CreateDirectory(root);
        string zip = Path.Combine(root, "pack.zip");
        using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
        {
            archive.CreateEntry("dir/");
            using (StreamWriter w = new StreamWriter(archive.CreateEntry("dir/a.txt").Open())) w.Write("new a");
            using (StreamWriter w = new StreamWriter(archive.CreateEntry("b.txt").Open())) w.Write("new b");
        }
        string outDir = Path.Combine(root, "out") + "/";
        Directory.CreateDirectory(outDir);
        File.WriteAllText(outDir + "b.txt", "old b");

        List<float> progress = new List<float>();
        int done = 0;
        // Overwrite is false, and the test drives the coroutine by hand without a player loop.
        IEnumerator run = ZipHelper.UnZipFilesAsyc(zip, outDir, null, false, progress.Add, () => done++);
        while (run.MoveNext())
        {
            // Every step yields null, and the done callback fires only when the enumerator ends.
            Assert.Null(run.Current);
            Assert.Equal(0, done);
        }

        Assert.Equal(1, done);
        // One report per entry, the directory entry included: 1/3, 2/3, 1.
        Assert.Equal(new[] { 1f / 3, 2f / 3, 1f }, progress);
        Assert.Equal("new a", File.ReadAllText(outDir + "dir/a.txt"));
        // Without overwrite, the existing b.txt keeps its text while the new a.txt is written
        // under the created dir folder.
        Assert.Equal("old b", File.ReadAllText(outDir + "b.txt"));

        // Null callbacks are allowed; with overwrite true, b.txt is replaced.
        run = ZipHelper.UnZipFilesAsyc(zip, outDir, null, true, null, null);
        while (run.MoveNext()) { }
        Assert.Equal("new b", File.ReadAllText(outDir + "b.txt"));
    }
}
