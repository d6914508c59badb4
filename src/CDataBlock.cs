/*
 * Parses bracket-tagged text into a named tree. The constructor keeps the text between a block's
 * open tag and its last close tag, splits out child blocks with CDataFile.SplitTopLevelBlocks,
 * builds each one recursively and removes its text, then reads the remaining lines that start with
 * "<" as properties. Lookups walk this tree: properties by key ignoring case, and sub-blocks
 * depth-first by name. CDataProperty splits one "<type>key:value" line into its three parts.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace HierarchicalViewer
{
    public class CDataBlock
    {
        private string m_Name;
        private List<CDataProperty> m_Properties;
        private List<CDataBlock> m_SubBlocks;

        public CDataBlock( string data )
        {
            m_Name = GetTagName( data );
            string openTag = "[" + m_Name + "]";
            // The close tag gets "/" after the bracket, so "[Item]" becomes "[/Item]".
            string closeTag = openTag.Replace( "[", "[/" );
            int dataStart = data.IndexOf( openTag ) + openTag.Length;
            // LastIndexOf makes the outer close tag, not a nested one with the same name, end the
            // content.
            int dataEnd = data.LastIndexOf( closeTag );
            data = data.Substring( dataStart, dataEnd - dataStart );
            // find sub blocks 
            List<string> strBlocks = CDataFile.SplitTopLevelBlocks( data );

            m_SubBlocks = new List<CDataBlock>();
            foreach ( var block in strBlocks )
            {
                m_SubBlocks.Add( new CDataBlock( block ) );
                // Removing the child's text keeps its property lines from also being read as this
                // block's own. Replace removes every copy of that text.
                data = data.Replace( block, "" );
            }

            // find properties
            data = data.Replace( "\r\n", "^" ).Replace( "\n", "^" );
            string[] strProperties = data.Split( "^".ToCharArray() );
            m_Properties = new List<CDataProperty>();
            foreach ( var prop in strProperties )
            {
                string line = prop.Trim();
                // Only trimmed lines starting with "<" become properties. Any other leftover text
                // is ignored.
                if ( line.StartsWith( "<" ) )
                    m_Properties.Add( new CDataProperty( line ) );

            }


        }

        public List<CDataProperty> GetProperties()
        {
            return m_Properties;
        }

        public CDataProperty GetProperty( string Key )
        {
            CDataProperty tmpProp = null;
            foreach ( var prop in m_Properties )
            {
                // The first key that matches, ignoring case, wins. If none matches, the result is
                // null.
                if ( prop.Key.ToLower() == Key.ToLower() )
                {
                    tmpProp = prop;
                    break;
                }
            }
            return tmpProp;
        }

        public List<CDataBlock> GetSubBlocks(string name)
        {
            List<CDataBlock> foundBlockList = new List<CDataBlock>();

            foreach ( var block in m_SubBlocks )
            {
                // An empty name matches every block. Any other name must match exactly, including
                // case.
                if ( name == ""||block.m_Name == name )
                {
                    foundBlockList.Add( block );
                }
                // Descendants are searched even when this block doesn't match, so results come out
                // depth-first, parent before children.
                foundBlockList.AddRange( block.GetSubBlocks( name ) );
            }
            return foundBlockList;
        }

        private string GetTagName( string data )
        {
            int start = data.IndexOf( '[' );
            int end = data.IndexOf( ']' );
            // For "[Item]...", start is 0 and end is 5, so Substring(1, 4) gives "Item".
            return data.Substring( start + 1, end - start - 1 );
        }
        public string GetName()
        {
            return m_Name;
        }

        private int GetNextBlock( int Index, string Data )
        {
            string CloseTag = "";
            string OpenTag = "";

            // open tag
            int Start = Data.IndexOf( "[", Index );
            if ( Start < 0 )
            {
                return Start;
            }
            int End = Data.IndexOf( "]", Start );
            OpenTag = Data.Substring( Start, End - Start + 1 );
            CloseTag = OpenTag.Replace( "[", "[/" );
            return End + CloseTag.Length;
        }
    }
    public class CDataProperty
    {
        private string m_Key;
        public string Key
        {
            get { return m_Key; }
            set { m_Key = value; }
        }
        private string m_Value;
        public string Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }
        private string m_Type;
        public string Type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }
        public CDataProperty( string data )
        {
            try
            {
                m_Type = data.Split( ">".ToCharArray(), 2 )[0].Replace( "<", "" );
                // "<int>Count:5" gives Type "int", Key "Count" and Value "5".
                m_Key = data.Split( ":".ToCharArray(), 2 )[0].Split( ">".ToCharArray(), 2 )[1];
                m_Value = data.Split( ":".ToCharArray(), 2 )[1];
            }
            catch
            {
                // A line without ">" or ":" throws when the missing split part is indexed. All
                // three fields are then set to "Invalid".
                m_Type = "Invalid";
                m_Key = "Invalid";
                m_Value = "Invalid";
            }

        }
    }
}
