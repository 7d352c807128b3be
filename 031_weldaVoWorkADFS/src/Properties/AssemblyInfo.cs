using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("weldaVo.Work.ADFS.Tests")]
