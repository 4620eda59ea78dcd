/*
 * Drives UnityEngine.AndroidJavaClass purely through reflection. The constructor looks the type up
 * by its assembly-qualified name and creates an instance for the given Java class name. GetStatic
 * and CallStatic then find and invoke the matching generic or non-generic methods on that
 * instance. AttachThread and DetachThread call AndroidJNI's thread methods the same way and keep a
 * per-thread flag in step.
 */
using System;
using System.Linq;
using System.Reflection;

using Valrinor.Base;

namespace Valrinor.SDK.Internal
{
    public class DynamicAndroidJavaClass
    {
        private object instance;
        private Type type;

        public DynamicAndroidJavaClass(string name)
        {
            // If the type cannot be found, Type.GetType returns null and CreateInstance throws;
            // the exception is only logged, leaving instance null for later calls.
            type = Type.GetType("UnityEngine.AndroidJavaClass, UnityEngine");
            try
            {
                instance = Activator.CreateInstance(type, new object[] { name });
                if (instance == null)
                {
                    throw new Exception();
                }
            }
            catch (Exception e)
            {
                NZDebug.Exception(e);
            }
        }

        /// <summary>
        /// ThreadStatic gives each thread its own copy of the flag, and it reads false on every
        /// thread until set.
        /// </summary>
        [ThreadStatic]
        public static bool isJNISafeThread = false;

        public static int AttachThread()
        {
            var jniType = GetAndroidJNIObjectType();
            isJNISafeThread = true;
            return (int)jniType.GetMethod("AttachCurrentThread").Invoke(null, null);
        }

        public static int DetachThread()
        {
            var jniType = GetAndroidJNIObjectType();
            isJNISafeThread = false;
            return (int)jniType.GetMethod("DetachCurrentThread").Invoke(null, null);
        }

        public static Type GetAndroidJavaObjectType()
        {
            return Type.GetType("UnityEngine.AndroidJavaObject, UnityEngine");
        }

        public static Type GetAndroidJNIObjectType()
        {
            return Type.GetType("UnityEngine.AndroidJNI, UnityEngine");
        }

        public T GetStatic<T>(string name)
        {
            return (T)GetStatic(name, typeof(T));
        }

        public object GetStatic(string name, Type type)
        {
            // Closes the generic GetStatic over the requested type, so GetStatic<T> reads a static
            // Java field as T.
            var method = this.type.GetMethod("GetStatic").MakeGenericMethod(type);
            return method.Invoke(instance, new object[] { name });
        }

        public T CallStatic<T>(string name, params object[] args)
        {
            return (T)CallStatic(name, typeof(T), args);
        }

        public void CallStatic(string name, params object[] args)
        {
            CallStatic(name, typeof(void), args);
        }

        public object CallStatic(string name, Type _type, params object[] args)
        {
            // Picks the overload by shape. For void it takes the non-generic CallStatic with a
            // name and an argument array; otherwise it takes the one-type-parameter generic form
            // closed over _type. First throws if nothing matches.
            var method = type.GetMethods()
                .Where(m => m.Name == "CallStatic")
                .Select(m => new { Method = m, Params = m.GetParameters(), Args = m.GetGenericArguments() })
                .Where(x =>
                {
                    if (_type == typeof(void))
                    {
                        return x.Params.Length == 2 && x.Args.Length == 0;
                    }
                    return x.Params.Length == 2 && x.Args.Length == 1;
                })
                .Select(x =>
                {
                    if (_type == typeof(void))
                    {
                        return x.Method;
                    }
                    return x.Method.MakeGenericMethod(_type);
                })
                .First();

            // args travels as a single element so it binds to the target's params array parameter
            // rather than being spread.
            return method.Invoke(instance, new object[] { name, args });
        }
    }
}
