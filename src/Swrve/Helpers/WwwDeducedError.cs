namespace Swrve.Helpers {
    /// <summary>
    /// Split lets callers tell a failed connection from an error the server returned.
    /// </summary>
    public enum WwwDeducedError
    {
        NoError          = 0, // No error
        NetworkError     = 1, // Can't even contact the server - dns error, no connection, timeout.
        ApplicationErrorHeader = 2, // The server was reached, but it returned an error of some kind (http error).
        ApplicationErrorBody = 3   // The server was reached, there was no error header, but there was an error in the returned body.        
    }
}
