/*
 * Defines an exception that carries an integer error code next to the message and inner exception.
 * The constants are codes for an inner exception and a timeout, read back with getErrorCode.
 */
using System;
public class HttpConnectException : System.Exception {

    public const int INNER_EXCEPTION = 1;
    public const int TIME_OUT = 2;
    private int errorCode;

    public HttpConnectException (string message, int errorCode, Exception innerException)
        : base(message, innerException) {
        this.errorCode = errorCode;
    }

    /// <summary>
    /// Creates the exception with only a code and no inner exception.
    /// </summary>
    public HttpConnectException (string message, int errorCode)
        : this(message, errorCode, null) {
    }

    private HttpConnectException () {
    }

    public int getErrorCode () {
        return errorCode;
    }
}
