/*
 * Checks how CDataFile reads the bracketed block format: nested blocks, properties kept per block,
 * typed key:value lines split into parts, and a file that does not exist. Each test writes its
 * input to a fresh temporary folder and reads it back through GetBlocks, GetSubBlocks and
 * GetProperty.
 */
using System.IO;
using Xunit;
using static HierarchicalViewer.Tests.FormDriver;

namespace HierarchicalViewer.Tests
{
    public class ParserTests
    {
        [Fact]
        public void NestedBlocksAreFoundAndKeepTheirOwnProperties()
        {
            CDataFile file = new CDataFile(WriteFile(NewFolder(), "nested.hie", "[A]\r\n<INTEGER>a:1\r\n[B]\r\n<INTEGER>b:2\r\n[/B]\r\n[/A]\r\n"));
            // GetBlocks finds B even though it sits inside A. Block and key lookups ignore case:
            // "a" finds block A and "A" finds key a.
            Assert.Equal("2", file.GetBlocks("B")[0].GetProperty("b").Value);
            CDataBlock outer = file.GetBlocks("a")[0];
            // The outer block holds only its own property; b belongs to B alone.
            Assert.Single(outer.GetProperties());
            Assert.Equal("1", outer.GetProperty("A").Value);

            // A block inside one of the same name, and a file that ends right at a close tag.
            CDataBlock same = new CDataFile(WriteFile(NewFolder(), "same.hie", "[A]\r\n[A]\r\n<INTEGER>a:2\r\n[/A]\r\n<INTEGER>a:1\r\n[/A]\r\n")).GetBlocks("A")[0];
            // The inner [A] opens a sub-block rather than being taken as the outer block's end,
            // and the last file has no newline after [/A].
            Assert.Equal("1", same.GetProperty("a").Value);
            Assert.Equal("2", same.GetSubBlocks("A")[0].GetProperty("a").Value);
            Assert.Equal("1", new CDataFile(WriteFile(NewFolder(), "end.hie", "[A]\r\n<INTEGER>a:1\r\n[/A]")).GetBlocks("A")[0].GetProperty("a").Value);
        }

        [Fact]
        public void PropertySplitsTypeKeyAndValueAndMarksMalformedLinesInvalid()
        {
            // The value keeps its own colons, so the split happens after the key. A line with no
            // colon at all yields "Invalid" in all three parts.
            CDataFile file = new CDataFile(WriteFile(NewFolder(), "props.hie", "[CONFIG]\r\n<STRING>HeaderFile:C:\\inc\\units.h\r\n<INTEGER>UniqueIDs\r\n[/CONFIG]\r\n"));
            CDataProperty header = file.GetBlocks("CONFIG")[0].GetProperties()[0];
            Assert.Equal("STRING", header.Type);
            Assert.Equal("HeaderFile", header.Key);
            Assert.Equal("C:\\inc\\units.h", header.Value);
            CDataProperty malformed = file.GetBlocks("CONFIG")[0].GetProperties()[1];
            Assert.Equal("Invalid", malformed.Type);
            Assert.Equal("Invalid", malformed.Key);
            Assert.Equal("Invalid", malformed.Value);
        }

        [Fact]
        public void MissingFileGivesNoBlocks()
        {
            // A path that does not exist gives an empty result for a lookup rather than an
            // exception.
            Assert.Empty(new CDataFile(Path.Combine(NewFolder(), "missing.hie")).GetBlocks("CONFIG"));
        }
    }
}
