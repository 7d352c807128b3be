using System;
using System.CodeDom.Compiler;
using System.Diagnostics;

namespace weldaVo.Utilities
{
    //
    // this is the interface definition file for the "IfIWorkPerformanceCounter" class.
    //
    public interface IfIWorkPerformanceCounter
    {
        // [property name="Object"]
        // [property type="System.Diagnostics.PerformanceCounter"]
        // [property required="true"]
        // [property description="The actual object being wrapped by the broker."]
        //

        PerformanceCounter Object { get; }


        // [property name="RawValue"]
        // [property type="Int64"]
        // [property required="true"]
        // [property description="Gets or sets the counter value of the associated performance counter."]
        //

        Int64 RawValue { get; }
    } // IfIWorkPerformanceCounter
}
