using System;
//Here we've created the exception


public class ForbiddenException : Exception
{
    public ForbiddenException()
    {
    }


}
