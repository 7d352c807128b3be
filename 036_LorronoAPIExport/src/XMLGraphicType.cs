namespace Lorrono.API.Export
{
/// <summary>The preferred image type to name an extracted image with.</summary>
public enum XMLGraphicType
{
/// <summary>XHTML image file (.gif).</summary>
  KVGFX_GIF = 0,
/// <summary>XHTML image file (.jpg).</summary>
  KVGFX_JPEG = 1,
/// <summary>XHTML image file (.png).</summary>
  KVGFX_PNG = 2,
/// <summary>XHTML image file (.cgm).</summary>
  KVGFX_CGM = 3,
/// <summary>XHTML image file (.wmf).</summary>
  KVGFX_WMF = 4,
/// <summary>XHTML image file (.jav).</summary>
  KVGFX_JAVA = 5
}
}
