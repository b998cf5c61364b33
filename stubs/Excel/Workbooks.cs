// Stand-in for Microsoft Excel (Microsoft.Office.Interop.Excel): the open workbooks and their
// sheets. A text file opened with OpenText is parsed into the cells of its first sheet.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Microsoft.Office.Interop.Excel
{
    public class WorkbooksClass : Workbooks
    {
        private List<WorkbookClass> m_workbooks = new List<WorkbookClass>();
        private int m_nAdded;

        public Workbook Add(object Template)
        {
            m_nAdded++;
            return Open(new WorkbookClass("Book" + m_nAdded, null));
        }

        /// <summary>
        /// A workbook by its 1-based number or by its name.
        /// </summary>
        public Workbook this[object Index]
        {
            get { return ItemOf(m_workbooks, Index, w => w.Name); }
        }

        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password, object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable, object Notify, object Converter, object AddToMru, object Local, object CorruptLoad)
        {
            WorkbookClass workbook = Open(new WorkbookClass(Path.GetFileName(Filename), FindFile(Filename)));
            Console.WriteLine("Excel stand-in: Open {0}", workbook.FullName);
            return workbook;
        }

        /// <summary>
        /// Parses a text file from StartRow into the first sheet, split at the chosen delimiters.
        /// </summary>
        public void OpenText(string Filename, object Origin, object StartRow, object DataType, XlTextQualifier TextQualifier, object ConsecutiveDelimiter, object Tab, object Semicolon, object Comma, object Space, object Other, object OtherChar, object FieldInfo, object TextVisualLayout, object DecimalSeparator, object ThousandsSeparator, object TrailingMinusNumbers, object Local)
        {
            string strFile = FindFile(Filename);
            string strDelimiters = (Flag(Tab) ? "\t" : "") + (Flag(Semicolon) ? ";" : "") + (Flag(Comma) ? "," : "") +
                (Flag(Space) ? " " : "") + (Flag(Other) && OtherChar is string ? ((string)OtherChar).Substring(0, 1) : "");
            char quote = TextQualifier == XlTextQualifier.xlTextQualifierDoubleQuote ? '"' :
                TextQualifier == XlTextQualifier.xlTextQualifierSingleQuote ? '\'' : '\0';

            WorkbookClass workbook = new WorkbookClass(Path.GetFileName(strFile), strFile);
            WorksheetClass sheet = workbook.Sheets.First;
            int iRow = 0;
            int iStartRow = StartRow is int ? (int)StartRow : 1;
            using (StreamReader reader = new StreamReader(new FileStream(strFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (++iRow >= iStartRow)
                    {
                        sheet.Rows.Add(SplitLine(line, strDelimiters, quote, Flag(ConsecutiveDelimiter)));
                    }
                }
            }
            Open(workbook);

            int nColumns = 0;
            sheet.Rows.ForEach(r => nColumns = Math.Max(nColumns, r.Length));
            Console.WriteLine("Excel stand-in: OpenText {0}: {1} rows x {2} columns", strFile, sheet.Rows.Count, nColumns);
        }

        public IEnumerator GetEnumerator()
        {
            return m_workbooks.GetEnumerator();
        }

        internal void CloseAll()
        {
            m_workbooks.Clear();
        }

        private WorkbookClass Open(WorkbookClass workbook)
        {
            m_workbooks.Add(workbook);
            return workbook;
        }

        // An item of a collection by its 1-based number or by its name.
        internal static T ItemOf<T>(List<T> items, object Index, Func<T, string> name) where T : class
        {
            if (Index is int && (int)Index >= 1 && (int)Index <= items.Count)
            {
                return items[(int)Index - 1];
            }
            T item = Index is string ? items.Find(i => string.Equals(name(i), (string)Index, StringComparison.OrdinalIgnoreCase)) : null;
            if (item == null)
            {
                throw new COMException("Subscript out of range", unchecked((int)0x8002000B));
            }
            return item;
        }

        private static string FindFile(string Filename)
        {
            if (!File.Exists(Filename))
            {
                throw new COMException(string.Format("Sorry, we couldn't find {0}. Is it possible it was moved, renamed or deleted?", Filename), unchecked((int)0x800A03EC));
            }
            return Path.GetFullPath(Filename);
        }

        private static bool Flag(object value)
        {
            return value is bool && (bool)value;
        }

        // A text qualifier keeps delimiters inside it, and a doubled qualifier stands for itself.
        private static string[] SplitLine(string line, string strDelimiters, char quote, bool bConsecutive)
        {
            List<string> cells = new List<string>();
            StringBuilder cell = new StringBuilder();
            bool bQuoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quote != '\0' && c == quote)
                {
                    if (bQuoted && i + 1 < line.Length && line[i + 1] == quote)
                    {
                        cell.Append(c);
                        i++;
                    }
                    else
                    {
                        bQuoted = !bQuoted;
                    }
                }
                else if (!bQuoted && strDelimiters.IndexOf(c) >= 0)
                {
                    if (!(bConsecutive && i > 0 && strDelimiters.IndexOf(line[i - 1]) >= 0))
                    {
                        cells.Add(cell.ToString());
                        cell.Clear();
                    }
                }
                else
                {
                    cell.Append(c);
                }
            }
            cells.Add(cell.ToString());
            return cells.ToArray();
        }
    }

    public class WorkbookClass : Workbook
    {
        internal string Name { get; private set; }
        internal string FullName { get; private set; }
        internal SheetsClass Sheets { get; private set; }
        internal Microsoft.Vbe.Interop.VBProjectClass Project { get; private set; }

        // A new workbook has one sheet; an opened file's sheet takes the file's name.
        internal WorkbookClass(string strName, string strFullName)
        {
            this.Name = strName;
            this.FullName = strFullName ?? strName;
            this.Sheets = new SheetsClass(strFullName == null ? "Sheet1" : Path.GetFileNameWithoutExtension(strName));
            this.Project = new Microsoft.Vbe.Interop.VBProjectClass();
        }

        public Sheets Worksheets
        {
            get { return this.Sheets; }
        }

        public Microsoft.Vbe.Interop.VBProject VBProject
        {
            get { return this.Project; }
        }

        /// <summary>
        /// Writes the cells of each sheet, a line a row with its cells split by tabs, as Excel saves
        /// a workbook opened from text. A relative name is taken from the current directory.
        /// </summary>
        public void SaveCopyAs(object Filename)
        {
            string strFile = Path.GetFullPath((string)Filename);
            using (StreamWriter writer = new StreamWriter(strFile))
            {
                foreach (WorksheetClass sheet in this.Sheets)
                {
                    sheet.Rows.ForEach(r => writer.WriteLine(string.Join("\t", r)));
                }
            }
            Console.WriteLine("Excel stand-in: SaveCopyAs {0}", strFile);
        }
    }

    public class SheetsClass : Sheets
    {
        private List<WorksheetClass> m_sheets = new List<WorksheetClass>();

        internal SheetsClass(string strFirstSheet)
        {
            m_sheets.Add(new WorksheetClass(strFirstSheet));
        }

        internal WorksheetClass First
        {
            get { return m_sheets[0]; }
        }

        public dynamic this[object Index]
        {
            get { return WorkbooksClass.ItemOf(m_sheets, Index, s => s.Name); }
        }

        public IEnumerator GetEnumerator()
        {
            return m_sheets.GetEnumerator();
        }
    }

    public class WorksheetClass : Worksheet
    {
        internal string Name { get; private set; }

        /// <summary>The cells, a row of text values each.</summary>
        internal List<string[]> Rows { get; private set; }

        internal WorksheetClass(string strName)
        {
            this.Name = strName;
            this.Rows = new List<string[]>();
        }
    }
}
