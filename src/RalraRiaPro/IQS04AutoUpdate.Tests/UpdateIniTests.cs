/*
 * Reads the Update.ini copied to the app's build output and checks that it gives a non-blank
 * version, a parseable update time, and absolute, well-formed URIs for both the update INI and the
 * update executable.
 */
using System;
using System.IO;
using IniParser;
using IniParser.Model;
using Xunit;

namespace RalraRia.Tests
{
    public class UpdateIniTests
    {
        [Fact]
        public void ShippedUpdateIniGivesVersionTimeAndBothAddresses()
        {
            IniData rtData = new FileIniDataParser().ReadFile(Path.Combine(LanguageTests.AppOutput, "Update.ini"));

            Assert.False(string.IsNullOrWhiteSpace(rtData["Version"]["version"]));
            Assert.True(DateTime.TryParse(rtData["Version"]["updatetime"], out DateTime _));
            Assert.True(Uri.IsWellFormedUriString(rtData["UpdatePath"]["UpdateINI"], UriKind.Absolute));
            Assert.True(Uri.IsWellFormedUriString(rtData["UpdatePath"]["UpdateEXE"], UriKind.Absolute));
        }
    }
}
