/*
 * Declares, as embedded COM interop types, a part of Excel's object model: starting the
 * application, adding or opening workbooks, reaching sheets, running macros and saving copies.
 * Each interface is tied to Excel's own type by its GUID through TypeIdentifier and ComImport, and
 * each enum by its type library GUID and full name. Calls lead from Application through Workbooks
 * to Workbook and then Sheets. The sheet indexer and the file-name dialogs return VARIANTs as
 * dynamic, so calls on what they return are bound at run time.
 */
namespace Microsoft.Office.Interop.Excel {
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// IEnumerable lets foreach walk the open workbooks through the COM enumerator.
    /// </summary>
    [TypeIdentifier()]
    [ComImport()]
    [Guid("000208DB-0000-0000-C000-000000000046")]
    public interface Workbooks : System.Collections.IEnumerable {
        
        /// <summary>
        /// LCIDConversion(1) places the caller's locale id after Template, the one argument; an
        /// omitted Template is sent as Type.Missing, while a value such as
        /// XlWBATemplate.xlWBATWorksheet picks the template.
        /// </summary>
        [DispId(181)]
        [LCIDConversion(1)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Workbook Add([In, Optional, MarshalAs(UnmanagedType.Struct)] object Template);
        
        /// <summary>
        /// DispId 0 is the COM default member, and IndexerName names the C# indexer _Default; Index
        /// travels as a VARIANT, so a number or a name both fit the signature.
        /// </summary>
        [IndexerName("_Default")]
        Workbook this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [DispId(0)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        
        /// <summary>
        /// Filename is a BSTR and the other fourteen arguments are optional VARIANTs; with fifteen
        /// arguments in all, LCIDConversion(15) appends the locale id after CorruptLoad.
        /// </summary>
        [DispId(1923)]
        [LCIDConversion(15)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Workbook Open([In, MarshalAs(UnmanagedType.BStr)] string Filename, [In, Optional, MarshalAs(UnmanagedType.Struct)] object UpdateLinks, [In, Optional, MarshalAs(UnmanagedType.Struct)] object ReadOnly, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Format, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Password, [In, Optional, MarshalAs(UnmanagedType.Struct)] object WriteResPassword, [In, Optional, MarshalAs(UnmanagedType.Struct)] object IgnoreReadOnlyRecommended, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Origin, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Delimiter, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Editable, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Notify, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Converter, [In, Optional, MarshalAs(UnmanagedType.Struct)] object AddToMru, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Local, [In, Optional, MarshalAs(UnmanagedType.Struct)] object CorruptLoad);
        
        /// <summary>
        /// TextQualifier is the one enum-typed argument and becomes xlTextQualifierDoubleQuote when
        /// omitted; with eighteen arguments, LCIDConversion(18) again puts the locale id after the
        /// last one, Local.
        /// </summary>
        [DispId(1924)]
        [LCIDConversion(18)]
        void OpenText([In, MarshalAs(UnmanagedType.BStr)] string Filename, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Origin, [In, Optional, MarshalAs(UnmanagedType.Struct)] object StartRow, [In, Optional, MarshalAs(UnmanagedType.Struct)] object DataType, [In, Optional, DefaultParameterValue(XlTextQualifier.xlTextQualifierDoubleQuote)] XlTextQualifier TextQualifier, [In, Optional, MarshalAs(UnmanagedType.Struct)] object ConsecutiveDelimiter, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Tab, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Semicolon, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Comma, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Space, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Other, [In, Optional, MarshalAs(UnmanagedType.Struct)] object OtherChar, [In, Optional, MarshalAs(UnmanagedType.Struct)] object FieldInfo, [In, Optional, MarshalAs(UnmanagedType.Struct)] object TextVisualLayout, [In, Optional, MarshalAs(UnmanagedType.Struct)] object DecimalSeparator, [In, Optional, MarshalAs(UnmanagedType.Struct)] object ThousandsSeparator, [In, Optional, MarshalAs(UnmanagedType.Struct)] object TrailingMinusNumbers, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Local);
    }
    
    /// <summary>
    /// Values for how text is split into columns, at delimiters or at fixed widths.
    /// </summary>
    [TypeIdentifierAttribute("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.XlTextParsingType")]
    public enum XlTextParsingType {
        
        xlDelimited = 1,
        
        xlFixedWidth = 2,
    }
    
    [TypeIdentifierAttribute("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.XlTextQualifier")]
    public enum XlTextQualifier {
        
        xlTextQualifierDoubleQuote = 1,
        
        xlTextQualifierNone = -4142,
        
        xlTextQualifierSingleQuote = 2,
    }

    /// <summary>
    /// Shares its GUID with Application below, which derives from it, so both describe one COM
    /// interface.
    /// </summary>
    [TypeIdentifier()]
    [ComImport()]
    [Guid("000208D5-0000-0000-C000-000000000046")]
    [DefaultMemberAttribute("_Default")]
    public interface _Application {
        
        /// <summary>
        /// Takes the macro and up to thirty further optional VARIANT arguments and returns the
        /// macro's result as a VARIANT; with no LCIDConversion, no locale id is added.
        /// </summary>
        [DispId(259)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Run([In, Optional, MarshalAs(UnmanagedType.Struct)] object Macro, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Arg1, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Arg2, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Arg3, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Arg4, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Arg5, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Arg6, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Arg7, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Arg8, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Arg9, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Arg10, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Arg11, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Arg12, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Arg13, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Arg14, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Arg15, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Arg16, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Arg17, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Arg18, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Arg19, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Arg20, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Arg21, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Arg22, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Arg23, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Arg24, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Arg25, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Arg26, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Arg27, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Arg28, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Arg29, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Arg30);

        Workbooks Workbooks { [DispId(572)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// Each accessor carries its own DispId; LCIDConversion(0) puts the locale id first, so in
        /// the setter it comes before the new value.
        /// </summary>
        string DefaultFilePath { [DispId(1038)] [LCIDConversion(0)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(1038)] [LCIDConversion(0)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        bool DisplayAlerts { [DispId(343)] [LCIDConversion(0)] get; [DispId(343)] [LCIDConversion(0)] [param: In] set; }

        /// <summary>
        /// With five optional arguments, LCIDConversion(5) places the locale id after MultiSelect;
        /// the VARIANT result arrives as dynamic, so its run-time type decides what the caller
        /// gets.
        /// </summary>
        [DispId(1075)]
        [LCIDConversion(5)]
        [return: MarshalAs(UnmanagedType.Struct)]
        dynamic GetOpenFilename([In, Optional, MarshalAs(UnmanagedType.Struct)] object FileFilter, [In, Optional, MarshalAs(UnmanagedType.Struct)] object FilterIndex, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Title, [In, Optional, MarshalAs(UnmanagedType.Struct)] object ButtonText, [In, Optional, MarshalAs(UnmanagedType.Struct)] object MultiSelect);

        /// <summary>
        /// Same layout as GetOpenFilename: five optional arguments, the locale id after the fifth,
        /// and a dynamic result.
        /// </summary>
        [DispId(1076)]
        [LCIDConversion(5)]
        [return: MarshalAs(UnmanagedType.Struct)]
        dynamic GetSaveAsFilename([In, Optional, MarshalAs(UnmanagedType.Struct)] object InitialFilename, [In, Optional, MarshalAs(UnmanagedType.Struct)] object FileFilter, [In, Optional, MarshalAs(UnmanagedType.Struct)] object FilterIndex, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Title, [In, Optional, MarshalAs(UnmanagedType.Struct)] object ButtonText);

        [DispId(302)]
        void Quit();

        /// <summary>
        /// The single optional Filename puts the locale id at position 1.
        /// </summary>
        [DispId(212)]
        [LCIDConversion(1)]
        void SaveWorkspace([In, Optional, MarshalAs(UnmanagedType.Struct)] object Filename);

        string Version { [DispId(392)] [LCIDConversion(0)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        bool Visible { [DispId(558)] [LCIDConversion(0)] get; [DispId(558)] [LCIDConversion(0)] [param: In] set; }
    }

    /// <summary>
    /// The coclass interface that 'new Application()' creates. CoClass names the class built.
    /// </summary>
    [TypeIdentifier()]
    [ComImport()]
    [Guid("000208D5-0000-0000-C000-000000000046")]
    [CoClass(typeof(ApplicationClass))]
    public interface Application : _Application {
    }

    /// <summary>
    /// Gives access to the workbook's sheets, its VBA project and saving a copy; VBProject's type
    /// comes from the Microsoft.Vbe.Interop namespace.
    /// </summary>
    [TypeIdentifier()]
    [ComImport()]
    [Guid("000208DA-0000-0000-C000-000000000046")]
    public interface Workbook {

        Sheets Worksheets { [DispId(494)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        Microsoft.Vbe.Interop.VBProject VBProject { [DispId(1778)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// Saves the workbook to the file and leaves the open workbook as it is.
        /// </summary>
        [DispId(175)]
        [LCIDConversion(1)]
        void SaveCopyAs([In, Optional, MarshalAs(UnmanagedType.Struct)] object Filename);
    }

    /// <summary>
    /// The default member returns a VARIANT holding the sheet, so it comes to C# as dynamic.
    /// </summary>
    [TypeIdentifier()]
    [ComImport()]
    [Guid("000208D7-0000-0000-C000-000000000046")]
    public interface Sheets : System.Collections.IEnumerable {

        /// <summary>
        /// Index is a VARIANT, so a position or a sheet name fits, and calls on the dynamic result
        /// are bound at run time.
        /// </summary>
        [IndexerName("_Default")]
        dynamic this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [DispId(0)] [return: MarshalAs(UnmanagedType.Struct)] get; }
    }

    /// <summary>
    /// Has no members, so it serves as a type tied to Excel's worksheet by GUID, and calls on a
    /// sheet must go late-bound.
    /// </summary>
    [TypeIdentifier()]
    [ComImport()]
    [Guid("000208D8-0000-0000-C000-000000000046")]
    public interface Worksheet {
    }

    /// <summary>
    /// Holds a template value for a new workbook, such as the Template argument of Workbooks.Add.
    /// </summary>
    [TypeIdentifierAttribute("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.XlWBATemplate")]
    public enum XlWBATemplate {

        xlWBATWorksheet = -4167,
    }
}
