using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Reflection;

namespace weldaVo.Utilities
{
    //
    // this is the interface definition file for the "IfIWorkAssembly" class.
    //
    public interface IfIWorkAssembly
    {
        // [property name="Object"]
        // [property type="System.Reflection.Assembly"]
        // [property required="true"]
        // [property description="The actual object being wrapped by the broker."]
        //
        Assembly Object { get; }

        // [method name="GetTypes"]
        // [method description="Return an array of the assembly's Type objects."]
        // [method return="The assembly's types."]
        Type[] GetTypes();

        // [method name="GetManifestResourceNames"]
        // [method description="Get an array of all the manifest resource names in this assembly."]
        // [method return="An array of all the manifest resources in this assembly."]
        String[] GetManifestResourceNames();

        // [method name="GetManifestResourceStream"]
        // [method description="Loads the specified manifest resource, scoped by the namespace of the specified type, from this assembly."]
        // [method arguments="name as String - The case-sensitive name of the manifest resource being requested." optional="1"]
        // [method return="The manifest resource, or a null reference (Nothing in Visual Basic) if no resources were specified during compilation, or if the resource is not visible to the caller."]
        Stream GetManifestResourceStream(String name);
    } // IfIWorkAssembly
}
