// Stand-in for Unity's JNI bridge (UnityEngine.AndroidJavaObject and AndroidJavaClass).
// There is no Java here: a Java class name resolves to the stand-in class of the same full name in stubs/,
// and its methods and fields are reached by reflection.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected Type type;
        protected object target;

        internal AndroidJavaObject(object target)
        {
            this.target = target;
            type = target == null ? null : target.GetType();
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Wrap<T>(Invoke(target, methodName, args));
        }

        protected object Invoke(object instance, string methodName, object[] args)
        {
            object[] values = Array.ConvertAll(args, arg => arg is AndroidJavaObject javaObject ? javaObject.target : arg);
            // Unity matches the Java method by argument types; this stub takes the first method
            // with that name and argument count.
            foreach (MethodInfo method in type.GetMethods())
            {
                if (method.Name == methodName && method.GetParameters().Length == args.Length)
                    return method.Invoke(instance, values);
            }
            throw new Exception("java.lang.NoSuchMethodError: " + type.FullName + "." + methodName);
        }

        protected static T Wrap<T>(object result)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(result);
            return (T)result;
        }

        /// <summary>
        /// Unity's Dispose frees the Java reference; this stub holds none, so the body is empty.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(null)
        {
            type = typeof(AndroidJavaClass).Assembly.GetType(className);
            if (type == null)
                throw new Exception("java.lang.ClassNotFoundException: " + className);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Invoke(null, methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Wrap<T>(Invoke(null, methodName, args));
        }

        public T GetStatic<T>(string fieldName)
        {
            FieldInfo field = type.GetField(fieldName);
            if (field == null)
                throw new Exception("java.lang.NoSuchFieldError: " + type.FullName + "." + fieldName);
            return Wrap<T>(field.GetValue(null));
        }
    }
}
