// Stand-in for the Android device behind Unity's Java bridge: objects record the calls made on them,
// and a call with no result, such as startActivity, prints what it hands on.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        string className;
        List<string> calls = new List<string>();

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            calls.Add(methodName + "(" + string.Join(", ", args) + ")");
            return (T)(object)this;
        }

        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine(className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        // A string field gives its own name; any other field, an object of that name.
        public T GetStatic<T>(string fieldName)
        {
            string field = className + "." + fieldName;
            return (T)(typeof(T) == typeof(string) ? field : (object)new AndroidJavaObject(field));
        }

        public override string ToString()
        {
            return className + " [" + string.Join(", ", calls) + "]";
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
