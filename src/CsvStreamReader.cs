/*
 * Reads a comma-separated table file into rows of cell strings. A cell in double quotes may hold
 * commas, line breaks and doubled quotes (""), which stand for one quote. Blank lines are skipped;
 * the first row is the header, which the caller skips.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace CSV
{
    public class CsvStreamReader
    {
        private string m_fileName;
        /// <summary>
        /// LoadCsvFile clears and refills this same list, so a list got earlier from GetRowList
        /// changes when the file is loaded again; each entry is one row, an ArrayList of cell
        /// strings.
        /// </summary>
        private ArrayList m_rowList = new ArrayList();

        public CsvStreamReader(string fileName)
        {
            m_fileName = fileName;
        }

        /// <summary>
        /// Reads and splits the whole file; false when the file is missing or can't be read.
        /// </summary>
        public bool LoadCsvFile()
        {
            // Cleared before the existence check, so a failed load leaves no rows from an earlier
            // load.
            m_rowList.Clear();
            if (!File.Exists(m_fileName))
            {
                return false;
            }
            string text;
            try
            {
                text = File.ReadAllText(m_fileName, Encoding.UTF8);
            }
            catch (IOException)
            {
                return false;
            }
            Parse(text);
            return true;
        }

        public ArrayList GetRowList()
        {
            return m_rowList;
        }

        /// <summary>
        /// Single pass, one character at a time: cell collects the current cell, row the finished
        /// cells of the current row, and rowHasText records whether the current line produced
        /// anything, so blank lines add no row.
        /// </summary>
        private void Parse(string text)
        {
            ArrayList row = new ArrayList();
            StringBuilder cell = new StringBuilder();
            bool inQuotes = false;
            bool rowHasText = false;
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (inQuotes)
                {
                    if (c == '"')
                    {
                        // A doubled quote inside quotes is one literal quote and both characters
                        // are consumed, so "a""b" gives a"b.
                        if (i + 1 < text.Length && text[i + 1] == '"')
                        {
                            cell.Append('"');
                            i += 2;
                            continue;
                        }
                        // A lone quote only leaves quoted mode; the characters after it still join
                        // the same cell until a comma, so "ab"c gives abc.
                        inQuotes = false;
                    }
                    else
                    {
                        cell.Append(c);
                    }
                    ++i;
                    continue;
                }
                switch (c)
                {
                    // Marking the row as having text means a line holding only "" still yields one
                    // row with one empty cell.
                    case '"':
                        inQuotes = true;
                        rowHasText = true;
                        break;
                    // A trailing comma still makes a cell: "a," gives "a" and "", because EndRow
                    // adds the last cell.
                    case ',':
                        row.Add(cell.ToString());
                        cell.Length = 0;
                        rowHasText = true;
                        break;
                    case '\r':
                    case '\n':
                        // CR LF counts as one break, and a lone CR or LF also ends the row; breaks
                        // inside quotes never get here and stay in the cell.
                        if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                        {
                            ++i;
                        }
                        EndRow(ref row, cell, rowHasText);
                        rowHasText = false;
                        break;
                    default:
                        cell.Append(c);
                        rowHasText = true;
                        break;
                }
                ++i;
            }
            // Flushes a last row that has no line break after it; if the text ends inside open
            // quotes, what was read so far becomes its last cell.
            EndRow(ref row, cell, rowHasText);
        }

        /// <summary>
        /// row is passed by ref so the caller gets a fresh list; otherwise the next row's cells
        /// would be added to the row already stored.
        /// </summary>
        private void EndRow(ref ArrayList row, StringBuilder cell, bool rowHasText)
        {
            if (rowHasText)
            {
                row.Add(cell.ToString());
                m_rowList.Add(row);
                row = new ArrayList();
            }
            cell.Length = 0;
        }
    }
}
