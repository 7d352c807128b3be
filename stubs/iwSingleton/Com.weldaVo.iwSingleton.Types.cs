// Stand-in declarations of the sign-in type library (iwSingleton) that the interop part 014 lacks: generated from 014's own classes.
using System;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Com.weldaVo.iwSingleton
{
    [ComImport, Guid("F12DD868-F94B-305F-AEB1-A4B6A0E3E3FD"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface _IADFSAuthEvents
    {
    }

    [ComVisible(false)]
    public interface _IADFSAuthEvents_Event
    {
    }

    [ComImport, Guid("0F9F76B4-3751-301E-BAEB-B94DB3D902F1"), CoClass(typeof(ADFSAuthClass))]
    public interface ADFSAuth : IADFSAuth
    {
    }

    [ComImport, Guid("4967F3CE-3EC4-3590-A538-1AB6A89018E2"), CoClass(typeof(CommonAuthClass))]
    public interface CommonAuth : ICommonAuth
    {
    }

    [ComImport, Guid("C27A174B-9FFC-3411-BC5C-29F3B8AF9823"), CoClass(typeof(CommonAuth2Class))]
    public interface CommonAuth2 : ICommonAuth2
    {
    }

    [ComImport, Guid("998EFC11-743A-3422-9711-C13D686E420E"), CoClass(typeof(WebExtensionAuthClass))]
    public interface WebExtensionAuth : IWebExtensionAuth
    {
    }

}
