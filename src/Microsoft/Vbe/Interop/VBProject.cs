namespace Microsoft.Vbe.Interop {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Embedded interop types of the VBA extensibility library, with the members that are called.
    /// </summary>
    [TypeIdentifier()]
    [ComImport()]
    [Guid("EEE00915-E393-11D1-BB03-00C04FB6C4A6")]
    public interface VBProject {
        
        VBComponents VBComponents { [DispId(135)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
    
    [TypeIdentifier()]
    [ComImport()]
    [Guid("EEE0091C-E393-11D1-BB03-00C04FB6C4A6")]
    public interface VBComponents {
        
        [DispId(12)]
        [return: MarshalAs(UnmanagedType.Interface)]
        VBComponent Add([In] vbext_ComponentType ComponentType);
    }
    
    [TypeIdentifier()]
    [ComImport()]
    [Guid("EEE00921-E393-11D1-BB03-00C04FB6C4A6")]
    public interface VBComponent {
        
        CodeModule CodeModule { [DispId(50)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
    
    [TypeIdentifier()]
    [ComImport()]
    [Guid("0002E16E-0000-0000-C000-000000000046")]
    public interface CodeModule {
        
        [DispId(1610743812)]
        void AddFromString([In, MarshalAs(UnmanagedType.BStr)] string String);
    }
}
