// Stand-in declarations of the DMS client's command and dialog type libraries (iManExt and related) that the interop part 016 lacks: generated from 016's own classes.
using System.Runtime.InteropServices;

namespace RenreDex
{
    [ComImport, Guid("00D2ADC0-8CFB-34F1-9EA4-FBA72D7E2BE8"), CoClass(typeof(ADFSLoginClass))]
    public interface ADFSLogin : IADFSLogin
    {
    }

    [ComImport, Guid("85741E18-0BF8-3DF2-9862-9C1BB3D289EC"), CoClass(typeof(CommonLoginClass))]
    public interface CommonLogin : ICommonLogin
    {
    }

    [ComImport, Guid("2A696684-D1A7-3E6B-8509-3E3E73C746B6"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IADFSLogin2
    {
    }

    [ComImport, Guid("D8C13AD0-BE89-3AEB-A96B-52C3849FBB05"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICommonLogin2
    {
    }

    [ComImport, Guid("30F6AC6F-ACD5-35DF-873C-E40914D6C10F"), CoClass(typeof(IDOLLanguageKeysClass))]
    public interface IDOLLanguageKeys : IIDOLLanguageKeys
    {
    }

    [ComImport, Guid("B79B7AD7-624B-3138-AE29-8A6173CCA7A8"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRegReadSpecialized
    {
        string InstallRootPath { [DispId(1)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        string InstallLanguage { [DispId(2)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        bool IsOffSiteInstalled { [DispId(3)] get; }
        bool UseFolderSecurity { [DispId(4)] get; }
        bool EnhancedApplicationIntegrationSave { [DispId(5)] get; }
        string IsEnableSaveSyncOnSave { [DispId(6)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    [ComImport, Guid("14C9206B-F789-3389-AA4C-214CF4FDDDCE"), CoClass(typeof(KVUtilClass))]
    public interface KVUtil : IKVUtil
    {
    }

    [ComImport, Guid("1F024137-CA25-3EAE-987C-72591C1F9B81"), CoClass(typeof(ProgressIndicatorClass))]
    public interface ProgressIndicator : IProgressIndicator
    {
    }

    [ComImport, Guid("8E9A1950-8BE5-3E66-919C-9512CE74D400"), CoClass(typeof(ReadRegCustomClass))]
    public interface ReadRegCustom : IRegReadWrapper, IRegReadSpecialized
    {
    }

    [ComImport, Guid("489D3BC4-C583-30F4-AEAA-600047EA6763"), CoClass(typeof(TmpMobileWrapClass))]
    public interface TmpMobileWrap : ITmpMobileWrap
    {
    }

}
