// Stand-in for the Google Data (GData) client library: a small local replacement so DeskConnect runs
// without the Google Calendar service. The general Atom parts and the errors a request can raise.
using System;

namespace Google.GData.Client
{
    /// <summary>A request the service refused or could not carry out (e.g. the entry is gone).</summary>
    public class GDataRequestException : Exception
    {
        public GDataRequestException(string message) : base(message) { }
    }

    /// <summary>Sign-in failed.</summary>
    public class AuthenticationException : Exception
    {
        public AuthenticationException(string message) : base(message) { }
    }

    /// <summary>User name or password is wrong.</summary>
    public class InvalidCredentialsException : AuthenticationException
    {
        public InvalidCredentialsException(string message) : base(message) { }
    }

    public class AtomTextConstruct
    {
        public string Text { get; set; }
    }

    public class AtomContent
    {
        public string Content { get; set; }
    }

    public class AtomId
    {
        public AtomId(string id) { AbsoluteUri = id; }

        /// <summary>The entry's id (here a plain id, not an address).</summary>
        public string AbsoluteUri { get; private set; }
    }
}
