// Stands in for LeanCloud.AVException (LeanCloud .NET SDK): the error a faulted backend task carries.
using System;

namespace LeanCloud
{
    public class AVException : Exception
    {
        public enum ErrorCode
        {
            OtherCause,
            ConnectionFailed,
            ObjectNotFound,
            ScriptError,
            UsernameMissing,
            PasswordMissing,
            UsernameTaken,
            UsernamePasswordMismatch,
            UsernameNotFound
        }

        public AVException(ErrorCode code, string message, Exception cause = null) : base(message, cause)
        {
            Code = code;
        }

        public ErrorCode Code { get; private set; }
    }
}
