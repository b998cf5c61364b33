// Stand-in for Microsoft Excel (Microsoft.Office.Interop.Excel): there is no Excel and no COM
// here, so 'new Excel.Application()' builds this class. It opens workbooks and text files,
// keeps VBA modules and checks a macro before Run, but runs no VBA. See README.md.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Microsoft.Office.Interop.Excel
{
    public class ApplicationClass : Application
    {
        private WorkbooksClass m_workbooks = new WorkbooksClass();

        public ApplicationClass()
        {
            this.Version = Environment.GetEnvironmentVariable("EXCEL_STANDIN_VERSION") ?? "16.0";
            this.DisplayAlerts = true;
            this.DefaultFilePath = Directory.GetCurrentDirectory();
        }

        public string Version { get; private set; }
        public bool Visible { get; set; }
        public bool DisplayAlerts { get; set; }
        public string DefaultFilePath { get; set; }

        public Workbooks Workbooks
        {
            get { return m_workbooks; }
        }

        /// <summary>
        /// VBA does not run here: the macro must be declared by a loaded module, then nothing runs.
        /// </summary>
        public object Run(object Macro, object Arg1, object Arg2, object Arg3, object Arg4, object Arg5, object Arg6, object Arg7, object Arg8, object Arg9, object Arg10, object Arg11, object Arg12, object Arg13, object Arg14, object Arg15, object Arg16, object Arg17, object Arg18, object Arg19, object Arg20, object Arg21, object Arg22, object Arg23, object Arg24, object Arg25, object Arg26, object Arg27, object Arg28, object Arg29, object Arg30)
        {
            // 'Book1'!Module1.Name and Module1.Name name the macro Name
            string strMacro = Convert.ToString(Macro);
            string strName = strMacro.Substring(strMacro.LastIndexOf('!') + 1);
            strName = strName.Substring(strName.LastIndexOf('.') + 1);
            Regex declaration = new Regex(@"^\s*((Public|Private)\s+)?Sub\s+" + Regex.Escape(strName) + @"\s*\(", RegexOptions.IgnoreCase | RegexOptions.Multiline);

            bool bFound = false;
            foreach (WorkbookClass workbook in m_workbooks)
            {
                foreach (Microsoft.Vbe.Interop.VBComponentClass component in workbook.Project.Components)
                {
                    bFound |= strName != string.Empty && declaration.IsMatch(component.Module.Code.ToString());
                }
            }
            if (!bFound)
            {
                throw new COMException(string.Format("Cannot run the macro '{0}'. The macro may not be available in this workbook or all macros may be disabled.", strMacro), unchecked((int)0x800A03EC));
            }

            object[] args = { Arg1, Arg2, Arg3, Arg4, Arg5, Arg6, Arg7, Arg8, Arg9, Arg10, Arg11, Arg12, Arg13, Arg14, Arg15, Arg16, Arg17, Arg18, Arg19, Arg20, Arg21, Arg22, Arg23, Arg24, Arg25, Arg26, Arg27, Arg28, Arg29, Arg30 };
            int nArgs = Array.FindAll(args, a => !(a is Missing)).Length;
            Console.WriteLine("Excel stand-in: Run {0} with {1} argument(s)", strName, nArgs);
            return null;
        }

        /// <summary>
        /// The chosen path, or false when the dialog is cancelled.
        /// </summary>
        public dynamic GetOpenFilename(object FileFilter, object FilterIndex, object Title, object ButtonText, object MultiSelect)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                return ShowFileDialog(dialog, FileFilter, FilterIndex, Title);
            }
        }

        public dynamic GetSaveAsFilename(object InitialFilename, object FileFilter, object FilterIndex, object Title, object ButtonText)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.FileName = InitialFilename as string;
                return ShowFileDialog(dialog, FileFilter, FilterIndex, Title);
            }
        }

        // Excel's filter "description,*.ext,description,*.ext" becomes "description|*.ext|..."
        private static object ShowFileDialog(FileDialog dialog, object FileFilter, object FilterIndex, object Title)
        {
            string strFilter = FileFilter as string ?? "All Files (*.*),*.*";
            dialog.Filter = string.Join("|", strFilter.Split(','));
            dialog.FilterIndex = FilterIndex is int ? (int)FilterIndex : 1;
            if (Title is string)
            {
                dialog.Title = (string)Title;
            }
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                return dialog.FileName;
            }
            return false;
        }

        /// <summary>
        /// Writes a workspace file that lists the paths of the open workbooks.
        /// </summary>
        public void SaveWorkspace(object Filename)
        {
            string strFile = Path.Combine(this.DefaultFilePath, Filename as string ?? "resume.xlw");
            using (StreamWriter writer = new StreamWriter(strFile))
            {
                foreach (WorkbookClass workbook in m_workbooks)
                {
                    writer.WriteLine(workbook.FullName);
                }
            }
            Console.WriteLine("Excel stand-in: SaveWorkspace {0}", strFile);
        }

        public void Quit()
        {
            m_workbooks.CloseAll();
        }
    }
}
