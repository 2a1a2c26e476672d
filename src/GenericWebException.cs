/*
 * Exception for an unexpected HTTP status; the status name, for example NotFound, becomes its
 * message.
 */
using System;
using System.Net;

public class GenericWebException : Exception
{
    public GenericWebException()
    {
    }

    public GenericWebException(HttpStatusCode responseCode) : base(responseCode.ToString())
    {
    }
}
