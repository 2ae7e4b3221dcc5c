/*
 * Runs MyCreateDir three times on a new temp folder. The first call must create the folder and
 * return its path plus a trailing backslash, a repeat with false must keep a file written into it,
 * and a call with true must leave the folder present but empty.
 */
using System;
using System.IO;
using Xunit;

namespace RalraRia.Tests
{
    public class PublicValueTests
    {
        [Fact]
        public void MyCreateDirCreatesTheFolderAndEmptiesItOnDelete()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            try
            {
                Assert.Equal(dir + "\\", PublicValue.MyCreateDir(dir, false));
                Assert.True(Directory.Exists(dir));
                File.WriteAllText(Path.Combine(dir, "WBUpdatePack.exe"), "old");

                PublicValue.MyCreateDir(dir, false);
                Assert.True(File.Exists(Path.Combine(dir, "WBUpdatePack.exe")));

                PublicValue.MyCreateDir(dir, true);
                Assert.True(Directory.Exists(dir));
                Assert.Empty(Directory.GetFileSystemEntries(dir));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
