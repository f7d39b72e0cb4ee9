// Stands in for LeanCloud.AVException (LeanCloud .NET SDK): the error a faulted backend task carries.
using System;

namespace LeanCloud
{
    public class AVException : Exception
    {
        public enum ErrorCode
        {
            OtherCause = -1,
            ConnectionFailed = 100,
            ObjectNotFound = 101,
            ScriptError = 141,
            UsernameMissing = 200,
            PasswordMissing = 201,
            UsernameTaken = 202,
            UsernamePasswordMismatch = 210,
            UsernameNotFound = 211
        }

        public AVException(ErrorCode code, string message, Exception cause = null) : base(message, cause)
        {
            Code = code;
        }

        public ErrorCode Code { get; private set; }
    }
}
