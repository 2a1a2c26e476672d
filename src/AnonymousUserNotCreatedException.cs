using System;
//Here we've created the exception

public class AnonymousUserNotCreatedException : Exception
{
    public AnonymousUserNotCreatedException()
    {
    }


}
