// Stand-in for Unity's Application.isEditor and Java bridge (UnityEngine: Application, AndroidJavaObject, AndroidJavaClass): Java calls are printed, not made.
namespace UnityEngine
{
    public static class Application
    {
        public static bool isEditor => false;   // as on a phone
    }

    public class AndroidJavaObject : System.IDisposable
    {
        readonly string javaName;   // e.g. com.unity3d.player.UnityPlayer.currentActivity

        internal AndroidJavaObject(string javaName) { this.javaName = javaName; }

        // An object field (such as "currentActivity") gives an object standing for it.
        public T GetStatic<T>(string fieldName) =>
            typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(javaName + "." + fieldName) : default;

        public void Call(string methodName, params object[] args)
        {
            string[] shown = new string[args.Length];
            for (int i = 0; i < args.Length; i++)
                shown[i] = args[i] is string s ? "\"" + s + "\"" : System.Convert.ToString(args[i], System.Globalization.CultureInfo.InvariantCulture);
            System.Console.WriteLine("[android] " + javaName + "." + methodName + "(" + string.Join(", ", shown) + ")");
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
