using System;
//Here we've created the exception


public class UnauthorizedException : Exception
{
    public UnauthorizedException()
    {
    }


}
