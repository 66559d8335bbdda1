// Stand-in for the App42 SDK core (ServiceAPI, App42CallBack, App42Log, exceptions). Not the real SDK.
using System;
using com.shephertz.app42.paas.sdk.csharp.storage;

namespace com.shephertz.app42.paas.sdk.csharp
{
    public interface App42CallBack
    {
        void OnSuccess(object response);
        void OnException(Exception e);
    }

    public class App42Exception : Exception
    {
        public App42Exception(string message) : base(message)
        {
        }
    }

    public class App42NotFoundException : App42Exception
    {
        public App42NotFoundException(string message) : base(message)
        {
        }
    }

    public static class App42Log
    {
        static bool debug;

        public static void SetDebug(bool on)
        {
            debug = on;
        }

        public static void Console(string message)
        {
            if (debug)
                System.Console.WriteLine(message);
        }
    }

    public class ServiceAPI
    {
        public ServiceAPI(string apiKey, string secretKey)
        {
        }

        public StorageService BuildStorageService()
        {
            return new StorageService();
        }
    }
}

namespace App42Helper
{
    // The scripts import this namespace and use no type of it.
    public static class App42HelperNamespace
    {
    }
}
