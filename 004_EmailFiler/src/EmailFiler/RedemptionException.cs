/*
 * An exception type with only a parameterless constructor, carrying no message or data of its own.
 */
using System;

namespace EmailFiler
{
    public class RedemptionException : Exception
    {
        public RedemptionException()
        {
        }
    }
}
