using System;
using System.CodeDom.Compiler;
using System.Windows.Forms;

namespace weldaVo.Utilities
{
    //
    // this is the interface definition file for the "IfIWorkFormCollection" class.
    //
    public interface IfIWorkFormCollection
    {
        // [property name="Object"]
        // [property type="System.Windows.Forms.FormCollection"]
        // [property required="true"]
        // [property description="The actual object being wrapped by the broker."]
        //
        FormCollection Object { get; }

        // [property name="Count"]
        // [property type="Int32"]
        // [property required="true"]
        // [property description="Gets the number of items in the collection."]
        //
        Int32 Count { get; }

        /// <summary>
        /// This looks up an open form by name. Null is expected when no form matches, as with
        /// FormCollection.
        /// </summary>
        IfIWorkForm this [string name] { get; }

        // [property name="IfWISForm"]
        // [property type="IfIWorkForm"]
        // [property required="true"]
        // [property index_parameter="Int32"]
        // [property description="Gets the form at the specified index."]
        //
        IfIWorkForm this [int index] { get; }
    } // IfIWorkFormCollection
}
