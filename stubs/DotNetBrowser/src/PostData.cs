// Stand-in for DotNetBrowser's request body types (PostData, FormData, RawData, BytesData).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;

namespace DotNetBrowser
{
    public enum PostDataContentType
    {
        FormData = 0,
        FORM_DATA = FormData,
        RawData = 1,
        ContentTypeBytes = 2
    }

    public abstract class PostData
    {
        public abstract PostDataContentType ContentType { get; }

        /// <summary>The body as sent on the wire.</summary>
        internal abstract byte[] GetBytes();

        /// <summary>Reads a request body the way a page's form would post it.</summary>
        internal static PostData Parse(string body)
        {
            if (body == null) return null;
            if (body.Length > 0 && body.IndexOf('=') > 0 && body.IndexOf(' ') < 0 && body.IndexOfAny(new[] { '\r', '\n', '{', '<' }) < 0)
                return new FormData(body);
            return new RawData(body);
        }
    }

    public class FormData : PostData
    {
        private readonly List<KeyValuePair<string, string>> _pairs = new List<KeyValuePair<string, string>>();

        public FormData(string urlEncoded)
        {
            foreach (string part in (urlEncoded ?? "").Split('&'))
            {
                if (part.Length == 0) continue;
                int eq = part.IndexOf('=');
                string key = HttpUtility.UrlDecode(eq < 0 ? part : part.Substring(0, eq));
                string value = eq < 0 ? "" : part.Substring(eq + 1);
                _pairs.Add(new KeyValuePair<string, string>(key, value));
            }
        }

        public override PostDataContentType ContentType { get { return PostDataContentType.FormData; } }

        public IList<string> GetPairKeys()
        {
            return _pairs.Select(p => p.Key).Distinct().ToList();
        }

        public IList<string> GetPairValues(string key)
        {
            return _pairs.Where(p => p.Key == key).Select(p => p.Value).ToList();
        }

        internal override byte[] GetBytes()
        {
            return Encoding.UTF8.GetBytes(string.Join("&", _pairs.Select(p => HttpUtility.UrlEncode(p.Key) + "=" + p.Value)));
        }
    }

    public class RawData : PostData
    {
        public RawData(string data) { Data = data; }

        public string Data { get; private set; }

        public override PostDataContentType ContentType { get { return PostDataContentType.RawData; } }

        internal override byte[] GetBytes() { return Encoding.UTF8.GetBytes(Data ?? ""); }
    }

    public class BytesData : PostData
    {
        public BytesData(byte[] data) { Data = data; }

        public byte[] Data { get; private set; }

        public override PostDataContentType ContentType { get { return PostDataContentType.ContentTypeBytes; } }

        internal override byte[] GetBytes() { return Data ?? new byte[0]; }
    }
}
