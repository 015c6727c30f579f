// Stands in for Unity's Android bridge (AndroidJavaClass / AndroidJavaObject, which call Java through
// JNI on a device). Here a Java class name is looked up in a small registry of C# stand-ins
// (stubs/Android) and Call/CallStatic run the stand-in's method of that name by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        // Java class name -> the C# stand-in for it.
        static readonly Dictionary<string, Type> s_classes = new Dictionary<string, Type>
        {
            { "com.csharp.message.MUtils", typeof(Android.MUtils) },
        };

        readonly Type m_type;
        readonly object m_target;

        internal AndroidJavaObject(Type type, object target)
        {
            m_type = type;
            m_target = target;
        }

        internal static Type FindClass(string className)
        {
            Type type;
            if (!s_classes.TryGetValue(className, out type))
                throw new Exception("java.lang.ClassNotFoundException: " + className);
            return type;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(m_target, methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Result<T>(Invoke(m_target, methodName, args));
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Result<T>(Invoke(null, methodName, args));
        }

        object Invoke(object target, string methodName, object[] args)
        {
            BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
            foreach (MethodInfo method in m_type.GetMethods(flags))
            {
                if (method.Name == methodName && method.GetParameters().Length == args.Length)
                    return method.Invoke(target, args);
            }
            throw new Exception("java.lang.NoSuchMethodError: " + m_type.Name + "." + methodName);
        }

        // A Java object comes back wrapped, as Unity hands it; strings and primitives as they are.
        static T Result<T>(object result)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(result.GetType(), result);
            return (T)result;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(FindClass(className), null)
        {
        }
    }
}
