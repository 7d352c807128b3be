using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace weldaVo.Work.ADFS
{
    /// <summary>
    /// State shared by the authenticators: the host, the requested login type, the agent kept
    /// between calls and the caller's process name.
    /// </summary>
    public abstract class CommonLoginAuthBase
    {
        protected string _hostUri = string.Empty;
        protected CommonLoginTypes _loginType = CommonLoginTypes.Undefined;
        protected bool _silentLogin = false;

        protected CommonLoginAuthBase()
        {
            // options of iwlogin.config beside the assembly
            WLoginOptions.Load();
        }

        /// <summary>
        /// Agent of the last call, reused so a later call finds its refresh token and type.
        /// </summary>
        internal WLoginAgentBase LoginAgent { get; set; }

        protected string ClientProcName { get; set; }

        /// <summary>
        /// Encrypts the token with the caller's RSA public key (XML key string), in blocks the key
        /// can take, and returns the blocks joined as base64.
        /// </summary>
        protected string EncryptToken(string token, string publicKey)
        {
            if (string.IsNullOrEmpty(token))
            {
                return token;
            }

            using (var rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(publicKey);

                byte[] plain = Encoding.UTF8.GetBytes(token);
                int blockSize = rsa.KeySize / 8 - 11;
                var cipher = new List<byte>();
                for (int offset = 0; offset < plain.Length; offset += blockSize)
                {
                    int count = Math.Min(blockSize, plain.Length - offset);
                    byte[] block = new byte[count];
                    Array.Copy(plain, offset, block, 0, count);
                    cipher.AddRange(rsa.Encrypt(block, false));
                }

                return Convert.ToBase64String(cipher.ToArray());
            }
        }
    }
}
