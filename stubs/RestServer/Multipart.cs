// Stands in for the DMS REST server: reads multipart/form-data uploads (named parts).
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace RestServer
{
  internal static class Multipart
  {
    /// <summary>
    /// Part name to content.
    /// </summary>
    public static Dictionary<string, byte[]> Parse(byte[] body, string contentType)
    {
      var parts = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
      var m = Regex.Match(contentType ?? "", "boundary=\"?([^\";]+)\"?");
      if (!m.Success) return parts;
      byte[] delimiter = Encoding.ASCII.GetBytes("--" + m.Groups[1].Value);

      int pos = IndexOf(body, delimiter, 0);
      while (pos >= 0)
      {
        int start = pos + delimiter.Length;
        if (start + 1 < body.Length && body[start] == '-' && body[start + 1] == '-') break;
        start += 2; // CRLF
        int next = IndexOf(body, delimiter, start);
        if (next < 0) break;
        int headerEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
        if (headerEnd < 0 || headerEnd > next) break;
        string headers = Encoding.UTF8.GetString(body, start, headerEnd - start);
        var name = Regex.Match(headers, "name=\"([^\"]*)\"");
        int contentStart = headerEnd + 4;
        int contentEnd = next - 2; // CRLF before the delimiter
        if (name.Success && contentEnd >= contentStart)
        {
          byte[] content = new byte[contentEnd - contentStart];
          Array.Copy(body, contentStart, content, 0, content.Length);
          parts[name.Groups[1].Value] = content;
        }
        pos = next;
      }
      return parts;
    }

    private static int IndexOf(byte[] data, byte[] pattern, int start)
    {
      for (int i = start; i <= data.Length - pattern.Length; i++)
      {
        int j = 0;
        while (j < pattern.Length && data[i + j] == pattern[j]) j++;
        if (j == pattern.Length) return i;
      }
      return -1;
    }
  }
}
