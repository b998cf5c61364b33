// Stand-in for Microsoft Excel's VBA project (Microsoft.Vbe.Interop): modules keep the source
// they are given; no VBA runs here.
using System.Collections.Generic;
using System.Text;

namespace Microsoft.Vbe.Interop
{
    public class VBProjectClass : VBProject
    {
        internal List<VBComponentClass> Components = new List<VBComponentClass>();

        public VBComponents VBComponents
        {
            get { return new VBComponentsClass(this); }
        }
    }

    public class VBComponentsClass : VBComponents
    {
        private VBProjectClass m_project;

        internal VBComponentsClass(VBProjectClass project)
        {
            m_project = project;
        }

        public VBComponent Add(vbext_ComponentType ComponentType)
        {
            VBComponentClass component = new VBComponentClass();
            m_project.Components.Add(component);
            return component;
        }
    }

    public class VBComponentClass : VBComponent
    {
        internal CodeModuleClass Module = new CodeModuleClass();

        public CodeModule CodeModule
        {
            get { return this.Module; }
        }
    }

    public class CodeModuleClass : CodeModule
    {
        internal StringBuilder Code = new StringBuilder();

        public void AddFromString(string String)
        {
            this.Code.Append(String);
        }
    }
}
