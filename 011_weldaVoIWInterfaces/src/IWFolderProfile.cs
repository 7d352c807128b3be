namespace weldaVo.IWInterfaces
{
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [Guid("2748301A-3A70-4E0B-B239-632F2F406545")]
    public interface IWFolderProfile
    {
        // IDL helpstring("The Owner of this folder"),]
        string Owner { get; set; }

        // IDL helpstring("The Default Security of this folder"),]
        string DefaultSecurity { get; set; }

        // IDL helpstring("The Name of this folder"),]
        string Name { get; set; }

        // IDL helpstring("The Description of this folder"),]
        string Description { get; set; }

        // IDL helpstring("The Edit Date of this folder"),]
        DateTime EditDate { get; set; }
    }
}
