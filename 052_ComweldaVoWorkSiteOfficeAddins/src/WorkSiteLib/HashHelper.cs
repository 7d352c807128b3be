using System;

namespace WorkSiteLib
{
    sealed class HashHelper
    {
        /// <summary>
        /// 32-bit FNV-1a over the string's UTF-16 chars: each whole char, not a byte, is xor-ed in
        /// before the multiply. A null string returns 0 and an empty string returns the offset
        /// basis 2166136261, so the two inputs hash differently.
        /// </summary>
        internal static UInt32 ComputeStringHash(String s)
        {
            // Left at 0 so that null input returns 0.
            UInt32 hash = 0;

            if (s != null)
            {

                // "inline" the implemtation of MGHash:
                //
                // each byte is xor-ed with the previous hash, then
                // multiplied by some large prime number
                //
                hash = 2166136261;

                // The multiply relies on unchecked wraparound modulo 2^32. In a checked context it
                // would throw OverflowException. Example: "a" (0x61) gives (0x811C9DC5 ^ 0x61) *
                // 16777619 mod 2^32 = 0xE40C292C.
                for (int idx = 0; idx < s.Length; ++idx)
                    hash = (((UInt32)s[idx]) ^ hash) * 16777619;
            }

            return hash;
        }
    }
}
