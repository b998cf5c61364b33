/*
 * Drives one Excel automation instance from C#: Start creates it, checks its version and opens a
 * blank workbook, a chosen file, or a pipe-delimited log, and keeps the workbook, workbooks
 * collection and first worksheet in fields. VbaLoadModule then adds a VBA module to that workbook
 * and may run it, and VbaRunModule calls the macro by name with up to 30 arguments. Every failure
 * path leaves its message in errMsg for GetError rather than throwing, and many of them also shut
 * Excel down through Stop. Stop is the only place the fields are cleared, so Start must run again
 * before anything else after a failure.
 */
using System;
using System.IO;
using Excel = Microsoft.Office.Interop.Excel;
using VBIDE = Microsoft.Vbe.Interop;

namespace MIBENIX.PCNetMonitor
{
    /// <summary>
    /// Wrapper around an Excel automation instance, used to open workbooks / performance logs
    /// and to load and run VBA code modules.
    /// </summary>
    public class SxExcel
    {
        // private variables
        private Excel.Application m_excelApp;
        /// <summary>
        /// Held between Start and Stop; the WorkbookOpen overloads open files into this collection.
        /// </summary>
        private Excel.Workbooks m_workbooks;
        /// <summary>
        /// The workbook that VbaLoadModule adds modules to; Start sets it and Stop clears it.
        /// </summary>
        private Excel.Workbook m_workbook;
        private Excel.Worksheet m_worksheet;
        /// <summary>
        /// Passed for every optional COM parameter so Excel applies its own default for that
        /// argument.
        /// </summary>
        private object oMissing = System.Reflection.Missing.Value;
        /// <summary>
        /// The numeric form of Version, for example "14.0" parses to 14; Start rejects anything
        /// below 10.
        /// </summary>
        private float m_iVersion;

        /// <summary>
        /// Set by VbaLoadModule and cleared by Stop; they keep the last added module reachable.
        /// </summary>
        private VBIDE.VBProject m_vbaProject;
        private VBIDE.VBComponents m_vbaComponents;
        private VBIDE.VBComponent m_vbaComponent;
        private VBIDE.CodeModule m_vbaCodeModule;

        /// <summary>
        /// Starts as null and stays null until the first failure or the first Stop(bool, bool),
        /// which sets it to empty.
        /// </summary>
        private string errMsg;
        /// <summary>
        /// Scratch result shared by Start and VbaLoadModule, so no value carries meaning between
        /// calls.
        /// </summary>
        private bool bSuccess;

        /// <summary>Return the absolute path filename of the data file.</summary>
        public string DataFile { get; set; }

        /// <summary>Return the string contents of the current VBA code module which is loaded for execution.</summary>
        public string VbaScript { get; set; }

        /// <summary>Return the name of the VBA macro to run</summary>
        public string VbaScriptName {get; set;}

        /// <summary>Return the absolute path filename of the VBA script source code</summary>
        public string VbaScriptFilePath { get; set; }

        /// <summary>Get the Excel version number (string)</summary>
        public string Version { get; private set; }

        /// <summary>Returns true if the Excel is running</summary>
        public bool IsRunning { get; private set; }

        /// <summary>Get / set the current working directory</summary>
        public string WorkingDirectory { get; set; }

        /// <summary>Set true to initialize in visible mode</summary>
        public bool Visible { get; set; }

        //--------------------------------------------------------------------------
        // Class members
        //--------------------------------------------------------------------------

        // Constructor to initial all variables
        public SxExcel()
        {
            // Visible starts true, so Excel appears on screen unless Hide is called before Start.
            m_excelApp = null;
            Version = string.Empty;
            Visible = true;
            IsRunning = false;
            DataFile = string.Empty;
            VbaScript = string.Empty;
            WorkingDirectory = string.Empty;
        }

        // 
        //------------- BEGIN: Startup / Shutdown Excel -------------
        //

        // Start up Excel
        public bool Start(ExcelStartOptions startupOption)
        {
            // If already running, then stop
            if (IsRunning) { Stop(); }

            // Any COM exception below lands in the catch, which records it and shuts Excel down.
            try
            {
                bool bStarted = false;
                m_excelApp = new Excel.Application();
                IsRunning = true;

                // Excel reports its version as a string, which is read once here and cached.
                Version = m_excelApp.Version;

                // If the string can't be parsed as a float, the instance is stopped; Stop() keeps
                // this message for GetError.
                bSuccess = float.TryParse(Version, out m_iVersion);
                if (!bSuccess)
                {
                    errMsg = string.Format("Excel Version Error: Unable to parse version string: {0}",Version);
                    Stop();
                    return false;
                }
                if (m_iVersion < 10)
                {
                    errMsg = string.Format("Excel Version Error: Current Excel version is {0}\n\nThis program requires Excel version 10 [2000] or newer",m_iVersion);
                    Stop();
                    return false;
                }

                // Applies the Visible value that Show or Hide may have stored before Excel
                // existed.
                m_excelApp.Visible = Visible;
                m_workbooks = m_excelApp.Workbooks;
                // bStarted is set before a workbook exists, so a later throw still reaches the
                // catch and returns false. That catch stops Excel, so no instance is left running.
                bStarted = true;


                // Each of the five ExcelStartOptions values has its own branch, and every branch
                // sets m_workbook before the worksheet lookup below uses it.
                if (startupOption == ExcelStartOptions.BlankSingle)
                {
                    // xlWBATWorksheet makes a workbook with a single sheet, whereas BlankDefault
                    // below lets Excel use its normal number of sheets.
                    m_workbook = m_workbooks.Add(Excel.XlWBATemplate.xlWBATWorksheet);
                }
                else if (startupOption == ExcelStartOptions.BlankDefault)
                {
                    m_workbook = m_workbooks.Add(oMissing);
                }
                else if (startupOption == ExcelStartOptions.FileOpen)
                {
                    // Both checks run before any open attempt, so a missing path gives a readable
                    // message instead of a COM exception.
                    if ( DataFile == string.Empty )
                    {
                        errMsg = string.Format("Excel File Error: Input data file path is empty\n\nMake sure you set the DataFile property before calling Start");
                        Stop();
                        return false;
                    }
                    if ( !File.Exists(DataFile) )
                    {
                        errMsg = string.Format("Excel File Error: Input data file not found:\n{0}\n\nMake sure you set the DataFile property before calling Start",DataFile);
                        Stop();
                        return false;
                    }
                    WorkbookOpen();
                    // Excel numbers its collections from 1, so this takes the first workbook in
                    // the instance started above.
                    m_workbook = m_workbooks[1];
                }
                else if (startupOption == ExcelStartOptions.PerfLog)
                {
                    if ( DataFile == string.Empty )
                    {
                        errMsg = string.Format("Excel File Error: Input data file path is empty\n\nMake sure you set the DataFile property before calling Start");
                        Stop();
                        return false;
                    }
                    if ( !File.Exists(DataFile) )
                    {
                        errMsg = string.Format("Excel File Error: Input data file not found:\n{0}\n\nMake sure you set the DataFile property before calling Start",DataFile);
                        Stop();
                        return false;
                    }
                    // Same checks as FileOpen, but the file is parsed as delimited text by
                    // WorkbookOpenPerfLog.
                    WorkbookOpenPerfLog();
                    m_workbook = m_workbooks[1];
                }
                else if (startupOption == ExcelStartOptions.FileOpenDialog)
                {
                    // Excel's filter string alternates a description and its pattern, all
                    // separated by commas, giving three filters here.
                    string strFilters = "Excel Workbook (*.xls),*.xls,Log File (*.log),*.log,All Files (*.*),*.*";
                    string strPrompt = "Select Data File To Open";
                    string strFileName = m_excelApp.GetOpenFilename(
                        strFilters,
                        1,              // at index=1, this filter will be selected by default
                        strPrompt,
                        oMissing,       // Button Text
                        false           // Disable selecting multiple files
                        );
                    // The chosen path becomes DataFile, so a later Stop(true, ...) saves back to
                    // that same name.
                    DataFile = strFileName;
                    WorkbookOpen();
                    m_workbook = m_workbooks[1];
                }

                // Only the first sheet is kept; code that needs other sheets must look them up
                // itself.
                m_worksheet = m_workbook.Worksheets[1];
                WorkingDirectory = m_excelApp.DefaultFilePath;
                // With alerts off, Excel doesn't prompt on later saves or on Quit, so automation
                // can't stall on a dialog.
                m_excelApp.DisplayAlerts = false;

                return bStarted;
            }
            catch (Exception ex)
            {
                errMsg = ex.ToString();
                Stop();
                return false;
            }
        }

        /// <summary>
        /// Optionally saves a copy of the workbook, then quits Excel and resets every field, and
        /// returns false only when the save failed.
        /// </summary>
        public bool Stop(bool bSaveFile, bool bDisplayAlerts)
        {
            // Cleared first so the return value shows only this call's save result; Stop()
            // restores the earlier message afterwards.
            errMsg = string.Empty;
            string strDefSaveFile = "AutoSave.xls";

            try
            {
                if (bSaveFile)
                {
                    // The save path is chosen in this order: DataFile if set, else the user's
                    // choice in a Save As dialog (only when bDisplayAlerts), else the relative
                    // name AutoSave.xls.
                    if (DataFile == string.Empty)
                    {
                        if (bDisplayAlerts)
                        {
                            string strFilters = "Excel Workbook (*.xls),*.xls";
                            string strFileName = m_excelApp.GetSaveAsFilename(
                                "Workbook.xls",
                                strFilters,
                                oMissing,   // Filter Index
                                oMissing,   // Title
                                oMissing    // Button Text
                             );
                            DataFile = strFileName;
                            if (DataFile == string.Empty)
                            {
                                DataFile = strDefSaveFile;
                            }
                        }
                        else
                        {
                            DataFile = strDefSaveFile;
                        }
                    }

                    // SaveCopyAs writes a copy and leaves the open workbook's own name unchanged.
                    m_workbook.SaveCopyAs(DataFile);
                }
            }
            catch (Exception ex)
            {
                // A save failure is only recorded, so Excel still quits below.
                errMsg = string.Format("Excel Exception in Stop: problem saving file:\n{0}\n\n{1}", DataFile, ex);
            }

            // Quit sits outside the try, so an exception from it reaches the caller; the
            // parameterless Stop catches it.
            m_excelApp.Quit();

            // Releasing every reference lets Start build a fresh set on the next run.
            m_excelApp = null;
            m_workbooks = null;
            m_workbook = null;
            m_worksheet = null;
            m_iVersion = 0.0f;

            m_vbaProject = null;
            m_vbaComponents = null;
            m_vbaComponent = null;
            m_vbaCodeModule = null;

            Version = string.Empty;
            WorkingDirectory = string.Empty;
            DataFile = string.Empty;
            IsRunning = false;

            if (errMsg == string.Empty) { return true; }
            return false;
        }


        // Shutdown Excel
        public void Stop()
        {
            // The message of the failure that led here stays for GetError.
            string strError = errMsg;
            // Errors are swallowed because this overload is called from failure paths that have
            // already set their own message.
            try
            {
                Stop(false,false);
            }
            catch (Exception)
            {
                // silently capture any errors... 
                // because generally user is trying
                // to close and this function is
                // being called in a catch statement.
                // opening yet another messagebox 
                // dialog is going to impede the
                // process for nothing
            }
            // Stop(false, false) reset errMsg to empty, so the saved text is put back for
            // GetError.
            errMsg = strError;
        }

        // Show Excel

        public void Show()
        {
            // Stored even when Excel isn't running, so the next Start opens visibly.
            Visible = true;
            if (m_excelApp == null) { return; }
            m_excelApp.Visible = true;
        }

        // Hide Excel

        public void Hide()
        {
            // Like Show, this records the choice for the next Start when no instance exists.
            Visible = false;
            if (m_excelApp == null) { return; }
            m_excelApp.Visible = Visible;
        }

        //
        //------------- BEGIN: Opening Excel Files -------------
        //

        protected void WorkbookOpen()
        {
            // Only the file name is given; the other fourteen Open parameters take Excel's
            // defaults.
            m_workbooks.Open(
                DataFile, oMissing, oMissing,
                oMissing, oMissing, oMissing, oMissing,
                oMissing, oMissing, oMissing, oMissing,
                oMissing, oMissing, oMissing, oMissing);
        }

        /// <summary>
        /// Opens another file into the running instance; m_workbook still points at the workbook
        /// chosen by Start.
        /// </summary>
        public bool WorkbookOpen(string strFile)
        {
            DataFile = strFile;
            // A missing file shuts down the whole Excel instance, not just this open, and returns
            // false.
            if (!File.Exists(DataFile))
            {
                errMsg = string.Format("Excel File Error: Input data file not found:\n{0}\n\nMake sure you set the DataFile property before calling Start",DataFile);
                Stop();
                return false;
            }
            WorkbookOpen();
            return true;
        }

        protected void WorkbookOpenPerfLog()
        {
            // The text is read from its third line, split only on the "|" character (tab,
            // semicolon, comma and space are all off), with double quotes grouping text.
            m_workbooks.OpenText(
                DataFile, 437, 3, Excel.XlTextParsingType.xlDelimited, 
                Excel.XlTextQualifier.xlTextQualifierDoubleQuote,
                false, false, false, false, false, true, "|",
                oMissing, oMissing, oMissing, oMissing, oMissing, oMissing
                );
        }

        /// <summary>
        /// Same checks and shutdown on a missing file as WorkbookOpen(string), but the file is
        /// parsed by OpenText.
        /// </summary>
        public bool WorkbookOpenPerfLog(string strFile)
        {
            DataFile = strFile;
            if (!File.Exists(DataFile))
            {
                errMsg = string.Format("Excel File Error: Input data file not found:\n{0}\n\nMake sure you set the DataFile property before calling Start",DataFile);
                Stop();
                return false;
            }
            WorkbookOpenPerfLog();
            return true;
        }

        //
        //------------- BEGIN: VBA "Macro" Executation-------------
        //

        // create a code module in the current workbook

        public bool VbaLoadModule(string vbaSource, string vbaName, bool bRunNow)
        {
            // Each call adds a new standard module to m_workbook, so calling it twice leaves two
            // modules in the project.
            try
            {
                m_vbaProject = m_workbook.VBProject;
                m_vbaComponents = m_vbaProject.VBComponents;
                m_vbaComponent = m_vbaComponents.Add(VBIDE.vbext_ComponentType.vbext_ct_StdModule);
                m_vbaCodeModule = m_vbaComponent.CodeModule;

                VbaScript = vbaSource;
                VbaScriptName = vbaName;

                // The module source is inserted as given; any failure, including no workbook
                // because Start was never run, is caught below.
                m_vbaCodeModule.AddFromString(VbaScript);
                bSuccess = true;

                if (bRunNow)
                {
                    // When bRunNow is false, the loaded module is the result.
                    bSuccess = VbaRunModule();
                }
            }
            catch (Exception ex)
            {
                // Returns false here, whereas a failed macro run leaves VbaRunModule's own message
                // and its false result.
                errMsg = string.Format("Excel Exception: problem loading VBA code module\n\n{0}",ex);
                return false;
            }
            return bSuccess;
        }

        /// <summary>
        /// Runs the macro named by VbaScriptName with no arguments; a call with no arguments
        /// resolves to this overload instead of the params one.
        /// </summary>
        public bool VbaRunModule()
        {
            if (VbaScriptName == string.Empty)
            {
                errMsg = string.Format("Excel Error: empty VBA macro name for code module\n\nMake sure you set the VbaScriptName property before running");
                return false;
            }

            try
            {
                // Application.Run takes the macro name plus 30 optional arguments, so all 30 are
                // filled with Missing.
                m_excelApp.Run(
                    VbaScriptName,
                    oMissing, oMissing, oMissing, oMissing,
                    oMissing, oMissing, oMissing, oMissing,
                    oMissing, oMissing, oMissing, oMissing,
                    oMissing, oMissing, oMissing, oMissing,
                    oMissing, oMissing, oMissing, oMissing,
                    oMissing, oMissing, oMissing, oMissing,
                    oMissing, oMissing, oMissing, oMissing,
                    oMissing, oMissing);
            }
            catch (Exception ex)
            {
                errMsg = string.Format("Excel Exception: VBA macro failed to run\n\n{0}", ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// argList fills the first slots of 30 in order, for example ("A1", 5) gives args[0] =
        /// "A1", args[1] = 5, and Missing for slots 2 through 29.
        /// </summary>
        public bool VbaRunModule(params object[] argList)
        {
            if (VbaScriptName == string.Empty)
            {
                errMsg = string.Format("Excel Error: empty VBA macro name for code module\n\nMake sure you set the VbaScriptName property before running");
                return false;
            }

            // The copy loop is outside the try, so argList must hold at most 30 entries.
            object[] args = new object[30];
            for(int iii=0;iii<30;iii++)
            {
                args[iii] = oMissing;
            }
            for(int jjj=0;jjj<argList.Length;jjj++)
            {
                args[jjj] = argList[jjj];
            }
            try
            {
                m_excelApp.Run(
                    VbaScriptName,
                    args[0], args[1], args[2], args[3],
                    args[4], args[5], args[6], args[7],
                    args[8], args[9], args[10], args[11],
                    args[12], args[13], args[14], args[15],
                    args[16], args[17], args[18], args[19],
                    args[20], args[21], args[22], args[23],
                    args[24], args[25], args[26], args[27],
                    args[28], args[29]
                    );
            }
            catch (Exception ex)
            {
                errMsg = string.Format("Excel Exception: VBA macro failed to run\n\n{0}", ex);
                return false;
            }
            return true;
        }

        //
        //------------- BEGIN: misc. functionality -------------
        //

        public string GetError()
        {
            // Holds the last failure text, which is empty after a successful Stop(bool, bool) and
            // null if nothing has failed or stopped yet.
            return errMsg;
        }

        /// <summary>
        /// Chooses what Start opens: FileOpen and PerfLog need DataFile set beforehand, and
        /// FileOpenDialog asks the user instead.
        /// </summary>
        public enum ExcelStartOptions
        {
            BlankSingle = 0,
            BlankDefault = 1,
            FileOpen = 2,
            FileOpenDialog = 3,
            PerfLog = 4,
        }

    } // end-of-class
} // end-of-namespace
