using System;
using System.Collections.Generic;
using System.IO;

namespace HierarchicalViewer
{
    class CDataFile
    {
        private string m_Filename;
        private List<CDataBlock> m_Blocks;
        private string m_RawData;

        public CDataFile( string filename )
        {
            m_Filename = filename;
            m_Blocks = new List<CDataBlock>();

            // A missing file gives an empty block list rather than an error.
            if ( !File.Exists( filename ) )
                return;
            StreamReader fin = new StreamReader( filename );
            m_RawData = fin.ReadToEnd();
            fin.Close();
            List<string> blocks = SplitTopLevelBlocks( m_RawData );
            foreach ( var block in blocks )
            {
                m_Blocks.Add( new CDataBlock( block ) );
            }
        }

        public List<CDataBlock> GetBlocks( string name )
        {
            List<CDataBlock> foundBlockList = new List<CDataBlock>();


            foreach ( var block in m_Blocks )
            {
                // Matches names case-insensitively at top level, then adds nested matches from
                // each block.
                if ( block.GetName().ToLower() == name.ToLower() )
                {
                    foundBlockList.Add( block );
                }
                // search sub blocks recursivly
                foundBlockList.AddRange( block.GetSubBlocks( name ) );

            }
            return foundBlockList;
        }

        /// <summary>
        /// Counts non-overlapping occurrences of subStr in Str; scanning stops when IndexOf returns
        /// -1.
        /// </summary>
        public static Int32 CountSubStrs( string subStr, string Str )
        {
            Int32 Count = 0;
            Int32 start = 0;

            while( start < Str.Length && start >= 0 )
            {
                start = Str.IndexOf( subStr, start );
                if ( start >= 0 )
                {
                    Count++;
                    start += subStr.Length;
                }
            }
            return Count;
        }

        public static List<string> SplitTopLevelBlocks( string data )
        {
            List<string> Blocks = new List<string>();
            int nextTagPos = 0;
            string strTagOpen = "";
            string closeTag = "";
            while ( nextTagPos < data.Length )
            {
                nextTagPos = data.IndexOf( "[", nextTagPos );
                if ( nextTagPos < 0 )
                {
                    return Blocks;
                }

                // Assumes every "[" has a matching "]" after it; the open tag includes both
                // brackets.
                int endTag = data.IndexOf( ']', nextTagPos );
                strTagOpen = data.Substring( nextTagPos, endTag - nextTagPos + 1 );
                closeTag = strTagOpen.Replace( "[", "[/" );
                int endBlock = data.IndexOf( closeTag, nextTagPos );
                // Counts opening tags of the same name inside the current span; each extra one
                // means a nested block of that name, so the search moves past this close tag to the
                // next one until the counts match.
                for ( int Level = 1; CountSubStrs( strTagOpen, data.Substring( nextTagPos, endBlock - nextTagPos ) ) != Level && endBlock >= 0; Level++ )
                {
                    endBlock = data.IndexOf( closeTag, endBlock + 1 );
                }
                // The extra character past the close tag, where there is one, is kept in the block
                // text, so a block string includes one trailing character.
                Blocks.Add( data.Substring( nextTagPos, Math.Min( endBlock + closeTag.Length + 1, data.Length ) - nextTagPos ) );
                // Scanning resumes after the block and its trailing character, so a tag inside a
                // block is never taken as top level.
                nextTagPos = endBlock + closeTag.Length + 1;
            }


            return Blocks;
        }
    }
}
