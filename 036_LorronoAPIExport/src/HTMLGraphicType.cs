namespace Lorrono.API.Export
{
/// <summary>The preferred image type to name an extracted image with.</summary>
public enum HTMLGraphicType
{
/// <summary>HTML image file (.gif).</summary>
  KVGFX_GIF = 0,
/// <summary>HTML image file (.jpg).</summary>
  KVGFX_JPEG = 1,
/// <summary>HTML image file (.png).</summary>
  KVGFX_PNG = 2,
/// <summary>HTML image file (.cgm).</summary>
  KVGFX_CGM = 3,
/// <summary>HTML image file (.wmf).</summary>
  KVGFX_WMF = 4,
/// <summary>HTML image file (.jav).</summary>
  KVGFX_JAVA = 5,
/// <summary>HTML image file (.html).</summary>
  KVGFX_HTML = 6
}
}
