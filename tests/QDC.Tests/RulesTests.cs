/*
 * Pins the parsing and data helpers with fixed inputs and expected outputs: splitting host and
 * port, digit checks, XML unescaping, the lock-to-key transform, hub user-info lines and FileSize
 * formatting and parsing. Each fact calls static helpers or constructors directly and compares
 * results, so these tests use no windows or shared settings.
 */
using QDC.Data;
using Xunit;
using P = QDC.Parsing.Parsing;

namespace QDC.Tests
{
    public class RulesTests
    {
        [Fact]
        public void Parsing_SplitsAddressesAndReadsNumbersAndXml()
        {
            // Whitespace on either side of the colon is trimmed, and a port that is missing or
            // empty after the colon gives -1 instead of an exception.
            Assert.Equal("hub.example.invalid", P.GetAddr(" hub.example.invalid :4111"));
            Assert.Equal(4111, P.GetPort("hub.example.invalid:4111 "));
            Assert.Equal(-1, P.GetPort("hub.example.invalid"));
            Assert.Equal(-1, P.GetPort("hub.example.invalid:"));
            Assert.True(P.IsWholeNumber("411"));
            Assert.False(P.IsWholeNumber("41a"));
            // Blank input is not a whole number, so it can't be taken as zero.
            Assert.False(P.IsWholeNumber(""));
            Assert.Equal("<b> & 'x' \"", P.UnescapeXML("&lt;b&gt; &amp; &apos;x&apos; &quot;"));
        }

        [Fact]
        public void LockToKey_SwapsNibblesAndEscapesReservedBytes()
        {
            // The expected keys are fixed values kept exactly; the second result is longer than
            // its four-character input, so key length is not tied to lock length.
            Assert.Equal("40\u0010p", P.LockToKey("ABCD"));
            Assert.Equal("T/%DCN000%/0\u0010", P.LockToKey("AABC"));
        }

        [Fact]
        public void ParseMyInfo_ReadsAHubsLineAndWhatToStringWrites()
        {
            ExtUsrData user = ExtUsrData.Create("$MyINFO $ALL alice i share<++ V:0.868,M:A,H:1/0/0,S:3>$ $DSL\u0001$alice@example.invalid$1073741824$");
            // The tag is split off the end of the description, and the control character after DSL
            // is read as flag 1 instead of being kept in the connection.
            Assert.Equal(new object[] { "alice", "i share", "<++ V:0.868,M:A,H:1/0/0,S:3>", "DSL", 1, "alice@example.invalid", 1073741824UL },
                new object[] { user.Nick, user.Description, user.Tag, user.Connection, user.Flag, user.Email, user.ShareSize.Bytes });

            // Round trip: ToString output, given the same prefix as a hub line, must parse back to
            // identical text.
            ExtUsrData copy = ExtUsrData.Create("$MyINFO $ALL " + user);
            Assert.Equal(user.ToString(), copy.ToString());

            // A line with every field empty gives empty strings and a zero share, not nulls or an
            // error.
            ExtUsrData bare = ExtUsrData.Create("$MyINFO $ALL bob $ $$$$");
            Assert.Equal(new object[] { "bob", "", "", "", "", 0UL },
                new object[] { bare.Nick, bare.Description, bare.Tag, bare.Connection, bare.Email, bare.ShareSize.Bytes });
        }

        [Fact]
        public void FileSize_FormatsAndParsesUnits()
        {
            // The largest unit that fits is used, with two decimals: 1536 / 1024 = 1.50 KB and
            // 1073741824 = 1024^3 = 1.00 GB.
            Assert.Equal("0.00 B", new FileSize(0).Formatted);
            Assert.Equal("1.50 KB", new FileSize(1536).Formatted);
            Assert.Equal("1.00 GB", new FileSize(1073741824).Formatted);
            Assert.Equal("2.00 KB", FileSize.UnitSize("2048"));
            Assert.Equal("1,234,567B", new FileSize(1234567).ExactSize);
            Assert.Equal("999", FileSize.CommaSplice(999));
            // The number is multiplied by its unit: 1.5 × 1024^3 = 1610612736, and 1,024 KB = 1024
            // × 1024 = 1048576; a bare number with no unit gives 0.
            Assert.Equal(1610612736UL, FileSize.Parse("1.5 GB").Bytes);
            Assert.Equal(1048576UL, FileSize.Parse("1,024 KB").Bytes);
            Assert.Equal(0UL, FileSize.Parse("12").Bytes);
            Assert.True(new FileSize(1).CompareTo(new FileSize(2)) < 0);
        }
    }
}
