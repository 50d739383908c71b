// Stand-in for UnityEngine.AndroidJavaObject / AndroidJavaClass (the JNI bridge). The device side is
// not rebuilt: every call (and every `new AndroidJavaObject`) is printed to standard output
// (EngineLoop.Out, where Application.OpenURL prints too) as one
// line `Android <class>.<method>(<args>)` (a constructor shows as `<init>`; a static field read as
// `Android <class>.<field>`, without parentheses) and returns default(T),
// except that a call or static field whose T is AndroidJavaObject returns a new object named after
// the member, so chained calls work. Strings print quoted (with \n escaped), objects by class name.
using System;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private readonly string _className;

        public AndroidJavaObject(string className, params object[] args)
        {
            _className = className;
            Record("<init>", args);
        }

        // Used by AndroidJavaClass (a class reference constructs nothing) and for returned objects.
        internal AndroidJavaObject(string className, bool silent) { _className = className; }

        public void Call(string methodName, params object[] args) { Record(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { Record(methodName, args); return Result<T>(methodName); }
        public void CallStatic(string methodName, params object[] args) { Record(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { Record(methodName, args); return Result<T>(methodName); }
        public T GetStatic<T>(string fieldName) { Print("Android " + _className + "." + fieldName); return Result<T>(fieldName); }
        public void Dispose() { }

        public override string ToString() { return _className; }

        private static T Result<T>(string member)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(member, true);
            return default(T);
        }

        private void Record(string member, object[] args)
        {
            var sb = new StringBuilder("Android ").Append(_className).Append('.').Append(member).Append('(');
            if (args != null)
                for (int i = 0; i < args.Length; i++)
                {
                    if (i > 0) sb.Append(", ");
                    sb.Append(Format(args[i]));
                }
            Print(sb.Append(')').ToString());
        }

        private static void Print(string line) { EngineLoop.Out.WriteLine(line); EngineLoop.Out.Flush(); }

        private static string Format(object a)
        {
            switch (a)
            {
                case null: return "null";
                case string s: return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n") + "\"";
                case bool b: return b ? "true" : "false";
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return a.ToString();
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }
    }
}
