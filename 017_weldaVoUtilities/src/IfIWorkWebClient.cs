using System;
using System.CodeDom.Compiler;
using System.Net;

namespace weldaVo.Utilities
{
    //
    // this is the interface definition file for the "IfIWorkWebClient" class.
    //
    public interface IfIWorkWebClient : IDisposable
    {
        // [property name="Object"]
        // [property type="System.Net.WebClient"]
        // [property required="true"]
        // [property description="The actual object being wrapped by the broker."]
        //
        WebClient Object { get; }

        // [property name="Credentials"]
        // [property type="System.Net.ICredentials"]
        // [property required="true"]
        // [property description="Gets or sets a value containing the credentials used to authenticate the sender."]
        //
        ICredentials Credentials { get; set; }

        // [method name="DownloadFile"]
        // [method description="Downloads the resource with the specified URI to a local file."]
        // [method arguments="address as String - A String containing the URI to download." optional="1"]
        // [method arguments="fileName as String - The name of the file to be placed on the local computer." optional="1"]
        void DownloadFile(String address,
                          String fileName);

    } // IfIWorkWebClient
}
