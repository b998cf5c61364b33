/*
 * Drives SxExcel directly with its window hidden. Console output is captured into a fresh
 * StringWriter for each test and the real console is restored in Dispose. Each test works in its
 * own temporary folder. Results are checked through the boolean returns of Start, VbaLoadModule,
 * VbaRunModule and Stop, together with GetError, IsRunning and the captured console text. Dispose
 * also clears the version variable that one test sets, so later tests get the default.
 */
using System;
using System.IO;
using MIBENIX.PCNetMonitor;
using Xunit;

namespace PCNetMonitor.Tests
{
    /// <summary>
    /// SxExcel against the Excel stand-in, as the main window's Plot uses it, and its own branches.
    /// </summary>
    public class SxExcelTests : IDisposable
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "pcnm-" + Guid.NewGuid().ToString("N"));
        private readonly SxExcel m_excel = new SxExcel { Visible = false };
        private readonly TextWriter m_stdout = Console.Out;
        private readonly StringWriter m_console = new StringWriter();

        public SxExcelTests()
        {
            Directory.CreateDirectory(m_dir);
            Console.SetOut(m_console);
        }

        public void Dispose()
        {
            Console.SetOut(m_stdout);
            Environment.SetEnvironmentVariable("EXCEL_STANDIN_VERSION", null);
            Directory.Delete(m_dir, true);
        }

        [Fact]
        public void PerfLog_ReadsTheLogFromRow3_AndRunsMakeAllPlots()
        {
            m_excel.DataFile = Path.Combine(m_dir, "perf.log");
            // PerfLog starts at the third line, so the rows read are the column header, two
            // samples and the pause note: 4 rows. The quoted "2|5" stays one field, so the widest
            // row has 3 columns.
            File.WriteAllLines(m_excel.DataFile, new string[] { "Address: 127.0.0.2|Host: vm", "Host Time: x|Uptime: y",
                "Time|CPU %|Memory %", "10:00:00|1.5|20.0", "10:00:01|\"2|5\"|21.0", "Paused at now" });

            Assert.True(m_excel.Start(SxExcel.ExcelStartOptions.PerfLog));
            // With the last argument true the module runs right after loading with no arguments;
            // VbaRunModule then runs it again with two.
            Assert.True(m_excel.VbaLoadModule(MIBENIX.PCNetMonitor.Properties.Resources.MakeAllPlots, "MakeAllPlots", true));
            Assert.True(m_excel.VbaRunModule("arg", 2));

            Assert.Contains("perf.log: 4 rows x 3 columns", m_console.ToString());
            Assert.Contains("Run MakeAllPlots with 0 argument(s)", m_console.ToString());
            Assert.Contains("Run MakeAllPlots with 2 argument(s)", m_console.ToString());
        }

        [Fact]
        public void Start_RefusesAnEmptyOrMissingDataFile()
        {
            Assert.False(m_excel.Start(SxExcel.ExcelStartOptions.FileOpen));
            Assert.Contains("Input data file path is empty", m_excel.GetError());

            m_excel.DataFile = Path.Combine(m_dir, "missing.log");
            Assert.False(m_excel.Start(SxExcel.ExcelStartOptions.PerfLog));
            Assert.Contains("Input data file not found", m_excel.GetError());
            Assert.False(m_excel.IsRunning);
        }

        [Fact]
        public void Start_RefusesAnExcelOlderThanVersion10()
        {
            Environment.SetEnvironmentVariable("EXCEL_STANDIN_VERSION", "9.0");

            Assert.False(m_excel.Start(SxExcel.ExcelStartOptions.BlankSingle));
            Assert.Contains("requires Excel version 10", m_excel.GetError());
        }

        [Fact]
        public void VbaModule_WithoutTheMacro_OrWithAnEmptyName_DoesNotRun()
        {
            Assert.True(m_excel.Start(SxExcel.ExcelStartOptions.BlankSingle));

            // A module that loads but lacks the requested macro makes the run fail, so the load
            // call reports false.
            Assert.False(m_excel.VbaLoadModule("Sub Other()\nEnd Sub\n", "MakeAllPlots", true));
            Assert.Contains("VBA macro failed to run", m_excel.GetError());

            m_excel.VbaScriptName = string.Empty;
            Assert.False(m_excel.VbaRunModule());
            Assert.Contains("empty VBA macro name", m_excel.GetError());
        }

        [Fact]
        public void Stop_WithSaving_AndNoDataFile_SavesTheWorkbookToAutoSaveXls()
        {
            m_excel.DataFile = Path.Combine(m_dir, "perf.log");
            File.WriteAllLines(m_excel.DataFile, new string[] { "Address: 127.0.0.2", "Host Time: x", "Time|CPU %", "10:00:00|1.5" });
            string cwd = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(m_dir);
            try
            {
                Assert.True(m_excel.Start(SxExcel.ExcelStartOptions.PerfLog));
                // The data file is cleared after Start, so Stop has no file name to save under and
                // falls back to AutoSave.xls in the current directory, which is m_dir here.
                m_excel.DataFile = string.Empty;
                Assert.True(m_excel.Stop(true, false));
            }
            finally
            {
                Directory.SetCurrentDirectory(cwd);
            }

            // Only the rows from the third line on are saved, and their pipe separators become
            // tabs.
            Assert.Equal(new string[] { "Time\tCPU %", "10:00:00\t1.5" }, File.ReadAllLines(Path.Combine(m_dir, "AutoSave.xls")));
            Assert.False(m_excel.IsRunning);
        }

        [Fact]
        public void Start_OpensTheDataFile_OrTheFileChosenInExcelsDialog()
        {
            m_excel.DataFile = Path.Combine(m_dir, "book.xls");
            File.WriteAllText(m_excel.DataFile, "");
            Assert.True(m_excel.Start(SxExcel.ExcelStartOptions.FileOpen));
            Assert.Contains("Open " + m_excel.DataFile, m_console.ToString());

            // The default Ui answer closes Excel's file dialog, which counts as a cancel.
            using (Ui ui = new Ui())
            {
                // A cancelled dialog gives False, which the file name cannot take.
                Assert.False(m_excel.Start(SxExcel.ExcelStartOptions.FileOpenDialog));
                Assert.Contains("Cannot implicitly convert type 'bool' to 'string'", m_excel.GetError());
            }
        }
    }
}
