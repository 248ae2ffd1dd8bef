// Stand-in for Unity's Android bridge (AndroidJavaObject / AndroidJavaClass): each call is logged as
// `java: Class.method(args)`. The billing side answers a pay request unpaid: OnPayResult("1") to the
// TjSdk object in the next frame; only a test may set payAnswer to "0".
using UnityStub;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public static string payAnswer = "1";
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args)
        {
            Engine.Print("java: " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
            if (className == "com.tj.sdk.TJPay" && methodName == "Pay")
            {
                string answer = payAnswer;
                Engine.Post(() => Engine.Broadcast("OnPayResult", answer));
            }
        }

        /// <summary>An object standing for the Java field.</summary>
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return (FieldType)(object)new AndroidJavaObject(className + "." + fieldName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
