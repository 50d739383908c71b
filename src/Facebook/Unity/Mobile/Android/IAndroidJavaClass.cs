/*
 * Static method calls on an Android Java class, either typed-return or void.
 */
namespace Facebook.Unity.Mobile.Android
{
    internal interface IAndroidJavaClass
    {
        T CallStatic<T>(string methodName);

        void CallStatic(string methodName, params object[] args);
    }
}
