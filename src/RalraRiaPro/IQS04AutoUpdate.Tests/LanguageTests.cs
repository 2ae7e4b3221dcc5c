/*
 * Loads each shipped language dictionary from the app's build output and checks that it is a XAML
 * ResourceDictionary with a non-blank string for every listed hint and message key. AppOutput
 * comes from an assembly metadata attribute and is also used by UpdateIniTests.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Xunit;

namespace RalraRia.Tests
{
    public class LanguageTests
    {
        /// <summary>
        /// The app's build output folder, where the exe and the files shipped beside it lie.
        /// </summary>
        public static readonly string AppOutput = typeof(LanguageTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().Single(a => a.Key == "AppOutput").Value;

        [Theory]
        [InlineData("zh-CN")]
        [InlineData("en-US")]
        [InlineData("FR")]
        public void EachDictionaryDefinesEveryKeyAsAString(string name)
        {
            XDocument dictionary = XDocument.Load(Path.Combine(AppOutput, "Language", "stringUpdate." + name + ".xaml"));
            XName xKey = XName.Get("Key", "http://schemas.microsoft.com/winfx/2006/xaml");
            // Only sys:String children are kept, keyed by their x:Key; a duplicate key, or a
            // String with no x:Key, makes ToDictionary throw and fails the test.
            var strings = dictionary.Root.Elements(XName.Get("String", "clr-namespace:System;assembly=mscorlib"))
                .ToDictionary(e => (string)e.Attribute(xKey), e => e.Value);

            Assert.Equal("ResourceDictionary", dictionary.Root.Name.LocalName);
            foreach (string key in new[] { "Hint_1", "Hint_2", "Hint_3", "Hint_4", "Hint_5", "Hint_6", "Hint_7", "Hint_8", "Msg_1" })
            {
                // A key missing from the dictionary throws KeyNotFoundException, so absence fails
                // the test just as a blank value does; the message names the language and the key.
                Assert.False(string.IsNullOrWhiteSpace(strings[key]), name + " " + key);
            }
        }
    }
}
