/*
 * Static registry of services. Init creates the single instance once, Register appends to it, and
 * Find returns the first registered service that is a T or throws. Before Init or after Clear, the
 * other methods hit a null instance and throw.
 */
using System;
using System.Collections.Generic;

public class ServiceLocator
{
    private static ServiceLocator instance = null;
    private List<Service> services = new List<Service>();

    public static void Init()
    {
        if (instance == null)
        {
            instance = new ServiceLocator();
        }
    }

    public static void Clear()
    {
        instance = null;
    }

    public static void Register(Service service)
    {
        // There is no duplicate check: a second service of the same type is added, but Find keeps
        // returning the earlier one.
        instance.services.Add(service);
    }

    public static void UnRegister<T>() where T : Service
    {
        var service = Find<T>();
        instance.services.Remove(service);
    }

    public static T Find<T>() where T : Service
    {
        foreach (var service in instance.services)
        {
            if (service is T)
            {
                return (T)service;
            }
        }

        Exception e =
            new Exception(string.Format("Service of type '{0}' could not be found.", typeof(T).ToString()));
        throw e;
    }
}
