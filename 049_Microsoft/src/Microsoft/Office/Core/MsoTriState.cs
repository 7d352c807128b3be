/*
 * Declares the Office tri-state enum, matched across assemblies through TypeIdentifier by its
 * scope GUID and name.
 */
namespace Microsoft.Office.Core {
    
    
    [System.Runtime.InteropServices.TypeIdentifierAttribute("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoTriState")]
    public enum MsoTriState {
        
        msoTrue = -1,
        
        msoFalse = 0,
        
        msoCTrue = 1,
        
        msoTriStateToggle = -3,
        
        msoTriStateMixed = -2,
    }
}
