/*
 * Exception that carries only a message, passed on to Exception.
 */
using System;
namespace zalneLio
{
    class NullMonikerException: Exception
    {
        public NullMonikerException(string message): base(message)
        {
        }
    }
}
